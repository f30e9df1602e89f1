// Stand-in for uniSWF's MovieClipBehaviour: the component holding a stage of display objects; each frame it sends ENTER_FRAME to them (nothing is drawn).
using System.Collections.Generic;
using UnityEngine;
using pumpkin.display;
using pumpkin.events;

public class MovieClipBehaviour : MonoBehaviour
{
	Stage root = new Stage();

	public Stage stage
	{
		get { return root; }
	}

	// A copy made by Instantiate gets a stage of its own.
	internal override void ResetForCopy(GameObject newOwner)
	{
		base.ResetForCopy(newOwner);
		root = new Stage();
	}

	public override void Update()
	{
		List<DisplayObject> all = new List<DisplayObject>();
		Collect(root, all);
		foreach (DisplayObject o in all)
			o.CallListeners(new CEvent(CEvent.ENTER_FRAME));
	}

	static void Collect(DisplayObject o, List<DisplayObject> all)
	{
		all.Add(o);
		DisplayObjectContainer c = o as DisplayObjectContainer;
		if (c != null)
			foreach (DisplayObject child in c.children)
				Collect(child, all);
	}
}
