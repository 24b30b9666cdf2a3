/*
 * Drives the dialogs the way a user would: each form is shown, its designer controls are found by
 * name, values are set and buttons are clicked with PerformClick, and the test then reads the
 * result or ResMgr. It covers the remembered answer of the duplicate check dialog, the
 * cancel-then-OK flow of the progress window, validation and normalisation of settings, and
 * renaming from the property grid.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace AssistCollector.Tests
{
    public class DialogTests : IDisposable
    {
        readonly string dir = TestFiles.NewDirectory();

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        static T Control<T>(Form form, string name) where T : Control
        {
            // Searches nested containers too. If the name is missing, indexing the empty array
            // throws IndexOutOfRangeException, and a control of another type makes the cast throw.
            return (T)form.Controls.Find(name, true)[0];
        }

        [Fact]
        public void CheckDialogRemembersAnAnswerPerCheckType()
        {
            ACFileInfo a = TestFiles.Entry(TestFiles.Write(dir, "a.txt", "a"));
            using (WndChkReg chk = new WndChkReg())
            {
                // NODEFAULT means no answer has been remembered yet for this check type.
                Assert.Equal(WndChkReg.RESULT.NODEFAULT, chk.SetCheckType(WndChkReg.CHKTYPE.SAME_BINALY));
                chk.SetAcFileInfo(a, a, 32, 32);
                chk.Show();
                Assert.True(Control<Button>(chk, "btnDelete").Visible);
                Control<CheckBox>(chk, "chkDefaultSelect").Checked = true;
                Control<Button>(chk, "btnDelete").PerformClick();
                Assert.Equal(WndChkReg.RESULT.DELETE, chk.result);

                Assert.Equal(WndChkReg.RESULT.DELETE, chk.SetCheckType(WndChkReg.CHKTYPE.SAME_BINALY));
                Assert.Equal(WndChkReg.RESULT.NODEFAULT, chk.SetCheckType(WndChkReg.CHKTYPE.DUAL_REG));
            }
        }

        [Fact]
        public void NotifyWindowCallsCancelThenOk()
        {
            int cancels = 0, oks = 0;
            using (WndNotify notify = new WndNotify())
            {
                notify.startProcess("登録", (s, e) => cancels++);
                notify.Show();
                notify.setProgressBarValue(150);
                Button button = Control<Button>(notify, "btnAction");
                button.PerformClick();
                // The second click during processing must not call the cancel handler again.
                button.PerformClick();
                Assert.Equal(1, cancels);

                notify.endProcess("3件 追加しました。", (s, e) => oks++);
                button.PerformClick();
                Assert.Equal(1, oks);
                Assert.Equal(1, cancels);
                // The bar reads 100 after endProcess, even though 150 was set earlier.
                Assert.Equal(100, Control<ProgressBar>(notify, "progressBar").Value);
                notify.closeForm();
            }
        }

        [Fact]
        public void SettingsAreStoredThroughResMgrAndANonNumberIsRefused()
        {
            using (WndSetting setting = new WndSetting())
            {
                setting.Show();
                Control<TextBox>(setting, "txtWatchFolder").Text = " " + dir + " ";
                Control<TextBox>(setting, "txtWatchTargetExtension").Text = ".JPG; png";
                Control<TextBox>(setting, "txtAutoRegInterval").Text = "abc";
                string oldWatch = ResMgr.WatchFolder;
                // A non-numeric interval makes StoreSettings return a message that contains that
                // field's label. Nothing is saved, as the unchanged WatchFolder shows, even though
                // the other fields are valid.
                Assert.Contains(Control<Label>(setting, "lblAutoRegInterval").Text, setting.StoreSettings());
                Assert.Equal(oldWatch, ResMgr.WatchFolder);

                Control<TextBox>(setting, "txtAutoRegInterval").Text = "7";
                Control<CheckBox>(setting, "chkIsEnabledPreview").Checked = false;
                Assert.Null(setting.StoreSettings());
                Assert.Equal(dir, ResMgr.WatchFolder);
                // ".JPG; png" is stored with dots removed, lower case and no spaces. The folder is
                // stored trimmed, and the interval of 7 is stored as 7000, that is 7 × 1000.
                Assert.Equal("jpg;png", ResMgr.WatchTargetExtension);
                Assert.Equal(7000, ResMgr.AutoRegInterval);
                Assert.False(ResMgr.IsEnabledPreview);
                // ResMgr is static, so the preview flag is set back for the other tests.
                ResMgr.IsEnabledPreview = true;
            }
        }

        [Fact]
        public void ChangeDialogRenamesAFileAndRefusesARegisteredName()
        {
            ACFileInfo a = TestFiles.Entry(TestFiles.Write(dir, "a.txt", "a"));
            ACFileInfo b = TestFiles.Entry(TestFiles.Write(dir, "b.txt", "b"));
            ACFileInfo gone = TestFiles.Entry(TestFiles.Write(dir, "gone.txt", "g"));
            File.Delete(gone.Path);
            using (WndProperty prop = new WndProperty())
            {
                prop.ACFileInfoList = new ACFileInfoList { a, b, gone };
                prop.SelectedACFileInfoList = new ACFileInfoList { a };
                prop.Show();
                DataGridView grid = Control<DataGridView>(prop, "dgvFiles");
                Assert.Equal("a.txt", grid.Rows[0].Cells["clmName"].Value);

                // An empty name is refused, and so are the name of another registered file and
                // gone.txt, which is registered but no longer on disk, so the check is against the
                // list. Each refusal returns a message and leaves a's path and file untouched.
                foreach (string refused in new[] { "", "b.txt", "gone.txt" })
                {
                    grid.Rows[0].Cells["clmName"].Value = refused;
                    Assert.NotNull(prop.RenameFiles());
                    Assert.Equal(Path.Combine(dir, "a.txt"), a.Path);
                    Assert.True(File.Exists(a.Path));
                }

                // An accepted name moves the file on disk, keeps its content and updates a.Path.
                grid.Rows[0].Cells["clmName"].Value = "c.txt";
                Assert.Null(prop.RenameFiles());
                Assert.Equal(Path.Combine(dir, "c.txt"), a.Path);
                Assert.Equal("a", File.ReadAllText(a.Path));
                Assert.False(File.Exists(Path.Combine(dir, "a.txt")));
            }
        }
    }
}
