/*
 * File and folder helpers over System.IO: creating and deleting folders, changing the read-only
 * flag, moves that overwrite, creating files under a free name, and converting bytes and strings.
 * Overwriting and deleting go through ForceDelete, which clears the read-only flag first, so
 * MoveFileForced, MoveFileToDir and MoveFiles can also replace read-only targets.
 */
using System;
using System.IO;
using System.Text;

namespace CompactUtilities
{
    public static class FileHelper
    {
        #region directories
        public static void CreateDir(string path)
        {
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
        }

        /// <summary>
        /// Deletes the folder and everything below it, read-only files included.
        /// </summary>
        public static void DeleteDirectory(string path)
        {
            // Read-only files are cleared first, because a recursive delete can fail on them.
            foreach (string file in Directory.GetFiles(path, "*", SearchOption.AllDirectories))
            {
                RemoveReadOnly(file);
            }
            Directory.Delete(path, true);
        }
        #endregion

        #region attributes
        public static void SetReadOnly(string path, bool readOnly)
        {
            FileAttributes attributes = File.GetAttributes(path);
            // Only the ReadOnly bit changes; for example, Archive|ReadOnly becomes Archive when
            // readOnly is false, and Archive is kept.
            File.SetAttributes(path, readOnly ? (attributes | FileAttributes.ReadOnly) : (attributes & ~FileAttributes.ReadOnly));
        }

        public static void RemoveReadOnly(string path)
        {
            SetReadOnly(path, false);
        }

        public static void SetLastWriteTime(string path, DateTime lastWriteTime)
        {
            File.SetLastWriteTime(path, lastWriteTime);
        }

        public static long GetSize(string path)
        {
            return new FileInfo(path).Length;
        }

        /// <summary>
        /// Oldest first.
        /// </summary>
        public static void SortByCreationDate(ref FileInfo[] files)
        {
            // Sorted in place, the reverse of the newest-first order of CompareFileInfoByDate.
            Array.Sort<FileInfo>(files, (a, b) => a.CreationTime.CompareTo(b.CreationTime));
        }
        #endregion

        #region delete and move
        /// <summary>
        /// Deletes the file even when read-only; a missing file is not an error.
        /// </summary>
        public static void ForceDelete(string path)
        {
            if (File.Exists(path))
            {
                RemoveReadOnly(path);
                File.Delete(path);
            }
        }

        public static void MoveFile(string source, string dest)
        {
            File.Move(source, dest);
        }

        /// <summary>
        /// Replaces dest if it exists.
        /// </summary>
        public static void MoveFileForced(string source, string dest)
        {
            // The destination is removed first because File.Move throws when dest already exists.
            ForceDelete(dest);
            File.Move(source, dest);
        }

        public static void MoveFileToDir(string file, string dir)
        {
            CreateDir(dir);
            // Keeps the file name, replacing a file of that name already in dir.
            MoveFileForced(file, Path.Combine(dir, Path.GetFileName(file)));
        }

        public static void MoveFiles(string sourceDir, string destDir)
        {
            CreateDir(destDir);
            // Only files directly in sourceDir are moved; subfolders and their contents stay.
            foreach (string file in Directory.GetFiles(sourceDir))
            {
                MoveFileToDir(file, destDir);
            }
        }

        /// <summary>
        /// Opens a new file at path, or at "name_1.ext", "name_2.ext"... if that name is taken.
        /// </summary>
        public static FileStream CreateUniqueFile(string path)
        {
            string dir = Path.GetDirectoryName(path);
            string name = Path.GetFileNameWithoutExtension(path);
            string ext = Path.GetExtension(path);
            string candidate = path;
            // i numbers the fallback names: with report.txt and report_1.txt present, the first
            // try fails, then report_1 fails, and report_2.txt is created.
            for (int i = 1; ; i++)
            {
                try
                {
                    // CreateNew fails on an existing file; an IOException is retried only when the
                    // candidate exists, so other errors, such as a missing folder, propagate.
                    return new FileStream(candidate, FileMode.CreateNew, FileAccess.Write);
                }
                catch (IOException) when (File.Exists(candidate))
                {
                    candidate = Path.Combine(dir, name + "_" + i + ext);
                }
            }
        }
        #endregion

        #region bytes
        public static byte[] GetBytes(string path)
        {
            return File.ReadAllBytes(path);
        }

        public static void WriteBytes(string path, byte[] bytes)
        {
            File.WriteAllBytes(path, bytes);
        }

        /// <summary>
        /// One byte per character (the protocol writes the length in characters before the bytes).
        /// </summary>
        public static byte[] GetBytesFromString(string text)
        {
            // ASCII turns each non-ASCII character into '?', so the byte count always equals the
            // character count.
            return Encoding.ASCII.GetBytes(text);
        }

        public static string ReadStringFromBytes(byte[] bytes)
        {
            // ASCII bytes written by GetBytesFromString decode back unchanged as UTF-8.
            return Encoding.UTF8.GetString(bytes);
        }
        #endregion
    }
}
