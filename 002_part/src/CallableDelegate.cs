using System;
using Boo.Lang;

/// <summary>
/// Adapts a Delegate to ICallable so plain C# methods can be signal listeners.
/// </summary>
[Serializable]
public class CallableDelegate : ICallable
{
	private Delegate target;

	public CallableDelegate(Delegate target)
	{
		this.target = target;
	}

	public object Call(object[] args)
	{
		// DynamicInvoke needs the argument count and types to match the delegate.
		return this.target.DynamicInvoke(args);
	}
}
