/*
 * Runs its built query text on a connection and keeps the DataTable result. sqlConnection must be
 * set and opened before execute, and getResult returns null until execute has run.
 */
using System;

using Boo.Lang;

[Serializable]
public class SQLStatement : STParamsString
{
	public SQLConnection sqlConnection;
	public Object itemClass;

	private DataTable result;

	public SQLStatement (SQLConnection sqlConnection)
	{
		this.sqlConnection = sqlConnection;
	}
	
	public SQLStatement ()
	{
		
	}
	
	public virtual void execute ()
	{
		this.result = this.sqlConnection.connection.ExecuteQuery(this.Build());
	}
	
	public virtual DataTable getResult ()
	{
		return this.result;
	}
}
