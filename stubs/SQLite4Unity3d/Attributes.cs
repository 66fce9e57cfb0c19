// Stand-in for SQLite4Unity3d's column attributes: they mark a row's key; SQLiteConnection hands them
// on to sqlite-net-pcl.
using System;

namespace SQLite4Unity3d
{
	[AttributeUsage(AttributeTargets.Property)]
	public class PrimaryKeyAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Property)]
	public class AutoIncrementAttribute : Attribute
	{
	}
}
