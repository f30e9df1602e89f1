/*
 * A signal whose dispatch passes two values to each listener, in the order they joined. Listeners
 * joined with addOnce are removed after their call. type1 and type2 are stored but not checked
 * here.
 */
using System;
using Boo.Lang;

[Serializable]
public class Signal2 : SignalBase
{
	private System.Type type1, type2;

	public Signal2( System.Type type1, System.Type type2) : base()
	{
		this.type1 = type1;
		this.type2 = type2;
	}

	public virtual void dispatch(object object1, object object2)
	{
		this.startDispatch();
		
		ListenerNode node = null;
		node = this.head;
		
		for(; node != null; node = node.next)
		{
			node.listener.Call(new object[]{object1, object2});
			
			if(node.once)
			{
				// Removing during a dispatch caches the node, so node.next still leads to the rest
				// of the list.
				this.remove(node.listener);
			}
		}
		
		this.endDispatch();
	}

	/// <summary>
	/// Event-style joining: signal += listener adds it, signal -= listener removes it.
	/// </summary>
	public static Signal2 operator +(Signal2 signal, Delegate listener)
	{
		signal.add(listener);
		return signal;
	}

	public static Signal2 operator -(Signal2 signal, Delegate listener)
	{
		signal.remove(listener);
		return signal;
	}
}
