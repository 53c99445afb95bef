/*
 * Wraps a byte payload in a versioned binary envelope and unwraps it again, optionally encrypting
 * it with AES under a key derived from a password by PBKDF2 (Rfc2898DeriveBytes), salted with the
 * random IV. The writer emits the current layout: a version short and an encrypted-flag short. For
 * encrypted payloads these are followed by the iteration count, key bits, IV length, IV, hash
 * length and hash, then ciphertext running to the end of the stream; unencrypted payloads follow
 * the flag raw. The reader dispatches on the version short to layout 0, checked with SHA-1, or
 * layout 1, checked with SHA-256, each hashing plaintext followed by the derived key. Both
 * directions dispose the stream they are given through their BinaryWriter or BinaryReader.
 */
using System;
using System.IO;
using System.Linq;
using System.Security;
using System.Security.Cryptography;

using UnityEngine;

namespace Allalor.Igloo.SaveGame.Security {

	internal static class SecureFile {

		public static void WriteSecureFile(bool encryptContent, string encryptionKey, byte[] content, Stream outputStream)
		{
			WriteSecureFile(encryptContent, encryptionKey, content, 0, content.Length, outputStream);
		}

		/// <summary>
		/// Arguments are validated before anything is written, so a rejected call leaves the stream
		/// untouched; a key is required only when encrypting, so unencrypted writes accept a null
		/// key.
		/// </summary>
		public static void WriteSecureFile(bool encryptContent, string encryptionKey, byte[] content, int offset, int count, Stream outputStream)
		{
			if (encryptContent && string.IsNullOrEmpty(encryptionKey))
				throw new ArgumentException("Argument cannot be null or empty.", "encryptionKey");

			if (content == null)
				throw new ArgumentNullException("content");

			if (outputStream == null)
				throw new ArgumentNullException("outputStream");

			// Disposing the BinaryWriter also closes outputStream, so the caller cannot append to
			// it after this call returns.
			using (var binaryWriter = new BinaryWriter(outputStream))
			{
				binaryWriter.Write(SECURE_FILE_FORMAT_VERSION_CURRENT);
				// Convert.ToInt16 stores true as 1 and false as 0; the readers treat any nonzero
				// value as encrypted.
				binaryWriter.Write(Convert.ToInt16(encryptContent));

				if (encryptContent)
				{
					using (var aesManaged = new AesManaged())
					{
						// A fresh random IV per write also serves as the PBKDF2 salt, so the same
						// password yields a different key for every file; the reader rebuilds the
						// key from the stored IV.
						aesManaged.GenerateIV();
						aesManaged.Key = GetAesKey(encryptionKey, aesManaged.IV, KEY_SIZE_BITS, NB_DERIVATION_ITERATIONS);

						// Nonce/IV
						binaryWriter.Write(NB_DERIVATION_ITERATIONS); // Write out number of derivation iterations
						// Iteration count and key size are stored in each file, so readers derive
						// the key with the values used at write time even if the constants later
						// change.
						binaryWriter.Write(KEY_SIZE_BITS); // Write out key size
						binaryWriter.Write(aesManaged.IV.Length); // Write out IV length
						binaryWriter.Write(aesManaged.IV); // Write out IV.

						// Hash
						var hash = ComputeHash_SHA256(content, offset, count, aesManaged.Key);

						// The hash covers the plaintext slice followed by the derived key, is
						// computed before encryption and is stored unencrypted ahead of the
						// ciphertext; its length prefix lets a reader reject a layout mismatch.
						binaryWriter.Write(hash.Length);
						binaryWriter.Write(hash);

						// The ciphertext goes straight onto outputStream after the header and runs
						// to its end; disposing the CryptoStream writes the final padded block,
						// without which the reader would lose the last block.
						using (var cryptoTransform = aesManaged.CreateEncryptor())
						using (var outputCryptoStream = new CryptoStream(outputStream, cryptoTransform, CryptoStreamMode.Write))
						{
							outputCryptoStream.Write(content, offset, count);
						}
					}
				}
				else
				{
					outputStream.Write(content, offset, count);
				}
			}
		}

		/// <summary>
		/// Returns the plaintext payload; encryptionKey is needed only when the stored flag says
		/// the content is encrypted, and an unknown layout version raises SecurityException.
		/// </summary>
		public static byte[] ReadSecureFile(string encryptionKey, Stream inputStream)
		{
			if (inputStream == null)
				throw new ArgumentNullException("inputStream");

			byte[] result = null;

			// Disposing the reader closes inputStream as well.
			using (BinaryReader binaryReader = new BinaryReader(inputStream))
			{
				short formatVersion = binaryReader.ReadInt16();
				switch (formatVersion)
				{
					case SECURE_FILE_FORMAT_VERSION_0:
						result = _ReadSecureFileVersion_0(encryptionKey, inputStream, binaryReader);
						break;
					case SECURE_FILE_FORMAT_VERSION_1:
						result = _ReadSecureFileVersion_1(encryptionKey, inputStream, binaryReader);
						break;
					default:
						throw new SecurityException("Unsupported SecureFile layout version: " + formatVersion + ".");
				}
			}

			return result;
		}

