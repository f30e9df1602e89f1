/*
 * Puts obj2 in obj1's place in obj1's parent, with obj1's matrix and child index. It does nothing
 * if obj1 has no parent.
 */
using pumpkin.display;

public static class ReplaceDisplayObject
{
	public static void replaceDisplayObject(DisplayObject obj1, DisplayObject obj2)
	{
		DisplayObjectContainer c = obj1.parent;
		if ((object) c == null)
		{
			return;
		}
		obj2.setMatrix(obj1.getMatrix());
		// Inserting at obj1's index pushes obj1 up by one, so removing obj1 afterwards leaves obj2
		// in its old slot.
		c.addChildAt(obj2, c.getChildIndex(obj1));
		c.removeChild(obj1);
	}
}
