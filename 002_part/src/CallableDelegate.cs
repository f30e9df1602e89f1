using System;
using System.Reflection;
using System.Runtime.ExceptionServices;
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
		ParameterInfo[] parameters = this.target.GetType().GetMethod("Invoke").GetParameters();
		if(args != null && args.Length > parameters.Length)
		{
			Array.Resize(ref args, parameters.Length);
		}
		// Numbers are converted to the listener's parameter type (a double dispatched to a float
		// parameter, say), as the duck-typed UnityScript callers expect.
		for(int i = 0; args != null && i < args.Length; i++)
		{
			Type type = parameters[i].ParameterType;
			if(args[i] != null && type.IsPrimitive && args[i].GetType().IsPrimitive && args[i].GetType() != type)
			{
				args = (object[])args.Clone();
				args[i] = Convert.ChangeType(args[i], type, System.Globalization.CultureInfo.InvariantCulture);
			}
			// A value whose type has an implicit conversion to the parameter's (a JSON node to a
			// string, say) is converted by it, as the UnityScript runtime does.
			else if(args[i] != null && !type.IsInstanceOfType(args[i]))
			{
				MethodInfo implicitOperator = implicitConversion(args[i].GetType(), type);
				if(implicitOperator != null)
				{
					args = (object[])args.Clone();
					args[i] = implicitOperator.Invoke(null, new object[] { args[i] });
				}
			}
		}
		try
		{
			return this.target.DynamicInvoke(args);
		}
		catch(TargetInvocationException e)
		{
			// The listener's own exception goes on, as with a direct call, not reflection's wrapper.
			ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			throw;
		}
	}

	private static MethodInfo implicitConversion(Type from, Type to)
	{
		for(Type type = from; type != null; type = type.BaseType)
		{
			foreach(MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly))
			{
				if(method.Name == "op_Implicit" && method.ReturnType == to && method.GetParameters()[0].ParameterType.IsAssignableFrom(from))
				{
					return method;
				}
			}
		}
		return null;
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
