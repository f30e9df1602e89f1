using System;
using Boo.Lang;

/// <summary>
/// Adapts a Delegate to ICallable so plain C# methods can be signal listeners.
/// </summary>
[Serializable]
public class CallableDelegate : ICallable
{
	private readonly Delegate target;

	public CallableDelegate(Delegate target)
	{
		this.target = target;
	}

	public object Call(object[] args)
	{
		// DynamicInvoke needs the argument count and types to match the delegate. Arguments beyond
		// the delegate's own are dropped, as the game's other wrappers do, so a listener without
		// arguments can join a signal that dispatches some.
		int count = this.target.GetType().GetMethod("Invoke").GetParameters().Length;
		if(args != null && args.Length > count)
		{
			Array.Resize(ref args, count);
		}
		return this.target.DynamicInvoke(args);
	}

	/// <summary>
	/// Equality compares the wrapped delegates, so a fresh wrapper around the same method matches
	/// an earlier one and remove calls with a new wrapper work.
	/// </summary>
	public override bool Equals(object obj)
	{
		CallableDelegate other = obj as CallableDelegate;
		return other != null && object.Equals(target, other.target);
	}

	public override int GetHashCode()
	{
		return target.GetHashCode();
	}
}
