// Stand-in for 2D Toolkit's tk2dUIScrollableArea with the game's own additions (items, snapping flags, scroll-to-item): scrolling moves the content container.
using System;
using System.Collections;
using UnityEngine;

public class tk2dUIScrollableArea : MonoBehaviour
{
	public enum Axes
	{
		XAxis,
		YAxis
	}

	public Axes scrollAxes = Axes.YAxis;

	// Called after each scroll with the area.
	public Action<tk2dUIScrollableArea> OnScroll;

	// The game's additions.
	public bool snappingEnabled;
	public int oLength;

	GameObject content;
	float contentLength;
	float visibleAreaLength;
	float itemLength;
	int currentItem;
	bool swiping;

	// The object the scrolled items are children of; a blank child "Content" is made when none was set (no prefab exists).
	public GameObject contentContainer
	{
		get
		{
			if (content == null && gameObject != null)
			{
				content = new GameObject("Content");
				content.transform.parent = transform;
			}
			return content;
		}
		set { content = value; }
	}

	public float ContentLength
	{
		get { return contentLength; }
		set { contentLength = value; }
	}

	public float VisibleAreaLength
	{
		get { return visibleAreaLength; }
		set { visibleAreaLength = value; }
	}

	// Length of the content as measured from its meshes: none are built, so it is the length last set.
	public float MeasureContentLength()
	{
		return contentLength;
	}

	public float ItemLength
	{
		get { return itemLength; }
		set { itemLength = value; }
	}

	public int CurrentItem
	{
		get { return currentItem; }
		set { currentItem = value; }
	}

	public bool isSwipeScrollingInProgress
	{
		get { return swiping; }
		set { swiping = value; }
	}

	public bool isXAxis
	{
		get { return scrollAxes == Axes.XAxis; }
	}

	public void ScrollInstantlyToItemAt(int index)
	{
		currentItem = index;
		ScrollTo(index * itemLength, scrollAxes);
	}

	// Run as a coroutine; the stand-in scrolls at once, the first time the coroutine runs.
	public IEnumerator ScrollToItemAt(int index)
	{
		ScrollInstantlyToItemAt(index);
		yield break;
	}

	// Scrolls to the distance position along axis (the area's own axis is left as it is); the time is not waited.
	public void AutoScrollToPosition(float position, Axes axis, float time)
	{
		if (itemLength > 0f)
			currentItem = (int)Math.Round(position / itemLength);
		ScrollTo(position, axis);
	}

	void ScrollTo(float position, Axes axis)
	{
		MoveContent(position, axis);
		if (OnScroll != null)
			OnScroll(this);
	}

	// As in 2D Toolkit: the content moves up by the distance on the Y axis, left on the X axis, within
	// 0 .. ContentLength - VisibleAreaLength; only scrolling moves it.
	void MoveContent(float position, Axes axis)
	{
		float range = Math.Max(0f, contentLength - visibleAreaLength);
		float shown = Math.Max(0f, Math.Min(position, range));
		GameObject c = contentContainer;
		if (c == null)
			return;
		Vector3 p = c.transform.localPosition;
		if (axis == Axes.XAxis)
			p.x = -shown;
		else
			p.y = shown;
		c.transform.localPosition = p;
	}
}
