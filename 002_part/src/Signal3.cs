/*
 * A signal whose dispatch passes three values to each listener in joining order, removing addOnce
 * listeners after their call. The three types are stored but not checked here.
 */
using System;
using Boo.Lang;

[Serializable]
public class Signal3 : SignalBase
{
	private System.Type type1, type2, type3;

	public Signal3(System.Type type1, System.Type type2, System.Type type3) : base()
	{
		this.type1 = type1;
		this.type2 = type2;
		this.type3 = type3;
	}

	public virtual void dispatch(object object1, object object2, object object3)
	{
		this.startDispatch();
		
		ListenerNode node = null;
		node = this.head;
		
		for(; node != null; node = node.next)
		{
			// If the listener is a CallableDelegate that takes fewer parameters, it receives only
			// the leading values.
			node.listener.Call(new object[]{object1, object2, object3});
			
			if(node.once)
			{
				this.remove(node.listener);
			}
		}
		
		// Listeners added during this loop are appended here, so they are first called on the next
		// dispatch.
		this.endDispatch();
	}

	/// <summary>
	/// Event-style joining: signal += listener adds it, signal -= listener removes it.
	/// </summary>
	public static Signal3 operator +(Signal3 signal, Delegate listener)
	{
		signal.add(listener);
		return signal;
	}

	public static Signal3 operator -(Signal3 signal, Delegate listener)
	{
		signal.remove(listener);
		return signal;
	}
}
