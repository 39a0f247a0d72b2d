/*
 * Builds a machine fingerprint and checks RSA signatures against it. CPU, BIOS and video
 * controller properties read through WMI are concatenated and hashed with SHA-1, giving a Base64
 * key; VerifyHash checks a Base64 signature over such a key with given RSA parameters.
 */
using System;
using System.Management;
using System.Security.Cryptography;
using System.Text;

namespace MuSNATProcessAnalyzerGUI.Helper
{
    public static class VerificationExtensions
    {
        public static string RetrieveHashedHardwareId()
        {
            // Concatenation treats a null part as empty, so missing WMI values add nothing.
            return GetSHA1Hash(CpuId() + BiosId() + VideoId());
        }

        private static string BiosId()
        {
            return Identifier("Win32_BIOS", "SMBIOSBIOSVersion") +
                       Identifier("Win32_BIOS", "IdentificationCode") +
                       Identifier("Win32_BIOS", "SerialNumber") +
                       Identifier("Win32_BIOS", "ReleaseDate");
                        
        }

        private static string VideoId()
        {
            return Identifier("Win32_VideoController", "DriverVersion") +
                   Identifier("Win32_VideoController", "Name");
        }

        /// <summary>
        /// Tries UniqueId, then ProcessorId; if both are empty, builds a value from other processor
        /// properties ending with MaxClockSpeed.
        /// </summary>
        private static string CpuId()
        {
            // Uses first CPU identification available
            string retVal = Identifier("Win32_Processor", "UniqueId");
            if (string.IsNullOrEmpty(retVal))
            {
                retVal = Identifier("Win32_Processor", "ProcessorId");
                if (string.IsNullOrEmpty(retVal))
                {
                    retVal = Identifier("Win32_Processor", "Name");
                    if (!string.IsNullOrEmpty(retVal))
                    {
                        retVal = Identifier("Win32_Processor", "Manufacturer");
                    }
                    retVal += Identifier("Win32_Processor", "MaxClockSpeed");
                }
            }
            return retVal;
        }

        /// <summary>
        /// Scans every instance of the WMI class and returns the first non-empty value; with no
        /// instances it returns string.Empty, otherwise the last value read, possibly null.
        /// </summary>
        private static string Identifier(string wmiClass, string wmiProperty)
        {
            string result = string.Empty;
            ManagementClass mc = new ManagementClass(wmiClass);
            ManagementObjectCollection moc = mc.GetInstances();
            foreach (ManagementObject mo in moc)
            {
                result = mo[wmiProperty]?.ToString();
                if (!string.IsNullOrEmpty(result))
                {
                    return result;
                }                
            }
            return result;
        }

        private static string GetSHA1Hash(string input)
        {
            // ASCII encoding turns any non-ASCII character into '?', so such characters hash
            // alike.
            var enc = new ASCIIEncoding();
            var hashedBytes = new SHA1Managed().ComputeHash(enc.GetBytes(input));
            return Convert.ToBase64String(hashedBytes, Base64FormattingOptions.InsertLineBreaks);
        }

        /// <summary>
        /// The decoded clientKey is used directly as the SHA-1 hash value. Bad Base64 or a
        /// verification error returns false, while ImportParameters runs outside the try and its
        /// exceptions propagate.
        /// </summary>
        public static bool VerifyHash(RSAParameters rsaParams, string signature, string clientKey)
        {
            var sha1 = new RSACryptoServiceProvider();
            sha1.ImportParameters(rsaParams);
            try
            {
                return sha1.VerifyHash(Convert.FromBase64String(clientKey),
                    CryptoConfig.MapNameToOID("SHA1"), Convert.FromBase64String(signature));
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
