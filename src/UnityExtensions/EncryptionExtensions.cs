using System;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.IO;

namespace UnityExtensions
{
    /// <summary>
    /// Main Encryption Extension that allows to encrypt and decrypt string input
    /// </summary>

    public static class EncryptionExtensions
    {
        // Here change the security key to your own secret
        private static readonly string SecurityKey = "<SECURITY_KEY>";

        /// <summary>
        /// DESCRIPTION: Encrypts the given string using Triple DES encryption
        /// ACTION: 1. Validates the input strings
        ///         2. Generates a new 16 byte cipher secret key from given securityKey
        ///         3. Encrypts the given string using the generated secret key
        ///         4. Converts the encrypted value to base64 format
        ///         5. Returns the base64 value
        /// </summary>
        /// <param name="toEncrypt">Source string to encrypt</param>
        /// <returns>Base64 encrypted value</returns>
        public static string Encrypt(this string toEncrypt)
        {
            string cipherOut = string.Empty;
            TripleDESCryptoServiceProvider tripleEncryption = null;

            try
            {
                // Convert the source string format to byte array using UTF-8 text encoder
                byte[] toEncryptArray = System.Text.Encoding.UTF8.GetBytes(toEncrypt);

                // Make sure both toencrypt and SecurityKey are not empty, if so throw a proper error
                ValidateInput(toEncrypt);
                ValidateInput(SecurityKey);

                // Generate unique salt value and make it a part of SecurityKey
                // This salt value is important for uniqueness of SecurityKey
                // Due to this salt value, same message will get different cipher text everytime
                byte[] randomSalt = new byte[1];
                using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
                {
                    rng.GetNonZeroBytes(randomSalt);
                }

                // Convert securityKey to byte array and enlarge it to incorporate salt value
                byte[] encodedSecurityKey = System.Text.Encoding.UTF8.GetBytes(SecurityKey);
                byte[] saltedEncodedSecurityKey = new byte[encodedSecurityKey.Length + 1];
                System.Buffer.BlockCopy(encodedSecurityKey, 0, saltedEncodedSecurityKey, 0, encodedSecurityKey.Length);
                saltedEncodedSecurityKey[saltedEncodedSecurityKey.Length - 1] = randomSalt[0];

                // Generate SHA-1 hash from the salted security key.
                // This hash will be a 20 byte hash value that will serve as secret key for Triple DES algorithm

                byte[] secretKey;
                using (SHA1CryptoServiceProvider sha1H = new SHA1CryptoServiceProvider())
                {
                    secretKey = sha1H.ComputeHash(saltedEncodedSecurityKey);

                    // Resize SHA1 hash to 16 byte size as a Triple DES key
                    Array.Resize<byte>(ref secretKey, 16);
                    sha1H.Clear();
                }

                // Initialize Triple DES Cryptographic object
                tripleEncryption = new TripleDESCryptoServiceProvider();
                // Set the private key & generate a random Initialization vector
                tripleEncryption.Key = secretKey;
                tripleEncryption.GenerateIV();
                // Extract the Initialization vector generated
                byte[] initVector = tripleEncryption.IV;
                // Set the cipher mode and padding mode
                tripleEncryption.Mode = CipherMode.CFB;
                tripleEncryption.Padding = PaddingMode.PKCS7;

                // Create an instance of triple DES encryptor from the cryptographic service object
                byte[] cipherBytes;
                using (ICryptoTransform tdesEncryptor = tripleEncryption.CreateEncryptor())
                {
                    // Perform the actual encryption of the source text
                    cipherBytes = tdesEncryptor.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
                }

                // Perform the concatenation of the resultant arrays in this order
                // 1. the salt,
                // 2. the encrypted source
                // 3. the initialization vector
                // 4. the length of the initialization vector
                byte[] cipherVectorsArray = new byte[1 + cipherBytes.Length + initVector.Length + 1];
                System.Buffer.BlockCopy(randomSalt, 0, cipherVectorsArray, 0, randomSalt.Length);
                System.Buffer.BlockCopy(cipherBytes, 0, cipherVectorsArray, 1, cipherBytes.Length);
                System.Buffer.BlockCopy(initVector, 0, cipherVectorsArray, (cipherBytes.Length + 1), initVector.Length);
                cipherVectorsArray[cipherVectorsArray.Length - 1] = Convert.ToByte(initVector.Length);

                // Now clear the cipher Triple DES algorithm key
                tripleEncryption.Clear();

                // Finally convert the complete cipher array into Base64 encoding.
                // This format is transfer friendly i.e. can be sent along with HTTP protocol easily
                cipherOut = System.Convert.ToBase64String(cipherVectorsArray, 0, cipherVectorsArray.Length);
            }

            catch (Exception e)
            {
                // Wrap all exceptions in EncryptionException object and throw it to the calling method
                throw new EncryptionException(EncryptionException.Code.EncryptionFailure, e, MethodBase.GetCurrentMethod());
            }
            finally
            {
                if (tripleEncryption != null)
                {
                    tripleEncryption.Clear();
                }
            }

            return cipherOut;
        }

