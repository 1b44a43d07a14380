/*
 * Round-trips a sample string through HelloEncryption on Start and logs the original, the Base64
 * ciphertext and the decrypted result, so they can be compared.
 */
using UnityEngine;
using System.Security.Cryptography;

public class HelloEncryptionTest : MonoBehaviour
{
    private string key = "YOUR_32_CHAR_ENCRYPTION_KEY_HERE";
    private string iv = "YOUR_32_CHAR_ENCRYPTION_IV_HERE!";

	// Use this for initialization
	void Start ()
	{
        HelloEncryption e = new HelloEncryption(key, iv);

        string originalString = "originalstring";

        string encryptedString = e.Encrypt(originalString);

        string decryptedString = e.Decrypt(encryptedString);

        Debug.Log(originalString);
        Debug.Log(encryptedString);
        Debug.Log(decryptedString);
    }
}
