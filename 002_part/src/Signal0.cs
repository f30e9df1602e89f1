using System;
using Boo.Lang;

/// <summary>
/// Signal with no arguments.
/// </summary>
[Serializable]
public class Signal0 : SignalBase
{
	public Signal0() : base(){
	}
	
	public virtual void dispatch(){
		this.startDispatch();
		ListenerNode node = null;
		node = this.head;
		for(; node != null; node = node.next)
		{
			node.listener.Call(new object[0]);
			
			// Removal during dispatch caches the node, leaving next intact so the loop goes on.
			if(node.once)
			{
				this.remove(node.listener);
			}
		}
		
		this.endDispatch();
	}

	// Parameterless anonymous methods (delegate{ ... }) have no type of their own; these give them one.
	public virtual SignalBase add(Action listener)
	{
		return base.add(listener);
	}

	public virtual SignalBase addOnce(Action listener)
	{
		return base.addOnce(listener);
	}

	public virtual SignalBase @remove(Action listener)
	{
		return base.remove(listener);
	}

	/// <summary>
	/// Event-style joining: signal += listener adds it, signal -= listener removes it.
	/// </summary>
	public static Signal0 operator +(Signal0 signal, Delegate listener)
	{
		signal.add(listener);
		return signal;
	}

	public static Signal0 operator -(Signal0 signal, Delegate listener)
	{
		signal.remove(listener);
		return signal;
	}

	/// <summary>
	/// A no-argument listener; equal to any other wrapper around the same method.
	/// </summary>
	public class Slot : CallableDelegate
	{
		public Slot(Action listener) : base(listener)
		{
		}
	}
}
