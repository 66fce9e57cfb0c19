using Jalbelio.Events;
using Jalbelio.Currencies;
using Jalbelio.GPG;
using MH = Jalbelio;
using System;
using GooglePlayGames.BasicApi.Quests;
using UnityEngine;
using System.Text;
using SimpleJSON;
using System.Collections.Generic;

namespace AlraVex
{
	/// <summary>
	/// Ties in the G+ rewards with our Magic/Tournament rewards
	/// </summary>
	[DisallowMultipleComponent]
	public class RewardManager : MH.Base.MHBehaviour
	{

		public const string REWARD_MAGIC = "magic";
		public const string REWARD_TOURNAMENTSNOCD = "tournament";//name of reward for improper/old reasons
		public const string REWARD_DIAMOND = "diamond";
		public const string QUEST_ID = "mhid";

		private void Start()
		{
			Jalbelio.Events.EventBus.Instance.AddListener<GPGChannel.ClaimReward>(this, this.AtClaimReward);
		}

		/// <summary>
		/// Each currency is granted independently. Quantities that are 0, negative or unparseable
		/// are skipped. Each lookup parses the payload again.
		/// </summary>
		protected void AtClaimReward(GPGChannel.ClaimReward ev)
		{
			this.Log("Reward", "Give reward for " + ev.quest.Name + string.Empty);
			int quantMagic = GetQuantityFromGAGPayload(ev.milestone, REWARD_MAGIC);
			if (quantMagic > 0)
			{
				this.GiveRewardMagic(quantMagic);
			}
			else
			{
				this.Log("Reward", "No magic in reward");
			}
			// When tournament-to-diamond conversion is on, tournament entries are already renamed,
			// so this is 0 and the amount arrives as diamonds.
			int quantTournaments = GetQuantityFromGAGPayload(ev.milestone, REWARD_TOURNAMENTSNOCD);
			if (quantTournaments > 0)
			{
				this.GiveRewardTournaments(quantTournaments);
			}
			else
			{
				this.Log("Reward", "No tournaments no CD in reward");
			}
			int quantDiamonds = GetQuantityFromGAGPayload(ev.milestone, REWARD_DIAMOND);
			if (quantDiamonds > 0)
			{
				this.GiveRewardDiamond(quantDiamonds);
			}
			else
			{
				this.Log("Reward", "No diamonds in reward");
			}
		}

		/// <summary>
		/// Gets the JSON from GA quest reward string and will convert Tournament to Diamonds if needed
		/// </summary>
		/// <returns>The json from GAG payload.</returns>
		/// <param name="textPayload">Text payload -- contains JSON array of key-values of flags to attach to state.</param>
		protected static JSONNode GetJSONFromGAGPayload(string textPayload)
		{

			JSONNode jsonCfg = JSONNode.Parse(textPayload);
			// The payload must be a non-empty JSON array of objects with "n" and "v". Anything
			// else yields null, so every quantity reads as 0.
			if (jsonCfg == null ||
				jsonCfg.AsArray == null ||
				jsonCfg.Count == 0)
			{
				Debug.LogError("Received malformed JSON from GPGChannel.ClaimReward (array)" + textPayload);
				return null;
			}

			var diamonds = GetMHModule<DiamondsMHModule>();
			bool convert = diamonds != null && diamonds.enabled.AsBool == true && diamonds.convertTWNCD.AsBool == true;
			foreach (var item in jsonCfg.AsArray.Childs)
			{
				// One malformed entry rejects the whole payload.
				if (item["n"] == null || item["v"] == null)
				{
					Debug.LogError("Received malformed JSON from GPGChannel.ClaimReward (n/v)");
					return null;
				}
				string key = item["n"].Value.ToLower().Trim();
				// Prefix match, so any key starting with "tournament" is treated as a tournament
				// reward.
				bool isTournamentReward = key.IndexOf(REWARD_TOURNAMENTSNOCD) == 0;
				//check if we need to update the tournament to diamond
				if (convert && isTournamentReward)
				{
					item["n"].Value = REWARD_DIAMOND;
					// Rewrites only the parsed node, never the milestone data. For example, v 3 at
					// rate 10 becomes diamond 30.
					item["v"].Value = (item["v"].AsInt * diamonds.TWNCDToDiamondsConversionRate.AsInt).ToString();
				}
			}
			return jsonCfg;
		}

