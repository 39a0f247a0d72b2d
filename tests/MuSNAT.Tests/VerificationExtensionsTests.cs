/*
 * Tests VerificationExtensions.VerifyHash. A Base64 RSA signature over a client key's SHA-1 hash
 * must verify only with the signer's public key and that same client key. A malformed signature
 * string must return false rather than throw.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using MuSNATProcessAnalyzerGUI.Helper;
using Xunit;

namespace MuSNAT.Tests
{
    public class VerificationExtensionsTests
    {
        /// <summary>
        /// A client key as the program shows it: the Base64 SHA-1 hash of a machine's hardware id.
        /// </summary>
        private static readonly byte[] ClientHash = SHA1.HashData(Encoding.ASCII.GetBytes("cpu-bios-video"));
        private static readonly string ClientKey = Convert.ToBase64String(ClientHash);

        /// <summary>
        /// Signs the precomputed hash directly with SHA-1 and PKCS#1 v1.5 padding, the form the
        /// assertions below expect VerifyHash to accept.
        /// </summary>
        private static string Sign(RSA signer, byte[] hash) =>
            Convert.ToBase64String(signer.SignHash(hash, HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1));

        [Fact]
        public void OnlyTheSignersSignatureOfThisClientKeyVerifies()
        {
            using var signer = RSA.Create(2048);
            using var otherSigner = RSA.Create(2048);
            // Passing false exports only the public modulus and exponent, so verification cannot
            // lean on the private key.
            var publicKey = signer.ExportParameters(false);
            var signature = Sign(signer, ClientHash);

            Assert.True(VerificationExtensions.VerifyHash(publicKey, signature, ClientKey));

            var otherClientKey = Convert.ToBase64String(SHA1.HashData(Encoding.ASCII.GetBytes("another machine")));
            Assert.False(VerificationExtensions.VerifyHash(publicKey, signature, otherClientKey));
            // The hash is right but the signature comes from another key pair, so the public key
            // must reject it.
            Assert.False(VerificationExtensions.VerifyHash(publicKey, Sign(otherSigner, ClientHash), ClientKey));
            Assert.False(VerificationExtensions.VerifyHash(publicKey, "not a base64 signature!", ClientKey));
        }
    }
}
