/*
 * Encrypts strings to Base64 text with Rijndael in ECB mode and PKCS7 padding, and decrypts them
 * back. Both directions use the UTF-8 bytes of one fixed key, and ECB needs no IV, so that key
 * alone reverses what encryptData produced.
 */
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// Crypto class CSharp.
/// </summary>
public static class Crypto {
    static readonly string key = "YOUR_32_CHARACTER_SECRET_KEY_XXX";

    public static string encryptData(string toEncrypt) {
        byte[] keyArray = System.Text.Encoding.UTF8.GetBytes(key);

        byte[] toEncryptArray = System.Text.Encoding.UTF8.GetBytes(toEncrypt);

        RijndaelManaged rDel = new RijndaelManaged();
        // The key's UTF-8 byte length must be 16, 24 or 32, or assigning Key throws.
        rDel.Key = keyArray;
        rDel.Mode = CipherMode.ECB;
        rDel.Padding = PaddingMode.PKCS7;

        ICryptoTransform cTransform = rDel.CreateEncryptor();
        byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);

        return System.Convert.ToBase64String(resultArray, 0, resultArray.Length);
    }

    public static string decryptData(string toDecrypt) {
        byte[] keyArray = System.Text.Encoding.UTF8.GetBytes(key);

        // Text that is not valid Base64 throws a FormatException; data made with another key
        // usually fails the PKCS7 padding check and throws.
        byte[] toEncryptArray = System.Convert.FromBase64String(toDecrypt);
        RijndaelManaged rDel = new RijndaelManaged();
        rDel.Key = keyArray;
        rDel.Mode = CipherMode.ECB;
        rDel.Padding = PaddingMode.PKCS7;
        ICryptoTransform cTransform = rDel.CreateDecryptor();
        byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);

        return System.Text.Encoding.UTF8.GetString(resultArray);
    }
}
