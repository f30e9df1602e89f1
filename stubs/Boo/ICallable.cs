// Stand-in for the Boo runtime's Boo.Lang.ICallable: what the decompiled UnityScript hands around as a callable.
namespace Boo.Lang
{
	public interface ICallable
	{
		object Call(object[] args);
	}
}
