// Stand-in for SQLite4Unity3d (the Unity build of sqlite-net): a connection that hands each call on to
// the sqlite-net-pcl package (namespace SQLite), which loads its own native SQLite. Only the calls the
// game makes. sqlite-net knows keys only by its own attributes, so the keys marked with this
// namespace's [PrimaryKey]/[AutoIncrement] reach it as CreateFlags; those flags can only name a key
// property called Id, which is the one the game's rows have. Its errors arrive as this namespace's
// SQLiteException. A relative database path is taken inside the data folder
// (Application.persistentDataPath).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

namespace SQLite4Unity3d
{
	[Flags]
	public enum SQLiteOpenFlags
	{
		ReadWrite = 2,
		Create = 4
	}

	public class SQLiteConnection
	{
		readonly SQLite.SQLiteConnection connection;

		public SQLiteConnection(string databasePath, SQLiteOpenFlags openFlags)
		{
			if (!Path.IsPathRooted(databasePath))
				databasePath = Path.Combine(Application.persistentDataPath, databasePath);
			connection = Run(() => new SQLite.SQLiteConnection(databasePath, (SQLite.SQLiteOpenFlags)openFlags));
		}

		public int CreateTable<T>()
		{
			return Run(() => (int)connection.CreateTable(typeof(T), Flags(typeof(T))));
		}

		public int DropTable<T>() where T : new()
		{
			Map(typeof(T));
			return Run(() => connection.DropTable<T>());
		}

		public int Insert(object obj)
		{
			Map(obj.GetType());
			return Run(() => connection.Insert(obj));
		}

		public int InsertAll<T>(IEnumerable<T> objects)
		{
			foreach (T obj in objects)
				Map(obj.GetType());
			return Run(() => connection.InsertAll(objects));
		}

		public List<T> Query<T>(string query, params object[] args) where T : new()
		{
			Map(typeof(T));
			return Run(() => connection.Query<T>(query, args));
		}

		public int Execute(string query, params object[] args)
		{
			return Run(() => connection.Execute(query, args));
		}

		public T ExecuteScalar<T>(string query, params object[] args)
		{
			return Run(() => connection.ExecuteScalar<T>(query, args));
		}

		/// <summary>sqlite-net keeps the first mapping it makes of a type, so it is made here with the keys.</summary>
		void Map(Type type)
		{
			connection.GetMapping(type, Flags(type));
		}

		static SQLite.CreateFlags Flags(Type type)
		{
			SQLite.CreateFlags flags = SQLite.CreateFlags.None;
			foreach (PropertyInfo p in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				if (p.Name != "Id" || !p.IsDefined(typeof(PrimaryKeyAttribute), true))
					continue;
				flags |= SQLite.CreateFlags.ImplicitPK;
				if (p.IsDefined(typeof(AutoIncrementAttribute), true))
					flags |= SQLite.CreateFlags.AutoIncPK;
			}
			return flags;
		}

		static T Run<T>(Func<T> call)
		{
			try
			{
				return call();
			}
			catch (SQLite.SQLiteException e)
			{
				throw new SQLiteException(e);
			}
		}
	}
}
