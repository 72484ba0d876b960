/*
 * Paired encrypt and decrypt helpers that turn UTF-8 text into Base64 ciphertext and back. One
 * pair uses Triple DES with the MD5 hash of the UTF-8 key string as its key. The other uses AES
 * with the first 16 bytes of the SHA-256 hash of the ASCII key string. Text must be decrypted with
 * the same pair and the same key string that encrypted it. The methods share no state, and each
 * returns null when its input guard fails.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

namespace Encryption
{
	public static class Crypt
    {
        /// <summary>
        /// Only the key is checked, so a null value makes Encoding.GetBytes throw
        /// ArgumentNullException. An empty value still encrypts: padding yields one 8-byte block,
        /// which is 12 Base64 characters.
        /// </summary>
        public static string TripleDesEncryptBase64(string value, string _key)
        {
            if (!String.IsNullOrEmpty(_key)) {
                byte[] key = Encoding.UTF8.GetBytes(_key);
                byte[] data = Encoding.UTF8.GetBytes(value);
                
                MD5 md5 = new MD5CryptoServiceProvider();
                TripleDES tripleDes = new TripleDESCryptoServiceProvider();
                // MD5 always yields 16 bytes, so a key string of any length becomes a 16-byte
                // Triple DES key.
                tripleDes.Key = md5.ComputeHash(key);
                // ECB uses no IV, so the decrypt method can rebuild the same transform from the
                // key string alone.
                tripleDes.Mode = CipherMode.ECB;
                
                ICryptoTransform cTransform = tripleDes.CreateEncryptor();
                // With the default PKCS7 padding, output is rounded up to the next multiple of 8
                // bytes. For example, 5 bytes become 8 and 8 bytes become 16.
                byte[] resultArray = cTransform.TransformFinalBlock(data, 0, data.Length);
                tripleDes.Clear();

                return Convert.ToBase64String(resultArray, 0, resultArray.Length);
            }
            return null;
        }

        public static string TripleDesDecryptBase64(string value, string _key)
        {
            if (!String.IsNullOrEmpty(_key) && !String.IsNullOrEmpty(value)) {
                byte[] key = Encoding.UTF8.GetBytes(_key);
                // Invalid Base64 throws FormatException here. A wrong key or damaged data
                // typically fails the padding check in TransformFinalBlock with a
                // CryptographicException.
                byte[] data = Convert.FromBase64String(value);
                
                MD5 md5 = new MD5CryptoServiceProvider();
                TripleDES tripleDes = new TripleDESCryptoServiceProvider();
                tripleDes.Key = md5.ComputeHash(key);
                tripleDes.Mode = CipherMode.ECB;

                ICryptoTransform cTransform = tripleDes.CreateDecryptor();
                byte[] resultArray = cTransform.TransformFinalBlock(data, 0, data.Length);
                tripleDes.Clear();

                return Encoding.UTF8.GetString(resultArray);
            }
            return null;
        }
        
        public static string AESEncrypt(string data, string key) {
            if (!String.IsNullOrEmpty(data) && !string.IsNullOrEmpty(key)) {
                SHA256 sha = SHA256.Create();
                // ASCII encoding turns every non-ASCII character into '?', so key strings that
                // differ only in such characters produce the same AES key.
                byte[] bytes = System.Text.Encoding.ASCII.GetBytes(key);
                bytes = sha.ComputeHash(bytes);
                byte[] bytesKey = new byte[16];
                // Only 16 of the 32 hash bytes are kept, which gives a 128-bit AES key.
                Array.Copy(bytes, bytesKey, 16);

                Aes encrAES = Aes.Create();
                encrAES.Mode = CipherMode.ECB;
                encrAES.Key = bytesKey;

                MemoryStream ms = new MemoryStream();
                ICryptoTransform encrypt = encrAES.CreateEncryptor();

                CryptoStream cs = new CryptoStream(ms, encrypt, CryptoStreamMode.Write);
                byte[] outData = Encoding.UTF8.GetBytes(data);
                cs.Write(outData, 0, outData.Length);
                // FlushFinalBlock writes the padded last block, and it must run before ms.ToArray
                // or that block is missing. For example, 20 input bytes become 32 bytes, which is
                // 44 Base64 characters.
                cs.FlushFinalBlock();
                byte[] res = ms.ToArray();
                ms.Close();
                cs.Close();
                return Convert.ToBase64String(res, 0, res.Length);
            }
            return null;
        }

        public static string AESDecrypt(string data, string key) {
            if (!String.IsNullOrEmpty(data) && !String.IsNullOrEmpty(key)) {
                SHA256 sha = SHA256.Create();
                byte[] bytes = System.Text.Encoding.ASCII.GetBytes(key);
                bytes = sha.ComputeHash(bytes);
                byte[] bytesKey = new byte[16];
                Array.Copy(bytes, bytesKey, 16);

                Aes encrAES = Aes.Create();
                encrAES.Mode = CipherMode.ECB;
                encrAES.Key = bytesKey;

                MemoryStream ms = new MemoryStream();
                ICryptoTransform decrypt;

                CryptoStream cs;
                // The empty default is never returned on failure, because the try block has no
                // catch and any exception leaves the method.
                string result = string.Empty;
                decrypt = encrAES.CreateDecryptor();
                cs = new CryptoStream(ms, decrypt, CryptoStreamMode.Write);
                try {
                    byte[] inData = Convert.FromBase64String(data);
                    cs.Write(inData, 0, inData.Length);
                    // Padding is checked and stripped here, so bad data or a wrong key throws at
                    // this call rather than at Write.
                    cs.FlushFinalBlock();
                    byte[] res = ms.ToArray();
                    result = System.Text.Encoding.UTF8.GetString(res, 0, res.Length);
                }
                finally {
                    ms.Close();
                    cs.Close();
                }
                return result;
            }
            return null;
        }
	}
}
