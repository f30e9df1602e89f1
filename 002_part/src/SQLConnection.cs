/*
 * Holds one open SqliteDatabase for a file path. The path constructor and open both create and
 * open it. close closes it and clears the reference, so a second close does nothing.
 */
using System;

[Serializable]
public class SQLConnection
{
	private SqliteDatabase oconnection;
	private string dbPath;
	
	public SQLConnection () {
	}
	
	public SQLConnection (string dbPath) {
		oconnection = new SqliteDatabase();
		this.dbPath = dbPath;
		this.oconnection.Open(this.dbPath);
	}
	
	public virtual void  open (string dbPath) {
		oconnection = new SqliteDatabase();
		this.dbPath = dbPath;
		this.oconnection.Open(this.dbPath);
	}
	
	public virtual SqliteDatabase connection {
		get { return this.oconnection; }
	}

	public virtual void close () {
		if (oconnection != null){
			this.oconnection.Close();
			this.oconnection = null;
		}
	}
}
