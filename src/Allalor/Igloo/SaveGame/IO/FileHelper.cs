/*
 * Wraps the System.IO directory, file and path calls that save-game code uses, and makes paths use
 * '/' as the separator. Directory and File pass each call straight through to System.IO. Path
 * reads the invalid-character sets once and returns them. PathExt checks strings against those
 * sets and rebuilds paths with '/'.
 */
using System;
using System.IO;
using Language = Allalor.Igloo.SaveGame.IO;

namespace Allalor.Igloo.SaveGame.IO
{
    internal static class Directory
    {
         public static bool Exists(string aPath)
         {
             return System.IO.Directory.Exists(aPath);
         }

         public static DirectoryInfo CreateDirectory(string aPath)
         {
             return System.IO.Directory.CreateDirectory(aPath);
         }
    }

    internal static class File
    {
        public static bool Exists(string aFullPathFile)
        {
            return System.IO.File.Exists(aFullPathFile);
        }

        public static void Delete(string aFullPathFile)
        {
            System.IO.File.Delete(aFullPathFile);
        }

        public static void Move(string aFullPathFile, string aNewFullPathFile)
        {
            System.IO.File.Move(aFullPathFile, aNewFullPathFile);
        }
    }
}

namespace Allalor.Igloo.SaveGame.IO
{
    internal static class Path
    {
        public const char DirectorySeparatorChar = '/';

        /// <summary>
        /// Both arrays are read once when the type is first used, and the getters return these same
        /// instances, so a caller that edits an array changes every later check.
        /// </summary>
        private static readonly char[] INVALID_PATH_CHARS = System.IO.Path.GetInvalidPathChars();
        private static readonly char[] INVALID_FILE_NAME_CHARS = System.IO.Path.GetInvalidFileNameChars();

        public static string Combine(string aPath1, string aPath2)
        {
            // Only the platform separator is swapped after combining: on Windows, "saves" and
            // "slot1" become "saves\slot1", then "saves/slot1".
            return System.IO.Path.Combine(aPath1, aPath2).Replace(System.IO.Path.DirectorySeparatorChar, DirectorySeparatorChar);
        }

        public static string GetDirectoryName(string aPath)
        {
            return System.IO.Path.GetDirectoryName(aPath);
        }

        public static char[] GetInvalidPathChars()
        {
            return INVALID_PATH_CHARS;
        }

        public static char[] GetInvalidFileNameChars()
        {
            return INVALID_FILE_NAME_CHARS;
        }
    }

    internal static class PathExt
    {
        public static bool ContainsInvalidPathChars(string aPath)
        {
            // A null string is treated as empty, so it gives false instead of throwing.
            return (aPath ?? string.Empty).IndexOfAny(Path.GetInvalidPathChars()) >= 0;
        }

        public static bool ContainsInvalidFileNameChars(string aFile)
        {
            return (aFile ?? string.Empty).IndexOfAny(Path.GetInvalidFileNameChars()) >= 0;
        }

        private static readonly char[] VALID_SEPARATORS = { Language.Path.DirectorySeparatorChar, System.IO.Path.DirectorySeparatorChar };
        public static string Sanitize(string aPath)
        {
            // Splits on both '/' and the platform separator and drops empty pieces, so repeated,
            // leading or trailing separators collapse. On Windows, "a//b\c" becomes "a/b/c/". The
            // result always ends in '/', and an empty input gives "/".
            var split = aPath.Split(VALID_SEPARATORS, StringSplitOptions.RemoveEmptyEntries);
            return string.Join(Language.Path.DirectorySeparatorChar.ToString(), split) + Language.Path.DirectorySeparatorChar;
        }
    }
}
