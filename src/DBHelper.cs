using System.Collections.Generic;
using SQLite4Unity3d;

/// <summary>
/// One database file. Tables register with their row type, whose name the SQL table takes; each
/// table's version is kept in DBTableVersions, so a table's AtUpdate runs once when it is created
/// and again only when its version changes. Drop forgets the version with the table.
/// </summary>
public class DBHelper
{
	private SQLiteConnection connection;

	public DBHelper(string databasePath)
	{
		connection = new SQLiteConnection(databasePath, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create);
		connection.Execute("CREATE TABLE IF NOT EXISTS DBTableVersions (TableName TEXT PRIMARY KEY, Version INTEGER)");
	}

	public void Register<TSchema>(DBTableBase table)
	{
		connection.CreateTable<TSchema>();
		int oldVersion = connection.ExecuteScalar<int>("SELECT Version FROM DBTableVersions WHERE TableName = ?", typeof(TSchema).Name);
		if (oldVersion != table.GetVersion())
		{
			table.AtUpdate(oldVersion);
			connection.Execute("INSERT OR REPLACE INTO DBTableVersions (TableName, Version) VALUES (?, ?)", typeof(TSchema).Name, table.GetVersion());
		}
	}

	public int InsertAll<T>(IEnumerable<T> items)
	{
		return connection.InsertAll(items);
	}

	public void Drop<T>() where T : new()
	{
		connection.DropTable<T>();
		connection.Execute("DELETE FROM DBTableVersions WHERE TableName = ?", typeof(T).Name);
	}

	public int Execute(string query, params object[] args)
	{
		return connection.Execute(query, args);
	}

	public List<T> Query<T>(string query) where T : new()
	{
		return connection.Query<T>(query);
	}
}
