using System.IO;
using UnityEngine;

/// <summary>
/// Hands out the helper of the game's database, a file in the data folder
/// (Application.persistentDataPath). A changed data folder gets its own helper.
/// </summary>
public static class MHDBManager
{
	private const string DB_FILE_NAME = "game.db";

	private static DBHelper helper;
	private static string helperPath;

	public static DBHelper GetHelper()
	{
		string path = Path.Combine(Application.persistentDataPath, DB_FILE_NAME);
		if (helper == null || helperPath != path)
		{
			helper = new DBHelper(path);
			helperPath = path;
		}
		return helper;
	}
}
