// Stand-in for SQLite4Unity3d's SQLiteException: the sqlite-net-pcl error (result code and message)
// under the name the game catches.
namespace SQLite4Unity3d
{
	public class SQLiteException : SQLite.SQLiteException
	{
		internal SQLiteException(SQLite.SQLiteException inner) : base(inner.Result, inner.Message)
		{
		}
	}
}
