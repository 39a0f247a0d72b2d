using System.Reflection;
using System.Security.Cryptography;
using System.Windows;
using MuSNATProcessAnalyzerGUI.Helper;
using MuSNATProcessAnalyzerGUI.Models;
using MuSNATProcessAnalyzerGUI.Views;
using ReactiveUI;
using Splat;

namespace MuSNATProcessAnalyzerGUI
{
    /// <summary>
    /// The start: registers the views for their view models, then opens the main window only behind
    /// the licence check.
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            Locator.CurrentMutable.RegisterViewsForViewModels(Assembly.GetExecutingAssembly());

            // The verification dialog closes before any main window exists, which must not end the
            // program.
            ShutdownMode = ShutdownMode.OnExplicitShutdown;
            var verification = new VerificationConfiguration();
            if (!IsSignatureValid(verification.UserSavedSignature, verification.SignerPublicKey))
            {
                var dialog = new VerificationDialog();
                if (dialog.ShowDialog() != true)
                {
                    Shutdown();
                    return;
                }
                verification.UserSavedSignature = dialog.ViewModel.VerificationKey;
            }

            ShutdownMode = ShutdownMode.OnMainWindowClose;
            MainWindow = new MainWindow();
            MainWindow.Show();
        }

        /// <summary>
        /// A saved signature is valid when it verifies this machine's hashed hardware id under the
        /// signer's public key. None is saved before the first verification.
        /// </summary>
        private static bool IsSignatureValid(string signature, string signerPublicKey)
        {
            if (string.IsNullOrEmpty(signature))
                return false;
            var provider = new RSACryptoServiceProvider();
            provider.FromXmlString(signerPublicKey);
            return VerificationExtensions.VerifyHash(provider.ExportParameters(false), signature, VerificationExtensions.RetrieveHashedHardwareId());
        }
    }
}
