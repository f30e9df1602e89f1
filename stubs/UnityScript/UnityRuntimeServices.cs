// Replacement for the UnityScript runtime's UnityScript.Lang.UnityRuntimeServices: the helpers behind UnityScript's `for (x in collection)` loops and `typeof(x)`.
using System;
using System.Collections;

namespace UnityScript.Lang
{
	public static class UnityRuntimeServices
	{
		/// <summary>An enumerator over any enumerable (null or a non-enumerable gives an empty or one-element loop); over a list it lets
		/// Update write the loop variable back.</summary>
		public static IEnumerator GetEnumerator(object obj)
		{
			if (obj == null)
			{
				return new object[0].GetEnumerator();
			}
			IList list = obj as IList;
			if (list != null && !list.IsReadOnly && !list.IsFixedSize)
			{
				return new ListUpdateableEnumerator(list);
			}
			IEnumerable enumerable = obj as IEnumerable;
			if (enumerable != null)
			{
				return enumerable.GetEnumerator();
			}
			IEnumerator enumerator = obj as IEnumerator;
			if (enumerator != null)
			{
				return enumerator;
			}
			return new object[] { obj }.GetEnumerator();
		}

		/// <summary>Stores newValue as the current element when the enumerator came from a list and the value changed; otherwise nothing.</summary>
		public static void Update(IEnumerator e, object newValue)
		{
			ListUpdateableEnumerator updateable = e as ListUpdateableEnumerator;
			if (updateable != null)
			{
				updateable.Update(newValue);
			}
		}

		public static Type GetTypeOf(object o)
		{
			return o == null ? null : o.GetType();
		}

		// Walks a list by index, so writing an element back does not invalidate the loop.
		private class ListUpdateableEnumerator : IEnumerator
		{
			private readonly IList list;
			private int index = -1;

			public ListUpdateableEnumerator(IList list)
			{
				this.list = list;
			}

			public object Current
			{
				get { return list[index]; }
			}

			public bool MoveNext()
			{
				index++;
				return index < list.Count;
			}

			public void Reset()
			{
				index = -1;
			}

			public void Update(object newValue)
			{
				if (index >= 0 && index < list.Count && !ReferenceEquals(list[index], newValue))
				{
					list[index] = newValue;
				}
			}
		}
	}
}
