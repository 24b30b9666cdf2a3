/*
 * Checks how ACFileInfo makes, caches, reloads and drops thumbnails, and what it returns for a
 * file with no image or no file at all. Each test points ResMgr.ThumbnailFolder into its own temp
 * folder, and Dispose deletes that folder along with the cache.
 */
using System;
using System.Drawing;
using System.IO;
using Xunit;

namespace AssistCollector.Tests
{
    public class ThumbnailTests : IDisposable
    {
        readonly string dir = TestFiles.NewDirectory();

        public ThumbnailTests()
        {
            ResMgr.ThumbnailFolder = Path.Combine(dir, "thumbs");
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        [Fact]
        public void ThumbnailIsCachedAsJpegAndReusedFromTheCache()
        {
            ACFileInfo entry = TestFiles.Entry(TestFiles.Image(dir, "red.png", 40, 40, Color.Red));
            Assert.False(entry.ThumbnailExists(30, 30));
            Assert.True(entry.CreateThumbnail(30, 30));
            string cache = Path.Combine(ResMgr.ThumbnailFolder, entry.ThumbnailName);
            // Disposing releases the lock that Image.FromFile holds on the file, which File.Copy
            // below needs in order to overwrite the cache.
            using (Image jpeg = Image.FromFile(cache))
            {
                Assert.Equal(System.Drawing.Imaging.ImageFormat.Jpeg.Guid, jpeg.RawFormat.Guid);
            }

            // The cache, not the file, answers once the image has left memory.
            entry.ClearThumbnail();
            TestFiles.Image(ResMgr.ThumbnailFolder, "blue.png", 30, 30, Color.Blue);
            // The cache now holds a blue picture while the source stays red, so a blue result can
            // only have come from the cache.
            File.Copy(Path.Combine(ResMgr.ThumbnailFolder, "blue.png"), cache, true);
            Assert.True(entry.ThumbnailExists(30, 30));
            Color pixel = entry.GetThumbnail(30, 30).GetPixel(15, 15);
            Assert.True(pixel.B > 200 && pixel.R < 50);

            // Deleting the entry's registration removes its cache file.
            entry.Dispose(true);
            Assert.False(File.Exists(cache));
        }

        [Fact]
        public void UnsupportedAndMissingFilesFallBackToIcons()
        {
            ACFileInfo text = TestFiles.Entry(TestFiles.Write(dir, "note.txt", "x"));
            Assert.False(text.CreateThumbnail(32, 32));
            // No thumbnail is made, yet a 32 by 32 image still comes back and afterwards counts as
            // existing.
            Assert.Equal(new Size(32, 32), text.GetThumbnail(32, 32).Size);
            Assert.True(text.ThumbnailExists(32, 32));

            ACFileInfo gone = TestFiles.Entry(TestFiles.Image(dir, "gone.png", 8, 8, Color.Red));
            File.Delete(gone.Path);
            Assert.False(gone.CreateThumbnail(32, 32));
            Assert.NotNull(gone.GetThumbnail(32, 32));
            // Unlike the text file's image, the fallback for a missing file is not counted as an
            // existing thumbnail.
            Assert.False(gone.ThumbnailExists(32, 32));
        }
    }
}
