/*
 * Forward-only reader over a zip archive. The constructor opens the file for shared reading,
 * GetZipEntry advances to the next file entry and remembers it, and unZipCurrentEntry copies that
 * entry's data to disk. Calls must alternate in that order, because unZipCurrentEntry reads
 * whatever the stream is positioned on and uses the entry stored by GetZipEntry. Dispose closes
 * the underlying stream.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace SharpZipWrapper
{
    public class ZipFile : IDisposable 
    {
        #region variables ..
        private ZipInputStream zipInputStream = null;

        /// <summary>
        /// Forwards to the input stream's password, so it must be set before encrypted entries are
        /// read.
        /// </summary>
        public string PassWord
        {
            get { return zipInputStream.Password; }
            set { zipInputStream.Password = value; }
        }

        private ZipEntryFile currentEntry = null;


        #endregion variables ..

        #region methods ..
        /// <param name="filePath"></param>
        public ZipFile(string filePath)
        {
            zipInputStream = new ZipInputStream(File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.Read));
        }

        public void Dispose()
        {
            if (zipInputStream != null)
            {
                zipInputStream.Close();
                zipInputStream.Dispose();
            }
        }

        /// <returns></returns>
        public IZipEntryFile  GetZipEntry()
        {
            if (zipInputStream != null)
            {
                ZipEntry entry = null;
                // Directory entries are passed over, so callers only ever see files; null means
                // the archive is exhausted.
                while ((entry = zipInputStream.GetNextEntry()) != null)
                {
                    if (entry.IsFile)
                    {
                        currentEntry = new ZipEntryFile(entry);
                        return currentEntry;
                    }
                }
            }

            return null;
        }

        /// <param name="unZipDir"></param>
        /// <returns></returns>
        public string unZipCurrentEntry(string unZipDir)
        {
            if (zipInputStream == null)
            {
                return null;
            }
            string basePath = Path.GetFullPath(unZipDir + "\\");
            string filepath = unZipDir + "\\" + currentEntry.Directory.Trim();
            string netFile = filepath + "\\" + currentEntry.Name.Trim();
            // Rejects entries that escape the target folder: for an entry ../x.txt under out, the
            // path out\..\x.txt resolves to the parent of out, fails the case-insensitive prefix
            // test, and null is returned without writing.
            if (!Path.GetFullPath(netFile).StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }
            if (!Directory.Exists(filepath))
            {
                Directory.CreateDirectory(filepath);
            }
            using (FileStream stream = File.Create(netFile))
            {
                int size = 1 ;
                byte[] data = new byte[4096];
                // size starts at 1 so the loop is entered; Read returns 0 once the current entry's
                // data is used up.
                while (size > 0)
                {
                    size = zipInputStream.Read(data, 0, data.Length);
                    if (size > 0)
                    {
                        stream.Write(data, 0, size);
                    }
                }
            }
            return netFile;
        }

        

        #endregion methods ..
    }
}
