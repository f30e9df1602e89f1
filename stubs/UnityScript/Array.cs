// Replacement for the UnityScript runtime's UnityScript.Lang.Array: the untyped, growable script array (a CollectionBase, so Count and RemoveAt work).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityScript.Lang
{
	[Serializable]
	public class Array : CollectionBase
	{
		public Array()
		{
		}

		/// <summary>The items become the elements (an array passed alone is spread into its elements).</summary>
		public Array(params object[] items)
		{
			if (items != null)
			{
				InnerList.AddRange(items);
			}
		}

		public virtual int length
		{
			get { return InnerList.Count; }
		}

		public virtual object this[int index]
		{
			get { return InnerList[index]; }
		}

		public virtual void Add(object value)
		{
			InnerList.Add(value);
		}

		/// <summary>Removes and returns the first element (null when empty).</summary>
		public virtual object Shift()
		{
			if (InnerList.Count == 0)
			{
				return null;
			}
			object first = InnerList[0];
			InnerList.RemoveAt(0);
			return first;
		}

		/// <summary>Sorts in place with the given comparison (a stable sort, so equal elements keep their order).</summary>
		public virtual void Sort(Comparison<object> comparison)
		{
			List<object> items = new List<object>(InnerList.Count);
			foreach (object item in InnerList)
			{
				items.Add(item);
			}
			object[] sorted = items.ToArray();
			int[] order = new int[sorted.Length];
			for (int i = 0; i < order.Length; i++)
			{
				order[i] = i;
			}
			System.Array.Sort(order, (a, b) =>
			{
				int c = comparison(sorted[a], sorted[b]);
				return c != 0 ? c : a.CompareTo(b);
			});
			for (int i = 0; i < order.Length; i++)
			{
				InnerList[i] = sorted[order[i]];
			}
		}

		/// <summary>A typed built-in array (elementType[]) holding the elements; elements are cast to elementType, so a wrong one throws.</summary>
		public virtual System.Array ToBuiltin(Type elementType)
		{
			System.Array result = System.Array.CreateInstance(elementType, InnerList.Count);
			for (int i = 0; i < InnerList.Count; i++)
			{
				result.SetValue(InnerList[i], i);
			}
			return result;
		}

		/// <summary>A built-in array becomes a script array; built-in arrays nested in it become script arrays too, as a script array
		/// literal of arrays would be (callers cast the elements back to Array).</summary>
		public static implicit operator Array(System.Array a)
		{
			if (a == null)
			{
				return null;
			}
			Array result = new Array();
			foreach (object item in a)
			{
				System.Array nested = item as System.Array;
				result.InnerList.Add(nested != null ? (object)(Array)nested : item);
			}
			return result;
		}
	}
}
