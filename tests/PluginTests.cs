using System;
using System.Drawing;
using System.IO;
using System.Linq;
using ACPlugin;
using SharpZipWrapper;
using Xunit;

namespace AssistCollector.Tests
{
    public class PluginTests : IDisposable
    {
        readonly string dir = TestFiles.NewDirectory();

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        static IACPlugin Find(Plugin plugin, string extension)
        {
            return plugin.Instances.First(p => p.IsSupported(extension));
        }

        [Fact]
        public void PluginLoadsThePluginsFolderLessItsDeselectList()
        {
            using (Plugin all = new Plugin())
            using (Plugin some = new Plugin(new[] { "ZIPFORMAT.DLL" }))
            {
                string[] names = all.Instances.Select(p => p.GetType().FullName).OrderBy(n => n).ToArray();
                Assert.Contains("BasicImageFormat.BasicImageFormat", names);
                Assert.Contains("ZipFormat.ZipFormat", names);
                Assert.DoesNotContain(some.Instances, p => p.IsSupported(".zip"));
                Assert.Contains(some.Instances, p => p.IsSupported(".PNG"));
            }
        }

        [Fact]
        public void BasicImageFormatFitsTheImageIntoTheCell()
        {
            string png = TestFiles.Image(dir, "wide.png", 400, 200, Color.Blue);
            using (Plugin plugin = new Plugin())
            using (Bitmap thumbnail = Find(plugin, ".png").GetThumbnail(png, ".png", 100, 80))
            {
                Assert.Equal(new Size(100, 80), thumbnail.Size);
                Assert.Equal(Color.Blue.ToArgb(), thumbnail.GetPixel(50, 40).ToArgb());
                Assert.Equal(SystemColors.Window.ToArgb(), thumbnail.GetPixel(50, 8).ToArgb());
                Assert.Equal(SystemColors.Window.ToArgb(), thumbnail.GetPixel(50, 71).ToArgb());
            }
        }

        [Fact]
        public void ZipFormatThumbnailShowsTheFirstSupportedEntryAndTheLockBadge()
        {
            Directory.CreateDirectory(Path.Combine(dir, "in"));
            string text = TestFiles.Write(Path.Combine(dir, "in"), "readme.txt", "not an image");
            string png = TestFiles.Image(Path.Combine(dir, "in"), "red.png", 100, 100, Color.Red);
            string plain = Path.Combine(dir, "plain.zip");
            string locked = Path.Combine(dir, "locked.zip");
            Archiver.Compress(plain, new[] { text, png });
            Archiver.Compress(locked, new[] { text, png }, "pw");
            using (Plugin plugin = new Plugin())
            {
                IACPlugin zip = Find(plugin, ".zip");
                using (Bitmap thumbnail = zip.GetThumbnail(plain, ".zip", 100, 100))
                {
                    Assert.Equal(Color.Red.ToArgb(), thumbnail.GetPixel(50, 50).ToArgb());
                    Assert.Equal(Color.Red.ToArgb(), thumbnail.GetPixel(38, 88).ToArgb());
                    Assert.NotEqual(Color.Red.ToArgb(), thumbnail.GetPixel(14, 88).ToArgb());
                }
                using (Bitmap thumbnail = zip.GetThumbnail(locked, ".zip", 100, 100))
                {
                    Assert.NotEqual(Color.Red.ToArgb(), thumbnail.GetPixel(50, 50).ToArgb());
                    Assert.Equal(thumbnail.GetPixel(14, 88).ToArgb(), thumbnail.GetPixel(38, 88).ToArgb());
                }
            }
        }
    }
}
