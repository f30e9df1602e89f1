// Replacement for the UnityScript runtime's UnityScript.Lang.Extensions: the `length` that UnityScript reads on built-in arrays.
using System;

namespace UnityScript.Lang
{
	public static class Extensions
	{
		public static int get_length(System.Array a)
		{
			return a.Length;
		}
	}
}
