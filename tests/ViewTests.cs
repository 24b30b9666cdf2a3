/*
 * Drives the two main views, ThumbnailDGViewWndMain and ThumbnailListView, in a real shown form
 * over a BindingSource on an ACFileInfoList. The tests check that selection, removal and the
 * current index act on the list and on the disk alike. Protected mouse handlers and non-public
 * selection methods are reached through reflection, and Application.DoEvents lets queued window
 * messages run before results are checked.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace AssistCollector.Tests
{
    public class ViewTests : IDisposable
    {
        readonly string dir = TestFiles.NewDirectory();

        public ViewTests()
        {
            ResMgr.ThumbnailFolder = Path.Combine(dir, "thumbs");
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        [Fact]
        public void GridAndThumbnailListRemoveTheSelectedFilesAndKeepTheCurrentIndex()
        {
            // The same steps run once for each view type; true picks the grid.
            foreach (bool grid in new[] { true, false })
            {
                ACFileInfoList list = new ACFileInfoList();
                for (int i = 0; i < 4; ++i)
                {
                    // The pass flag in the name keeps the second pass's files apart from the
                    // first's.
                    list.Add(TestFiles.Entry(TestFiles.Write(dir, grid + "f" + i + ".txt", "x")));
                }
                // A snapshot of the entries, compared by reference after each removal.
                ACFileInfo[] before = list.ToArray();
                BindingSource source = new BindingSource();
                source.DataSource = list;
                using (Form form = new Form())
                {
                    IACMainView view = grid ? (IACMainView)new ThumbnailDGViewWndMain(source) : new ThumbnailListView(source);
                    ((Control)view).Dock = DockStyle.Fill;
                    form.Controls.Add((Control)view);
                    form.Show();
                    view.Activate();

                    view.CurrentFileIndex = 1;
                    Assert.Equal(1, view.SelectedFileCount);
                    Assert.Same(before[1], view.GetSelectedACFileInfoList().Single());
                    view.RemoveSelectedFiles(true);
                    Assert.Equal(new[] { before[0], before[2], before[3] }, list);
                    Assert.False(File.Exists(before[1].Path));

                    // Only three entries are left, so from index 2 just before[3] goes; the count
                    // of 9, which runs past the end, is expected to be cut to what exists, and
                    // false leaves the file on disk.
                    view.RemoveFiles(2, 9, false);
                    Assert.Equal(new[] { before[0], before[2] }, list);
                    Assert.True(File.Exists(before[3].Path));

                    view.CurrentFileIndex = 1;
                    Assert.Equal(1, view.CurrentFileIndex);
                    Assert.Equal(2, view.FileCount);
                    if (grid)
                    {
                        // A click on the last row's delete column removes it as the main window does.
                        ((ThumbnailDGViewWndMain)view).FileDelete += delegate { view.RemoveSelectedFiles(false); };
                        DataGridView dgv = TestFiles.Find<DataGridView>(form);
                        // Column 1 of row 1, the second and last row left after the removals
                        // above.
                        Rectangle cell = dgv.GetCellDisplayRectangle(1, 1, false);
                        // The point lies two pixels inside the cell, so the hit test lands in it
                        // rather than on its border.
                        MouseEventArgs click = new MouseEventArgs(MouseButtons.Left, 1, cell.X + 2, cell.Y + 2, 0);
                        foreach (string name in new[] { "OnMouseDown", "OnMouseClick", "OnMouseUp" })
                        {
                            typeof(DataGridView).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dgv, new object[] { click });
                        }
                        // Lets work the click queued on the message loop finish before the list is
                        // checked.
                        Application.DoEvents();
                        Assert.Equal(new[] { before[0] }, list);
                    }
                    ((IDisposable)view).Dispose();
                }
            }
        }

        static void Call(object target, string name, params object[] args)
        {
            // The name must match a non-public instance method found on DoubleBufferListView; an
            // exception thrown inside it arrives wrapped in a TargetInvocationException.
            typeof(DoubleBufferListView).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
        }

        [Fact]
        public void ThumbnailListMouseSelectionKeepsToTheItemsThereAre()
        {
            ACFileInfoList list = new ACFileInfoList();
            BindingSource source = new BindingSource();
            source.DataSource = list;
            using (Form form = new Form())
            {
                ThumbnailListView view = new ThumbnailListView(source);
                view.Dock = DockStyle.Fill;
                form.Controls.Add(view);
                form.Show();
                view.Activate();
                DoubleBufferListView lv = TestFiles.Find<DoubleBufferListView>(form);

                // A press in an empty list, where no item was ever drawn, starts a drag selection.
                Call(lv, "OnMouseDown2", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
                // The test passes this step if neither handler throws.
                Call(lv, "OnMouseUp2", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));

                // A drag from the first item past the left and top edges selects only that item.
                for (int i = 0; i < 3; ++i)
                {
                    list.Add(TestFiles.Entry(TestFiles.Write(dir, "d" + i + ".txt", "x")));
                }
                // Rebinding and pumping messages let the view create and lay out items for the
                // three new entries before the drag.
                view.ResetBindingSource();
                Application.DoEvents();
                // The end point lies one pixel past both the left and the top edge of the view.
                Call(lv, "dragSelectItem", new Point(0, 0), new Point(-1, -1));
                Assert.Equal(new[] { 0 }, lv.SelectedFileIndex);
                view.Dispose();
            }
        }
    }
}
