// Replacement for the Boo runtime's Boo.Lang.DuckTypedAttribute: marks members whose values UnityScript treated as late-bound; it carries no behaviour.
using System;

namespace Boo.Lang
{
	[AttributeUsage(AttributeTargets.All)]
	public class DuckTypedAttribute : Attribute
	{
		public DuckTypedAttribute()
		{
		}
	}
}
