using System;

/// <summary>
/// The data behind one tile of a list (CenteredList, OptimizedScroller); ItemRenderer.create picks
/// the renderer from the concrete type. Tiles that are found by id override id; tiles whose state
/// follows their data override updateState.
/// </summary>
[Serializable]
public class TileData
{
	public virtual object id
	{
		get { return null; }
		set { }
	}

	public virtual void updateState()
	{
	}
}
