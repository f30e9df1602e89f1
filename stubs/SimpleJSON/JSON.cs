// Replacement for SimpleJSON's JSON entry point (JSON.Parse) and its parser.
using System;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
	/// <summary>
	/// JSON.Parse hands the text to JSONNode.Parse. JSONParser reads text by recursive descent, its
	/// methods sharing one position, and builds JSONClass objects, JSONArray arrays and JSONData
	/// values. In ParseDocument, blank text gives null. Single or double quotes both delimit
	/// strings, and a bare token stays as its text unless it is null. Malformed text, or text after
	/// the value, throws FormatException naming the position.
	/// </summary>
	public static class JSON
	{
		/// <summary>Parses JSON text; malformed text throws FormatException.</summary>
		public static JSONNode Parse(string aJSON)
		{
			return JSONNode.Parse(aJSON);
		}
	}

	// Recursive-descent reader of JSON text. Like the script it replaces it is lenient about bare words: an unquoted token other than
	// null is kept as a plain value (its text).
	internal class JSONParser
	{
		private readonly string text;
		private int pos;

		public JSONParser(string text)
		{
			if (text == null)
			{
				throw new ArgumentNullException("aJSON");
			}
			this.text = text;
		}

		public JSONNode ParseDocument()
		{
			SkipSpace();
			if (pos >= text.Length)
			{
				return null;
			}
			JSONNode node = ParseValue();
			SkipSpace();
			if (pos < text.Length)
			{
				throw Error("unexpected text after the value");
			}
			return node;
		}

		private JSONNode ParseValue()
		{
			SkipSpace();
			if (pos >= text.Length)
			{
				throw Error("unexpected end");
			}
			char c = text[pos];
			if (c == '{')
			{
				return ParseObject();
			}
			if (c == '[')
			{
				return ParseArray();
			}
			if (c == '"' || c == '\'')
			{
				return new JSONData(ParseString(), true);
			}
			int start = pos;
			while (pos < text.Length && ",:]}".IndexOf(text[pos]) < 0 && !char.IsWhiteSpace(text[pos]))
			{
				pos++;
			}
			string token = text.Substring(start, pos - start);
			if (token.Length == 0)
			{
				throw Error("value expected");
			}
			return token == "null" ? null : new JSONData(token, false);
		}

		private JSONClass ParseObject()
		{
			JSONClass obj = new JSONClass();
			pos++;
			SkipSpace();
			if (Peek() == '}')
			{
				pos++;
				return obj;
			}
			while (true)
			{
				SkipSpace();
				string key;
				if (Peek() == '"' || Peek() == '\'')
				{
					key = ParseString();
				}
				else
				{
					int start = pos;
					while (pos < text.Length && text[pos] != ':' && !char.IsWhiteSpace(text[pos]))
					{
						pos++;
					}
					key = text.Substring(start, pos - start);
				}
				SkipSpace();
				Expect(':');
				obj.Set(key, ParseValue());
				SkipSpace();
				if (Peek() == ',')
				{
					pos++;
					continue;
				}
				Expect('}');
				return obj;
			}
		}

		private JSONArray ParseArray()
		{
			JSONArray array = new JSONArray();
			pos++;
			SkipSpace();
			if (Peek() == ']')
			{
				pos++;
				return array;
			}
			while (true)
			{
				array.Append(ParseValue());
				SkipSpace();
				if (Peek() == ',')
				{
					pos++;
					continue;
				}
				Expect(']');
				return array;
			}
		}

		private string ParseString()
		{
			char quote = text[pos++];
			StringBuilder sb = new StringBuilder();
			while (true)
			{
				if (pos >= text.Length)
				{
					throw Error("unterminated string");
				}
				char c = text[pos++];
				if (c == quote)
				{
					return sb.ToString();
				}
				if (c != '\\')
				{
					sb.Append(c);
					continue;
				}
				if (pos >= text.Length)
				{
					throw Error("unterminated string");
				}
				char e = text[pos++];
				switch (e)
				{
					case 'n': sb.Append('\n'); break;
					case 'r': sb.Append('\r'); break;
					case 't': sb.Append('\t'); break;
					case 'b': sb.Append('\b'); break;
					case 'f': sb.Append('\f'); break;
					case 'u':
						if (pos + 4 > text.Length)
						{
							throw Error("bad \\u escape");
						}
						sb.Append((char)int.Parse(text.Substring(pos, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
						pos += 4;
						break;
					default: sb.Append(e); break;
				}
			}
		}

		private void SkipSpace()
		{
			while (pos < text.Length && char.IsWhiteSpace(text[pos]))
			{
				pos++;
			}
		}

		private char Peek()
		{
			return pos < text.Length ? text[pos] : '\0';
		}

		private void Expect(char c)
		{
			if (Peek() != c)
			{
				throw Error("'" + c + "' expected");
			}
			pos++;
		}

		private FormatException Error(string what)
		{
			return new FormatException("JSON: " + what + " at position " + pos + ".");
		}
	}
}
