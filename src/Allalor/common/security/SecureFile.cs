using System;
using System.IO;
using System.Linq;
using System.Security;
using System.Security.Cryptography;

namespace allalor.common.security
{
    public static class SecureFile
    {
        public static int KeySize = 256;
 
        public static int DerivationIterations = 10;

        /// <summary>
        /// Write the content to disk in an encrypted file
        /// </summary>
        /// <param name="encryptionKey">Password the AES key is derived from</param>
        /// <param name="content">Content going in</param>
        /// <param name="outputStream">Stream to put the content!</param>
        public static void WriteSecureFile( string encryptionKey, byte[] content, FileStream outputStream )
        {
            if ( string.IsNullOrEmpty( encryptionKey ) ) {
                throw new ArgumentNullException( "encryptionKey" );
            }
            if ( content == null ) {
                throw new ArgumentNullException( "content" );
            }
            if ( outputStream == null ) {
                throw new ArgumentNullException( "outputStream" );
            }

            int keySize = SecureFile.KeySize;
            int derivationIterations = SecureFile.DerivationIterations;

            using (AesManaged aes = new AesManaged()) {
                aes.GenerateIV();
                byte[] key;
                key = aes.Key = GetAesKey( encryptionKey, aes.IV, keySize, derivationIterations );

                using (BinaryWriter fileWriter = new BinaryWriter( outputStream ) ) {
                    fileWriter.Write( derivationIterations );
                    fileWriter.Write( keySize );
                    fileWriter.Write( aes.IV.Length );
                    fileWriter.Write( aes.IV );

                    var contentHash = ComputeHash( content, key );
                    fileWriter.Write( contentHash.Length );
                    fileWriter.Write( contentHash );

                    using (var encryptor = aes.CreateEncryptor( key, aes.IV ) ) {
                        using (var cryptoStream = new CryptoStream( outputStream, encryptor, CryptoStreamMode.Write ) ) {
                            cryptoStream.Write( content, 0, content.Length );
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads a secure file and returns a byte[] of the contents.  Throws a SecurityException
        /// if the content has been tampered with.
        /// </summary>
        /// <param name="encryptionKey">the key used to encrypt the file</param>
        /// <param name="inputStream">stream of the file</param>
        /// <returns>file content</returns>
        public static byte[] ReadSecureFile( string encryptionKey, Stream inputStream ) {
            if ( string.IsNullOrEmpty( encryptionKey ) ) {
                throw new ArgumentNullException( "encryptionKey" );
            }
            if (inputStream == null) {
                throw new ArgumentNullException( "inputStream" );
            }

            using (var aes = new AesManaged()) {
                using (var fileReader = new BinaryReader( inputStream ) ) {

                    int derivationIterations = fileReader.ReadInt32();
                    int keySize = fileReader.ReadInt32();
                    int ivBytesCount = fileReader.ReadInt32();
                    if ( derivationIterations <= 0 || !aes.ValidKeySize( keySize ) || ivBytesCount != aes.BlockSize / 8 ) {
                        throw new SecurityException( "Secure file has been tampered with!" );
                    }
                    aes.IV = fileReader.ReadBytes( ivBytesCount );
                    if ( aes.IV.Length != ivBytesCount ) {
                        throw new SecurityException( "Secure file has been tampered with!" );
                    }

                    byte[] key;
                    key = aes.Key = GetAesKey( encryptionKey, aes.IV, keySize, derivationIterations );

                    int hashBytesCount = fileReader.ReadInt32();
                    if ( hashBytesCount != GetHashLength() ) {
                        throw new SecurityException( "Secure file has been tampered with!" );
                    }
                    byte[] actualHashContent = fileReader.ReadBytes( hashBytesCount );
                    using (var memoryStream = new MemoryStream()) {
                        using (ICryptoTransform decryptor = aes.CreateDecryptor( key, aes.IV ) ) {
                            using (var cryptoStream = new CryptoStream( inputStream, decryptor, CryptoStreamMode.Read ) ) {
                                cryptoStream.CopyTo(memoryStream, 4096);
                            }
                        }

                        //OK, so now we have the content, let's see if it tampered with
                        var content = memoryStream.ToArray();
                        var hashContent = ComputeHash( content, key );

                        //Check for tampering
                        bool isSame = actualHashContent.SequenceEqual( hashContent );
                        if ( !isSame ) {
                            throw new SecurityException( "Secure file has been tampered with!" );
                        }

                        return content;
                    }
                }
            }
        }

        private static int GetHashLength() {
            using (var sha1 = SHA1.Create()) {
                return sha1.HashSize / 8;
            }
        }

        private static byte[] GetAesKey( string encryptionKey, byte[] salt, int generatedKeySize, int derivationIterations ) {
            return new Rfc2898DeriveBytes( encryptionKey, salt, derivationIterations ).GetBytes( generatedKeySize / 8 ); //key size is given in bits, GetBytes takes bytes
        }

        /// <summary>
        /// Compute a SHA1 hash of the content followed by the key.
        /// </summary>
        /// <param name="content">Content to hash</param>
        /// <param name="aesKey">Key appended to the content</param>
        /// <returns>The computed hash</returns>
        private static byte[] ComputeHash( byte[] content, byte[] aesKey ) {
            //Add the key to the content, hash that
            byte[] contentPlusKey = new byte[content.Length + aesKey.Length];
            Array.Copy( content, contentPlusKey, content.Length );
            Array.Copy( aesKey, 0, contentPlusKey, content.Length, aesKey.Length );

            using (var sha1 = SHA1.Create()) {
                return sha1.ComputeHash( contentPlusKey );
            }
        }
    }
}
