/*
 * One save file at <persistentDataPath>/<subPath>/<fileName>. Its payload is the version (int) the
 * file is written with, then whatever the save or reset callback writes; it is stored through
 * SecureFile, encrypted with the passkey when Encrypted is set. Load hands the payload after the
 * version to the load callback, with that version. Reset lets the reset callback set the defaults
 * and write them, and stores the result like Save. A file is written beside its place first and
 * then moved there, so a failed write leaves the old file whole.
 */
using System;
using System.IO;
using UnityEngine;
using Allalor.Igloo.SaveGame.Security;

namespace Allalor.Igloo.SaveGame
{
	public class StorageFile
	{
		private readonly string m_FullPath;
		private readonly int m_Version;
		private readonly Action<StorageFile, BinaryReader, int> m_Load;
		private readonly Action<StorageFile, BinaryWriter> m_Save;
		private readonly Action<StorageFile, BinaryWriter> m_Reset;

		public StorageFile(string aSubPath, string aFileName, int aVersion,
			Action<StorageFile, BinaryReader, int> aLoad, Action<StorageFile, BinaryWriter> aSave, Action<StorageFile, BinaryWriter> aReset)
		{
			if (IO.PathExt.ContainsInvalidPathChars(aSubPath))
				throw new ArgumentException("Invalid characters in path: " + aSubPath, "aSubPath");
			if (string.IsNullOrEmpty(aFileName) || IO.PathExt.ContainsInvalidFileNameChars(aFileName))
				throw new ArgumentException("Invalid file name: " + aFileName, "aFileName");

			FileName = aFileName;
			m_FullPath = IO.Path.Combine(IO.Path.Combine(Application.persistentDataPath, aSubPath ?? string.Empty), aFileName);
			m_Version = aVersion;
			m_Load = aLoad;
			m_Save = aSave;
			m_Reset = aReset;
		}

		public bool Encrypted { get; set; }

		public string Passkey { get; set; }

		public string FileName { get; private set; }

		public bool Exists()
		{
			return IO.File.Exists(m_FullPath);
		}

		/// <summary>
		/// Reads the file and hands it to the load callback. A missing, damaged or undecryptable file
		/// is logged as an error and gives false; a damaged or undecryptable one is then reset to the
		/// defaults by the reset callback.
		/// </summary>
		public bool Load()
		{
			try
			{
				byte[] content;
				using (var stream = new FileStream(m_FullPath, FileMode.Open, FileAccess.Read))
				{
					content = SecureFile.ReadSecureFile(Passkey, stream);
				}

				using (var reader = new BinaryReader(new MemoryStream(content)))
				{
					int version = reader.ReadInt32();
					m_Load(this, reader, version);
				}
				return true;
			}
			catch (Exception e)
			{
				Debug.LogError("StorageFile: can't load " + m_FullPath + ": " + e.GetType().Name + ": " + e.Message);
				if (Exists())
					Reset();
				return false;
			}
		}

		public void Save()
		{
			Write(m_Save);
		}

		public void Reset()
		{
			Write(m_Reset);
		}

		public void Delete()
		{
			if (Exists())
				IO.File.Delete(m_FullPath);
		}

		private void Write(Action<StorageFile, BinaryWriter> aWriteData)
		{
			byte[] content;
			using (var memory = new MemoryStream())
			{
				using (var writer = new BinaryWriter(memory))
				{
					writer.Write(m_Version);
					aWriteData(this, writer);
				}
				content = memory.ToArray();
			}

			string directory = IO.Path.GetDirectoryName(m_FullPath);
			if (!IO.Directory.Exists(directory))
				IO.Directory.CreateDirectory(directory);

			string tempPath = m_FullPath + ".tmp";
			using (var stream = new FileStream(tempPath, FileMode.Create, FileAccess.Write))
			{
				SecureFile.WriteSecureFile(Encrypted, Passkey, content, stream);
			}
			Delete();
			IO.File.Move(tempPath, m_FullPath);
		}
	}
}
