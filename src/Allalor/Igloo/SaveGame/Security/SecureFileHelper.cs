/*
 * Copies one stream to another in fixed-size blocks until Read returns 0, returning the byte
 * count; SecureFile uses it to pass unencrypted payloads through.
 */
using System;
using System.IO;

using UnityEngine;

namespace Allalor.Igloo.SaveGame.Security {
	internal static class SecureFileHelper {

		private const int DEFAULT_TRANSFER_BOCK_SIZE = 4096;
		
		public static Int32 TransferContent(Stream source, Stream sink, int transferBlockSize = DEFAULT_TRANSFER_BOCK_SIZE)
		{
			byte[] buffer = new byte[transferBlockSize];
			int bytesRead;
			int totalBytesRead = 0;

			// A block size of zero makes Read return 0 at once, so nothing is copied.
			while ((bytesRead = source.Read(buffer, 0, buffer.Length)) != 0)
			{
				sink.Write(buffer, 0, bytesRead);
				totalBytesRead += bytesRead;
			}

			return totalBytesRead;
		}
	}
}
