/*
 * Converts between strings and a length-prefixed UTF-8 layout: two big-endian bytes give the byte
 * count, followed by the UTF-8 bytes, and reading mirrors writing.
 */
using allalor.common.utils;
using System;
using System.Text;

namespace allalor.localization.driver.utils
{
	/// <summary>
	/// Utility class to format strings to/from the typical UTF data container. Carcassonne era legacy.
	/// </summary>
	public static class StringConvertion
	{
		[Obsolete("Use ToAmfByteArray(string) instead.")]
		public static byte[] ToAMFByteArray(string str)
		{
			return ToAmfByteArray(str);
		}

		public static byte[] ToAmfByteArray(string str)
		{
			byte[] data = Encoding.UTF8.GetBytes(str);
			byte[] result = new byte[2];

			// The limit keeps the count positive as a signed 16-bit value, at most 32767 bytes.
			if (data.Length > 0x7FFF)
				throw new ArgumentException(string.Format("Trying to serialize a string that is '{0}' bytes long, maximum is {1}.", data.Length, short.MaxValue));

			var dlen = (short)data.Length;

			// High byte first: a 300-byte string writes 0x01 then 0x2C.
			result[0] = (byte)((dlen >> 8) & 0xFF);
			result[1] = (byte)(dlen & 0xFF);

			return ArrayUtils.Concat(result, data);
		}

		[Obsolete("Use ReadUtf(byte[]) instead.")]
		public static string ReadUTF(byte[] data, int startIndex = 0)
		{
			return ReadUtf(data, startIndex);
		}

		public static string ReadUtf(byte[] data, int startIndex = 0)
		{
			const int dataLenBytes = 2;
			var bytesLen = new byte[dataLenBytes];

			Array.Copy(data, startIndex, bytesLen, 0, dataLenBytes);

			// The prefix is big-endian, so on little-endian machines it is reversed before
			// BitConverter reads it.
			if (BitConverter.IsLittleEndian)
				Array.Reverse(bytesLen);

			short strLen = BitConverter.ToInt16(bytesLen, 0);
			return Encoding.UTF8.GetString(data, startIndex + dataLenBytes, strLen);
		}
	}
}
