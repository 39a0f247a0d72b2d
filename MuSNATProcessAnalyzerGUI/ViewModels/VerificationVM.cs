/*
 * Backs the license dialog. It shows a client key from the hashed hardware id and checks an
 * entered key against it using the RSA public key stored in the application settings. A match
 * closes the dialog with true, a mismatch shows an error box and keeps it open, and Cancel closes
 * it with false.
 */
using MuSNATProcessAnalyzerGUI.Helper;
using MuSNATProcessAnalyzerGUI.Views;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System.Reactive;
using System.Windows.Forms;

namespace MuSNATProcessAnalyzerGUI.ViewModels
{
	public class VerificationVM : ReactiveObject
	{
		private readonly VerificationDialog _verificationDialog;

		[Reactive]
		public string ClientKey { get; set; }

		[Reactive]
		public string VerificationKey { get; set; }

		public ReactiveCommand<Unit, Unit> VerifyCommand { get; }

		public ReactiveCommand<Unit, Unit> CancelCommand { get; }

		public VerificationVM(VerificationDialog verificationDialog)
		{
			_verificationDialog = verificationDialog;
			ClientKey = VerificationExtensions.RetrieveHashedHardwareId();
			VerificationKey = "";
			VerifyCommand = ReactiveCommand.Create(VerifyReceivedKey);
			CancelCommand = ReactiveCommand.Create(CancelAndClose);
		}

		private void VerifyReceivedKey()
		{
			// An empty key does nothing and leaves the dialog open without a message.
			if (VerificationKey != "")
			{
				var provider = new System.Security.Cryptography.RSACryptoServiceProvider();
				// Only the public parameters are exported (false) and passed to VerifyHash
				// together with the entered key and the client key.
				provider.FromXmlString(Properties.Settings.Default.SignerPublicKey);

				if (VerificationExtensions.VerifyHash(provider.ExportParameters(false), VerificationKey, ClientKey))
				{
					// DialogResult is set before Close so that the code that opened the dialog
					// reads true.
					_verificationDialog.DialogResult = true;
					_verificationDialog.Close();
				}
				else
				{
					MessageBox.Show("License is invalid!", "Invalid license", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		private void CancelAndClose()
		{
			_verificationDialog.DialogResult = false;
			_verificationDialog.Close();
		}
	}
}
