namespace SharpZipWrapper
{
    /// <summary>
    /// Read-only description of an archive file entry exposed to callers.
    /// </summary>
    public interface IZipEntryFile
    {
        ///<summary>
        ///FullPath
        ///</summary>
        string FullPath { get; }

        ///<summary>
        ///Directory
        ///</summary>
        string Directory { get; }

        ///<summary>
        ///Name
        ///</summary>
        string Name { get; }

        ///<summary>
        ///Extension
        ///</summary>
        string Extension { get; }

        ///<summary>
        ///IsCrypted
        ///</summary>
        bool IsCrypted { get; }
    }
}
