/*
 * Static helpers that turn strings into Base64 text: plain UTF-8 Base64 in both directions, and a
 * keyed form that encrypts UTF-8 text with TripleDES before Base64 encoding it. The keyed form
 * catches every exception, logs its message and returns an empty string instead.
 */
using System;
using UnityEngine;
using System.Text;
using System.Security.Cryptography;

public class DataEncryption : MonoBehaviour
{

    public static string Base64Encode(string plainText)
    {
        var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);
        return System.Convert.ToBase64String(plainTextBytes);
    }

    public static string Base64Decode(string cipherText)
    {
        // Throws FormatException when the input is not valid Base64.
        var plainTextBytes = System.Convert.FromBase64String(cipherText);
        return System.Text.Encoding.UTF8.GetString(plainTextBytes);

    }

    public static string MD5Encrypt(string toEncrypt, string securityKey, bool useHashing){
        
        string encryptedResult = string.Empty;
        
        try{
            
            byte[] keyArray;
            byte[] toEncryptArray = System.Text.Encoding.UTF8.GetBytes (toEncrypt);
            
            //Validate for empty entries
            ValidateInput(toEncrypt);
            ValidateInput(securityKey);
            
            
            // Hashing turns any key into 16 bytes; unhashed, the key's UTF-8 bytes must be 16 or
            // 24 long, otherwise setting tdes.Key throws and the method returns an empty string.
            if (useHashing){
                
                System.Security.Cryptography.MD5CryptoServiceProvider hashmd5 = new System.Security.Cryptography.MD5CryptoServiceProvider ();
                keyArray = hashmd5.ComputeHash (System.Text.Encoding.UTF8.GetBytes (securityKey));
                hashmd5.Clear ();
                
            }else{
                
                keyArray = System.Text.Encoding.UTF8.GetBytes (securityKey);
                
            }
            
            //Set the encryption settings
            
            System.Security.Cryptography.TripleDESCryptoServiceProvider tdes = new System.Security.Cryptography.TripleDESCryptoServiceProvider ();
            tdes.Key = keyArray;
            tdes.Mode = System.Security.Cryptography.CipherMode.ECB;
            // ECB with PKCS7 pads to whole 8-byte blocks: a 5-byte input yields 8 cipher bytes,
            // which become 12 Base64 characters.
            tdes.Padding = System.Security.Cryptography.PaddingMode.PKCS7;
            
            //Encrypt the data
            
            System.Security.Cryptography.ICryptoTransform cTransform = tdes.CreateEncryptor ();
            byte[] resultsByte = cTransform.TransformFinalBlock (toEncryptArray, 0, toEncryptArray.Length);
            tdes.Clear ();
            encryptedResult = System.Convert.ToBase64String (resultsByte, 0, resultsByte.Length);
        }catch ( System.Exception ex ){
            Debug.Log (ex.Message);
            
        }
        
        return encryptedResult;
        
    }
    
    /// <summary>
    /// Validates the input.
    /// </summary>
    /// <param name="inputValue">Input value.</param>
    private static bool ValidateInput (string inputValue){
        
        // Returns true for null or empty text and logs a message; it throws nothing.
        bool isEmpty = string.IsNullOrEmpty (inputValue);

        if (isEmpty) {
            Debug.Log("Invalid Input MD5");
        }
        return isEmpty;

    }



}