        /// <summary>
        /// DESCRIPTION: Decrypts the given string using Triple DES decryption
        /// ACTION: 1. Validates the input strings
        ///         2. Converts the securityKey into byte[]
        ///         3. Decrypts the encrypted string using the secret key and Init vector
        ///         4. Returns the decrypted text
        /// </summary>
        /// <param name="cipherString">Encrypted Base64 string</param>
        /// <returns>Decrypted source string</returns>
        public static string Decrypt(this string cipherString)
        {
            string plainText = string.Empty;

            // if the decrypt fails, this will always cause issues because there is no key to match it up, return sort of the same error anyway
            try
            {
                // read the converted cipher array into the orinal array
                byte[] cipherVectorsArray = Convert.FromBase64String(cipherString);

                // Make sure both toencrypt and SecurityKey are not empty, if so throw a proper error
                ValidateInput(cipherString);
                ValidateInput(SecurityKey);

                // Extract the salt from the first element in the array
                byte randomSaltLength = cipherVectorsArray[0];

                // Read the length of the initialization vector stored at the end of the array
                byte randomSaltLengthStoredAtEnd = cipherVectorsArray[cipherVectorsArray.Length - 1];

                // Now split up the array into its 3 different parts
                byte[] initVector = new byte[(int)randomSaltLengthStoredAtEnd];
                int ivIndex = 1 + randomSaltLengthStoredAtEnd;
                System.Buffer.BlockCopy(cipherVectorsArray, cipherVectorsArray.Length - ivIndex, initVector, 0, randomSaltLengthStoredAtEnd);

                byte[] cipherTextVal = new byte[cipherVectorsArray.Length - 1 - randomSaltLengthStoredAtEnd - 1];
                System.Buffer.BlockCopy(cipherVectorsArray, 1, cipherTextVal, 0, cipherTextVal.Length);

                // Convert computed securityKey into byte array
                byte[] encodedSecurityKey = System.Text.Encoding.UTF8.GetBytes(SecurityKey);
                // Enlarge the security key to accommodate the salt value
                byte[] saltedEncodedSecurityKey = new byte[encodedSecurityKey.Length + 1];
                System.Buffer.BlockCopy(encodedSecurityKey, 0, saltedEncodedSecurityKey, 0, encodedSecurityKey.Length);
                saltedEncodedSecurityKey[saltedEncodedSecurityKey.Length - 1] = randomSaltLength;

                // Generate SHA-1 hash from the salted security key
                SHA1CryptoServiceProvider sha1H = new SHA1CryptoServiceProvider();
                byte[] secretKey = sha1H.ComputeHash(saltedEncodedSecurityKey);

                // Resize SHA1 hash to 16 byte size as a Triple DES key
                Array.Resize<byte>(ref secretKey, 16);
                sha1H.Clear();

                // Initialize Triple DES Cryptographic object
                TripleDESCryptoServiceProvider tripleEncryption = new TripleDESCryptoServiceProvider();
                // Set the private key, initialization vector
                tripleEncryption.Key = secretKey;
                tripleEncryption.IV = initVector;
                // Set the cipher mode and padding mode used
                tripleEncryption.Mode = CipherMode.CFB;
                tripleEncryption.Padding = PaddingMode.PKCS7;

                // Create Triple DES decryptor from the cryptographic service object
                ICryptoTransform tdesDecryptor = tripleEncryption.CreateDecryptor();

                // Finally perform the actual decryption of the cipher text
                byte[] sourceBytes = tdesDecryptor.TransformFinalBlock(cipherTextVal, 0, cipherTextVal.Length);
                //Triple DES cryptographic service releases all its cache so far to regenerate new cipher for processing next input text
                tripleEncryption.Clear();

                // Conver the final source bytes into string format and return it
                plainText = System.Text.Encoding.UTF8.GetString(sourceBytes);
            }

            catch (Exception)
            {
                // Return a string that means we received a decryption object but were not able to get the proper output value
                // This avoids the issue of not having the data at all, when in fact you got it but due to version changing, you can't use it
                return "-1";
            }

            return plainText;
        }

