// Replacement for SimpleJSON's JSONClass: a JSON object, keys kept in document order; foreach gives KeyValuePair<string, JSONNode>.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace SimpleJSON
{
	public class JSONClass : JSONNode
	{
		private readonly OrderedDictionary<string, JSONNode> m_Dict = new OrderedDictionary<string, JSONNode>();

		/// <summary>The value under aKey, an empty JSONMissing when the key is absent.</summary>
		public override JSONNode this[string aKey]
		{
			get
			{
				JSONNode value;
				return aKey != null && m_Dict.TryGetValue(aKey, out value) ? value : new JSONMissing();
			}
		}

		public override int Count
		{
			get { return m_Dict.Count; }
		}

		public override IEnumerator GetEnumerator()
		{
			foreach (KeyValuePair<string, JSONNode> pair in m_Dict)
			{
				yield return pair;
			}
		}

		internal void Set(string aKey, JSONNode aItem)
		{
			m_Dict[aKey] = aItem;
		}

		internal override void Write(StringBuilder sb)
		{
			sb.Append('{');
			bool first = true;
			foreach (KeyValuePair<string, JSONNode> pair in m_Dict)
			{
				if (!first)
				{
					sb.Append(',');
				}
				first = false;
				WriteString(sb, pair.Key);
				sb.Append(':');
				WriteChild(sb, pair.Value);
			}
			sb.Append('}');
		}
	}

	/// <summary>What a missing key reads as: an empty object that equals null.</summary>
	internal sealed class JSONMissing : JSONClass
	{
	}
}
