// Stand-in for uniSWF's pumpkin.display.Stage: the root container a MovieClipBehaviour shows.
namespace pumpkin.display
{
	public class Stage : DisplayObjectContainer
	{
		internal Stage()
		{
		}
	}
}
