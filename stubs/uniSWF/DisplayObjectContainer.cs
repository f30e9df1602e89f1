// Stand-in for uniSWF's pumpkin.display.DisplayObjectContainer: a display object holding an ordered list of children.
using System.Collections.Generic;

namespace pumpkin.display
{
	public class DisplayObjectContainer : DisplayObject
	{
		internal List<DisplayObject> children = new List<DisplayObject>();
		bool mouseChildren = true;

		public bool mouseChildrenEnabled
		{
			get { return mouseChildren; }
			set { mouseChildren = value; }
		}

		public int numChildren
		{
			get { return children.Count; }
		}

		// Adds on top; a child of another container is taken from it first.
		public DisplayObject addChild(DisplayObject child)
		{
			return addChildAt(child, children.Count);
		}

		public DisplayObject addChildAt(DisplayObject child, int index)
		{
			if (child.parentContainer != null)
				child.parentContainer.removeChild(child);
			children.Insert(index, child);
			child.parentContainer = this;
			return child;
		}

		public DisplayObject getChildAt(int index)
		{
			return children[index];
		}

		// -1 when it is not a child.
		public int getChildIndex(DisplayObject child)
		{
			return children.IndexOf(child);
		}

		// The first child of that name, or null.
		public DisplayObject getChildByName(string name)
		{
			foreach (DisplayObject c in children)
				if (c.name == name)
					return c;
			return null;
		}

		public T getChildByName<T>(string name) where T : DisplayObject
		{
			return getChildByName(name) as T;
		}

		public DisplayObject removeChild(DisplayObject child)
		{
			if (children.Remove(child))
				child.parentContainer = null;
			return child;
		}

		public void removeAllChildren()
		{
			foreach (DisplayObject c in children)
				c.parentContainer = null;
			children.Clear();
		}
	}
}
