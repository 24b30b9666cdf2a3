/*
 * Tests the SharpZipWrapper archive helpers against real files. The first test round-trips two
 * files through a plain and a password-protected zip, checks encryption detection and CRC32, and
 * checks how missing inputs fail. The second test builds a zip by hand with an entry that climbs
 * out of the target folder, and checks that the entry-by-entry reader skips it. Each test gets its
 * own folder from TestFiles.NewDirectory, and Dispose deletes that folder recursively.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using SharpZipWrapper;
using Xunit;

namespace AssistCollector.Tests
{
    public class ArchiverTests : IDisposable
    {
        readonly string dir = TestFiles.NewDirectory();

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        [Fact]
        public void CompressAndDecompressRoundTripWithAndWithoutPassword()
        {
            string a = TestFiles.Write(dir, "a.txt", "alpha");
            string b = TestFiles.Write(dir, "b.bin", "bravo bravo bravo");

            Assert.True(Archiver.Compress(Path.Combine(dir, "plain.zip"), new[] { a, b }));
            // The "out" folder does not exist yet, so the test expects Compress to create the
            // archive's parent directory.
            Assert.True(Archiver.Compress(Path.Combine(dir, "out", "locked.zip"), new[] { a, b }, "pw"));
            Assert.False(Archiver.IsCrypted(Path.Combine(dir, "plain.zip")));
            Assert.True(Archiver.IsCrypted(Path.Combine(dir, "out", "locked.zip")));

            // The target folders x1 and x2 don't exist either, so Decompress has to create them.
            Assert.True(Archiver.Decompress(Path.Combine(dir, "plain.zip"), Path.Combine(dir, "x1")));
            Assert.True(Archiver.Decompress(Path.Combine(dir, "out", "locked.zip"), Path.Combine(dir, "x2"), "pw"));
            foreach (string x in new[] { "x1", "x2" })
            {
                Assert.Equal("alpha", File.ReadAllText(Path.Combine(dir, x, "a.txt")));
                Assert.Equal("bravo bravo bravo", File.ReadAllText(Path.Combine(dir, x, "b.bin")));
            }
            Assert.Equal(Archiver.GetCrc32(a), Archiver.GetCrc32(Path.Combine(dir, "x2", "a.txt")));
            Assert.NotEqual(Archiver.GetCrc32(a), Archiver.GetCrc32(b));
            // A missing file makes GetCrc32 throw an IOException-derived exception, while
            // Decompress on a missing zip returns false instead.
            Assert.ThrowsAny<IOException>(() => Archiver.GetCrc32(Path.Combine(dir, "missing.txt")));
            Assert.False(Archiver.Decompress(Path.Combine(dir, "missing.zip"), Path.Combine(dir, "x3")));
        }

        [Fact]
        public void EntryLeavingTheDestinationIsSkipped()
        {
            string zip = Path.Combine(dir, "slip.zip");
            using (ZipOutputStream zos = new ZipOutputStream(File.Create(zip)))
            {
                foreach (string name in new[] { "../evil.txt", "sub/good.txt" })
                {
                    zos.PutNextEntry(new ZipEntry(name));
                    byte[] data = System.Text.Encoding.ASCII.GetBytes(name);
                    zos.Write(data, 0, data.Length);
                }
            }
            string dest = Path.Combine(dir, "dest");
            Directory.CreateDirectory(dest);
            using (SharpZipWrapper.ZipFile zf = new SharpZipWrapper.ZipFile(zip))
            {
                // The entry was written as "../evil.txt", but the wrapper reports only the file
                // name "evil.txt".
                Assert.Equal("evil.txt", zf.GetZipEntry().Name);
                // A null result means the entry was skipped. The reader still moves on, so the
                // next GetZipEntry returns sub/good.txt.
                Assert.Null(zf.unZipCurrentEntry(dest));
                IZipEntryFile entry = zf.GetZipEntry();
                // Extension includes the leading dot.
                Assert.Equal(".txt", entry.Extension);
                Assert.NotNull(zf.unZipCurrentEntry(dest));
                // After the last entry, GetZipEntry returns null.
                Assert.Null(zf.GetZipEntry());
            }
            // dest/../evil.txt would resolve to dir/evil.txt, so this checks that nothing escaped
            // the destination folder.
            Assert.False(File.Exists(Path.Combine(dir, "evil.txt")));
            Assert.Equal("sub/good.txt", File.ReadAllText(Path.Combine(dest, "sub", "good.txt")));
        }
    }
}
