// Stand-in for 2D Toolkit's namespace tk2dRuntime.TileMap: the game only imports it, so it holds nothing public.
namespace tk2dRuntime.TileMap
{
	internal static class NamespaceMarker
	{
	}
}
