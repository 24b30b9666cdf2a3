// Stand-in for Flash Player's ActiveX control (AxShockwaveFlashObjects.AxShockwaveFlash), which
// these machines lack and no registry serves for Mono. It is a renderer, not rebuilt: it plays
// nothing and draws the loaded movie's file name, its frame number and its play state on its face,
// so that a preview and a captured thumbnail show which file they are.
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace AxShockwaveFlashObjects
{
	public class AxShockwaveFlash : Control, ISupportInitialize
	{
		private string movie = null;
		private int frameNum = 0;
		private bool playing = false;

		public AxShockwaveFlash()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
			BackColor = Color.Black;
			ForeColor = Color.White;
		}

		public bool EmbedMovie { get; set; }
		public string Quality2 { get; set; }
		public bool Loop { get; set; }

		public int FrameNum
		{
			get { return frameNum; }
			set { frameNum = value; Invalidate(); }
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		public void LoadMovie(int layer, string url)
		{
			movie = url;
			frameNum = 0;
			Invalidate();
		}

		public void Play()
		{
			playing = movie != null;
			Invalidate();
		}

		public void Stop()
		{
			playing = false;
			Invalidate();
		}

		public void StopPlay()
		{
			playing = false;
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			string text = movie == null ? "(no movie)"
				: Path.GetFileName(movie) + "\nframe " + frameNum + (playing ? "  playing" : "  stopped");
			using (Brush brush = new SolidBrush(ForeColor))
			using (StringFormat format = new StringFormat())
			{
				format.Alignment = StringAlignment.Center;
				format.LineAlignment = StringAlignment.Center;
				e.Graphics.DrawString(text, Font, brush, ClientRectangle, format);
			}
		}
	}
}
