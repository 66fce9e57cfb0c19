using Jalbelio.Base;

/// <summary>
/// A table of the game's database. DBHelper.Register creates it and calls AtUpdate, with the version
/// stored before (0 for a new table), when GetVersion differs from it.
/// </summary>
public abstract class DBTableBase : MHModel
{
	protected DBHelper dbHelper;

	public DBTableBase(DBHelper dbHelper)
	{
		this.dbHelper = dbHelper;
	}

	public abstract string GetTableName();

	public abstract int GetVersion();

	public virtual void AtUpdate(int oldversion)
	{
	}
}
