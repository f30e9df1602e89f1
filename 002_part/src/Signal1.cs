// The one-argument member of the Signal0/2/3 family: dispatch(object) calls every listener with it.
using System;
using Boo.Lang;

/// <summary>
/// One-argument signal; the stored type is not checked on dispatch.
/// </summary>
[Serializable]
public class Signal1 : SignalBase
{
	private System.Type type;

	public Signal1(System.Type type) : base()
	{
		this.type = type;
	}

	public virtual void dispatch(object object1)
	{
		this.startDispatch();
		
		ListenerNode node = null;
		node = this.head;
		
		for(; node != null; node = node.next)
		{
			node.listener.Call(new object[]{object1});
			
			if(node.once)
			{
				this.remove(node.listener);
			}
		}
		
		this.endDispatch();
	}

	/// <summary>
	/// Event-style joining: signal += listener adds it, signal -= listener removes it.
	/// </summary>
	public static Signal1 operator +(Signal1 signal, Delegate listener)
	{
		signal.add(listener);
		return signal;
	}

	public static Signal1 operator -(Signal1 signal, Delegate listener)
	{
		signal.remove(listener);
		return signal;
	}

	/// <summary>
	/// A one-argument listener; equal to any other wrapper around the same method.
	/// </summary>
	public class Slot : CallableDelegate
	{
		public Slot(Delegate listener) : base(listener)
		{
		}
	}
}