		public Dictionary<string, int> GetRewardsFromGAGPayload(IQuestMilestone milestone)
		{
			JSONNode jsonCfg = GetJSONFromGAGPayload(Encoding.UTF8.GetString(milestone.CompletionRewardData));
			Dictionary<string, int> ret = new Dictionary<string, int>(1);
			if (jsonCfg == null)
			{
				return ret;
			}

			foreach (var item in jsonCfg.AsArray.Childs)
			{
				string key = item["n"].Value.ToLower().Trim();
				int quant = item["v"].AsInt;
				// Keys are lowercased and trimmed. Diamond entries add up, as a converted tournament
				// entry and a diamond entry both come under "diamond"; for other duplicate keys the
				// last entry wins.
				int had;
				ret[key] = key == REWARD_DIAMOND && ret.TryGetValue(key, out had) ? had + quant : quant;

			}
			return ret;

		}

		/// <summary>
		/// Given a quest milestone, figure out how many of something else should be given
		/// </summary>
		/// <returns>The quantity from GAG payload.</returns>
		/// <param name="milestone">Milestone.</param>
		/// <param name="wantedCurrency">Wanted currency.</param>
		public static int GetQuantityFromGAGPayload(IQuestMilestone milestone, string wantedCurrency)
		{
			string val = RewardManager.GetValueFromGAGPayload(milestone, wantedCurrency);
			int iVal = 0;
			// An empty or non-numeric value parses to 0.
			int.TryParse(val, out iVal);
			return iVal;
		}

		public static string GetValueFromGAGPayload(IQuestMilestone milestone, string wantedCurrency)
		{
			string ret = string.Empty;
			wantedCurrency = wantedCurrency.ToLower().Trim();
			JSONNode jsonCfg = RewardManager.GetJSONFromGAGPayload(Encoding.UTF8.GetString(milestone.CompletionRewardData));
			if (jsonCfg == null)
			{
				return ret;
			}
			foreach (var item in jsonCfg.AsArray.Childs)
			{
				string key = item["n"].Value.ToLower().Trim();
				string sVal = item["v"].Value;
				// Prefix match returning the first entry, so "magic" also matches a key such as
				// "magic2". Diamonds add up over every entry, as a tournament entry converted to
				// diamonds is one more.
				if (key.IndexOf(wantedCurrency) == 0)
				{
					int had;
					if (wantedCurrency == REWARD_DIAMOND && int.TryParse(ret, out had))
					{
						sVal = (had + item["v"].AsInt).ToString();
					}
					ret = sVal;
					if (wantedCurrency != REWARD_DIAMOND)
					{
						break;
					}
				}
			}
			return ret;

		}


		/// <summary>
		/// Give magic to user balance.
		/// </summary>
		/// <param name="quantity">Quantity</param>
		public void GiveRewardMagic(int quantity)
		{
			this.Log("Reward", "Give " + quantity + " magic");
			// Published with Reward as the source. Callers only pass positive quantities.
			Jalbelio.Events.EventBus.Instance.Publish(new CurrenciesChannel.UpdateCurrencyQuantity<Currency.Magic>(quantity, CurrencyUpdateSource.Reward, null));
		}

		/// <summary>
		/// Give tournaments w/o cooldown balance.
		/// </summary>
		/// <param name="quantity">Quantity</param>
		public void GiveRewardTournaments(int quantity)
		{
			this.Log("Reward", "Give " + quantity + " tournaments");
			Jalbelio.Events.EventBus.Instance.Publish(new CurrenciesChannel.UpdateCurrencyQuantity<Currency.TournamentWithoutCooldown>(quantity, CurrencyUpdateSource.Reward, null));
		}

		/// <summary>
		/// Give diamonds balance.
		/// </summary>
		/// <param name="quantity">Quantity</param>
		public void GiveRewardDiamond(int quantity)
		{
			this.Log("Reward", "Give " + quantity + " diamonds");
			Jalbelio.Events.EventBus.Instance.Publish(new CurrenciesChannel.UpdateCurrencyQuantity<Currency.Diamonds>(quantity, CurrencyUpdateSource.Reward, null));
		}
	}
}
