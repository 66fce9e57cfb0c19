using System.Collections.Generic;
using UnityEngine;
using Jalbelio.Base;
using AlraVex;

public class OpponentsLoadFromJson : MHBehaviour
{
	public  OpponentsDBHelper dbHelper;
	private static JSONObject bigJsonAllOpponents;

	private static string LOG_LOCATION = "LoadOpponentsFromJson ";
    public static string DB_NAME = "opponents.db";

    public void Awake(){

        dbHelper = new OpponentsDBHelper(DB_NAME);

        // The prefs keep the database's version: a new database gets its table, an older one is
        // upgraded, and either is filled from the bundled JSON; a mostly used table is reset.
        int version = (int)MHPlayerPrefs.GetPref(PrefType.INT, DB_NAME, 0);
        if (version != OpponentsDBHelper.DB_VERSION) {
            if (version == 0) dbHelper.CreateDb(); else dbHelper.onUpgrade(version, OpponentsDBHelper.DB_VERSION);
            LoadOpponentsJson();
            MHPlayerPrefs.SetPref(PrefType.INT, DB_NAME, OpponentsDBHelper.DB_VERSION);
        }
        dbHelper.ResetUseCountForAll();

        // Draws five opponents at startup, which marks them used in the database; the returned
        // list is discarded.
        dbHelper.getOpponents (5);
	}

    private void LoadOpponentsJson()
	{
		TextAsset textAsset = (TextAsset) Resources.Load ("opponents_gender",typeof(TextAsset));
		if (textAsset == null) {
			Logger.Info (LOG_LOCATION + "file not loaded");
			return;
		}
		Logger.Info (LOG_LOCATION + "File Exists");

		Logger.Info(textAsset.text);

		ProcessJson(textAsset.text);
		Logger.Info (LOG_LOCATION + "insertions made "+dbHelper.countInsertions);
	}


	private void ProcessJson(string data){
		JSONObject jsonOpponents = new JSONObject (data);
		Logger.Info(LOG_LOCATION+"json objects in file "+ jsonOpponents.list.Count.ToString());
		for (int i = 0; i < jsonOpponents.list.Count; ++i) {

			JSONObject currentJson = jsonOpponents.list [i];

			Player opponent = new Player ();
			opponent.SetFirstName(currentJson["name"].str);
			opponent.SetFacebookId(currentJson["facebook_id"].str);
			opponent.SetCountry((int)currentJson["country_id"].n);
			opponent.SetHasAvatar(currentJson["bundle"].b);
			opponent.SetUseCount(0);
			opponent.gameData.SetBundle(currentJson["bundle"].b);
			opponent.SetGender((Player.Gender)(int)currentJson["gender"].n);
			Logger.Info (currentJson["name"].str + " Loaded from json ");
			dbHelper.AddPlayer (opponent);
		
		}
	}

		
	/// <summary>
	/// The bundled JSON is read once and cached statically, and the asset is unloaded after
	/// parsing. Picks are made with replacement, so an opponent can repeat. At least one entry
	/// needs bundle true, or the loop never ends.
	/// </summary>
	public static List<Player> getOpponents(int maxOpponents){
		List<Player> opponents = new List<Player> ();
		if (bigJsonAllOpponents == null) {
			TextAsset textAsset = (TextAsset) Resources.Load ("opponents_gender",typeof(TextAsset));
			bigJsonAllOpponents = new JSONObject (textAsset.text);
			Resources.UnloadAsset (textAsset);
		}

		// Iterate over player list and get random players
		while (opponents.Count < maxOpponents) {
			// Generate random index
			int index = UnityEngine.Random.Range(0, bigJsonAllOpponents.Count);

			JSONObject currentJson = bigJsonAllOpponents.list [index];

			Player opponent = new Player ();
			opponent.SetFirstName (currentJson ["name"].str);
			opponent.SetFacebookId (currentJson ["facebook_id"].str);
			opponent.SetCountry ((int)currentJson ["country_id"].n);
			opponent.SetHasAvatar (currentJson ["bundle"].b);
			opponent.SetUseCount (0);
			opponent.gameData.SetBundle (currentJson ["bundle"].b);
			opponent.SetGender ((Player.Gender)(int)currentJson ["gender"].n);

			// Add if selected player has Avatar
			if (opponent.HasAvatar ()) {
				opponents.Add (opponent);
			}
				
		}

		return opponents;
	}


}
