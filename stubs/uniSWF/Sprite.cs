// Stand-in for uniSWF's pumpkin.display.Sprite: a plain display object container.
namespace pumpkin.display
{
	public class Sprite : DisplayObjectContainer
	{
	}
}
