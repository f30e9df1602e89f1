// Typed façades over Signal0/1/2 for the C#-side code: listeners are plain Action delegates.
using System;
using Boo.Lang;

/// <summary>
/// No-argument signal taking Action listeners; it is a Signal0, so it goes where one is expected.
/// </summary>
[Serializable]
public class Signal : Signal0
{
	public Signal() : base()
	{
	}

	public static Signal operator +(Signal signal, Action listener)
	{
		signal.add(listener);
		return signal;
	}

	public static Signal operator -(Signal signal, Action listener)
	{
		signal.remove(listener);
		return signal;
	}
}

/// <summary>
/// One-argument signal taking Action&lt;T&gt; listeners; it is a Signal1 of typeof(T).
/// </summary>
[Serializable]
public class Signal<T> : Signal1
{
	public Signal() : base(typeof(T))
	{
	}

	public virtual void dispatch(T object1)
	{
		base.dispatch(object1);
	}

	public virtual SignalBase add(Action<T> listener)
	{
		return base.add(listener);
	}

	public virtual SignalBase addOnce(Action<T> listener)
	{
		return base.addOnce(listener);
	}

	public virtual SignalBase @remove(Action<T> listener)
	{
		return base.remove(listener);
	}

	public static Signal<T> operator +(Signal<T> signal, Action<T> listener)
	{
		signal.add(listener);
		return signal;
	}

	public static Signal<T> operator -(Signal<T> signal, Action<T> listener)
	{
		signal.remove(listener);
		return signal;
	}
}

/// <summary>
/// Two-argument signal taking Action&lt;T1,T2&gt; listeners; it is a Signal2 of typeof(T1), typeof(T2).
/// </summary>
[Serializable]
public class Signal<T1, T2> : Signal2
{
	public Signal() : base(typeof(T1), typeof(T2))
	{
	}

	public virtual void dispatch(T1 object1, T2 object2)
	{
		base.dispatch(object1, object2);
	}

	public virtual SignalBase add(Action<T1, T2> listener)
	{
		return base.add(listener);
	}

	public virtual SignalBase addOnce(Action<T1, T2> listener)
	{
		return base.addOnce(listener);
	}

	public virtual SignalBase @remove(Action<T1, T2> listener)
	{
		return base.remove(listener);
	}

	public static Signal<T1, T2> operator +(Signal<T1, T2> signal, Action<T1, T2> listener)
	{
		signal.add(listener);
		return signal;
	}

	public static Signal<T1, T2> operator -(Signal<T1, T2> signal, Action<T1, T2> listener)
	{
		signal.remove(listener);
		return signal;
	}
}
