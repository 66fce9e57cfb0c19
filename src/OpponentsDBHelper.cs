using System;
using System.Collections.Generic;
using System.Collections;
using SQLite4Unity3d;
using Jalbelio.Base;
using AlraVex;

public class OpponentsDBHelper : MHModel 
{

    private SQLiteConnection _dbConnection;
	public int countInsertions;
	public OpponentsDBHelper (string DatabaseName)
	{
		_dbConnection = new SQLiteConnection(DatabaseName,SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create);
	}

	public static int  DB_VERSION = 1;
	private static int MAX_OPPONENT_USE_COUNT = 1;
	private static float OPPONENT_USE_COUNT_RESET_THRESHOLD = 0.9f;
    private static string LOG_LOCATION = "OpponentsDBHelper ";
    public void CreateDb ()
	{
        _dbConnection.CreateTable <Opponents> ();

	}

	/// <summary>
	/// Any version change discards every stored opponent and use count, so the table has to be
	/// refilled afterwards.
	/// </summary>
	public void onUpgrade (int oldVersion, int newVersion)
	{

        _dbConnection.DropTable<Opponents> ();
        _dbConnection.CreateTable <Opponents> ();
	}

	public void AddPlayer(Player player){

		Logger.Info (LOG_LOCATION+"Inserting "+player.GetFirstName () +" to db");
        _dbConnection.Insert(new Opponents(){

			Name = player.GetFirstName(),
			FacebookId = player.GetFacebookId(),
			Country = player.GetCountry(),
			HasAvatar = player.HasAvatar()? 1: 0,
			UseCount = player.GetUseCount(),
			Bundle = player.gameData.IsBundle()?1:0,
			Gender = (int) player.GetGender()

		});
		countInsertions++;
	}
		
	/// <summary>
	/// Returns at most maxOpponents random opponents and marks each one used as it is read. On a
	/// database error the opponents gathered so far are returned, possibly none.
	/// </summary>
	public List<Player> getOpponents(int maxOpponents){
		List<Player> opponents = new List<Player> ();
		Logger.Info (LOG_LOCATION+"trying to get "+maxOpponents.ToString()+"opponents");
        try
        {
            IEnumerable<Opponents> results = GetDefaultQuery(maxOpponents);

            foreach (Opponents opponent in results)
            {
                Player newPlayer = new Player(opponent);
                Logger.Info(LOG_LOCATION + newPlayer.ToString() + " " + newPlayer.GetFirstName() + " " + newPlayer.GetCountry() + " " + newPlayer.GetFacebookId() + " use count = " + newPlayer.GetUseCount() + " gender = " + newPlayer.GetGender());
                opponents.Add(newPlayer);
                IncrementUseCount(newPlayer);
            }
        }
        catch (SQLiteException e)
        {
            Logger.Info (LOG_LOCATION+"getOpponents failed"+e.ToString());
        }

        return opponents;
	
	}



	private IEnumerable<Opponents> GetDefaultQuery(int maxOpponents)
	{
		return _dbConnection
			 .Query<Opponents>("select * from Opponents order by random() limit ?", maxOpponents);
	}
	/// <summary>
	/// Every row whose Name matches exactly is renamed, not only the first.
	/// </summary>
	public void Update(string tableName, string name,string newName){
		string newQuery = "update '"+tableName+"' set Name = ? "+
			"where Name = ?";
        _dbConnection.Execute(newQuery, newName, name);
		Logger.Info (LOG_LOCATION+"perform update");
	}

	private void IncrementUseCount(Player player){
		try{
		// Always writes 1, which equals MAX_OPPONENT_USE_COUNT, so GetUseRate counts the opponent
		// as used however often it is picked.
		int newUseCount = 1;
            _dbConnection.Execute("UPDATE Opponents Set UseCount = ? WHERE FacebookId = ?",newUseCount,player.GetFacebookId());
		}
		catch (SQLiteException e)
		{
			Logger.Exception(e);
		}
	} 
	public void ResetUseCountForAll(){
		try{
			Logger.Info(LOG_LOCATION + "trying to reset use count for all");
			// Resets only once at least 90% are used, e.g. 90 of 100. On an empty table the rate
			// is NaN, the comparison is false and nothing resets.
			if (GetUseRate() >= OPPONENT_USE_COUNT_RESET_THRESHOLD) {
                _dbConnection.Execute("UPDATE Opponents Set UseCount = ?", 0);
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
        IEnumerable<Opponents> results = _dbConnection
            .Query<Opponents>("select * from Opponents");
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
		Logger.Info (LOG_LOCATION+"entries count = " + entriesCount);
		float useRate = (float)usedCount / (float)(usedCount + nonUsedCount);
		Logger.Info (LOG_LOCATION+"Use Rate = " + useRate);
		return useRate;
	}



	/// <summary>
	/// Cuts at the first space, or failing that at the first hyphen, unless it sits at index 0:
	/// "Ab-Cd Ef" gives "Ab-Cd" and "Ab-Cd" gives "Ab".
	/// </summary>
	public static string TryToGetFirstName(string name){
		int spaceIndex = name.IndexOf (" ");
		int lineIndex = name.IndexOf ("-");
		int searcheTerminator = spaceIndex > 0 ? spaceIndex: (lineIndex > 0)?lineIndex: 0;
		if (searcheTerminator > 0) {
			name = name.Substring (0, searcheTerminator);
		}
		return name;
	}
}
