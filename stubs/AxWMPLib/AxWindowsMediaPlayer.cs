// Stand-in for Windows Media Player's ActiveX control (AxWMPLib.AxWindowsMediaPlayer), which
// these machines lack and no registry serves for Mono. It is a renderer, not rebuilt: it decodes
// nothing, keeps its playlist, play state, volume and mute as set, and draws the current item's
// file name and state on its face.
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using WMPLib;

namespace AxWMPLib
{
	public class AxWindowsMediaPlayer : Control, ISupportInitialize
	{
		private readonly IWMPSettings playerSettings = new WMPSettings();
		private readonly PlayerControls controls;
		private IWMPPlaylist playlist = new WMPPlaylist();
		private WMPPlayState state = WMPPlayState.wmppsUndefined;
		private bool isFullScreen = false;

		public AxWindowsMediaPlayer()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
			BackColor = Color.Black;
			ForeColor = Color.White;
			controls = new PlayerControls(this);
		}

		public string uiMode { get; set; }
		public bool stretchToFit { get; set; }
		public IWMPSettings settings { get { return playerSettings; } }
		public IWMPControls Ctlcontrols { get { return controls; } }
		public WMPPlayState playState { get { return state; } }

		public IWMPPlaylist currentPlaylist
		{
			get { return playlist; }
			set { playlist = value; Invalidate(); }
		}

		public bool fullScreen
		{
			get { return isFullScreen; }
			set { isFullScreen = value; Invalidate(); }
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		/// <summary>
		/// The url argument is ignored here and the returned list starts empty, unlike Windows
		/// Media Player, which opens the playlist found at that URL.
		/// </summary>
		public IWMPPlaylist newPlaylist(string name, string url)
		{
			IWMPPlaylist newList = new WMPPlaylist();
			newList.name = name;
			return newList;
		}

		public IWMPMedia newMedia(string url)
		{
			return new WMPMedia(url);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			string text = playlist.count == 0 ? "(no media)"
				: Path.GetFileName(playlist.get_Item(0).sourceURL) + "\n" + state
				+ "  volume " + playerSettings.volume + (playerSettings.mute ? "  mute" : "")
				+ (isFullScreen ? "  full screen" : "");
			using (Brush brush = new SolidBrush(ForeColor))
			using (StringFormat format = new StringFormat())
			{
				format.Alignment = StringAlignment.Center;
				format.LineAlignment = StringAlignment.Center;
				e.Graphics.DrawString(text, Font, brush, ClientRectangle, format);
			}
		}

		private class PlayerControls : IWMPControls
		{
			private readonly AxWindowsMediaPlayer player;

			public PlayerControls(AxWindowsMediaPlayer player)
			{
				this.player = player;
			}

			/// <summary>
			/// This only sets the play state and repaints; nothing is decoded or played, unlike the
			/// real control.
			/// </summary>
			public void play()
			{
				if (player.playlist.count > 0)
				{
					player.state = WMPPlayState.wmppsPlaying;
					player.Invalidate();
				}
			}

			public void stop()
			{
				player.state = WMPPlayState.wmppsStopped;
				player.isFullScreen = false;
				player.Invalidate();
			}
		}
	}
}
