using System.Collections.Generic;
using Jalbelio.Base;
using Jalbelio.Framework.FTUE;
using UnityEngine;

namespace Jalbelio.FTUE
{
	/// <summary>
	/// The mobile games' tutorial progress, kept in PlayerPrefs by tutorial name. A tutorial runs
	/// from its default step to its max step, where it is finished; a tutorial it does not track
	/// counts as finished. The main tutorial's steps are the FTUE screen, the practice game and the
	/// screen after it.
	/// </summary>
	public class FtueStorageDefaultMobile : MHModel, IFtueStorage
	{
		protected const string StepKey = "ftue_step_";

		Dictionary<string, int> maxSteps = new Dictionary<string, int>()
		{
			{ "main", 4 }
		};

		public virtual Dictionary<string, int> GetMaxSteps()
		{
			return maxSteps;
		}

		/// <summary>
		/// A new user starts at step 1; a build whose FTUE module is off starts them past every
		/// step.
		/// </summary>
		protected virtual int GetDefaultStep()
		{
			FtueMHModule ftueModule = GetMHModule<FtueMHModule>();
			return ftueModule != null && ftueModule.enabled.AsBool ? 1 : int.MaxValue;
		}

		/// <summary>
		/// A game played while the main tutorial is not finished.
		/// </summary>
		public virtual bool IsFTUEGame()
		{
			return !HasFinished("main");
		}

		public bool HasFinished(string ftueName)
		{
			int max;
			return !GetMaxSteps().TryGetValue(ftueName, out max) || GetStepFor(ftueName) >= max;
		}

		public int GetStepFor(string ftueName)
		{
			int step = PlayerPrefs.GetInt(StepKey + ftueName, GetDefaultStep());
			int max;
			return GetMaxSteps().TryGetValue(ftueName, out max) ? Mathf.Min(step, max) : step;
		}

		public void SetStepFor(string ftueName, int step)
		{
			PlayerPrefs.SetInt(StepKey + ftueName, step);
			PlayerPrefs.Save();
		}

		/// <summary>
		/// Steps 1 to 3 are those of the older tutorial: a user left at one of them who no longer
		/// plays FTUE games has finished it.
		/// </summary>
		protected void CheckLegacySteps1To3()
		{
			foreach (KeyValuePair<string, int> tutorial in GetMaxSteps())
			{
				int step = PlayerPrefs.GetInt(StepKey + tutorial.Key, 0);
				if (step >= 1 && step <= 3 && !IsFTUEGame())
				{
					SetStepFor(tutorial.Key, tutorial.Value);
				}
			}
		}
	}
}
