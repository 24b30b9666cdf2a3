/*
 * Checks that WndView, given a title and a list of paths, lists and previews them in its own
 * ThumbnailDGViewWndView. While the window is open it uses a different ACFileInfo.Plugins instance
 * from the caller's, and on close it restores the caller's instance and empties the preview panel.
 * The constructor points the static ResMgr.ThumbnailFolder into this test's folder before each
 * test.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using ACPlugin;
using Xunit;

namespace AssistCollector.Tests
{
    public class FileListWindowTests : IDisposable
    {
        readonly string dir = TestFiles.NewDirectory();

        public FileListWindowTests()
        {
            ResMgr.ThumbnailFolder = Path.Combine(dir, "thumbs");
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        [Fact]
        public void FileListWindowListsAndPreviewsTheFilesItIsHandedThenGivesThePluginsBack()
        {
            TestFiles.UsePlugins();
            Plugin callers = ACFileInfo.Plugins;
            string[] files =
            {
                TestFiles.Image(dir, "first.png", 30, 20, Color.Red),
                TestFiles.Write(dir, "second.txt", "x"),
            };
            WndView view = new WndView("archive.zip", files);
            Assert.NotSame(callers, ACFileInfo.Plugins);
            view.Show();
            // Lets queued window messages run, so the first row is selected and previewed before
            // the grid is inspected.
            Application.DoEvents();

            ThumbnailDGViewWndView grid = TestFiles.Find<ThumbnailDGViewWndView>(view);
            Assert.Equal(2, grid.FileCount);
            Assert.Equal(0, grid.CurrentFileIndex);
            Assert.Equal(0, grid.FirstDisplayFileIndex);
            Assert.Equal("archive.zip", view.Text);
            Assert.NotNull(TestFiles.Find<PictureBox>(view.PreviewPanel).Image);

            // Enter enlarges the preview and stays on the row.
            DataGridView dgv = TestFiles.Find<DataGridView>(view);
            // OnKeyDown is protected, so reflection calls it to simulate pressing Enter on the
            // grid.
            typeof(DataGridView).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dgv, new object[] { new KeyEventArgs(Keys.Enter) });
            Assert.Equal(0, grid.CurrentFileIndex);

            view.Close();
            Assert.Same(callers, ACFileInfo.Plugins);
            // Closing must remove every preview control, not only hide it.
            Assert.Empty(view.PreviewPanel.Controls);
            view.Dispose();
        }
    }
}
