// Replacement for the Boo runtime's Boo.Lang.Hash: the untyped hash table UnityScript code builds with `new Hash()` and Add.
using System;
using System.Collections;

namespace Boo.Lang
{
	[Serializable]
	public class Hash : Hashtable
	{
		public Hash()
		{
		}
	}
}
