using SQLite4Unity3d;

/// <summary>
/// Base of a table's row: the auto-increment key every row has.
/// </summary>
public class DBSchemaBase
{
	[PrimaryKey, AutoIncrement]
	public int Id { get; set; }
}
