/// <summary>
/// Something that frees its own resources (game objects, textures, listeners) when the match or
/// view that made it goes away; EntityCreator keeps a list of them and disposes them all.
/// </summary>
public interface Disposable
{
	void dispose();
}
