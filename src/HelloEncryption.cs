/*
 * Symmetric string encryption with Rijndael in CBC mode, using PKCS7 padding and a 256-bit key and
 * block. Ciphertext is returned as Base64. The key and IV are ASCII strings fixed at construction;
 * the 256-bit key and block sizes mean each must encode to 32 bytes. Encrypt and Decrypt each
 * build a new cipher object with the same settings, so a Decrypt reverses an Encrypt made with the
 * same key and IV.
 */
using System.Text;
using System.Security.Cryptography;
using System.IO;
using UnityEngine;

public class HelloEncryption
{
    private byte[] key;
    private byte[] iv;

    public HelloEncryption(string key, string iv)
    {
        // ASCII encoding maps each character to one byte, so a 32-character key gives the 32 bytes
        // that KeySize 256 requires.
        this.key = Encoding.ASCII.GetBytes(key);
        this.iv = Encoding.ASCII.GetBytes(iv);
    }

    public string Encrypt(string stringToEncrypt)
    {
        // Characters outside ASCII become '?', so such text does not decrypt back to the original.
        byte[] inputBuffer = Encoding.ASCII.GetBytes(stringToEncrypt);

        RijndaelManaged rijndael = new RijndaelManaged();

        rijndael.Padding = PaddingMode.PKCS7;
        rijndael.Mode = CipherMode.CBC;
        rijndael.KeySize = 256;
        rijndael.BlockSize = 256;

        ICryptoTransform transform = rijndael.CreateEncryptor(key, iv);

        MemoryStream memoryStream = new MemoryStream();

        CryptoStream cryptoStream = new CryptoStream(memoryStream,
                                                     transform,
                                                     CryptoStreamMode.Write);

        cryptoStream.Write(inputBuffer, 0, inputBuffer.Length);

        cryptoStream.FlushFinalBlock();

        // With PKCS7 and a 32-byte block, the ciphertext length is the next multiple of 32 above
        // the input length; for example, 14 input bytes give 32 output bytes.
        byte[] output = memoryStream.ToArray();

        return System.Convert.ToBase64String(output);
    }

    public string Decrypt(string stringToDecrypt)
    {
        try
        {
            byte[] inputBuffer = System.Convert.FromBase64String(stringToDecrypt);

            RijndaelManaged rijndael = new RijndaelManaged();

            rijndael.Padding = PaddingMode.PKCS7;
            rijndael.Mode = CipherMode.CBC;
            rijndael.KeySize = 256;
            rijndael.BlockSize = 256;

            ICryptoTransform transform = rijndael.CreateDecryptor(key, iv);

            MemoryStream memoryStream = new MemoryStream(inputBuffer);

            CryptoStream cryptoStream = new CryptoStream(memoryStream, transform, CryptoStreamMode.Read);

            // The plaintext is never longer than the ciphertext, so a buffer the size of the input
            // is large enough.
            byte[] outputBuffer = new byte[inputBuffer.Length];

            int bytesRead = cryptoStream.Read(outputBuffer, 0, outputBuffer.Length);

            return Encoding.ASCII.GetString(outputBuffer, 0, bytesRead);
        }
        catch (System.Exception)
        {
            Debug.LogError("Decryption failed for: " + stringToDecrypt);
            return string.Empty;
        }
    }
}
