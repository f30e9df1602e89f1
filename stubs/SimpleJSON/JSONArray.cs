// Replacement for SimpleJSON's JSONArray: a JSON array; foreach gives the element nodes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace SimpleJSON
{
	public class JSONArray : JSONNode
	{
		private readonly List<JSONNode> m_List = new List<JSONNode>();

		/// <summary>The element at aIndex, null when out of range.</summary>
		public override JSONNode this[int aIndex]
		{
			get { return aIndex >= 0 && aIndex < m_List.Count ? m_List[aIndex] : null; }
		}

		public override int Count
		{
			get { return m_List.Count; }
		}

		/// <summary>Removes and returns the element at aIndex (null when out of range).</summary>
		public virtual JSONNode Remove(int aIndex)
		{
			if (aIndex < 0 || aIndex >= m_List.Count)
			{
				return null;
			}
			JSONNode removed = m_List[aIndex];
			m_List.RemoveAt(aIndex);
			return removed;
		}

		public override IEnumerator GetEnumerator()
		{
			foreach (JSONNode node in m_List)
			{
				yield return node;
			}
		}

		internal void Append(JSONNode aItem)
		{
			m_List.Add(aItem);
		}

		internal override void Write(StringBuilder sb)
		{
			sb.Append('[');
			for (int i = 0; i < m_List.Count; i++)
			{
				if (i > 0)
				{
					sb.Append(',');
				}
				WriteChild(sb, m_List[i]);
			}
			sb.Append(']');
		}
	}
}
