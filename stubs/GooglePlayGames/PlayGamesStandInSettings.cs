// Stand-in for the Google Play Games service's own data: a component of the program's root that
// names the JSON file (a TextAsset under Resources) holding the player, the events, the
// achievements and the quests the stand-in serves. Not part of the real plugin; the game never
// calls it. The file's form is described in PlayGamesService.
using UnityEngine;

namespace GooglePlayGames
{
	public class PlayGamesStandInSettings : MonoBehaviour
	{
		public TextAsset data;

		void Awake()
		{
			PlayGamesService.Load(data);
		}
	}
}
