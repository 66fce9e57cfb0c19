/*
 * FTUE storage for the tower game: a single "main" flow with a maximum of one step, starting at
 * step 0. A game counts as FTUE while the stats manager reports at most five played games. The
 * stats manager arrives asynchronously from a provider, so FTUE checks return false until it has
 * been delivered.
 */
using System.Collections.Generic;
using Jalbelio.FTUE;
using Jalbelio.Framework.FTUE;
using Jalbelio.Events;
using UnityEngine;

namespace Jalbelio.Tower
{
    /// <summary>
    /// Maintains the FTUE state for the Tower
    /// </summary>
    public class FtueStorageTower : FtueStorageDefaultMobile
    {
        StatsManager statsManager;

        Dictionary<string, int> maxSteps = new Dictionary<string, int>()
        {
            { "main", 1 }
        };

        public override Dictionary<string, int> GetMaxSteps()
        {
            return maxSteps;
        }

        protected override int GetDefaultStep()
        {
            return 0;
        }
        
        public override bool IsFTUEGame()
        {
            // With 5 played games this returns true, with 6 it returns false, and before the stats
            // manager arrives it returns false.
            return GetStatsManager() != null && GetStatsManager().GetNumPlayedGames() <= 5;
        }

        private StatsManager GetStatsManager()
        {
            // because this is the storage, i need to request the stats manager to the provider
            if (statsManager == null)
            {
                // Every call made while the manager is still null registers the request again.
                // When the provider answers, the instance is cached and legacy steps 1 to 3 are
                // checked.
                EventBus.Instance.AddListener<StickyChannel.ProviderRequestAsync<StatsManager>>(this,
                    ev => {
                    statsManager = ev.instance;
                    CheckLegacySteps1To3();
                    });
            }
            return statsManager;
        }
    }
}
