// Replacement for the SimpleJSON script (old API with JSONClass): JSON.Parse, JSONNode and its kinds JSONClass, JSONArray, JSONData.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
	/// <summary>A parsed JSON value. A missing key reads as an empty node that equals null (so `node["x"] == null` tests absence, `node["x"].Count`
	/// is 0 and its text is null); a missing index and the JSON literal null read as null.</summary>
	public abstract class JSONNode : IEnumerable
	{
		public virtual JSONNode this[string aKey]
		{
			get { return null; }
		}

		public virtual JSONNode this[int aIndex]
		{
			get { return null; }
		}

		public virtual int Count
		{
			get { return 0; }
		}

		// The text of a string, number or boolean; empty for objects and arrays.
		public virtual string Value
		{
			get { return string.Empty; }
		}

		public virtual JSONArray AsArray
		{
			get { return this as JSONArray; }
		}

		public virtual JSONClass AsObject
		{
			get { return this as JSONClass; }
		}

		/// <summary>The children: the elements of an array, the key/value pairs of an object, nothing for a plain value.</summary>
		public virtual IEnumerator GetEnumerator()
		{
			yield break;
		}

		/// <summary>The node as JSON text.</summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			Write(sb);
			return sb.ToString();
		}

		internal abstract void Write(StringBuilder sb);

		public static implicit operator string(JSONNode d)
		{
			return d == null ? null : d.Value;
		}

		public static bool operator ==(JSONNode a, object b)
		{
			return ReferenceEquals(a, b) || (a is JSONMissing && b == null);
		}

		public static bool operator !=(JSONNode a, object b)
		{
			return !(a == b);
		}

		internal static JSONNode Parse(string aJSON)
		{
			return new JSONParser(aJSON).ParseDocument();
		}

		internal static void WriteString(StringBuilder sb, string s)
		{
			sb.Append('"');
			foreach (char c in s)
			{
				switch (c)
				{
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					case '\b': sb.Append("\\b"); break;
					case '\f': sb.Append("\\f"); break;
					default:
						if (c < ' ')
						{
							sb.Append("\\u").Append(((int)c).ToString("x4", CultureInfo.InvariantCulture));
						}
						else
						{
							sb.Append(c);
						}
						break;
				}
			}
			sb.Append('"');
		}

		internal static void WriteChild(StringBuilder sb, JSONNode child)
		{
			if (ReferenceEquals(child, null))
			{
				sb.Append("null");
			}
			else
			{
				child.Write(sb);
			}
		}
	}
}
