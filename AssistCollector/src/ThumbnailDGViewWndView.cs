/*
 * Shows the bound list of files in a read-only grid with thumbnail, name, size and type columns
 * for the view window. The constructor builds the columns, applies the thumbnail size and saved
 * column widths from ResMgr, and attaches the BindingSource last. Activate attaches the click and
 * paint handlers and reapplies the thumbnail size, and Inactivate detaches them, so the two calls
 * must alternate. A double click on a data row is passed on as FileMouseDoubleClick, and the paint
 * handler draws each name and type from the item's path. Dispose writes the name, size and type
 * widths back to ResMgr.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;

namespace AssistCollector
{
  /// <summary>
  /// 表示画面用のサムネイルのDataGridView
  /// </summary>
  public class ThumbnailDGViewWndView:ThumbnailDGView,IACView
  {
    /// <summary>
    /// Has no DataPropertyName, so the grid does not fill this column from the bound items.
    /// </summary>
    private DataGridViewImageColumn clmThumbnail;

    private DataGridViewTextBoxColumn clmName;

    private DataGridViewTextBoxColumn clmSize;

    private DataGridViewTextBoxColumn clmExtension;

    /// <summary>
    /// Raised only for double clicks on data rows, never on the header row.
    /// </summary>
    public event DelegetaACViewFileMouseDoubleClick FileMouseDoubleClick;

    public ThumbnailDGViewWndView(BindingSource bindingSource)
      : base(bindingSource)
    {
      DataGridViewCellStyle headText = new DataGridViewCellStyle();
      DataGridViewCellStyle nameStyle = new DataGridViewCellStyle();
      DataGridViewCellStyle sizeStyle = new DataGridViewCellStyle();
      DataGridViewCellStyle extensionStyle = new DataGridViewCellStyle();

      this.clmThumbnail = new DataGridViewImageColumn();
      this.clmName = new DataGridViewTextBoxColumn();
      this.clmSize = new DataGridViewTextBoxColumn();
      this.clmExtension = new DataGridViewTextBoxColumn();

      ((System.ComponentModel.ISupportInitialize)(this.dgv)).BeginInit();
      this.SuspendLayout();

      // dgv
      this.dgv.AllowUserToAddRows = false;
      this.dgv.AllowUserToDeleteRows = false;
      this.dgv.AllowUserToResizeRows = false;
      // Without this, binding would add a column for every public property of the bound items next
      // to the four built here.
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
      this.dgv.ColumnHeadersHeight = 25;
      this.dgv.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
      // The array order fixes column indexes: thumbnail 0, name 1, size 2, type 3. These differ
      // from the main window grid, so the paint handler uses its own numbers.
      this.dgv.Columns.AddRange(new DataGridViewColumn[] { this.clmThumbnail, this.clmName, this.clmSize, this.clmExtension });
      this.dgv.ReadOnly = true;
      this.dgv.RowHeadersWidth = 32;
      this.dgv.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
      // This height is only a starting value; it is replaced by ResMgr.ThumbnailHeight after
      // EndInit.
      this.dgv.RowTemplate.Height = 21;
      this.dgv.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;

      // clmThumbnail
      this.clmThumbnail.HeaderText = "サムネイル";
      this.clmThumbnail.ImageLayout = System.Windows.Forms.DataGridViewImageCellLayout.Zoom;
      this.clmThumbnail.Name = "clmThumbnail";
      this.clmThumbnail.ReadOnly = true;

      // clmName
      this.clmName.DataPropertyName = "Name";
      nameStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      this.clmName.DefaultCellStyle = nameStyle;
      this.clmName.HeaderText = "ファイル名";
      this.clmName.Name = "clmName";
      this.clmName.ReadOnly = true;
      this.clmName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
      // Fallback width only; it is replaced by ResMgr.WndViewFileNameWidth after EndInit.
      this.clmName.Width = 130;

      // clmSize
      this.clmSize.DataPropertyName = "Size";
      sizeStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
      sizeStyle.Format = "N0";
      // A null size shows as an empty cell.
      sizeStyle.NullValue = null;
      this.clmSize.DefaultCellStyle = sizeStyle;
      this.clmSize.HeaderText = "サイズ";
      this.clmSize.Name = "clmSize";
      this.clmSize.ReadOnly = true;
      this.clmSize.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
      this.clmSize.Width = 80;

      // clmExtension
      this.clmExtension.DataPropertyName = "Extension";
      extensionStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      this.clmExtension.DefaultCellStyle = extensionStyle;
      this.clmExtension.HeaderText = "形式";
      this.clmExtension.Name = "clmExtension";
      this.clmExtension.ReadOnly = true;
      this.clmExtension.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
      // Fallback width only; ResMgr.WndViewExtensionWidth replaces it below.
      this.clmExtension.Width = 60;

      ((System.ComponentModel.ISupportInitialize)(this.dgv)).EndInit();
      this.ResumeLayout(false);

      //デフォルトスタイルから画像を削除
      if (this.dgv.Columns["clmThumbnail"].DefaultCellStyle.NullValue is Image)
        ((Bitmap)this.dgv.Columns["clmThumbnail"].DefaultCellStyle.NullValue).Dispose();
      // With a null NullValue, a row with no image draws an empty cell instead of the image
      // column's default placeholder picture.
      this.dgv.Columns["clmThumbnail"].DefaultCellStyle.NullValue = null;
      //表示行数の自動調節を適用
      this.dgv.RowTemplate.Height = ResMgr.ThumbnailHeight;
      // Lets long text in any cell wrap onto more lines within the tall thumbnail rows.
      this.dgv.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
      //偶数行を着色
      this.dgv.AlternatingRowsDefaultCellStyle.BackColor = Color.LightYellow;
      //クラス管理のパラメータでサイズを設定
      this.dgv.Columns["clmThumbnail"].Width = ResMgr.ThumbnailWidth;
      // Only these three widths are restored from ResMgr; the thumbnail column takes the shared
      // ResMgr.ThumbnailWidth instead.
      this.dgv.Columns["clmName"].Width = ResMgr.WndViewFileNameWidth;
      this.dgv.Columns["clmSize"].Width = ResMgr.WndViewSizeWidth;
      this.dgv.Columns["clmExtension"].Width = ResMgr.WndViewExtensionWidth;
      //DataSourceを設定(最後にやらないと列情報が失われる)
      this.ACFileInfoBindingSource = bindingSource;
      // Passing false tells bound controls that only the values changed, not the item type or its
      // properties.
      this.ACFileInfoBindingSource.ResetBindings(false);
      // Binding happens only after all columns exist, so each column's DataPropertyName is matched
      // against the bound items.
      this.dgv.DataSource = bindingSource;
    }

    /// <summary>
    /// 表示画面のサムネイル用のDataGridViewを担当するクラスを破棄
    /// </summary>
    public new void Dispose()
    {
      // Detaches the double-click handler explicitly before the column widths are saved to ResMgr.
      // The thumbnail width is not saved here.
      this.dgv.CellMouseDoubleClick -= new DataGridViewCellMouseEventHandler(dgv_CellMouseDoubleClick);
      //カラム幅のパラメータを保存
      ResMgr.WndViewFileNameWidth = this.dgv.Columns["clmName"].Width;
      ResMgr.WndViewSizeWidth = this.dgv.Columns["clmSize"].Width;
      ResMgr.WndViewExtensionWidth = this.dgv.Columns["clmExtension"].Width;
      base.Dispose();
    }

    /// <summary>
    /// Hands the bound list and the clicked row index on to subscribers, which pick the file from
    /// them.
    /// </summary>
    void dgv_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
    {
      // The view has no button column, so a double click on any data cell is forwarded. Header
      // double clicks (row -1) are ignored.
      if (0 <= e.RowIndex && this.FileMouseDoubleClick != null)
        this.FileMouseDoubleClick(this, new ACViewMouseEventArgs(e.RowIndex, this.ACFileInfoBindingSource, e));
    }

    /// <summary>
    /// Each call adds the handlers once more, so Activate and Inactivate must stay paired.
    /// </summary>
    private void addEvent()
    {
      // The base handlers are attached before this class's own handlers.
      base.addEvent();
      this.dgv.CellMouseDoubleClick += new DataGridViewCellMouseEventHandler(dgv_CellMouseDoubleClick);
      this.dgv.CellPainting += new DataGridViewCellPaintingEventHandler(dgv_CellPainting);
    }

    /// <summary>
    /// Removing with a new delegate instance works because delegates compare equal by target and
    /// method; removing one that is not attached does nothing.
    /// </summary>
    private void removeEvent()
    {
      base.removeEvent();
      this.dgv.CellMouseDoubleClick -= new DataGridViewCellMouseEventHandler(dgv_CellMouseDoubleClick);
      this.dgv.CellPainting -= new DataGridViewCellPaintingEventHandler(dgv_CellPainting);
    }

    public void Activate()
    {
      // Thumbnail size is reapplied on every activation from the shared ResMgr values.
      this.addEvent();
      //表示行数の自動調節を適用
      this.dgv.RowTemplate.Height = ResMgr.ThumbnailHeight;
      //クラス管理のパラメータでサイズを設定
      this.dgv.Columns["clmThumbnail"].Width = ResMgr.ThumbnailWidth;
      base.Activate();
    }

    /// <summary>
    /// The base view is inactivated before this class's handlers are detached, the reverse of
    /// Activate.
    /// </summary>
    public void Inactivate()
    {
      base.Inactivate();
      this.removeEvent();
    }

    /// <summary>
    /// 描画用イベント
    /// ファイル名・拡張子の文字を描画する
    /// </summary>
    void dgv_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
    {
      // A failure while painting is written to the exception log and shown in a message box rather
      // than thrown out of the paint event.
      try
      {
        // Rows are checked against the bound list so painting never indexes past it.
        if (0 <= e.RowIndex && e.RowIndex < this.ACFileInfoBindingSource.List.Count)
        {
          ACFileInfo info;
          // Selected rows get white text so it stays readable on the highlight colour.
          Brush brushOfFront = Brushes.Black;
          if ((e.State & DataGridViewElementStates.Selected) == DataGridViewElementStates.Selected)
            brushOfFront = Brushes.White;
          // Only the name (1) and type (3) columns are drawn here; the thumbnail and size cells
          // keep default painting.
          switch (e.ColumnIndex)
          {
            case 1:
              //ファイル名描画
              {
                // The grid row index is used directly as the index into the bound list, so grid
                // row i is taken to be list item i.
                info = this.ACFileInfoBindingSource.List[e.RowIndex] as ACFileInfo;
                // The default parts are painted, then the text is drawn over them, and Handled
                // stops the grid from drawing the bound value a second time.
                e.Paint(e.ClipBounds, DataGridViewPaintParts.All);
                StringFormat sFormat = new StringFormat();
                sFormat.LineAlignment = StringAlignment.Center;
                // The name shown comes from the path, so a path such as C:\files\photo.png shows
                // as photo.png whatever the bound Name holds.
                String fileName = System.IO.Path.GetFileName(info.Path);
                e.Graphics.DrawString(fileName, e.CellStyle.Font, brushOfFront, e.CellBounds, sFormat);
                // The StringFormat is disposed here because a new one is made for every painted
                // cell.
                sFormat.Dispose();
                e.Handled = true;
                break;
              }
            case 3:
              //拡張子文字描画
              {
                info = this.ACFileInfoBindingSource.List[e.RowIndex] as ACFileInfo;
                e.Paint(e.ClipBounds, DataGridViewPaintParts.All);
                StringFormat sFormat = new StringFormat();
                sFormat.LineAlignment = StringAlignment.Center;
                // The type text is centred both ways, while the file name keeps the default left
                // alignment.
                sFormat.Alignment = StringAlignment.Center;
                // GetExtension keeps the leading dot, so photo.png shows .png, and a path with no
                // extension leaves the cell blank.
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
