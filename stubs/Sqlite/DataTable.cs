// Replacement for the SQLite helper's DataTable (global namespace, not System.Data's): the column names and rows of a query result.
using System;
using System.Collections.Generic;

public class DataTable
{
	public DataTable()
	{
		Columns = new List<string>();
		Rows = new List<DataRow>();
	}

	public List<string> Columns { get; private set; }

	public List<DataRow> Rows { get; private set; }
}
