// Replacement for the Boo runtime's non-generic Boo.Lang.List (only named by an alias in BlurCourt.cs): an untyped growable list.
using System;
using System.Collections;

namespace Boo.Lang
{
	[Serializable]
	public class List : ArrayList
	{
	}
}
