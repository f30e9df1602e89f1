// Stand-in for uniSWF's pumpkin.display.MovieClip: a clip of a SWF symbol ("file.swf:Symbol") keeping its frame. No SWF
// ships, so a clip of a symbol has 30 blank frames (one second at the game's frame rate, AnimationCreator.frameRate), and
// an animation built from it lasts as the game times it; a clip made with no symbol has one frame.
using System;

namespace pumpkin.display
{
	public class MovieClip : pumpkin.swf.MovieClipPlayer
	{
		int frame = 1;
		int frames = 1;
		string frameLabel;

		public MovieClip()
		{
		}

		public MovieClip(string symbolUri)
		{
			int colon = symbolUri == null ? -1 : symbolUri.LastIndexOf(':');
			swfPath = colon < 0 ? null : symbolUri.Substring(0, colon);
			symbolName = colon < 0 ? symbolUri : symbolUri.Substring(colon + 1);
			frames = 30;
		}

		public int totalFrames
		{
			get { return frames; }
		}

		public int getCurrentFrame()
		{
			return frame;
		}

		// Frames are numbered from 1; a number out of range goes to the nearest frame, as in Flash.
		public void gotoAndStop(int frame)
		{
			this.frame = Math.Max(1, Math.Min(totalFrames, frame));
		}

		// The symbol's frame labels are not known, so the frame stays; the label is kept.
		public void gotoAndStop(string label)
		{
			frameLabel = label;
		}

		// Stops this clip and the clips inside it: clips never play here (no timeline is loaded).
		public void stopAll()
		{
		}
	}
}
