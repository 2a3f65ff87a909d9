/*
 * Parses SRT subtitle text into SubtitleBlock entries and hands them out by playback time. Load
 * runs a three-state reader that takes an index line, then a time line, then text lines.
 * GetForTime consumes the list from the front as time advances, so it expects times that never
 * decrease. Load must have run with a non-null source first, since only Load(string) creates the
 * list.
 */
using System.Collections.Generic;
using System;

using UnityEngine;

public class SRTParser
{
	private enum eReadState
	{
		Index,
		Time,
		Text,
	}
	private List<SubtitleBlock> _subtitles;

	public SRTParser (string textAssetResourcePath)
	{
		TextAsset textAsset = Resources.Load<TextAsset>(textAssetResourcePath);
		this.Load (textAsset);
	}
	
	public SRTParser (TextAsset textAsset)
	{
		this.Load (textAsset);
	}

    public SRTParser ()
    {
    }

    public void Load (string textAsset)
    {
        string[] lines = textAsset.Split (new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.None);
        eReadState readState = eReadState.Index;

        _subtitles = new List<SubtitleBlock> ();

        int index = 0;
        double from = 0;
        double to = 0;
        string text = "";

        for (int i = 0; i < lines.Length; i++) {
            string line = lines [i];

            switch (readState) {
            case eReadState.Index:
                int id;
                // Lines that are not an integer are skipped, so stray blank lines between blocks
                // are ignored.
                if (int.TryParse (line.Trim (), out id) == false)
                {
                    continue;
                }
                
                index = id;
                readState = eReadState.Time;
                continue;

            case eReadState.Time:
                // SRT puts a comma before the milliseconds; swapping it for a dot lets TimeSpan
                // read "00:00:01,500" as 1.5 seconds. A malformed time line is skipped, and the
                // next line is tried as the time.
                line = line.Replace (',', '.');

                string[] times = line.Split (new string[] { "-->" }, StringSplitOptions.RemoveEmptyEntries);
                if (times.Length != 2) {
                    continue;
                }

                TimeSpan start, end;
                if (TimeSpan.TryParse (times [0], out start) == false) {
                    continue;
                }
                if (TimeSpan.TryParse (times [1], out end) == false) {
                    continue;
                }

                from = start.TotalSeconds;
                to = end.TotalSeconds;

                readState = eReadState.Text;
                continue;

            case eReadState.Text:
                text += line;
                // Text lines are joined with no separator; a blank line or the file's last line
                // closes the block.
                if (string.IsNullOrEmpty (line) || i == lines.Length - 1) {
                    _subtitles.Add (new SubtitleBlock (index, from, to, text));
                    text = string.Empty;

                    readState = eReadState.Index;
                    continue;
                }
                continue;
            }
        }
    }

    public void Load (TextAsset textAsset)
    {
        if (textAsset == null) {
            Debug.LogError ("Subtitle file is null");
            return;
        }
        string text = textAsset.text;
        Load (text);
    }

	public SubtitleBlock GetForTime(float time){
		if (_subtitles.Count > 0) {
			SubtitleBlock subtitle = _subtitles [0];
			// At most one expired block is dropped per call. With blocks at 1–3 s and 5–7 s, time
			// 4 drops the first and returns Blank because 5 > 4, time 6 returns the second, and
			// once that ends the result is null.
			if (time >= subtitle.To) {
				_subtitles.RemoveAt (0);
				if (_subtitles.Count == 0) {
					return null;
				} else {
					subtitle = _subtitles[0];
				}
			} 
				
			if (subtitle.From > time) {
				return SubtitleBlock.Blank;
			} else {
				return subtitle;
			}
		}

		return null;
	}
}

public class SubtitleBlock
{
	private static SubtitleBlock _blank;

	public int Index {
		get;
		private set;
	}
	public double Length {
		get;
		private set;
	}
	public double From {
		get;
		private set;
	}
	public double To {
		get;
		private set;
	}
	public string Text {
		get;
		private set;
	}

	public static SubtitleBlock Blank {
		get {
			// One shared empty block, created on first use.
			return _blank ?? (_blank = new SubtitleBlock (0, 0, 0, string.Empty));
		}
	}
	
	public SubtitleBlock (int index, double from, double to, string text)
	{
		Index = index;
		From = from;
		To = to;
		// For example, from 1.5 and to 4.0 give a Length of 2.5.
		this.Length = to - from;
		Text = text;
	}
}
