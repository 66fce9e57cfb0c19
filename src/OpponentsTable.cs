using System;
using System.Collections.Generic;
using System.Collections;
using SQLite4Unity3d;
using Jalbelio.Base;
using AlraVex;
using UnityEngine;

public class OpponentsTable : DBTableBase 
{

	/// <summary>
	/// Static, so it holds the value set by whichever instance was built last, and it stays null
	/// until a constructor runs.
	/// </summary>
	private static string TableName;


	public OpponentsTable (DBHelper dbHelper) : base(dbHelper)
	{

		TableName = typeof(OpponentsSchema).Name;
	}

	private static string LOG_LOCATION = "OpponentsDBHelper ";

	private static float OPPONENT_USE_COUNT_RESET_THRESHOLD = 0.9f;
	private static int MAX_OPPONENT_USE_COUNT = 1;


	#region implemented abstract members of DBTableBase

	public override string GetTableName()
	{
		return TableName;
	}

	public override int GetVersion()
	{
		return 1;
	}

	#endregion

	/// <summary>
	/// Inserts the whole JSON list on each call without removing earlier rows.
	/// </summary>
	public override void AtUpdate(int oldversion){

		Logger.Info ("OpponentsTable AtUpdate "+oldversion);
		LoadOpponentsJson ();
	}

	public class OpponentsSchema: DBSchemaBase{
		
		public OpponentsSchema()
		{
		}
		/// <summary>
		/// id exist on base class.
		/// </summary>
		public string Name { get; set; }
		public string FacebookId { get; set; }
		public int Country { get; set; }
		public int HasAvatar { get; set; }
		public int UseCount { get; set; }
		public int Bundle { get; set; }
		public int Gender { get; set; }
	}


	private void LoadOpponentsJson()
	{
		TextAsset textAsset = (TextAsset) Resources.Load ("opponents_gender",typeof(TextAsset));
		if (textAsset == null) {
			Debug.LogError(  "OpponentsTable"+LOG_LOCATION + "file not loaded");
			return;
		}

		ProcessJson(textAsset.text);
	}


	/// <summary>
	/// Every entry is parsed before the single InsertAll, so one bad entry aborts the load with
	/// nothing inserted. country_id must be a JSON string holding an integer, because int.Parse
	/// reads its str.
	/// </summary>
	private void ProcessJson(string data){
		List <OpponentsSchema> jsonOpponents =  new List<OpponentsSchema>();
		JSONObject json = new JSONObject (data);

		this.Log ("OpponentsTable",LOG_LOCATION+"json objects in file "+ json.list.Count.ToString());
		for (int i = 0; i < json.list.Count; ++i) {

			JSONObject currentJson = json.list [i];

			jsonOpponents.Add(new OpponentsSchema()
			{
				Name = currentJson["name"].str,
				FacebookId = currentJson["facebook_id"].str,
				Country =  int.Parse(currentJson["country_id"].str),
				HasAvatar = currentJson["bundle"].b?1:0,
				UseCount = 0,
				Bundle = currentJson["bundle"].b?1:0,
				Gender = (int)currentJson["gender"].n


			});


		}

		Logger.Warn(  "OpponentsTable Insert all : " + dbHelper.InsertAll<OpponentsSchema>(jsonOpponents));
	}

	public void ClearDataBase(){
		dbHelper.Drop<OpponentsSchema>();
		this.Log("Opp", LOG_LOCATION + "table was cleared");
		
	}
	/// <summary>
	/// Returns random opponents that have an avatar; use counts are not changed here. On a database
	/// error it returns what it has, possibly nothing.
	/// </summary>
	public List<Player> getOpponents(int maxOpponents){

		List<Player> opponents = new List<Player> ();
		try
		{
			IEnumerable<Opponents> results = GetDefaultQuery(maxOpponents);

			foreach (Opponents opponent in results)
			{
				Player newPlayer = new Player(opponent);

				opponents.Add(newPlayer);
			}
			
		}
		catch (SQLiteException e)
		{
			Logger.Error (LOG_LOCATION+"getOpponents failed "+e.ToString());
		}

		return opponents;

	}





	private void IncrementUseCount(Player player){
		try{
			int newUseCount = 1;
			string cmd = "UPDATE "+TableName+" Set UseCount = ? WHERE FacebookId = ?";
			dbHelper.Execute(cmd,newUseCount,player.GetFacebookId());
		}
		catch (SQLiteException e)
		{
			Logger.Exception(e);
		}
	} 

	/// <summary>
	/// Adds one placeholder per player, e.g. three players give IN (?,?,?), and binds the ids in
	/// the same order. A Facebook id listed twice still raises that row by only one.
	/// </summary>
	private void IncrementUseCount(List<Player> players){
		try{
			List<string> ids = new List<string>(players.Count);
			List<string> placeholders = new List<string>(players.Count);
			foreach (Player player in players) {
				ids.Add(player.GetFacebookId());
				placeholders.Add("?");
			}
			string cmd = "UPDATE "+TableName+" Set UseCount = UseCount + 1 WHERE FacebookId IN ("+ String.Join(",",placeholders.ToArray()) + ")";
			dbHelper.Execute(cmd, ids.ToArray());
		}
		catch (SQLiteException e)
		{
			Logger.Exception(e);
		}
	} 

	private IEnumerable<Opponents> GetDefaultQuery(int maxOpponents)
	{
		// Only rows with HasAvatar = 1 are candidates, and fewer rows come back when fewer
		// qualify.
		string query = "select * from "+TableName+" where HasAvatar = 1 order by random() limit " +maxOpponents;
		return dbHelper.Query<Opponents>(query);
	}

	public void ResetUseCountForAll(){
		try{
			this.Log("Opp", LOG_LOCATION + "trying to reset use count for all");
			// Same 90% rule as OpponentsDBHelper; an empty table yields NaN and no reset.
			if (GetUseRate() >= OPPONENT_USE_COUNT_RESET_THRESHOLD) {
				string cmd = "UPDATE "+TableName+" Set UseCount = " + 0;
				dbHelper.Execute(cmd);
			}

		}
		catch (SQLiteException e)
		{
			Logger.Exception (e);
		}
	}

	private float GetUseRate(){
		int nonUsedCount = 0;
		int usedCount = 0; 
		IEnumerable<Opponents> results = dbHelper
			.Query<Opponents>("select * from "+TableName);
		int entriesCount = 0;
		foreach (Opponents opponent in results)
		{
			entriesCount++;
			int currentUseCount = opponent.UseCount;
			const int increment = 1;
			if (currentUseCount >= MAX_OPPONENT_USE_COUNT) {
				usedCount += increment;
			} else {
				nonUsedCount += increment;
			}


		}
		this.Log("Opp", LOG_LOCATION+"entries count = " + entriesCount);
		float useRate = (float)usedCount / (float)(usedCount + nonUsedCount);
		this.Log("Opp",LOG_LOCATION+"Use Rate = " + useRate);
		return useRate;
	}

}
