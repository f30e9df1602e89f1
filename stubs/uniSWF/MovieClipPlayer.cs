// Stand-in for uniSWF's pumpkin.swf.MovieClipPlayer: the base of movie clips, naming the SWF symbol shown; no SWF is loaded.
using pumpkin.display;

namespace pumpkin.swf
{
	public class MovieClipPlayer : Sprite
	{
		internal string swfPath;
		internal string symbolName;

		public void setSymbolName(string symbolName)
		{
			this.symbolName = symbolName;
		}

		public string getSymbolName()
		{
			return symbolName;
		}

		// Clears uniSWF's cache of loaded SWF data: none is loaded.
		public static void clearContextCache()
		{
		}
	}
}
