/*
 * One entry in a signal's doubly linked listener list; ListenerNodePool reuses these entries.
 */
using System;
using Boo.Lang;

[Serializable]
public class ListenerNode 
{
	public ListenerNode previous;
	public ListenerNode next;
	public ICallable listener;
	public bool once;
}
