// Replacement for the SQLite helper's DataRow (global namespace, not System.Data's): one result row, its values by column name.
using System;
using System.Collections.Generic;

public class DataRow
{
	private readonly Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

	/// <summary>The value of the named column (null for SQL NULL); a column the result does not have throws KeyNotFoundException.</summary>
	public object this[string column]
	{
		get
		{
			object value;
			if (!values.TryGetValue(column, out value))
			{
				throw new KeyNotFoundException("The result has no column '" + column + "'.");
			}
			return value;
		}
		internal set { values[column] = value; }
	}
}
