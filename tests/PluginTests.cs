/*
 * Tests the plugins loaded by Plugin: the deselect list, thumbnail geometry for images and zips,
 * extension support, and the preview lifecycle inside a TestMainWindow's PreviewPanel. Plugins
 * that show a preview need SetMainWindow first, so they know which panel to fill. The sample media
 * files contain plain text, so these tests only check how the plugins handle controls and state.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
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
            // Returns the first loaded plugin that accepts the extension. If none does, First
            // throws InvalidOperationException.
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
                // A 400×200 image in a 100×80 cell is scaled by min(100/400, 80/200) = 0.25 to
                // 100×50 and centred, so rows 15 to 64 are blue. Rows 8 and 71 fall outside that
                // band and show the window colour, while the bitmap keeps the full cell size.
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
                    // readme.txt comes first in the archive but is skipped, so the red png is
                    // drawn. At (14,88) something other than the image is expected.
                    Assert.Equal(Color.Red.ToArgb(), thumbnail.GetPixel(50, 50).ToArgb());
                    Assert.Equal(Color.Red.ToArgb(), thumbnail.GetPixel(38, 88).ToArgb());
                    Assert.NotEqual(Color.Red.ToArgb(), thumbnail.GetPixel(14, 88).ToArgb());
                }
                using (Bitmap thumbnail = zip.GetThumbnail(locked, ".zip", 100, 100))
                {
                    // For the encrypted archive the image is not drawn in the centre, and the two
                    // points near the bottom show the same colour.
                    Assert.NotEqual(Color.Red.ToArgb(), thumbnail.GetPixel(50, 50).ToArgb());
                    Assert.Equal(thumbnail.GetPixel(14, 88).ToArgb(), thumbnail.GetPixel(38, 88).ToArgb());
                }
            }
        }

        [Fact]
        public void EachPluginPreviewLivesInThePanelFromAddToRemove()
        {
            string[] files =
            {
                TestFiles.Image(dir, "p.png", 40, 20, Color.Red),
                TestFiles.Write(dir, "m.swf", "swf"),
                TestFiles.Write(dir, "v.mp4", "mp4"),
            };
            Archiver.Compress(Path.Combine(dir, "z.zip"), new[] { files[0] });
            using (Plugin plugin = new Plugin())
            using (TestMainWindow window = new TestMainWindow())
            {
                plugin.SetMainWindow(window);
                foreach (string path in new[] { files[0], files[1], files[2], Path.Combine(dir, "z.zip") })
                {
                    string ext = Path.GetExtension(path);
                    IACPlugin p = Find(plugin, ext);
                    // BeginPreview fails until AddPreviewInstance has put the plugin's controls
                    // into the panel. A second AddPreviewInstance returns false because they are
                    // already there.
                    Assert.False(p.BeginPreview(path, ext));
                    Assert.True(p.AddPreviewInstance());
                    Assert.False(p.AddPreviewInstance());
                    int controls = window.PreviewPanel.Controls.Count;
                    Assert.True(controls > 0);
                    Assert.True(p.BeginPreview(path, ext));
                    p.StopPreview();
                    // A preview can start again after StopPreview, and only RemovePreviewInstance
                    // takes the controls out of the panel.
                    Assert.True(p.BeginPreview(path, ext));
                    p.StopPreview();
                    p.RemovePreviewInstance();
                    Assert.Empty(window.PreviewPanel.Controls);
                }
            }
        }

        [Fact]
        public void BasicImageFormatKnowsItsExtensionsAndRotatesThePreview()
        {
            using (Plugin plugin = new Plugin())
            using (TestMainWindow window = new TestMainWindow())
            {
                plugin.SetMainWindow(window);
                IACPlugin basic = Find(plugin, ".png");
                foreach (string ext in new[] { ".jpeg", ".JPG", ".png", ".bmp", ".tiff", ".tif", ".gif" })
                {
                    Assert.True(basic.IsSupported(ext));
                }
                // An extension is only accepted with its leading dot, and case does not matter.
                Assert.False(basic.IsSupported("png"));
                Assert.False(basic.IsSupported(".webp"));
                Assert.False(basic.IsThumbnailGeneratedAsync(".png"));

                basic.AddPreviewInstance();
                basic.BeginPreview(TestFiles.Image(dir, "wide.jpg", 200, 100, Color.Red), ".jpg");
                PictureBox box = TestFiles.Find<PictureBox>(window.PreviewPanel);
                Application.DoEvents();
                foreach (Control c in window.PreviewPanel.Controls)
                {
                    if (c.Text == "右回転")
                    {
                        ((Button)c).PerformClick();
                    }
                }
                // Rotating right once turns the 200×100 image into 100×200. The button is found by
                // its caption.
                Assert.Equal(new Size(100, 200), box.Image.Size);
                basic.ClickEnterOnList("", ".jpg");
                // Enter on the list is expected to change the main window's size exactly once.
                Assert.Equal(1, window.SizeChanges);
                basic.RemovePreviewInstance();
            }
        }

        [Fact]
        public void MediaPlayerThumbnailFlagsFollowTheExtensionList()
        {
            using (Plugin plugin = new Plugin())
            {
                IACPlugin media = Find(plugin, ".mp4");
                // The extension check ignores case. For .mp3, whether the thumbnail is generated
                // asynchronously matches whether thumbnails are supported at all.
                Assert.True(media.IsThumbnailSupported(".MP4"));
                Assert.False(media.IsThumbnailSupported(".mp3"));
                Assert.False(media.IsThumbnailSupported(".wav"));
                Assert.True(media.IsThumbnailSupported(".fll"));
                Assert.False(media.IsThumbnailSupported(".xyz"));
                Assert.Equal(media.IsThumbnailSupported(".mp3"), media.IsThumbnailGeneratedAsync(".mp3"));
                // Without the Windows shell there is no video thumbnail; ACFileInfo then shows the icon.
                Assert.Null(new Win32Wrappers.ShellThumbnail().GetThumbnail(TestFiles.Write(dir, "v.mp4", "x"), Guid.Empty));
            }
        }

        [Fact]
        public void SwfThumbnailIsCapturedFromThePlayer()
        {
            using (Plugin plugin = new Plugin())
            using (TestMainWindow window = new TestMainWindow())
            {
                plugin.SetMainWindow(window);
                using (Bitmap thumbnail = Find(plugin, ".swf").GetThumbnail(TestFiles.Write(dir, "m.swf", "x"), ".swf", 80, 60))
                {
                    // The bitmap has the requested 80×60 size, and its corner is black, taken from
                    // the player it was captured from.
                    Assert.Equal(new Size(80, 60), thumbnail.Size);
                    Assert.Equal(Color.Black.ToArgb(), thumbnail.GetPixel(2, 2).ToArgb());
                }
                // Capturing the thumbnail must leave no player control behind in the preview
                // panel.
                Assert.Empty(window.PreviewPanel.Controls);
            }
        }
    }
}
