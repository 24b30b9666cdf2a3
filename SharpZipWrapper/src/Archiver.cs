/*
 * Static helpers for zip archives built on SharpZipLib. Compress writes the given files as flat
 * entries into a new archive, optionally with a password. Decompress extracts every file entry
 * into a folder, IsCrypted reports whether any file entry is encrypted, and GetCrc32 checksums one
 * file. Reading goes through this namespace's ZipFile, which walks entries in order, while writing
 * uses ZipOutputStream directly. I/O and format failures come back as exceptions rather than as
 * false.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Checksum;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;


namespace SharpZipWrapper
{
    public class Archiver
    {
        /// <param name="archiveFilePath"></param>
        /// <returns></returns>
        public static bool IsCrypted( string archiveFilePath  )
        {
            using (ZipFile zipFile = new ZipFile(archiveFilePath))
            {
                IZipEntryFile entry = null;
                // GetZipEntry skips directory entries and returns null after the last one, so only
                // files are tested, and the loop stops at the first encrypted one without reading
                // further.
                while ((entry = zipFile.GetZipEntry()) != null)
                {
                    if (entry.IsCrypted)
                    {
                        return true;
                    }
                }
            }
            // Reached when no file entry is encrypted, including an archive with no file entries
            // at all.
            return false;
        }

        /// <param name="archiveFilePath"></param>
        /// <param name="filePaths"></param>
        /// <returns></returns>
        public static bool Compress(string archiveFilePath, string[] filePaths)
        {
            return Compress(archiveFilePath, filePaths, null);
        }

        /// <param name="archiveFilePath"></param>
        /// <param name="filePaths"></param>
        /// <param name="passWord"></param>
        /// <returns></returns>
        public static bool Compress(string archiveFilePath, string[] filePaths, string passWord)
        {
            // Creates the archive's folder when it is missing; a bare file name has an empty
            // directory name and lands in the current folder.
            string archiveDir = Path.GetDirectoryName(archiveFilePath);
            if (!string.IsNullOrEmpty(archiveDir) && !Directory.Exists(archiveDir))
            {
                Directory.CreateDirectory(archiveDir);
            }

            using (ZipOutputStream zipOutStream = new ZipOutputStream(File.Create(archiveFilePath)))
            {
                bool isCrypted = false;
                Crc32 zipCrc32 = new Crc32();
                zipOutStream.SetLevel(ICSharpCode.SharpZipLib.Zip.Compression.Deflater.BEST_COMPRESSION);
                // Only a non-null password turns on encryption, and the same flag is then applied
                // to every entry below.
                if (passWord != null)
                {
                   zipOutStream.Password = passWord;
                   isCrypted = true;
                } 
                // Each file is read twice: once to compute its CRC, which is set on the entry
                // before PutNextEntry writes the header, and once to stream the data into the
                // archive.
                foreach (string filePath in filePaths)
                {
                    byte[] data = new byte[4096];
                    using (FileStream fileStream = File.OpenRead(filePath))
                    {
                        zipCrc32.Reset();
                        int size = 0;
                        do
                        {
                            size = fileStream.Read(data, 0, data.Length);
                            // The final read returns 0, which adds an empty segment and ends the
                            // loop.
                            zipCrc32.Update(new ArraySegment<byte>(data, 0, size));
                        }
                        while (size > 0);
                    }

                    // Entries are named by file name only, so folder structure is dropped and two
                    // inputs with the same name produce two entries of that name.
                    ZipEntry zipEntry = new ZipEntry(Path.GetFileName(filePath));
                    zipEntry.DateTime = DateTime.Now;
                    zipEntry.IsCrypted = isCrypted;
                    zipEntry.Crc = zipCrc32.Value;
                    zipOutStream.PutNextEntry(zipEntry);

                    using (FileStream fileStream = File.OpenRead(filePath))
                    {
                        int size = 0;
                        do
                        {
                            size = fileStream.Read(data, 0, data.Length);
                            zipOutStream.Write(data, 0, size);
                        }
                        while (size > 0);
                    }
                }
            }
            // Reached only when every file was written; any failure throws instead.
            return true;
        }

        /// <param name="archiveFilePath"></param>
        /// <param name="destFolderPath"></param>
        /// <returns></returns>
        public static bool Decompress(string archiveFilePath, string destFolderPath)
        {
            return Decompress(archiveFilePath, destFolderPath, null);
        }

        /// <param name="archiveFilePath"></param>
        /// <param name="destFolderPath"></param>
        /// <param name="passWord"></param>
        /// <returns></returns>
        public static bool Decompress(string archiveFilePath, string destFolderPath, string passWord)
        {
            // A missing archive yields false rather than an exception, and the destination folder
            // is created if absent.
            if (!File.Exists(archiveFilePath))
            {
                return false;
            }
            if (!Directory.Exists(destFolderPath))
            {
                Directory.CreateDirectory(destFolderPath);
            }
            using (ZipFile zipFile = new ZipFile(archiveFilePath))
            {
                if (passWord != null)
                {
                    // Set before the first entry is fetched so that encrypted entries can be
                    // decrypted as they are read.
                    zipFile.PassWord = passWord;
                }
                while (zipFile.GetZipEntry() != null)
                {
                    // Extracts the entry just returned; unZipCurrentEntry skips entries whose path
                    // would resolve outside destFolderPath.
                    zipFile.unZipCurrentEntry(destFolderPath);
                } 
            }
            return true;
        }

        
        /// <returns></returns>
        public static long GetCrc32(string fileName)
        {
            Crc32 crc = new Crc32();
            byte[] data = new byte[4096];
            // A file that cannot be opened or read throws to the caller, so no checksum of empty
            // or partial data is returned.
            using (FileStream fileStream = File.OpenRead(fileName))
            {
                int size = 0;
                do
                {
                    size = fileStream.Read(data, 0, data.Length);
                    crc.Update(new ArraySegment<byte>(data, 0, size));
                }
                while (size > 0);
            }
            return crc.Value;
        }

    }
}
