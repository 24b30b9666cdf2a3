// Stand-in for Windows Media Player's type library (WMPLib), which these machines lack: the play
// states, media, playlist, settings and controls that AxWMPLib.AxWindowsMediaPlayer hands out.
// Nothing is decoded.
using System;
using System.Collections.Generic;

namespace WMPLib
{
	/// <summary>
	/// The real player's values for the states read here.
	/// </summary>
	public enum WMPPlayState
	{
		wmppsUndefined = 0,
		wmppsStopped = 1,
		wmppsPaused = 2,
		wmppsPlaying = 3,
	}

	public interface IWMPMedia
	{
		string sourceURL { get; }
	}

	public interface IWMPPlaylist
	{
		string name { get; set; }
		int count { get; }
		IWMPMedia get_Item(int index);
		void appendItem(IWMPMedia item);
		void clear();
	}

	public interface IWMPSettings
	{
		bool autoStart { get; set; }
		int volume { get; set; }
		bool mute { get; set; }
		void setMode(string modeName, bool value);
	}

	public interface IWMPControls
	{
		void play();
		void stop();
	}

	internal class WMPMedia : IWMPMedia
	{
		private readonly string url;

		public WMPMedia(string url)
		{
			this.url = url;
		}

		public string sourceURL { get { return url; } }
	}

	internal class WMPPlaylist : IWMPPlaylist
	{
		private readonly List<IWMPMedia> items = new List<IWMPMedia>();

		public string name { get; set; }
		public int count { get { return items.Count; } }

		public IWMPMedia get_Item(int index)
		{
			return items[index];
		}

		public void appendItem(IWMPMedia item)
		{
			items.Add(item);
		}

		public void clear()
		{
			items.Clear();
		}
	}

	internal class WMPSettings : IWMPSettings
	{
		private readonly Dictionary<string, bool> modes = new Dictionary<string, bool>();

		public bool autoStart { get; set; }
		public int volume { get; set; }
		public bool mute { get; set; }

		public void setMode(string modeName, bool value)
		{
			modes[modeName] = value;
		}
	}
}
