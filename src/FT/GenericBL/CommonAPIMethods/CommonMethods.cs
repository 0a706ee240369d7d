/*
 * Decrypts base64 TripleDES text into a UTF-8 string, with the key derived from a passphrase.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace FT.GenericBL.CommonAPIMethods
{
    public static class CommonMethods
    {
        // base64 TripleDES text, ECB and PKCS7, with the MD5 hash of strKey as the key
        public static string DecryptTDES(string strEncText, string strKey)
        {
            using (MD5 objMD5 = MD5.Create())
            using (TripleDES objTDES = TripleDES.Create())
            {
                // MD5 yields 16 bytes, which TripleDES takes as a two-part key.
                objTDES.Key = objMD5.ComputeHash(Encoding.UTF8.GetBytes(strKey));
                objTDES.Mode = CipherMode.ECB;
                objTDES.Padding = PaddingMode.PKCS7;
                // Throws FormatException when the text is not valid base64.
                byte[] bytEncText = Convert.FromBase64String(strEncText);
                // A wrong key or corrupt data usually fails the PKCS7 padding check and throws
                // CryptographicException.
                byte[] bytPlainText = objTDES.CreateDecryptor().TransformFinalBlock(bytEncText, 0, bytEncText.Length);
                return Encoding.UTF8.GetString(bytPlainText);
            }
        }
    }
}