		/// <summary>
		/// Layout 0 matches layout 1 except that its integrity hash is SHA-1 (20 bytes) rather than
		/// SHA-256.
		/// </summary>
		private static byte[] _ReadSecureFileVersion_0(string encryptionKey, Stream inputStream, BinaryReader binaryReader)
		{
			byte[] result = null;

			using (MemoryStream memoryStream = new MemoryStream())
			{
				bool encryptedContent = Convert.ToBoolean(binaryReader.ReadInt16());

				if (encryptedContent && string.IsNullOrEmpty(encryptionKey))
					throw new ArgumentException("Argument cannot be null or empty.", "encryptionKey");

				if (encryptedContent)
				{
					using (var aesManaged = new AesManaged())
					{
						int nbDerivationIterations = binaryReader.ReadInt32();
						int keySize = binaryReader.ReadInt32();
						int ivLength = binaryReader.ReadInt32();

						// Header checks run before any key work: iterations must be positive,
						// keySize must be a legal AES size, and the IV must be exactly one block,
						// e.g. 128 / 8 = 16 bytes.
						if (nbDerivationIterations <= 0 || !aesManaged.ValidKeySize(keySize) || ivLength != aesManaged.BlockSize / 8)
							throw new SecurityException("Invalid SecureFile header.");

						aesManaged.IV = binaryReader.ReadBytes(ivLength);
						// The key is derived with the stored iteration count and size, not with
						// the current constants.
						aesManaged.Key = GetAesKey(encryptionKey, aesManaged.IV, keySize, nbDerivationIterations);

						// Read hash.
						int hashLength = binaryReader.ReadInt32();
						// Only a 20-byte SHA-1 length is accepted; any other value means the
						// header does not fit layout 0.
						if (hashLength != SHA1_HASH_LENGTH)
							throw new SecurityException("Invalid SecureFile header.");
						byte[] expectedHash = binaryReader.ReadBytes(hashLength);

						using (var cryptoTransform = aesManaged.CreateDecryptor())
						using (var outputCryptoStream = new CryptoStream(memoryStream, cryptoTransform, CryptoStreamMode.Write))
						{
							const int MEMORY_TRANSFER_BUFFER_SIZE = 4096;
							byte[] buffer = new byte[MEMORY_TRANSFER_BUFFER_SIZE];
							int bytesRead;
							// Everything after the hash is ciphertext, decrypted in 4096-byte
							// chunks into memoryStream.
							while ((bytesRead = binaryReader.Read(buffer, 0, buffer.Length)) != 0)
							{
								outputCryptoStream.Write(buffer, 0, bytesRead);
							}

							// FlushFinalBlock processes the last block and strips its padding; a
							// wrong key or corrupted data can surface here as a
							// CryptographicException. ToArray must come after it, or the final
							// block would be missing.
							outputCryptoStream.FlushFinalBlock();

							result = memoryStream.ToArray();
						}

						// Hash check.
						byte[] hash = ComputeHash(result, aesManaged.Key);

						// The hash is recomputed over the decrypted plaintext plus the derived
						// key; a mismatch, including one from a wrong password whose padding
						// happened to decode, raises SecurityException.
						if (!HashesEqual(expectedHash, hash))
							throw new SecurityException("SecureFile has been tampered with!");
					}
				}
				else
				{
					// Unencrypted payloads are the remaining bytes of the stream, copied as they
					// are.
					Allalor.Igloo.SaveGame.Security.SecureFileHelper.TransferContent(inputStream, memoryStream);
					result = memoryStream.ToArray();
				}
			}

			return result;
		}

