/*
 * Keeps a navigation history of scene ids, each paired with optional data, with the current view
 * at the end of the list. Push, replace and pop change the top, popToRoot and popToView rewind it,
 * and the properties read the top, the entry below it or the nth entry from the end. ensureLength
 * only logs an exception and does not stop the access that follows, so reading an empty stack
 * still throws from the list index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class ViewStack
{
	List<ViewData> stack;
	
	public ViewStack ()
	{
		this.stack = new List<ViewData>();
	}
	
	public virtual void pushView (string sceneId, object sceneData)
	{
		stack.Add(new ViewData(sceneId, sceneData));	
		App.Instance().log("Push : " + sceneId);
	}
	
	public virtual void replaceView (string sceneId, object sceneData)
	{
		if (stack.Count > 0) {
			// The log is written before the pop, while the old top is still readable.
			App.Instance().log("Replace : " + sceneId + " With : " + stack[stack.Count - 1].sceneId);
			popView();
		}
		pushView(sceneId, sceneData);	
	}
	
	public virtual void popView ()
	{
		ensureLength(1);
    	App.Instance().log("Pop : " + stack[stack.Count - 1].sceneId);
		stack.RemoveAt(stack.Count - 1);
	}
	
	public virtual void popToRoot ()
	{
		ensureLength(1);
		// Keeps only the first entry, with its data; for example [menu, shop, item] becomes
		// [menu].
		ViewData rootId = stack[0];
		stack.Clear();
		stack.Add(rootId);
	}
	
	public virtual void popToView (string oldView)
	{
		// Pops until oldView is on top. For example [a, b, c] with "b" gives [a, b]. If oldView is
		// not found, the stack empties and oldView is pushed with no data, so "x" gives [x].
		for (int i = stack.Count - 1; i >= 0; i--) {
			if (stack[i].sceneId == oldView) {
				return;
			}
			else {
				popView();	
			}
		}
		pushView(oldView, null);
	}

	[Boo.Lang.DuckTyped] public virtual object consumeCurrentViewData ()
	{
    	object viewData = currentViewData;
        // The data is cleared after it is read, so a second call for the same view returns null.
        stack[stack.Count-1].sceneData = null;

        return viewData;
	}
	
	public virtual object currentViewData {
		[Boo.Lang.DuckTyped] get {
			ensureLength(1);
			return stack[stack.Count - 1].sceneData;
		}
	}
	
	public virtual string currentView {
		get {
			ensureLength(1);
			return stack[stack.Count - 1].sceneId;
		}
	}
	
	public virtual string previousView {
		get {
			ensureLength(2);
			return stack[stack.Count - 2].sceneId;
		}
	}
	
	public virtual string getNthLastView (int n)
	{
		// n counts from the top starting at 1: getNthLastView(1) matches currentView and
		// getNthLastView(2) matches previousView.
		ensureLength(n);
		return stack[stack.Count - n].sceneId;
	}
	
	public virtual void setPreviousView (string view, object data)
	{
		ensureLength(1);
		// Inserts just below the top, so the current view stays current; for example [a, b]
		// becomes [a, new, b].
		stack.Insert(stack.Count - 1, new ViewData(view, data));
	}
	
	public virtual int stackCount {
		get { return stack.Count; }
	}

	void ensureLength (int length)
	{
		if (stack.Count < length) {
			Debug.LogException (new Exception("Not enough views in ViewStack"));
		}
	}

	public override string ToString ()
	{
		System.Text.StringBuilder builder = new System.Text.StringBuilder();
		for (int i = stack.Count - 1; i >= 0; i--) {
			builder.Append(stack[i].sceneId);
			// Data is appended only when Boo's truthiness check passes. Entries print top first,
			// one per line.
			if (RuntimeServices.ToBool(stack[i].sceneData)) {
				builder.Append(", ");
				builder.Append(stack[i].sceneData.ToString());
			}
			builder.Append("\n");
		}
		return builder.ToString();
	}
}

[Serializable]
class ViewData
{
	public string sceneId;
	public object sceneData;
	
	public ViewData (string sceneId, object sceneData)
	{
		this.sceneId = sceneId;
		this.sceneData = sceneData;
	}
}
