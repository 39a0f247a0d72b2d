/*
 * Holds the saved user signature and the signer public key, loaded from application settings.
 * Every assignment to UserSavedSignature writes the settings back at once, including the
 * constructor's own load.
 */
using MuSNATProcessAnalyzerGUI.Properties;

namespace MuSNATProcessAnalyzerGUI.Models
{
    public class VerificationConfiguration
    {
        private string userSavedSignature;
        public string UserSavedSignature
        {
            get => userSavedSignature;
            set
            {
                userSavedSignature = value;
                MuSNATProcessAnalyzerGUI.Properties.Settings.Default.UserSavedSignature = value;
                MuSNATProcessAnalyzerGUI.Properties.Settings.Default.Save();
            }
        }  
        /// <summary>
        /// Unlike the signature, changes here aren't written back to settings.
        /// </summary>
        public string SignerPublicKey { get; set; }

        public VerificationConfiguration()
        {
            UserSavedSignature = Settings.Default.UserSavedSignature;
            SignerPublicKey = Settings.Default.SignerPublicKey;
        }
    }
}
