/*
 * A WinForms grid for the main window that lists file entries from a BindingSource, with columns
 * for a thumbnail, a delete button, name, size, extension, creation date, registration date and
 * path. The constructor lays out the columns, takes their widths from ResMgr and binds the data
 * source last; Dispose writes the user-adjustable widths back to ResMgr. The click, double-click
 * and paint handlers are attached only by addEvent, which Activate and RemoveSelectedFiles call,
 * and they are detached by removeEvent. A left click on the delete column queues FileDelete, and
 * other clicks raise FileMouseClick. RemoveFiles selects a range of rows and passes it to
 * RemoveSelectedFiles, which drops each selected item and can also send its file to the Recycle
 * Bin.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;

namespace AssistCollector
{
  /// <summary>
  /// メイン画面用のサムネイルのDataGridView
  /// </summary>
  public class ThumbnailDGViewWndMain:ThumbnailDGView,IACMainView
  {
    /// <summary>
    /// The AddRange call fixes the column indexes: 0 thumbnail, 1 delete, 2 name, 3 size, 4
    /// extension, 5 creation date, 6 registration date, 7 path. The click and paint handlers test
    /// these indexes by number, so reordering the columns changes which column they act on.
    /// </summary>
    private DataGridViewImageColumn clmThumbnail;

    private DataGridViewButtonColumn clmDelButton;

    private DataGridViewTextBoxColumn clmName;

    private DataGridViewTextBoxColumn clmSize;

    private DataGridViewTextBoxColumn clmExtension;

    private DataGridViewTextBoxColumn clmCreDate;

    private DataGridViewTextBoxColumn clmRegDate;

    private DataGridViewTextBoxColumn clmPath;

    /// <summary>
    /// Raised synchronously from dgv_CellMouseDoubleClick for data rows outside the delete column.
    /// </summary>
    public event DelegetaACViewFileMouseDoubleClick FileMouseDoubleClick;

    public event DelegateACViewFileMouseClick FileMouseClick;

    /// <summary>
    /// Queued with BeginInvoke, not raised directly; its arguments carry the row index and the grid
    /// itself.
    /// </summary>
    public event DelegateACViewFileDelete FileDelete;

    /// <summary>
    /// Builds the layout in designer style inside BeginInit/EndInit and SuspendLayout/ResumeLayout,
    /// then overrides the placeholder sizes with ResMgr values and binds the data source last.
    /// </summary>
    public ThumbnailDGViewWndMain(BindingSource bindingSource):base(bindingSource)
    {
      DataGridViewCellStyle headText = new DataGridViewCellStyle();
      DataGridViewCellStyle nameStyle = new DataGridViewCellStyle();
      DataGridViewCellStyle sizeStyle = new DataGridViewCellStyle();
      DataGridViewCellStyle extensionStyle = new DataGridViewCellStyle();
      DataGridViewCellStyle creDateStyle = new DataGridViewCellStyle();
      DataGridViewCellStyle regDateStyle = new DataGridViewCellStyle();

      this.clmThumbnail = new DataGridViewImageColumn();
      this.clmDelButton = new DataGridViewButtonColumn();
      this.clmName = new DataGridViewTextBoxColumn();
      this.clmSize = new DataGridViewTextBoxColumn();
      this.clmExtension = new DataGridViewTextBoxColumn();
      this.clmCreDate = new DataGridViewTextBoxColumn();
      this.clmRegDate = new DataGridViewTextBoxColumn();
      this.clmPath = new DataGridViewTextBoxColumn();
      ((System.ComponentModel.ISupportInitialize)(this.dgv)).BeginInit();
      this.SuspendLayout();
      // 
      // dgv
      // 
      this.dgv.AllowUserToAddRows = false;
      // Users cannot delete rows directly in the grid; rows leave only through the delete column
      // or RemoveFiles/RemoveSelectedFiles.
      this.dgv.AllowUserToDeleteRows = false;
      this.dgv.AllowUserToResizeRows = false;
      // With auto-generation off, the grid shows only the eight columns added here instead of
      // adding one for each public property of the bound items.
      this.dgv.AutoGenerateColumns = false;
      this.dgv.BackgroundColor = System.Drawing.SystemColors.Control;
      headText.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
      headText.BackColor = System.Drawing.SystemColors.Control;
      headText.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular,
        System.Drawing.GraphicsUnit.Point, ((byte)(128)));
      headText.ForeColor = System.Drawing.SystemColors.WindowText;
      headText.SelectionBackColor = System.Drawing.SystemColors.Highlight;
      headText.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
      headText.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
      this.dgv.ColumnHeadersDefaultCellStyle = headText;
      // A fixed 25-pixel header, since header height resizing is disabled on the next line.
      this.dgv.ColumnHeadersHeight = 25;
      this.dgv.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
      this.dgv.Columns.AddRange(new DataGridViewColumn[] { this.clmThumbnail, this.clmDelButton, this.clmName, this.clmSize, this.clmExtension, this.clmCreDate, this.clmRegDate, this.clmPath });
      this.dgv.Dock = System.Windows.Forms.DockStyle.Fill;
      this.dgv.Location = new System.Drawing.Point(0, 0);
      this.dgv.Name = "dgv";
      this.dgv.ReadOnly = true;
      this.dgv.RowHeadersWidth = 32;
      this.dgv.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
      // A placeholder; the row height is set again from ResMgr.ThumbnailHeight after EndInit.
      this.dgv.RowTemplate.Height = 21;
      this.dgv.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
      this.dgv.Size = new System.Drawing.Size(420, 419);
      this.dgv.TabIndex = 0;
      // 
      // clmThumbnail
      // 
      this.clmThumbnail.HeaderText = "サムネイル";
      // Zoom scales each thumbnail to fit the cell and keeps its aspect ratio.
      this.clmThumbnail.ImageLayout = System.Windows.Forms.DataGridViewImageCellLayout.Zoom;
      this.clmThumbnail.Name = "clmThumbnail";
      this.clmThumbnail.ReadOnly = true;
      // 
      // clmDelButton
      // 
      this.clmDelButton.HeaderText = "削除";
      this.clmDelButton.Name = "clmDelButton";
      this.clmDelButton.ReadOnly = true;
      this.clmDelButton.Resizable = System.Windows.Forms.DataGridViewTriState.True;
      // With UseColumnTextForButtonValue and empty Text, every button has no caption;
      // dgv_CellPainting draws an icon over it.
      this.clmDelButton.Text = "";
      this.clmDelButton.UseColumnTextForButtonValue = true;
      this.clmDelButton.Width = 50;
      // 
      // clmName
      // 
      this.clmName.DataPropertyName = "Name";
      nameStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      this.clmName.DefaultCellStyle = nameStyle;
      this.clmName.HeaderText = "ファイル名";
      this.clmName.Name = "clmName";
      this.clmName.ReadOnly = true;
      // Programmatic sort mode means a header click does not sort the grid on its own.
      this.clmName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
      this.clmName.Width = 130;
      // 
      // clmSize
      // 
      this.clmSize.DataPropertyName = "Size";
      sizeStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
      // N0 shows a whole number with group separators and no decimals, so a size of 1234567
      // appears as "1,234,567" under a culture that uses commas.
      sizeStyle.Format = "N0";
      // With a null NullValue, a null size cell is left blank.
      sizeStyle.NullValue = null;
      this.clmSize.DefaultCellStyle = sizeStyle;
      this.clmSize.HeaderText = "サイズ";
      this.clmSize.Name = "clmSize";
      this.clmSize.ReadOnly = true;
      this.clmSize.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
      this.clmSize.Width = 80;
      // 
      // clmExtension
      // 
      this.clmExtension.DataPropertyName = "Extension";
      extensionStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      this.clmExtension.DefaultCellStyle = extensionStyle;
      this.clmExtension.HeaderText = "形式";
      this.clmExtension.Name = "clmExtension";
      this.clmExtension.ReadOnly = true;
      this.clmExtension.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
      this.clmExtension.Width = 60;
      // 
      // clmCreDate
      // 
      this.clmCreDate.DataPropertyName = "CreateDate";
      creDateStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
      // G is the general date/time pattern, short date plus long time, in the current culture.
      creDateStyle.Format = "G";
      creDateStyle.NullValue = null;
      this.clmCreDate.DefaultCellStyle = creDateStyle;
      this.clmCreDate.HeaderText = "作成日時";
      this.clmCreDate.Name = "clmCreDate";
      this.clmCreDate.ReadOnly = true;
      this.clmCreDate.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
      this.clmCreDate.Width = 120;
      // 
      // clmRegDate
      // 
      this.clmRegDate.DataPropertyName = "RegDate";
      regDateStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
      regDateStyle.Format = "G";
      regDateStyle.NullValue = null;
      this.clmRegDate.DefaultCellStyle = regDateStyle;
      this.clmRegDate.HeaderText = "登録日時";
      this.clmRegDate.Name = "clmRegDate";
      this.clmRegDate.ReadOnly = true;
      this.clmRegDate.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
      this.clmRegDate.Width = 120;
      // 
      // clmPath
      // 
      this.clmPath.DataPropertyName = "Path";
      this.clmPath.HeaderText = "Path";
      this.clmPath.Name = "clmPath";
      this.clmPath.ReadOnly = true;
      this.clmPath.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
      // A placeholder; the width comes from ResMgr.WndMainPathWidth further down.
      this.clmPath.Width = 500;
      ((System.ComponentModel.ISupportInitialize)(this.dgv)).EndInit();
      // Passing false resumes layout without forcing an immediate layout pass.
      this.ResumeLayout(false);

      //デフォルトスタイルから画像を削除
      if (this.dgv.Columns["clmThumbnail"].DefaultCellStyle.NullValue is Image)
        ((Bitmap)this.dgv.Columns["clmThumbnail"].DefaultCellStyle.NullValue).Dispose();
      // After the default image has been disposed, a null NullValue leaves rows that have no
      // thumbnail empty instead of showing a placeholder picture.
      this.dgv.Columns["clmThumbnail"].DefaultCellStyle.NullValue = null;
      //表示行数の自動調節を適用
      this.dgv.RowTemplate.Height = ResMgr.ThumbnailHeight;
      this.dgv.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
      //偶数行を着色
      this.dgv.AlternatingRowsDefaultCellStyle.BackColor = Color.LightYellow;
      //クラス管理のパラメータでサイズを設定
      this.dgv.Columns["clmThumbnail"].Width = ResMgr.ThumbnailWidth;
      // Dispose saves these seven widths back to ResMgr, so a user's column resizing carries over
      // to the next instance; the thumbnail width is not saved and always comes from
      // ResMgr.ThumbnailWidth.
      this.dgv.Columns["clmDelButton"].Width = ResMgr.WndMainDeleteWidth;
      this.dgv.Columns["clmName"].Width = ResMgr.WndMainFileNameWidth;
      this.dgv.Columns["clmSize"].Width = ResMgr.WndMainSizeWidth;
      this.dgv.Columns["clmExtension"].Width = ResMgr.WndMainExtensionWidth;
      this.dgv.Columns["clmCreDate"].Width = ResMgr.WndMainCreateDateWidth;
      this.dgv.Columns["clmRegDate"].Width = ResMgr.WndMainRegDateWidth;
      this.dgv.Columns["clmPath"].Width = ResMgr.WndMainPathWidth;
      //DataSourceを設定(最後にやらないと列情報が失われる)
      this.ACFileInfoBindingSource = bindingSource;
      // Passing false tells controls bound to the list to reread its values without a schema
      // change.
      this.ACFileInfoBindingSource.ResetBindings(false);
      // Columns that have a DataPropertyName fill from the matching properties of the bound items;
      // the thumbnail and delete columns have none and are filled by other means.
      this.dgv.DataSource = bindingSource;
    }

    /// <summary>
    /// メイン画面のサムネイル用のDataGridViewを担当するクラスを破棄
    /// </summary>
    public new void Dispose()
    {
      //カラム幅のパラメータを保存
      ResMgr.WndMainDeleteWidth = this.dgv.Columns["clmDelButton"].Width;
      // Because this method is declared with new rather than override, it runs only when called
      // through this type; a call through a base-type reference skips saving the widths.
      ResMgr.WndMainFileNameWidth = this.dgv.Columns["clmName"].Width;
      ResMgr.WndMainSizeWidth = this.dgv.Columns["clmSize"].Width;
      ResMgr.WndMainExtensionWidth = this.dgv.Columns["clmExtension"].Width;
      ResMgr.WndMainCreateDateWidth = this.dgv.Columns["clmCreDate"].Width;
      ResMgr.WndMainRegDateWidth = this.dgv.Columns["clmRegDate"].Width;
      ResMgr.WndMainPathWidth = this.dgv.Columns["clmPath"].Width;
      // The widths are read first, while the grid and its columns are still in place, and
      // base.Dispose runs last.
      base.Dispose();
    }

    /// <summary>
    /// 指定されたビューを削除(削除ボタンの押下状態になる)
    /// </summary>
    /// <param name="beginIndex">開始位置</param>
    /// <param name="endIndex">終了位置</param>
    /// <param name="deleteFile">trueのとき、ファイルも削除する</param>
    public void RemoveFiles(int beginIndex, int endIndex, bool deleteFile)
    {
      //選択をリセット
      this.dgv.ClearSelection();
      //選択(重複選択の方法が不明)
      for (int i = beginIndex; i <= endIndex; i++)
        if (0<=i && i < this.dgv.Rows.Count)
          this.dgv.Rows[i].Selected = true;
      //削除
      RemoveSelectedFiles(deleteFile);
    }

    /// <summary>
    /// 選択中のビュー要素を削除(削除ボタンの押下状態になる)
    /// </summary>
    /// <param name="deleteFile">trueのとき、ファイルも削除する</param>
    public void RemoveSelectedFiles(bool deleteFile)
    {
      // An exception from any row ends the loop, so later selected rows stay in place; the error
      // is logged and shown, and the finally block still runs.
      try
      {
        // The grid handlers are detached so that click and paint handlers do not run against the
        // list while items are being taken out of it.
        removeEvent();
        //選択状態の行データを削除
        foreach (DataGridViewRow row in this.dgv.SelectedRows)
        {
          // The item is read before its row leaves the list, because the file deletion and Dispose
          // below still need it.
          ACFileInfo info = row.DataBoundItem as ACFileInfo;
          //サムネイル削除
          clearThumbnail((DataGridViewImageCell)row.Cells["clmThumbnail"]);
          // The thumbnail is cleared first, while the row's cell is still reachable. Removing the
          // item from the BindingSource removes its row from the grid. After that, if deleteFile
          // is true and the file exists, it goes to the Recycle Bin and only error dialogs are
          // shown.
          this.ACFileInfoBindingSource.Remove(info);
          //削除フラグがオンで、ファイルが存在するなら削除
          if (deleteFile && System.IO.File.Exists(info.Path))
            Microsoft.VisualBasic.FileIO.FileSystem.DeleteFile(info.Path, Microsoft.VisualBasic.FileIO.UIOption.OnlyErrorDialogs, Microsoft.VisualBasic.FileIO.RecycleOption.SendToRecycleBin);
          //ACFileInfoクラスを破棄(キャプチャ動画切り替えプレビューの設定を行わない)
          info.Dispose(true);
        }
      }
      catch (Exception e)
      {
        //例外ログを保存
        ACFileIO.WriteException(e, "");
        //メッセージボックスを表示
        MessageBox.Show(e.Message, e.Source, MessageBoxButtons.OK);
      }
      finally
      {
        // Runs whether or not removal failed, so the handlers are attached again after every call.
        addEvent();
        // Repaints the grid so that removed rows disappear at once.
        this.Refresh();
      }
    }

    /// <summary>
    /// A left click on column 1 queues FileDelete, and any other click on a data row raises
    /// FileMouseClick, including a right click on the delete column.
    /// </summary>
    private void dgv_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
    {
      // Header clicks have a RowIndex of -1 and are ignored.
      if (0 <= e.RowIndex)
        if ((1 == e.ColumnIndex) && (System.Windows.Forms.MouseButtons.Left == e.Button))
        {
          // The delete runs after the click has returned, as the grid still reads the clicked row.
          if (this.FileDelete != null) this.BeginInvoke(this.FileDelete, this, new ACViewEventArgs(e.RowIndex, this.dgv));
        }
        else
        {
          // Raised synchronously with the row index, the binding source and the original mouse
          // arguments.
          if (this.FileMouseClick != null) this.FileMouseClick(this, new ACViewMouseEventArgs(e.RowIndex, this.ACFileInfoBindingSource, e));
        }
    }

    private void dgv_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
    {
      // A double-click on the delete column raises nothing here; its first click already took the
      // delete path in dgv_CellMouseClick.
      if (0 <= e.RowIndex && 1 != e.ColumnIndex && this.FileMouseDoubleClick != null)
        this.FileMouseDoubleClick(this, new ACViewMouseEventArgs(e.RowIndex, this.ACFileInfoBindingSource, e));
    }

    /// <summary>
    /// Each call adds one more subscription to each handler, so calls need to alternate with
    /// removeEvent.
    /// </summary>
    private void addEvent()
    {
      base.addEvent();
      this.dgv.CellMouseClick += new DataGridViewCellMouseEventHandler(dgv_CellMouseClick);
      this.dgv.CellMouseDoubleClick += new DataGridViewCellMouseEventHandler(dgv_CellMouseDoubleClick);
      this.dgv.CellPainting += new DataGridViewCellPaintingEventHandler(dgv_CellPainting);
    }

    /// <summary>
    /// Unsubscribing with a new delegate instance works because delegates compare equal when they
    /// share the same target and method.
    /// </summary>
    private void removeEvent()
    {
      base.removeEvent();
      this.dgv.CellMouseClick -= new DataGridViewCellMouseEventHandler(dgv_CellMouseClick);
      this.dgv.CellMouseDoubleClick -= new DataGridViewCellMouseEventHandler(dgv_CellMouseDoubleClick);
      this.dgv.CellPainting -= new DataGridViewCellPaintingEventHandler(dgv_CellPainting);
    }

    /// <summary>
    /// Attaches the handlers, then reapplies the row height and thumbnail width so that values
    /// changed in ResMgr since construction take effect before base.Activate runs.
    /// </summary>
    public void Activate()
    {
      this.addEvent();
      //表示行数の自動調節を適用
      this.dgv.RowTemplate.Height = ResMgr.ThumbnailHeight;
      //クラス管理のパラメータでサイズを設定
      this.dgv.Columns["clmThumbnail"].Width = ResMgr.ThumbnailWidth;
      base.Activate();
    }

    /// <summary>
    /// The reverse of Activate: base.Inactivate runs first, then the handlers are detached.
    /// </summary>
    public void Inactivate()
    {
      base.Inactivate();
      this.removeEvent();
    }

    /// <summary>
    /// 描画用イベント
    /// 削除ボタン・ファイル名・拡張子の文字を描画する
    /// </summary>
    void dgv_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
    {
      // An exception during painting is logged and shown in a message box, not rethrown.
      try
      {
        // Skips header cells (RowIndex -1) and any row index past the end of the bound list.
        if (0 <= e.RowIndex && e.RowIndex < this.ACFileInfoBindingSource.List.Count)
        {
          ACFileInfo info;
          // Text is drawn in black, or in white on selected rows so that it stands out against the
          // highlight.
          Brush brushOfFront = Brushes.Black;
          if ((e.State & DataGridViewElementStates.Selected) == DataGridViewElementStates.Selected)
            brushOfFront = Brushes.White;
          switch (e.ColumnIndex)
          {
            case 1:
              //削除ボタンパターン描画
              Bitmap delButtom;
              // The icon comes from ResMgr.WndMainDeleteFile: the dust box image when it is true,
              // otherwise the cancel image.
              if (ResMgr.WndMainDeleteFile)
                delButtom = ResMgr.dustBoxImage;
              else
                delButtom = ResMgr.cancelImage;
              // If no image is available, Handled stays false and the grid paints the plain button
              // itself.
              if (delButtom != null)
              {
                // The full default cell (background, border, button) is painted first, and the
                // icon goes on top.
                e.Paint(e.ClipBounds, DataGridViewPaintParts.All);
                // Centres the icon in the cell: with a 50-pixel cell and a 16-pixel image, the
                // left offset is (50-16)/2 = 17 pixels from the cell's left edge; the vertical
                // offset is worked out the same way.
                e.Graphics.DrawImage(delButtom, (e.CellBounds.Width - delButtom.Width) / 2 + e.CellBounds.Left, (e.CellBounds.Height - delButtom.Height) / 2 + e.CellBounds.Top);
                // Marking the cell handled stops default painting from drawing over the icon.
                e.Handled = true;
              }
              break;
            case 2:
              //ファイル名描画
              {
                // Takes the item at the same index in the list as the row.
                info = this.ACFileInfoBindingSource.List[e.RowIndex] as ACFileInfo;
                e.Paint(e.ClipBounds, DataGridViewPaintParts.All);
                StringFormat sFormat = new StringFormat();
                sFormat.LineAlignment = StringAlignment.Center;
                // The name cell shows the file name taken from Path, not the bound Name value; for
                // example, "dir\clip.png" gives "clip.png".
                String fileName = System.IO.Path.GetFileName(info.Path);
                e.Graphics.DrawString(fileName, e.CellStyle.Font, brushOfFront, e.CellBounds, sFormat);
                sFormat.Dispose();
                e.Handled = true;
                break;
              }
            case 4:
              //拡張子文字描画
              {
                info = this.ACFileInfoBindingSource.List[e.RowIndex] as ACFileInfo;
                e.Paint(e.ClipBounds, DataGridViewPaintParts.All);
                StringFormat sFormat = new StringFormat();
                sFormat.LineAlignment = StringAlignment.Center;
                sFormat.Alignment = StringAlignment.Center;
                // GetExtension keeps the leading dot, so "clip.png" gives ".png", and a path with
                // no extension gives an empty string.
                String ext = System.IO.Path.GetExtension(info.Path);
                e.Graphics.DrawString(ext, e.CellStyle.Font, brushOfFront, e.CellBounds, sFormat);
                sFormat.Dispose();
                e.Handled = true;
                break;
              }
          }
        }
      }
      catch (Exception ex)
      {
        //例外ログを保存
        ACFileIO.WriteException(ex, "");
        //メッセージボックスを表示
        MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK);
      }
    }
  }
}
