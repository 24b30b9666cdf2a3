/*
 * Acts as a host plugin that decides which file extensions it handles and can thumbnail from two
 * semicolon-separated user settings, builds framed thumbnails through a shell thumbnail helper,
 * and plays previews in an embedded media player control inside the host's preview panel. The
 * preview calls must come in order: AddPreviewInstance sets up the control, playlist and timer;
 * BeginPreview queues a file and starts the timer, whose first tick starts playback; StopPreview
 * halts playback while a watcher thread waits on an event; RemovePreviewInstance tears down and
 * stores volume and mute. The timer field marks whether a preview instance exists. Dispose
 * releases the player and saves the settings.
 */
using System;
using System.Collections.Generic;
using AxWMPLib;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using Microsoft.VisualBasic;
using WMPLib;
using Win32Wrappers;
using ACPlugin;
using System.Threading;

namespace WindowsMediaPlayerFormat
{
    public class WindowsMediaPlayerFormat : IACPlugin, IDisposable
    {
        ShellThumbnail shellThumbnail = new ShellThumbnail();
        AxWindowsMediaPlayer axWindowsMediaPlayer = null;
        IWMPPlaylist playList = null;
        /// <summary>
        /// Static and matched by index with isThumbnailSupported, so entry i of one belongs to
        /// entry i of the other; each new instance rebuilds both arrays for every instance.
        /// </summary>
        private static string[] supportExtension;
        private static bool[] isThumbnailSupported;
        /// <summary>
        /// Auto-reset and initially unsignaled; StopPreview signals it once the stop call returns,
        /// which releases the watcher thread.
        /// </summary>
        System.Threading.EventWaitHandle stopPlayerEvent = new EventWaitHandle(false, EventResetMode.AutoReset);
        /// <summary>
        /// Non-null only between a successful AddPreviewInstance and RemovePreviewInstance;
        /// BeginPreview, StopPreview and RemovePreviewInstance do nothing without it.
        /// </summary>
        System.Windows.Forms.Timer timer = null;

        public WindowsMediaPlayerFormat()
        {
            // A limit of -1 keeps every piece, so ".mpeg;.mpg" gives [".mpeg", ".mpg"]; entries
            // keep the leading dot, so callers must pass extensions with the dot to match.
            supportExtension =
                global::Microsoft.VisualBasic.Strings.Split(global::WindowsMediaPlayerFormat.Properties.Settings.Default.SupportFormat, ";", -1, global::Microsoft.VisualBasic.CompareMethod.Text);
            string[] s =
                global::Microsoft.VisualBasic.Strings.Split(global::WindowsMediaPlayerFormat.Properties.Settings.Default.IsThumbnailSupported, ";", -1, global::Microsoft.VisualBasic.CompareMethod.Text);
            isThumbnailSupported = new bool[s.Length];

            for (int i = 0; i < s.Length; i++)
            {
                // Convert.ToBoolean accepts "true" or "false" in any case and throws
                // FormatException on anything else, which makes the constructor fail.
                isThumbnailSupported[i] = Convert.ToBoolean(s[i]);
            }
        }

        private IACPluginMainWindow mainWindow = null;

        #region IACPluginインターフェース登録

        /// <summary>
        /// 親ウインドウ
        /// </summary>
        public IACPluginMainWindow MainWindow
        {
            set
            {
                mainWindow = value;
            }
            get
            {
                return mainWindow;
            }
        }

