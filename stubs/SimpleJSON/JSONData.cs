// Replacement for SimpleJSON's JSONData: a plain JSON value (string, number or boolean) held as its text.
using System;
using System.Text;

namespace SimpleJSON
{
	public class JSONData : JSONNode
	{
		private readonly string m_Data;
		// Strings are written back quoted; numbers and booleans as they were read.
		private readonly bool m_Quoted;

		internal JSONData(string aData, bool aQuoted)
		{
			m_Data = aData;
			m_Quoted = aQuoted;
		}

		public override string Value
		{
			get { return m_Data; }
		}

		internal override void Write(StringBuilder sb)
		{
			if (m_Quoted)
			{
				WriteString(sb, m_Data);
			}
			else
			{
				sb.Append(m_Data);
			}
		}
	}
}
