/*
 * Collects static helpers shared across the library: symmetric encryption and decryption of
 * strings and bytes, culture-dependent parsing that returns a flag instead of throwing, and a
 * Base64 MD5 checksum of a file. Encrypt and Decrypt derive the same key in the same way from the
 * _128bitKey constant. Decrypt can only read data that Encrypt produced with that same constant
 * and mode.
 */
using System.Text;
using System.Security.Cryptography;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using Newtonsoft.Json.Serialization;



namespace GARTEBEX.DataExchange.Utilities
{
    /// <summary>
    /// Contains helper methods used by the entire assembly that makes this library project.
    /// </summary>
    public static class Utilities
    {
        private const string _128bitKey = "YOUR_ENCRYPTION_KEY";


        /// <summary>
        /// Performs a TDES (Triple-DES/3DES) algorithm encryption using the specified source string specified.
        /// </summary>
        /// <param name="source">The string to be encrypted.</param>
        /// <returns></returns>
        public static byte[] Encrypt(string source)
        {
            // Text becomes UTF-8 bytes before encryption and Decrypt reverses this, so the pair
            // round-trips any string; a null source throws from GetBytes.
            return Encrypt(Encoding.UTF8.GetBytes(source));
        }


        /// <summary>
        /// Performs a TDES (Triple-DES/3DES) algorithm encryption using the specified source byte array.
        /// </summary>
        /// <param name="sourceData">The byte array to encrypt.</param>
        public static byte[] Encrypt(byte[] sourceData)
        {
            //TDES encryption software on which we are relying on.
            TripleDESCryptoServiceProvider providerTDES = new TripleDESCryptoServiceProvider();
            MD5CryptoServiceProvider providerMD5 = new MD5CryptoServiceProvider();

            //Returns a 128-bit encryption key
            byte[] encryptionKey = providerMD5.ComputeHash(Encoding.UTF8.GetBytes(_128bitKey));
            // MD5 yields 16 bytes, which Triple DES accepts as a two-part key.
            providerTDES.Key = encryptionKey;
            // ECB with the provider's default PKCS7 padding makes the output a multiple of 8
            // bytes: 5 input bytes give 8, and 8 input bytes give 16.
            providerTDES.Mode = CipherMode.ECB;

            //Pass the data reference to encrypt
            byte[] encryptedData = providerTDES.CreateEncryptor().TransformFinalBlock(sourceData, 0/*Start point*/, sourceData.Length/*End point*/);
            return encryptedData;
        }


        /// <summary>
        /// Performs a TDES (Triple-DES/3DES) algorithm decryption.
        /// </summary>
        /// <param name="encodedData">The encrypted byte array.</param>
        public static string Decrypt(byte[] encodedData)
        {
            //TDES encryption software on which we are relying on.
            TripleDESCryptoServiceProvider providerTDES = new TripleDESCryptoServiceProvider();
            MD5CryptoServiceProvider providerMD5 = new MD5CryptoServiceProvider();

            //Returns a 128-bit encryption key
            byte[] encryptionKey = providerMD5.ComputeHash(Encoding.UTF8.GetBytes(_128bitKey));
            providerTDES.Key = encryptionKey;
            // Must match Encrypt's key derivation and mode. Data not produced by Encrypt with the
            // same key usually fails the padding check and throws a CryptographicException, which
            // is not caught here.
            providerTDES.Mode = CipherMode.ECB;

            //Pass the data reference to decrypt
            byte[] decryptedData = providerTDES.CreateDecryptor().TransformFinalBlock(encodedData, 0/*Start point*/, encodedData.Length/*End point*/);
            string result = Encoding.UTF8.GetString(decryptedData, 0, decryptedData.Length);

            return result;
        }


        /// <summary>
        /// Converts string to integer with error handling.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public static bool TryParse(string value, out int result)
        {
            // Every overload first sets a zero-like result and catches any exception, so null, ""
            // or "12a" return false with result 0. Parsing follows the current culture.
            result = 0;
            try
            {
                result = int.Parse(value);
                return true;
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// Converts string to long with error handling.
        /// </summary>
        /// <param name="value">The value to convert</param>
        /// <param name="result">The converted value on success, zero on fail.</param>
        /// <returns></returns>
        public static bool TryParse(string value, out long result)
        {
            result = 0;
            try
            {
                result = long.Parse(value);
                return true;
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// Converts string to double with error handling.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public static bool TryParse(string value, out double result)
        {
            result = 0;
            try
            {
                result = double.Parse(value);
                return true;
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// Converts string to DateTime with error handling.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public static bool TryParse(string value, out DateTime result)
        {
            // The failure value here is DateTime.MinValue rather than zero.
            result = DateTime.MinValue;
            try
            {
                result = DateTime.Parse(value);
                return true;
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// Returns the file MD5 checksum in Base-64.
        /// </summary>
        /// <param name="filePath">The file path to compute MD5</param>
        public static string GetMD5AsBase64(string filePath)
        {
            string stringResult = string.Empty;

            try
            {
                using (MD5 md5 = MD5.Create())
                {
                    // FileShare.ReadWrite lets the hash be read while another process has the file
                    // open for writing.
                    using (FileStream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        byte[] streamHash = md5.ComputeHash(stream);
                        // MD5 gives 16 bytes, so the Base64 text is always 24 characters ending in
                        // "==".
                        stringResult = Convert.ToBase64String(streamHash);
                    }
                }
            }
            catch (Exception exc)
            {
                // A missing, locked or unreadable file is logged, and the method returns an empty
                // string instead of throwing.
                Log.Error(exc.Message, exc);
            }

            return stringResult;
        }
    }
}