        /// <summary>
        /// DESCRIPTION: Validates the given string
        /// </summary>
        /// <param name="inputValue">Source string to check null/empty</param>
        /// <returns>true or Exception</returns>
        private static bool ValidateInput(string inputValue)
        {
            bool errorOccurred = string.IsNullOrEmpty(inputValue);

            // if the string is null or empty throw an exception stating invalid input values
            if (errorOccurred)
            {
                throw new EncryptionException(EncryptionException.Code.InvalidInputValues, MethodBase.GetCurrentMethod());
            }

            return !errorOccurred;
        }
    }

    class AesEncryption
    {
        private byte[] Key;
        private byte[] IV;

        public AesEncryption(byte[] p_Key, byte[] p_IV)
        {
            Key = p_Key;
            IV = p_IV;
        }

        public string EncryptStringToBase64_Aes(string plainText)
        {
            string cipher = null;

            RijndaelManaged aes = new RijndaelManaged();
            aes.Key = Key;
            aes.IV = IV;
            aes.Mode = CipherMode.CBC;

            UnityEngine.Debug.LogError(aes.BlockSize);

            try
            {
                // Create the streams used for encryption.
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    using (CryptoStream cryptoStream = new CryptoStream(memoryStream, aes.CreateEncryptor(Key, IV), CryptoStreamMode.Write))
                    {
                        using (StreamWriter streamWriter = new StreamWriter(cryptoStream))
                        {
                            // Write all data to the stream.
                            streamWriter.Write(plainText);
                            streamWriter.Close();
                        }
                        cryptoStream.Close();
                    }
                    cipher = Convert.ToBase64String(memoryStream.ToArray());
                    memoryStream.Close();
                }
            }
            catch (CryptographicException e)
            {
                Console.WriteLine("A Cryptographic error occurred: {0}", e.Message);
                return null;
            }
            catch (UnauthorizedAccessException e)
            {
                Console.WriteLine("A file error occurred: {0}", e.Message);
                return null;
            }
            catch (Exception e)
            {
                Console.WriteLine("An error occurred: {0}", e.Message);
            }
            finally
            {
                // Clear the RijndaelManaged object.
                aes.Clear();
            }

            return cipher;
        }

        public string DecryptStringFromBytes_Aes(byte[] cipherText)
        {
            string plaintext = null;
            // Create an RijndaelManaged object
            // with the specified key and IV.
            using (RijndaelManaged aes = new RijndaelManaged())
            {
                aes.Key = Key;
                aes.IV = IV;

                UnityEngine.Debug.LogError(aes.Mode);

                // Create a decrytor to perform the stream transform.
                ICryptoTransform decryptor = aes.CreateDecryptor(aes.Key, aes.IV);

                // Create the streams used for decryption.
                using (MemoryStream memoryStream = new MemoryStream(cipherText))
                {

                    using (CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
                    {
                        using (StreamReader streamReader = new StreamReader(cryptoStream))
                        {
                            // Read the decrypted bytes from the decrypting stream
                            // and place them in a string.
                            plaintext = streamReader.ReadToEnd();
                        }
                    }
                }

            }

            return plaintext;
        }
    }
}