        /// <summary>
        /// 対応しているファイルを返す。
        /// </summary>
        /// <param name="extension">
        /// ファイル拡張子
        /// </param>
        /// <returns>
        /// 対応していれば真。
        /// </returns>
        public bool IsSupported(string extension)
        {
            // Linear scan that lowercases both sides, so ".MP4" matches ".mp4"; a null extension
            // throws instead of returning false.
            for (int i = 0; i < supportExtension.Length; i++)
            {
                if (String.Equals(supportExtension[i].ToLower(), extension.ToLower()))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 指定ファイルのサムネイルを生成可能か
        /// </summary>
        /// <param name="extension">
        /// ファイル拡張子
        /// </param>
        /// <returns>
        /// サムネイル生成可能なら真。
        /// </returns>
        public bool IsThumbnailSupported(string extension)
        {
            // Walks the flag array and compares against the extension at the same index; the first
            // match decides, and an unlisted extension gives false.
            for (int i = 0; i < isThumbnailSupported.Length; i++)
            {
                if (String.Equals(supportExtension[i].ToLower(), extension.ToLower()))
                {
                    return isThumbnailSupported[i];
                }
            }

            return false;
        }

        /// <summary>
        /// 指定ファイルのサムネイルが非同期で生成されるか
        /// </summary>
        /// <param name="extension">
        /// ファイル拡張子
        /// </param>
        /// <returns>
        /// 非同期ならば真。
        /// </returns>
        public bool IsThumbnailGeneratedAsync(string extension)
        {
            // Every extension that can be thumbnailed is also reported as asynchronous.
            return IsThumbnailSupported(extension);
        }

        /// <summary>
        /// サムネイル生成
        /// </summary>
        /// <param name="path">
        /// ファイルのパス
        /// </param>
        /// <param name="extension">
        /// ファイル拡張子
        /// </param>
        /// <param name="cellWidth">
        /// サムネイルの横幅
        /// </param>
        /// <param name="cellHeight">
        /// サムネイルの高さ
        /// </param>
        /// <returns>
        /// サムネイル画像
        /// </returns>
        public Bitmap GetThumbnail(string path, string extension, int cellWidth, int cellHeight)
        {
            // The requested size must be set on the helper before the fetch that uses it.
            shellThumbnail.DesiredSize = new Size(cellWidth, cellHeight);
            Bitmap rawPic = shellThumbnail.GetThumbnail(path, new Guid("c5a40261-cd64-4ccf-84cb-c394da41d590"));

            // 拡縮後
            Bitmap picture = new Bitmap(rawPic, cellWidth, cellHeight);

            // The scaled copy is then painted over: it is filled with the window color and the raw
            // image is drawn centered at its own size, so for a 100x80 cell and a 100x56 image the
            // top offset is (80-56)/2 = 12; a larger image gets negative offsets and is cropped.
            Graphics graphics = Graphics.FromImage(picture);
            graphics.FillRectangle(SystemBrushes.Window, 0, 0, picture.Width, picture.Height);
            graphics.DrawImage(rawPic,
                (picture.Width - rawPic.Width) / 2, (picture.Height - rawPic.Height) / 2,
                rawPic.Width, rawPic.Height);
            // Width-1 and Height-1 keep the one-pixel frame inside the bitmap.
            graphics.DrawRectangle(SystemPens.WindowFrame, 0, 0, picture.Width - 1, picture.Height - 1);

            // Only the Graphics object and the raw image are released; the caller owns the
            // returned bitmap.
            graphics.Dispose();
            rawPic.Dispose();

            return picture;
        }

        public void ClickEnterOnList(string path, string extension)
        {
            try
            {
                // Enter toggles full screen only while playing; any exception, such as when no
                // player has been created yet, is ignored.
                if (WMPPlayState.wmppsPlaying == axWindowsMediaPlayer.playState)
                {
                    axWindowsMediaPlayer.fullScreen = !axWindowsMediaPlayer.fullScreen;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// プレビューがあるか
        /// </summary>
        /// <returns></returns>
        public bool IsPreviewSupported(string extension)
        {
            // Preview is claimed for every extension, without checking it.
            return true;
        }

        public bool AddPreviewInstance()
        {
            // A second call without RemovePreviewInstance in between fails instead of adding
            // another control.
            if (timer != null)
            {
                return false;
            }

            try
            {
                // The player is created only once and reused across add and remove cycles; only
                // Dispose releases it.
                if (null == axWindowsMediaPlayer)
                {
                    axWindowsMediaPlayer = new AxWindowsMediaPlayer();
                }
                // Properties are set between BeginInit and EndInit, after the control has been
                // docked into the host's preview panel.
                axWindowsMediaPlayer.BeginInit();
                mainWindow.PreviewPanel.Controls.Add(axWindowsMediaPlayer);
                axWindowsMediaPlayer.Dock = System.Windows.Forms.DockStyle.Fill;
                axWindowsMediaPlayer.uiMode = "full";
                // Autostart is off, so appending an item does not play it; the timer tick starts
                // playback.
                axWindowsMediaPlayer.settings.autoStart = false;
                // 設定を保存された値にする。
                axWindowsMediaPlayer.settings.volume = global::WindowsMediaPlayerFormat.Properties.Settings.Default.Volume;
                axWindowsMediaPlayer.settings.mute = global::WindowsMediaPlayerFormat.Properties.Settings.Default.Mute;
                // Loop mode makes the previewed file repeat until stopped.
                axWindowsMediaPlayer.settings.setMode("loop", true);
                axWindowsMediaPlayer.stretchToFit = true;
                axWindowsMediaPlayer.EndInit();

                // The playlist is made once and stays the player's current playlist, so later
                // previews only append to it and clear it.
                if (null == playList)
                {
                    // playListオブジェクトを作成する。
                    playList = axWindowsMediaPlayer.newPlaylist("", "");
                    axWindowsMediaPlayer.currentPlaylist = playList;
                }

                // The timer is created last, so a failure in any earlier step leaves it null and
                // the instance counts as not added.
                timer = new System.Windows.Forms.Timer();
                // 3秒は遅い
                // 次のファイルに移動する直前、axWindowsMediaPlayerのオブジェクトが残っていると、WMPのステータスバーがWindows7のタスクバーのプレビューが表示される位置に、
                // 再生ボタンや、停止ボタン、移動するつまみの３つが残ってしまう(プレビュー後消える)。Winodows7だけ発生。WindowsXPでは発生しない。
                // Pluginのリモート主要ではスクロールできないので、0。5秒あれば十分
                timer.Interval = 500;
                timer.Tick += new EventHandler(this.timer_Tick);

                return true;
            }
            catch (Exception e)
            {
                if (null != mainWindow)
                {
                    // Failures are passed to the host's exception log with an empty second
                    // argument, and the method returns false.
                    mainWindow.WriteException(e, "");
                }
            }

            return false;
        }

        public bool BeginPreview(string path, string extension)
        {
            // Requires a preceding successful AddPreviewInstance.
            if (null == timer)
            {
                return false;
            }

            try
            {
                // URL
                playList.appendItem(axWindowsMediaPlayer.newMedia(path));
                // 同じプレイリスト(= 同じタイトル)のときファイルリストを更新しても二度目のプレビューのときプレビューされないので、名前を変えるため、
                // ファイル名をセットする。
                playList.name = System.IO.Path.GetFileName(path);
                // Playback starts at the first tick, 500 ms later; a StopPreview before then stops
                // the timer, so nothing plays.
                timer.Start();

                return true;
            }
            catch (Exception e)
            {
                if (null != mainWindow)
                {
                    mainWindow.WriteException(e, "");
                }
            }

            return false;
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            try
            {
                // Stopping in the first tick makes the timer one-shot, so play runs once per
                // BeginPreview.
                timer.Stop();

                // 再生
                axWindowsMediaPlayer.Ctlcontrols.play();
            }
            catch (Exception ex)
            {
                if (null != mainWindow)
                {
                    mainWindow.WriteException(ex, "");
                }
            }
        }

        public void StopPreview()
        {
            if (null == timer)
            {
                return;
            }

            // axWindowsMediaPlayer.Ctlcontrols.stop()の呼出しが戻らないことがあるため、別スレッドで監視する。
            try
            {
                // Stopping the timer first keeps a pending delayed play from firing after the
                // stop.
                timer.Stop();
                // Clears any leftover signal so the new watcher waits for this stop call only.
                stopPlayerEvent.Reset();

                // The watcher starts before the stop call so it can report if that call blocks;
                // the calling thread still waits in stop.
                Thread thread = new Thread(this.axWindowsMediaPlayer_stop);

                thread.Start();
                axWindowsMediaPlayer.Ctlcontrols.stop();

                // 再生停止後も、現在のアイテムを使用できることを確認した。
                playList.clear();
                // Set releases the watcher, and Join waits for it; if the watcher already timed
                // out, Join waits until its message box is closed.
                stopPlayerEvent.Set();
                thread.Join();
            }
            catch (Exception e)
            {
                if (null != mainWindow)
                {
                    mainWindow.WriteException(e, "");
                }
            }
        }

        private void axWindowsMediaPlayer_stop()
        {
            // WaitOne returns false once 30000 ms pass without the event being set.
            if (!stopPlayerEvent.WaitOne(30000))
            {
                // The dialog title is the host executable's file name without its extension.
                MessageBox.Show("Windows Media Playerの停止に失敗しました。\n"
                    + "ファイル、またはCodec/Splitterとの相性に問題がある可能性があります。",
                    Path.GetFileNameWithoutExtension(Application.ExecutablePath),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public void RemovePreviewInstance()
        {
            if (null == timer)
            {
                return;
            }

            try
            {
                timer.Stop();

                // StopPreview also clears the playlist, so an item left over from a previous
                // preview is not kept.
                if (WMPPlayState.wmppsStopped != axWindowsMediaPlayer.playState)
                {
                    StopPreview();
                }

                // 次回ここに来れるように。
                timer.Tick -= new EventHandler(this.timer_Tick);
                // The timer is released, and setting it to null lets AddPreviewInstance run again
                // and makes the other preview calls return early.
                timer.Dispose();
                timer = null;

                // The current mute and volume are kept in memory here; Dispose writes them out
                // with Save.
                global::WindowsMediaPlayerFormat.Properties.Settings.Default.Mute = axWindowsMediaPlayer.settings.mute;
                global::WindowsMediaPlayerFormat.Properties.Settings.Default.Volume = axWindowsMediaPlayer.settings.volume;
                // The control leaves the panel but is kept for the next AddPreviewInstance.
                mainWindow.PreviewPanel.Controls.Remove(axWindowsMediaPlayer);
            }
            catch (Exception e)
            {
                if (null != mainWindow)
                {
                    mainWindow.WriteException(e, "");
                }
            }
        }


        #endregion

        /// <summary>
        /// IDisposableインターフェイスの実装
        /// </summary>
        public void Dispose()
        {
            // ここで必要なDispose処理を呼ぶ
            try
            {
                // Returns at once when no preview instance exists; its own failures are logged
                // inside it.
                RemovePreviewInstance();

                if (null != axWindowsMediaPlayer)
                {
                    // The playlist is cleared before the player that owns it is disposed.
                    playList.clear();
                    playList = null;
                    axWindowsMediaPlayer.Dispose();
                    axWindowsMediaPlayer = null; 
                }

                shellThumbnail = null;

                // 再保存で起き変わる可能性があり 外部で生成この設定値を代入。
                global::WindowsMediaPlayerFormat.Properties.Settings.Default.SupportFormat = global::WindowsMediaPlayerFormat.Properties.Settings.Default.SupportFormat;
                global::WindowsMediaPlayerFormat.Properties.Settings.Default.IsThumbnailSupported = global::WindowsMediaPlayerFormat.Properties.Settings.Default.IsThumbnailSupported;
                // Save writes every user-scoped value, including the volume and mute stored by
                // RemovePreviewInstance.
                global::WindowsMediaPlayerFormat.Properties.Settings.Default.Save();
            }
            catch (Exception e)
            {
                if (null != mainWindow)
                {
                    mainWindow.WriteException(e, "");
                }
            }
        }
    }
}
