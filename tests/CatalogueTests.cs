/*
 * Tests the catalogue layer: writing and reading the .dat list, failure handling in the binary
 * save and load, folder scanning with exception folders and extension filters, duplicate,
 * same-content and moved-file searches, ACCompare sorting, detection of files still being written,
 * and cleanup of empty subfolders. ResMgr settings are static and shared by all tests, so tests
 * that change them reset them, as Dispose does for ManualRegExcptionFolder. Every test works in a
 * fresh folder that Dispose deletes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using Xunit;

namespace AssistCollector.Tests
{
    public class CatalogueTests : IDisposable
    {
        readonly string dir = TestFiles.NewDirectory();

        public void Dispose()
        {
            ResMgr.ManualRegExcptionFolder = "";
            Directory.Delete(dir, true);
        }

        [Fact]
        public void CatalogueIsWrittenAndReadBackWithPluginsSetAgainAndABackup()
        {
            ResMgr.AssistCollectorDatFilePath = Path.Combine(dir, "cat", "AssistCollector.dat");
            ACFileInfoList list = new ACFileInfoList();
            list.Add(TestFiles.Entry(TestFiles.Image(dir, "a.png", 10, 10, Color.Red)));
            list.Add(TestFiles.Entry(TestFiles.Write(dir, "b.txt", "b")));
            ACFileIO.WriteACFileInfoList(ref list);

            ACFileInfoList read = new ACFileInfoList();
            ACFileIO.ReadACFileInfoList(ref read);

            Assert.Equal(list.Select(f => f.Path), read.Select(f => f.Path));
            // Items read back must answer IsSupported again, which requires plugins to be
            // reattached on load: the png is supported and the txt is not.
            Assert.True(read[0].IsSupported());
            Assert.True(read[0].IsPreviewSupported());
            Assert.False(read[1].IsSupported());
            Assert.NotEqual(read[0].FileId, read[1].FileId);
            Assert.True(File.Exists(Path.Combine(dir, "cat", "BackUp", "AssistCollector.dat")));
        }

        [Fact]
        public void ADamagedCatalogueOrAFailedSaveLeavesTheFileFreeForTheNextSave()
        {
            string path = TestFiles.Write(dir, "AssistCollector.dat", "damaged");
            Assert.ThrowsAny<Exception>(() => ACFileIO.LoadBinaryFile(path));
            Assert.ThrowsAny<Exception>(() => ACFileIO.SaveBinaryFile(new Container(), path));

            ACFileIO.SaveBinaryFile(new ACFileInfoList(), path);
            Assert.Empty((ACFileInfoList)ACFileIO.LoadBinaryFile(path));
        }

        [Fact]
        public void FolderRegistrationSkipsExceptionFoldersAndTakesOnlyTargetExtensions()
        {
            Directory.CreateDirectory(Path.Combine(dir, "a", "b"));
            Directory.CreateDirectory(Path.Combine(dir, "sk,ip", "c"));
            TestFiles.Image(Path.Combine(dir, "a"), "one.PNG", 4, 4, Color.Red);
            TestFiles.Write(Path.Combine(dir, "a"), "two.txt", "x");
            TestFiles.Write(Path.Combine(dir, "a", "b"), "three.jpg", "x");
            // The quoted path keeps its comma, and its quotes are removed. The unquoted item after
            // the comma keeps its leading space, as the expected array shows.
            ResMgr.ManualRegExcptionFolder = "\"" + Path.Combine(dir, "SK,IP") + "\", " + Path.Combine(dir, "none");
            Assert.Equal(new[] { Path.Combine(dir, "sk,ip"), " " + Path.Combine(dir, "none") }, ResMgr.ManualRegExcptionFolderArray);

            // GetDirs returns the root and every nested folder except those listed: the setting
            // names SK,IP, yet sk,ip and its child c are both left out.
            List<DirectoryInfo> dirs = ACFileIO.GetDirs(dir);
            Assert.Equal(new[] { dir, Path.Combine(dir, "a"), Path.Combine(dir, "a", "b") },
                         dirs.Select(d => d.FullName).OrderBy(n => n));

            TestFiles.UsePlugins();
            // Extensions are passed without a dot, and "png" still matches one.PNG. three.jpg lies
            // in a/b and is not expected, so only a's own files are scanned.
            ACFileInfoList found = ACFileIO.GetACFileInfos(new DirectoryInfo(Path.Combine(dir, "a")), new[] { "png", "jpg" });
            Assert.Equal(new[] { Path.Combine(dir, "a", "one.PNG") }, found.Select(f => f.Path));
        }

        [Fact]
        public void DuplicateSameContentAndMovedFileSearches()
        {
            string first = TestFiles.Write(dir, "first.txt", "same");
            string copy = TestFiles.Write(dir, "copy.txt", "same");
            string other = TestFiles.Write(dir, "other.txt", "else");
            ACFileInfo registered = TestFiles.Entry(first);
            ACFileInfo again = TestFiles.Entry(first);
            ACFileInfo sameContent = TestFiles.Entry(copy);
            ACFileInfo different = TestFiles.Entry(other);
            foreach (ACFileInfo f in new[] { registered, again, sameContent, different })
            {
                // The CRCs must be computed first, because the same-content and moved-file
                // searches compare them.
                f.CalcCrc32();
            }
            ACFileInfoList list = new ACFileInfoList { registered };

            // A different instance with the same path counts as a double registration, but the
            // registered instance itself does not (next line).
            Assert.Same(registered, list.GetDualRegACFileInfo(again));
            Assert.Null(list.GetDualRegACFileInfo(registered));
            Assert.Same(registered, list.GetSameBinalyACFileInfo(sameContent));
            // Same content at the same path is not reported as a same-binary match; it has to be a
            // different file.
            Assert.Null(list.GetSameBinalyACFileInfo(again));
            Assert.Null(list.GetSameBinalyACFileInfo(different));
            Assert.Null(list.GetMoveFileACFileInfo(sameContent));

            // While first.txt exists the copy is not a move. Once first.txt is deleted, the
            // registered entry whose file is gone and whose CRC matches is returned.
            File.Delete(first);
            Assert.Same(registered, list.GetMoveFileACFileInfo(sameContent));
        }

        [Fact]
        public void SortingByEachColumnInBothDirections()
        {
            ACFileInfo small = TestFiles.Entry(TestFiles.Write(dir, "b.zip", "1"));
            ACFileInfo large = TestFiles.Entry(TestFiles.Write(dir, "a.png", "1234"));
            small.CreateDate = new DateTime(2020, 1, 1);
            large.CreateDate = new DateTime(2021, 1, 1);
            small.RegDate = new DateTime(2022, 1, 1);
            large.RegDate = new DateTime(2019, 1, 1);
            // small is b.zip with 1 byte, and large is a.png with 4 bytes. Ascending order puts
            // "a.png" before "b.zip" by name, path and extension; small first by size, FileId and
            // CreateDate (2020 before 2021); and large first by RegDate (2019 before 2022).
            var expected = new Dictionary<string, ACFileInfo>
            {
                { "FileId", small }, { "Name", large }, { "Size", small }, { "Path", large },
                { "Extension", large }, { "CreateDate", small }, { "RegDate", large },
            };
            foreach (var column in expected)
            {
                List<ACFileInfo> list = new List<ACFileInfo> { large, small };
                list.Sort(new ACCompare(column.Key, ListSortDirection.Ascending));
                Assert.Same(column.Value, list[0]);
                list.Sort(new ACCompare(column.Key, ListSortDirection.Descending));
                Assert.NotSame(column.Value, list[0]);
            }
            // An unknown column name compares as equal, so the sort leaves the order unchanged.
            Assert.Equal(0, new ACCompare("Unknown", ListSortDirection.Ascending).Compare(small, large));
        }

        [Fact]
        public void AFileHeldOpenForWritingIsStillBeingWritten()
        {
            string path = TestFiles.Write(dir, "w.png", "data");
            using (new FileStream(path, FileMode.Open, FileAccess.Write, FileShare.None))
            {
                // The handle opened with FileShare.None makes the file count as still being
                // written; once it is closed, the same call returns false.
                Assert.True(ACFileIO.IsDuringWrite(path, 10, 2));
            }
            Assert.False(ACFileIO.IsDuringWrite(path, 10, 2));
        }

        [Fact]
        public void AutoRegistrationCleanupRemovesEmptySubfoldersAndLeavesFiles()
        {
            Directory.CreateDirectory(Path.Combine(dir, "empty", "deeper"));
            // true means every subfolder is gone, including the nested empty/deeper.
            Assert.True(ACFileIO.DeleteSubDirectorys(dir));
            Assert.Empty(Directory.GetDirectories(dir));

            Directory.CreateDirectory(Path.Combine(dir, "full"));
            TestFiles.Write(Path.Combine(dir, "full"), "left.txt", "x");
            // A folder that still holds a file is kept, and the call returns false.
            Assert.False(ACFileIO.DeleteSubDirectorys(dir));
            Assert.True(File.Exists(Path.Combine(dir, "full", "left.txt")));

            File.Delete(Path.Combine(dir, "full", "left.txt"));
            TestFiles.Write(dir, "top.txt", "x");
            // The empty "full" folder is now removed, but the call still returns false because of
            // top.txt, so a file directly in the root also counts. The root folder itself is never
            // deleted.
            Assert.False(ACFileIO.DeleteSubDirectorys(dir));
            Assert.Empty(Directory.GetDirectories(dir));
            Assert.True(File.Exists(Path.Combine(dir, "top.txt")));
        }
    }
}
