/*
 * Lets the user step through a ring of dots with next and previous buttons. It keeps one dot
 * highlighted and dispatches that dot's data through selectionChanged. The dots form a circular
 * linked list that starts at firstDot. setData and setColor walk the ring once and assign array
 * entries in order, so each array needs at least as many entries as there are dots. The button
 * handlers read selection.next and selection.prev, so setSelection must run first.
 */
using UnityEngine;
using System;

[Serializable]
public class CustomizeAppearanceControl : MonoBehaviour 
{
    public tk2dUIItem nextbutton;
    public tk2dUIItem prevButton;
	public Signal1 selectionChanged;
	public CustomizeAppearanceDot firstDot;

    public CustomizeAppearanceControl()
    {
		selectionChanged = new Signal1(typeof(System.Object));
    }

	private CustomizeAppearanceDot _selection;
	public virtual void Awake()
	{
		this._selection = null;
	}

    public virtual void OnEnable()
    {
		nextbutton.OnClick += nextButtonClicked;
		prevButton.OnClick += prevButtonClicked;
    }

	public virtual void OnDisable()
	{
		nextbutton.OnClick -= nextButtonClicked;
		prevButton.OnClick -= prevButtonClicked;
	}

	private CustomizeAppearanceDot selection
	{
		get { return _selection; }
		set
		{
			// Null and the already selected dot are ignored. Otherwise the old dot is
			// unhighlighted before the new one is highlighted.
			if (_selection != value && value != null)
			{
				if (_selection != null)
					_selection.selected = false;
				_selection = value;
				_selection.selected = true;
			}
		}
	}

	public virtual void setData(System.Object[] data)
	{
		int i = 0;
		CustomizeAppearanceDot d = firstDot;
		do
		{
			d.data = data[i++];
			d = d.next;
		} while (d != firstDot);
	}

	public virtual void setColor(Color[] color)
	{
		int i = 0;
		CustomizeAppearanceDot d = firstDot;
		do
		{
			d.color = color[i++];
			d = d.next;
		} while (d != firstDot);
	}

	public virtual void setSelection(System.Object data)
	{
		CustomizeAppearanceDot selected = firstDot;
		// Each dot's data must be non-null because Equals is called on it. If nothing matches, the
		// walk returns to firstDot, and firstDot is selected.
		do
		{
			if (selected.data.Equals(data))
				break;
			selected = selected.next;

		} while (selected != firstDot);
		this.selection = selected;
	}

	private void nextButtonClicked()
	{
		selection = selection.next;
		this.selectionChanged.dispatch(selection.data);
	}

	private void prevButtonClicked()
	{
		selection = selection.prev;
		this.selectionChanged.dispatch(selection.data);
	}
}
