/*
 * Read-only IZipEntryFile view of a SharpZipLib ZipEntry, deriving every path property from the
 * entry's stored Name with System.IO.Path.
 */
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace SharpZipWrapper
{
    internal class ZipEntryFile:IZipEntryFile
    {
        protected ZipEntry zipEntry;

        public ZipEntryFile(ZipEntry entry)
        {
            this.zipEntry = entry;
        }
        

        public string FullPath
        {
            get
            {
                return zipEntry.Name;
            }
        }

        public string Directory
        {
            get 
            {
                // An entry at the archive root yields an empty string here, and the extractor then
                // writes it into the destination folder itself.
                return Path.GetDirectoryName(zipEntry.Name );
            }
        }

        public string Name
        {
            get 
            {
                 return Path.GetFileName (zipEntry.Name); 
            }
        }

        public string Extension
        {
            get
            {
                return Path.GetExtension(zipEntry.Name );
            }
        }

        public bool IsCrypted
        {
            get
            {
                return zipEntry.IsCrypted;
            }
        }
    }
}