		/// <summary>
		/// Layout 1 is the one WriteSecureFile currently produces; it differs from layout 0 only in
		/// the SHA-256 hash check.
		/// </summary>
		private static byte[] _ReadSecureFileVersion_1(string encryptionKey, Stream inputStream, BinaryReader binaryReader)
		{
			byte[] result = null;

			using (MemoryStream memoryStream = new MemoryStream())
			{
				bool encryptedContent = Convert.ToBoolean(binaryReader.ReadInt16());

				if (encryptedContent && string.IsNullOrEmpty(encryptionKey))
					throw new ArgumentException("Argument cannot be null or empty.", "encryptionKey");

				if (encryptedContent)
				{
					using (var aesManaged = new AesManaged())
					{
						int nbDerivationIterations = binaryReader.ReadInt32();
						int keySize = binaryReader.ReadInt32();
						int ivLength = binaryReader.ReadInt32();

						if (nbDerivationIterations <= 0 || !aesManaged.ValidKeySize(keySize) || ivLength != aesManaged.BlockSize / 8)
							throw new SecurityException("Invalid SecureFile header.");

						aesManaged.IV = binaryReader.ReadBytes(ivLength);
						aesManaged.Key = GetAesKey(encryptionKey, aesManaged.IV, keySize, nbDerivationIterations);

						// Read hash.
						int hashLength = binaryReader.ReadInt32();
						// Layout 1 requires a 32-byte SHA-256 hash.
						if (hashLength != SHA256_HASH_LENGTH)
							throw new SecurityException("Invalid SecureFile header.");
						byte[] expectedHash = binaryReader.ReadBytes(hashLength);

						using (var cryptoTransform = aesManaged.CreateDecryptor())
						using (var outputCryptoStream = new CryptoStream(memoryStream, cryptoTransform, CryptoStreamMode.Write))
						{
							const int MEMORY_TRANSFER_BUFFER_SIZE = 4096;
							byte[] buffer = new byte[MEMORY_TRANSFER_BUFFER_SIZE];
							int bytesRead;
							while ((bytesRead = binaryReader.Read(buffer, 0, buffer.Length)) != 0)
							{
								outputCryptoStream.Write(buffer, 0, bytesRead);
							}

							outputCryptoStream.FlushFinalBlock();

							result = memoryStream.ToArray();
						}

						// Hash check.
						byte[] hash = ComputeHash_SHA256(result, aesManaged.Key);

						if (!HashesEqual(expectedHash, hash))
							throw new SecurityException("SecureFile has been tampered with!");
					}
				}
				else
				{
					Allalor.Igloo.SaveGame.Security.SecureFileHelper.TransferContent(inputStream, memoryStream);
					result = memoryStream.ToArray();
				}
			}

			return result;
		}

		/// <summary>
		/// Every byte is compared whatever the position of the first difference, so run time does
		/// not depend on it; e.g. {1,2} vs {1,3} gives diff = 2 ^ 3 = 1, so false. Different
		/// lengths return false at once.
		/// </summary>
		private static bool HashesEqual(byte[] a, byte[] b)
		{
			if (a.Length != b.Length)
				return false;

			int diff = 0;
			for (int i = 0; i < a.Length; i++)
				diff |= a[i] ^ b[i];

			return diff == 0;
		}

		private static byte[] GetAesKey(string encryptionKey, byte[] salt, int generatedKeySize, int derivationIterations)
		{
			// The bit size is converted to bytes for PBKDF2 output, e.g. 256 / 8 = 32 key bytes.
			return new Rfc2898DeriveBytes(encryptionKey, salt, derivationIterations).GetBytes(generatedKeySize / 8);
		}

		private static byte[] ComputeHash(byte[] content, byte[] aesKey)
		{
			return ComputeHash(content, 0, content.Length, aesKey);
		}

		private static byte[] ComputeHash(byte[] content, int offset, int count, byte[] aesKey)
		{
			// The hash input is the content slice followed by the key, e.g. 100 content bytes plus
			// a 32-byte key gives a 132-byte buffer and a 20-byte SHA-1 digest.
			byte[] source = new byte[count + aesKey.Length];

			// Copy content bytes.
			Array.Copy(content, offset, source, 0, count);

			// Copy AES Key.
			Array.Copy(aesKey, 0, source, count, aesKey.Length);

			// Compute hash.
			using (var sha1 = SHA1.Create())
			{
				return sha1.ComputeHash(source);
			}
		}

		private static byte[] ComputeHash_SHA256(byte[] content, byte[] aesKey)
		{
			return ComputeHash_SHA256(content, 0, content.Length, aesKey);
		}

		private static byte[] ComputeHash_SHA256(byte[] content, int offset, int count, byte[] aesKey)
		{
			// Same concatenation as ComputeHash, digested with SHA-256 to 32 bytes.
			byte[] source = new byte[count + aesKey.Length];

			// Copy content bytes.
			Array.Copy(content, offset, source, 0, count);

			// Copy AES Key.
			Array.Copy(aesKey, 0, source, count, aesKey.Length);

			// Compute hash.
			using (var sha256 = SHA256.Create())
			{
				return sha256.ComputeHash(source);
			}
		}

		#region Constants

		private const short SECURE_FILE_FORMAT_VERSION_0 = 0x0000;
		private const short SECURE_FILE_FORMAT_VERSION_1 = 0x0001;
		/// <summary>
		/// The writer emits CURRENT; a new layout needs its own constant, a case in ReadSecureFile
		/// and a reader method.
		/// </summary>
		private const short SECURE_FILE_FORMAT_VERSION_CURRENT = SECURE_FILE_FORMAT_VERSION_1;

		private const int KEY_SIZE_BITS = 256;

		/// <summary>
		/// Digest sizes in bytes; readers use them to reject headers whose hash length does not fit
		/// the layout.
		/// </summary>
		private const int SHA1_HASH_LENGTH = 20;
		private const int SHA256_HASH_LENGTH = 32;

		private const int NB_DERIVATION_ITERATIONS = 1093; // Increasing this value increases the time it takes to deserialize secure files using a password.

		#endregion // Constants

	}
}
