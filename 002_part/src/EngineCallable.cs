/*
 * Wraps an Action<Engine> as a Boo ICallable so it can be added to engine signals. Equality
 * follows the wrapped delegate, so two separately built wrappers of the same method on the same
 * instance compare equal.
 */
using Boo.Lang;
using System;

#pragma warning disable 1591

[Serializable]
public class EngineCallable : ICallable
{
    private readonly Action<Engine> handler;

    public EngineCallable(Action<Engine> handler)
    {
        this.handler = handler;
    }

    public object Call(object[] args)
    {
        handler((Engine)args[0]);
        return null;
    }

    public override bool Equals(object obj)
    {
        EngineCallable other = obj as EngineCallable;
        return other != null && Equals(handler, other.handler);
    }

    public override int GetHashCode()
    {
        return handler != null ? handler.GetHashCode() : 0;
    }
}
