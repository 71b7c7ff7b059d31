/*
 * Encrypts a string with Rijndael (CBC, 128-bit blocks, zero padding) and returns the ciphertext
 * as uppercase hex. Key and IV come from static strings that the write-only Key and IV properties
 * replace for all later calls.
 */
using System;
using System.Text;
using System.IO;
using System.Security.Cryptography;

namespace IxreVio
{
    public class IxreVioService
    {
        public static string key = "YOUR-16-CHAR-KEY";
        public static string iv = "YOUR-16-CHAR-IV!";

        public static string CreateEncryptedString(string myString)
        {
            RijndaelManaged rijndaelCipher = new RijndaelManaged();
            rijndaelCipher.Padding = PaddingMode.Zeros;
            rijndaelCipher.Mode = CipherMode.CBC;
            rijndaelCipher.BlockSize = 128;
            // The UTF-8 byte lengths of key and iv must suit the cipher, such as 16 bytes for the
            // IV, or these assignments throw.
            rijndaelCipher.Key = Encoding.UTF8.GetBytes(key);
            rijndaelCipher.IV = Encoding.UTF8.GetBytes(iv);

            ICryptoTransform transform = rijndaelCipher.CreateEncryptor(rijndaelCipher.Key, rijndaelCipher.IV);

            MemoryStream memStream = new MemoryStream();
            CryptoStream cryptoStream = new CryptoStream(memStream, transform, CryptoStreamMode.Write);
            StreamWriter writer = new StreamWriter(cryptoStream);

            writer.Write(myString);
            writer.Flush();
            // The writer is flushed first so its buffered text reaches the cipher. FlushFinalBlock
            // then zero-pads the last block, so 5 bytes become one 16-byte block.
            cryptoStream.FlushFinalBlock();

            byte[] output = new byte[memStream.Length];
            memStream.Position = 0;
            memStream.Read(output, 0, (int)memStream.Length);

            // Removing the dashes leaves two hex digits per byte, so 16 bytes give 32 characters.
            return BitConverter.ToString(output).Replace("-", string.Empty);
        }

        public static string Key
        {
            set
            {
                key = value;
            }
        }

        public static string IV
        {
            set
            {
                iv = value;
            }
        }
    }
}
