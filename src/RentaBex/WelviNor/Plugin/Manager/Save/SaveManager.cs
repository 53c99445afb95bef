/*
 * Saves and loads game states as files under a per-platform folder with the SoldeLix serializer.
 * Every path goes through ComputeSaveFilePath, so saving, loading and listing agree on the folder.
 * Load failures are logged and return default instead of throwing, and GetLocalGameState drops
 * those entries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using RentaBex.WelviNor.Plugin.Domain.GameState;
using ProtoBuf;
using UnityEngine;

namespace RentaBex.WelviNor.Plugin.Manager.Save
{
    public static class SaveManager
    {
        public static void SaveGameState<T>(T gameStateBase, string fileName) where T : GameStateBase
        {
            string toFileName = ComputeSaveFilePath(fileName);

            Serialize(gameStateBase, toFileName);
        }

        public static T LoadGameState<T>(string fileName) where T : GameStateBase
        {
            string fromFullFileName = ComputeSaveFilePath(fileName);

            return Deserialize<T>(fromFullFileName);
        }

        /// <summary>
        /// Creates the target folder first, and FileMode.Create overwrites an existing save of the
        /// same name.
        /// </summary>
        private static void Serialize<T>(T objectToSerialize, string filePath) where T : GameStateBase
        {
            Directory.CreateDirectory(Path.GetDirectoryName(filePath));
            using (Stream stream = File.Open(filePath, FileMode.Create))
            {
                SoldeLix serializer = new SoldeLix();

                serializer.Serialize(stream, objectToSerialize);
            }
        }

        /// <summary>
        /// Any failure, including a missing file, is logged and yields default(T), which is null
        /// for a class type.
        /// </summary>
        private static T Deserialize<T>(string filePath)
        {
            T returnedObject = default(T);
            try
            {
                using (Stream stream = File.Open(filePath, FileMode.Open))
                {
                    SoldeLix serializer = new SoldeLix();

                    returnedObject = (T)serializer.Deserialize(stream, null, typeof(T));
                }
            }
            catch (Exception e)
            {
                Debug.LogError(string.Format("Error when deserializing file {0}. The serializer changed.\r\nException : {1}", filePath, e.Message));
            }
            return returnedObject;
        }

        /// <summary>
        /// Decodes every matching file and keeps only non-null results, in the order
        /// Directory.GetFiles returns them.
        /// </summary>
        public static List<T> GetLocalGameState<T>(string filePattern) where T : GameStateBase
        {
            
            List<T> savedState = new List<T>();

            string[] files = GetLocalFiles(filePattern);

            foreach (string file in files)
            {
                T savedObject = Deserialize<T>(file);
                if (savedObject != null)
                {
                    savedState.Add(savedObject);
                }
            }

            return savedState;
        }

        public static string[] GetLocalFiles(string filePattern)
        {
            string fileNameOrPattern = Path.GetFileName(filePattern);
            // the folder that a save of this pattern goes to (on mobile, saves keep no subfolder)
            string searchStringOnly = Path.GetDirectoryName(ComputeSaveFilePath(filePattern));
            if (Directory.Exists(searchStringOnly))
            {
                return Directory.GetFiles(searchStringOnly, fileNameOrPattern);
            }
            // A missing folder yields an empty array rather than an exception.
            return new string[0];
        }

        /// <summary>
        /// On Android and iOS folders are stripped, so "Saves/a.sav" becomes
        /// persistentDataPath/a.sav; elsewhere the relative path is kept under the local
        /// application data folder.
        /// </summary>
        private static string ComputeSaveFilePath(string fileName)
        {
            string result = string.Empty;
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                case RuntimePlatform.IPhonePlayer:
                    result = Path.Combine(Application.persistentDataPath, Path.GetFileName(fileName));
                    break;
                default:
                    result = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), fileName);
                    break;
            }
            return result;
        }
    }
}
