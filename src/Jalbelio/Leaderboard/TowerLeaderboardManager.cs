/*
 * Keeps the player's tower score in sync with a remote leaderboard service and handles promotion
 * to the hall-of-fame board. The constructor subscribes to event-bus messages and publishes the
 * instance as the LeaderboardBase provider; the user, storage, CIL, leaderboard-type and
 * tournament managers arrive later through provider events and stay null until then. A CIL update
 * or a round end leads to SendUserDataToServer, whose success marks the connection established and
 * calls UpdateLeaderboardWithCurrentScore, which sets the stored score and then fetches ranks. A
 * leaderboard reset at rank 1 moves the user to TOWER_HOF, and a check after the splash screen
 * restarts the tower when an unviewed HOF reward exists.
 */
using Jalbelio.CIL;
using AlraVex;
using Jalbelio.Tower;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Jalbelio.Leaderboard
{
    public class TowerLeaderboardManager : LeaderboardBase
    {
        /// <summary>
        /// Player-pref key for the last leaderboard version whose reward the user has seen; it
        /// reads as -1 when unset and is set to 0 on promotion to the hall of fame.
        /// </summary>
        protected const string lastRewardVersionViewedKey = "tower_ldb_reward_version_viewed";
        /// <summary>
        /// Lets only one UserData request run at a time; both the success and the failure callback
        /// clear it.
        /// </summary>
        protected bool dataRequestInProgress = false;
        protected UserManager userManager;
        protected CILManager cil;
        protected PlayerStorageTowerBase storage;
        protected LeaderboardTypesManager ldbTypesManager;
        protected Tower.TowerTournamentManager tournamentManager;
        protected bool requestRanksAtInit = true;

        /// <summary>
        /// Copied from the most recent LeaderboardReset event; each stays -1 until such an event
        /// arrives.
        /// </summary>
        public int lastLeaderboardRank = -1;
        public int lastLeaderboardReward = -1;
        public int lastLeaderboardScore = -1;

        /// <summary>
        /// Set when a rank-1 reset starts the hall-of-fame move, so repeated reset events do not
        /// start it again; this class only ever sets it to true.
        /// </summary>
        public bool alreadyMovingUserToNewLdb = false;

        public TowerLeaderboardManager()
        {
            AddListeners();
            // Other listeners for ProviderRequestAsync<LeaderboardBase>, such as
            // LeaderboardRewardNode and LeaderboardRewardModal, receive this instance through this
            // event.
            Events.EventBus.Instance.Publish(new Events.StickyChannel.ProviderRequestAsync<LeaderboardBase>(this));
        }

        protected void AddListeners()
        {
            // Round ends and CIL document updates drive the server sync; LeaderboardReset drives
            // the hall-of-fame promotion.
            Events.EventBus.Instance.AddListener<NavigationChannelTournament.TournamentRoundEnd>(this, AtRoundEnd);
            Events.EventBus.Instance.AddListener<CilEventChannel.DocumentUpdate>(this, AtCilUpdate);
            Events.EventBus.Instance.AddListener<Tower.TowerChannel.LeaderboardReset>(this, AtLeaderboardReset);
            Events.EventBus.Instance.AddListener<Events.StickyChannel.ProviderRequestAsync<UserManager>>(this, (Events.StickyChannel.ProviderRequestAsync<UserManager> ev) =>
            {
                userManager = ev.instance;
            });
            Events.EventBus.Instance.AddListener<Events.StickyChannel.ProviderRequestAsync<PlayerStorageTowerBase>>(this, (Events.StickyChannel.ProviderRequestAsync<PlayerStorageTowerBase> ev) =>
            {
                storage = ev.instance;
            });
            Events.EventBus.Instance.AddListener<Events.StickyChannel.ProviderRequestAsync<CILManager>>(this, (Events.StickyChannel.ProviderRequestAsync<CILManager> ev) =>
            {
                cil = ev.instance;
            });
            Events.EventBus.Instance.AddListener<Events.StickyChannel.ProviderRequestAsync<LeaderboardTypesManager>>(this, (Events.StickyChannel.ProviderRequestAsync<LeaderboardTypesManager> ev) =>
           {
               ldbTypesManager = ev.instance;
           });
            // The instance arrives typed as BaseTournamentManager; the explicit cast throws
            // InvalidCastException if it is not a TowerTournamentManager.
            Events.EventBus.Instance.AddListener<Events.StickyChannel.ProviderRequestAsync<BaseTournamentManager>>(this, (Events.StickyChannel.ProviderRequestAsync<BaseTournamentManager> ev) =>
           {
               tournamentManager = (Tower.TowerTournamentManager)ev.instance;
           });
            // The hall-of-fame check runs only when the splash loader reports it has finished; if
            // the type manager has not arrived by then, the check does nothing.
            Events.EventBus.Instance.AddListener<SplashScreenLoaderChannel.SplashScreenLoaderFinished>(this, (SplashScreenLoaderChannel.SplashScreenLoaderFinished e) =>
           {
               ResetUserDataIfInHallOfFame();
           });
        }

        // If you are in HOF and in new leaderboard and don't have an rewards the user must be reset
        // this is because a milestone reward may be available for the user.
        private void ResetUserDataIfInHallOfFame()
        {
            if (ldbTypesManager != null)
            {
                LeaderboardRanksServerData ldbRankData = GetLatestRank(ldbTypesManager.GetLeaderboardType());
                if (ldbRankData != null)
                {
                    // A user who has never viewed a reward reads -1 here, so any positive last
                    // version counts as newer.
                    int userViewedVersion = (int)MHPlayerPrefs.GetPref(PrefType.INT, lastRewardVersionViewedKey, -1);
                    int lastVersionVersion = ldbRankData.GetLastVersionVersion();
                    int lastVersionPoints = ldbRankData.GetLastVersionPoints();
                    int lastVersionRank = ldbRankData.GetLastVersionRank();
                    int lastVersionReward = ldbRankData.GetLastVersionReward();

                    // All five conditions must hold. Example: viewed pref 0 after promotion, last
                    // version 3, rank 2, points 500, reward 10 on TOWER_HOF gives 3 > 0 and every
                    // value above 0, so the user is reset.
                    if (lastVersionVersion > userViewedVersion && lastVersionRank > 0 && lastVersionPoints > 0
                        && lastVersionReward > 0 && ldbTypesManager.GetLeaderboardType() == LeaderboardTypes.Types.TOWER_HOF)
                    {
                        // With false, the tower model restarts and the score clears locally; no
                        // move request is sent to the server.
                        ResetAndUpdateUser(false);
                    }
                }
            }
        }

        public void MoveUserToNewLeaderboard(LeaderboardTypes.Types ldbType)
        {
            // The server gets the game name, the lowercased type name and the current ldb_id,
            // which SendUserDataToServer copies from the CIL document ID.
            Dictionary<string, string> paramList = new Dictionary<string, string>();
            paramList.Add("game", ConfigManager.ConfigMain.Leaderboard_game);
            paramList.Add("ldb", ldbType.ToString().ToLower());
            paramList.Add("ldb_id", ldbIdentifier.ToString());
            WebRequest request = new WebRequest();
            // The call does not wait for the response; a success changes nothing locally and a
            // failure is only logged.
            request.Execute(GetLeaderboardApiUrl(GetLeaderboardApiVersion(), "MoveToLdb"),
                paramList, new WebRequest.WebRequestCallback((WebRequest.Result result) =>
                {
                }, (WebRequest.Result result) =>
                {
                    this.Log("MoveUserToNewLeaderboard Move failed" + result.response + result.statusCode);
                }), true);
        }

        protected void AtLeaderboardReset(Tower.TowerChannel.LeaderboardReset ev)
        {
            this.lastLeaderboardScore = ev.score;
            this.lastLeaderboardRank = ev.playerRank;
            this.lastLeaderboardReward = ev.reward;

            // Only a first-place finish on a board that is not already TOWER_HOF starts the move,
            // and only once per instance because of alreadyMovingUserToNewLdb.
            if (!alreadyMovingUserToNewLdb && ev.playerRank == 1 && ldbTypesManager.GetLeaderboardType() != LeaderboardTypes.Types.TOWER_HOF)
            {
                this.Log("UpgradeLeaderboardForPlayer - Hall of Fame");
                alreadyMovingUserToNewLdb = true;
                ResetAndUpdateUser(true);
                // Opens the new-leaderboard screen as a modal straight after the move request is
                // sent, without waiting for the server's answer.
                Events.EventBus.Instance.Publish(new Navigation.NavigationChannel.Open(new AlraVex.MHNavigationChannel.NewLeaderboardMenuScreen(Navigation.Manager.ScreenType.Modal)));
            }
        }

        protected void ResetAndUpdateUser(bool updateUser)
        {
            if (updateUser)
            {
                // Writing 0 here means that ResetUserDataIfInHallOfFame treats any later HOF
                // last-version entry with a version above 0 as not yet viewed.
                MHPlayerPrefs.SetPref(PrefType.INT, lastRewardVersionViewedKey, 0);
                // The local hall-of-fame flag is set before the move request is sent, so it holds
                // whether or not that request succeeds.
                storage.HallOfFameTournament = true;
                MoveUserToNewLeaderboard(LeaderboardTypes.Types.TOWER_HOF);
                // Both branches clear the player's score; only the false branch also restarts the
                // tower model.
                tournamentManager.playerScore.Reset();
            }
            else
            {
                tournamentManager.modelAsTower.Restart();
                tournamentManager.playerScore.Reset();
            }
        }

        protected void AtRoundEnd(NavigationChannelTournament.TournamentRoundEnd ev)
        {
            UpdateLeaderboardWithCurrentScore();
        }

        protected override int GetLeaderboardApiVersion()
        {
            // Every URL this class builds through GetLeaderboardApiUrl uses API version 2.
            return 2;
        }

        public override void SendUserDataToServer()
        {
            // A call made while a request is pending is dropped rather than queued; the pending
            // request's success path pushes the score anyway.
            if (dataRequestInProgress)
            {
                return;
            }

            // Without a CIL document there is no leaderboard identity, so nothing is sent and
            // connectionEstablied stays false.
            if (cil == null || !cil.HasData())
            {
                this.Log("Aborting update - no CIL");
                return;
            }

            dataRequestInProgress = true;

            Dictionary<string, string> paramList = new Dictionary<string, string>();

            // The identifier is refreshed from the CIL document on every send, so later calls such
            // as MoveUserToNewLeaderboard use the latest ID.
            ldbIdentifier = cil.currentDocument.cilID.ToString();

            // Any exception while reading the player's Facebook data is logged and swallowed; the
            // request still goes out, just without name and fbid.
            try
            {
                if (userManager.userPlayer.HasFacebookId())
                {
                    Debug.Log("SendUserDataToServer add fbid ");
                    paramList.Add("name", userManager.userPlayer.GetFirstName());
                    paramList.Add("fbid", userManager.userPlayer.GetFacebookId());
                }
                else
                {
                    Debug.Log("SendUserDataToServer - don't have FB data for user " + userManager.userPlayer.GetFirstName());
                }
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }

            // On success the connection counts as established and the current score is pushed
            // straight away, which also fetches ranks.
            UpdateUserData(paramList, new WebRequest.WebRequestCallback((WebRequest.Result result) =>
            {
                connectionEstablied = true;
                dataRequestInProgress = false;
                UpdateLeaderboardWithCurrentScore();
            }, (WebRequest.Result result) =>
            {
                dataRequestInProgress = false;
                // A status code of -1 is ignored, and so is any failure in a debug build; any
                // other failure throws from the callback.
                if (result.statusCode != -1 && !Debug.isDebugBuild)
                {
                    throw new UnityException("LeaderboardManager/UserData failed" + result.response + result.statusCode);
                }
            }));
        }

        public override void FetchRankDataFromServer(LeaderboardTypes.Types type)
        {
            // Fetching before the connection exists starts a user-data send instead; once that
            // succeeds, UpdateLeaderboardWithCurrentScore calls this method again.
            if (!connectionEstablied)
            {
                Debug.LogWarning("Ignored FetchRankDataFromServer (connectionEstablied is false)");
                SendUserDataToServer();
                return;
            }

            // Overlapping rank requests are dropped, not queued.
            if (rankRequestInprogress)
            {
                Debug.LogWarning("Ignored FetchRankDataFromServer (rankRequestInprogress is true)");
                return;
            }

            rankRequestInprogress = true;
            // The point increment is read before the request and passed to GetRanks with it.
            int pointGain = GetPointsToIncrement(type);

            GetRanks(type,
                new WebRequest.WebRequestCallback((WebRequest.Result result) =>
                {
                    TowerLeaderboardRanksServerData rankData = new TowerLeaderboardRanksServerData(type, result.GetResponseAsJSON());

                    // Replaces any earlier rank data for this type; GetLatestRank and the
                    // RankUpdate event read from this map.
                    currentRank[type] = rankData;

                    // AfterRanksUpdate gets the previous period's version and reward only when the
                    // response holds last-version data.
                    if (rankData.HasLastVersionData())
                    {
                        AfterRanksUpdate(type, rankData.GetLastVersionVersion(), rankData.GetLastVersionReward());
                        MHPlayerPrefs.SetPref(PrefType.INT, "ldb_last_week_version_" + type, rankData.GetLastVersionVersion());
                    }

                    // The current version is stored on every successful fetch, under a key that
                    // includes the type name.
                    MHPlayerPrefs.SetPref(PrefType.INT, "ldb_last_known_version_" + type, rankData.GetCurrentVersion());

                    // Reward amounts come from GetRewardAmountForRank, which picks the table from
                    // the currently active leaderboard type, not from this method's type argument.
                    foreach (LeaderboardRanksRow row in rankData.GetRanksRowsFromAll())
                    {
                        if (row.HasOldRank())
                        {
                            row.oldRewardAmount = GetRewardAmountForRank(row.oldRank);
                        }
                        // The reward amount and both animation reward values all start equal; a
                        // row with an old rank also gets that rank's reward for comparison.
                        row.rewardAmount = row.visibleRewardAmountBeforeAnim = row.visibleRewardAmountAfterAnim = GetRewardAmountForRank(row.rank);
                    }

                    if (enabledLogging)
                    {
                        foreach (LeaderboardRanksRow row in rankData.modalRanks4)
                        {
                            Debug.LogFormat("LDB Rank {0}=>{1} Points {2}=>{3} Name {4}", row.visibleRankBeforeAnim, row.visibleRankAfterAnim,
                            row.visiblePointsBeforeAnim, row.visiblePointsAfterAnim, row.name);
                        }

                        if (rankData.leaderboardFirstPlace != null)
                        {
                            Debug.LogFormat("LDB First place Rank {0}=>{1} Points {2}=>{3} Name {4}",
                               rankData.leaderboardFirstPlace.visibleRankBeforeAnim, rankData.leaderboardFirstPlace.visibleRankAfterAnim,
                               rankData.leaderboardFirstPlace.visiblePointsBeforeAnim, rankData.leaderboardFirstPlace.visiblePointsAfterAnim,
                               rankData.leaderboardFirstPlace.name);
                        }

                        if (rankData.HasLastVersionData())
                        {
                            Debug.LogFormat("LDB Last week #{0} points {1} magic reward: {2} ldb version {3}",
                                rankData.GetLastVersionRank(), rankData.GetLastVersionPoints(),
                                rankData.GetLastVersionReward(),
                                rankData.GetLastVersionVersion());
                        }
                    }

                    // Listeners are told only after the rows carry their reward amounts; the
                    // in-progress flag clears after the event is published.
                    Events.EventBus.Instance.Publish(new LeaderboardChannel.RankUpdate(type, currentRank[type]));
                    rankRequestInprogress = false;
                },
                (WebRequest.Result result) =>
                {
                    rankRequestInprogress = false;
                    // As in SendUserDataToServer, a status code of -1 is swallowed and any other
                    // failure throws.
                    if (result.statusCode != -1)
                    {
                        throw new UnityException("LDB /Ranks failed code " + result.statusCode);
                    }
                }), pointGain);
        }

        protected void UpdateLeaderboardWithCurrentScore()
        {
            // Before connectionEstablied is set, nothing is sent; SendUserDataToServer's success
            // path calls this method again.
            if (!connectionEstablied)
            {
                return;
            }

            // The score is set as an absolute value from storage, so repeated calls do not add it
            // twice.
            SetPointsAbsolute(ldbTypesManager.GetLeaderboardType(), storage.ScoreCurrentMemory);
            FetchRankDataFromServer(ldbTypesManager.GetLeaderboardType());
        }

        protected void AtCilUpdate(CilEventChannel.DocumentUpdate ev)
        {
            // A CIL update is used to retry the user-data send whenever the connection has not yet
            // been established.
            if (!connectionEstablied)
            {
                SendUserDataToServer();
            }
        }

        public override int GetRewardAmountForRank(int rank)
        {
            TowerLeaderboardRewardsMHModule rewardModule = Base.MHModel.GetMHModule<TowerLeaderboardRewardsMHModule>();
            if (rewardModule != null)
            {
                // Ranks 1 to 3 have their own rewards; every other value, including 0 or negative
                // ranks, gets the 'other' amount. TOWER_DAILY uses the regular table and any other
                // type uses the HOF table, so rank 2 on TOWER_HOF returns reward_place_2_hof.
                switch (rank)
                {
                    case 1:
                        if (ldbTypesManager.GetLeaderboardType() == LeaderboardTypes.Types.TOWER_DAILY)
                        {
                            return rewardModule.reward_place_1_regular.AsInt;
                        }
                        else
                        {
                            return rewardModule.reward_place_1_hof.AsInt;
                        }
                    case 2:
                        if (ldbTypesManager.GetLeaderboardType() == LeaderboardTypes.Types.TOWER_DAILY)
                        {
                            return rewardModule.reward_place_2_regular.AsInt;
                        }
                        else
                        {
                            return rewardModule.reward_place_2_hof.AsInt;
                        }
                    case 3:
                        if (ldbTypesManager.GetLeaderboardType() == LeaderboardTypes.Types.TOWER_DAILY)
                        {
                            return rewardModule.reward_place_3_regular.AsInt;
                        }
                        else
                        {
                            return rewardModule.reward_place_3_hof.AsInt;
                        }
                    default:
                        if (ldbTypesManager.GetLeaderboardType() == LeaderboardTypes.Types.TOWER_DAILY)
                        {
                            return rewardModule.reward_place_other_regular.AsInt;
                        }
                        else
                        {
                            return rewardModule.reward_place_other_hof.AsInt;
                        }
                }
            }
            // Reached only when the reward module is missing from the model.
            throw new UnityException("TowerLeaderboardRewardsMHModule is NULL");
        }

        /// <summary>
        /// Seeds the active leaderboard type with nine generated users. For each one, a chain of
        /// DeleteUser, then UserData with name and fbid, then Ranks with points runs, each step
        /// starting only in the previous step's success callback.
        /// </summary>
        public void MakeFakeUsersForTowerDailyLdb()
        {
            Dictionary<string, string> paramList = new Dictionary<string, string>();
            paramList.Add("game", ConfigManager.ConfigMain.Leaderboard_game);
            paramList.Add("type", ldbTypesManager.GetLeaderboardType().ToString().ToLower());
            // User i gets i * 1000 points, so the nine users hold 0, 1000, … 8000.
            for (int i = 0; i < 9; i++)
            {
                int fakeWins = i;
                string fakeLdbId = "cil_id_fake_" + i + "_" + Environment.UserName;
                string fakeSessionID = "session_fake_" + i + "_" + fakeWins + "_" + Environment.UserName;
                string fakeName = "user_fake_" + i + "__" + fakeWins + Environment.UserName;
                string fakeFbId = "fb_id_fake_111111111_" + i;

                {
                    WebRequest request = new WebRequest();
                    // The extra dictionary gives each request its own client_session and ldb_id,
                    // so each chain acts for one generated user; the local user name is appended
                    // to the IDs and names.
                    request.Execute(GetLeaderboardApiUrl(GetLeaderboardApiVersion(), "DeleteUser"),
                        paramList, new WebRequest.WebRequestCallback((WebRequest.Result result) =>
                        {
                            paramList["name"] = fakeName;
                            paramList["fbid"] = fakeFbId;
                            request = new WebRequest();
                            request.Execute(GetLeaderboardApiUrl(GetLeaderboardApiVersion(), "UserData"),
                            paramList, new WebRequest.WebRequestCallback((WebRequest.Result result2) =>
                            {
                                paramList["points"] = (fakeWins * 1000).ToString();
                                request = new WebRequest();
                                request.Execute(GetLeaderboardApiUrl(GetLeaderboardApiVersion(), "Ranks"),
                                paramList, new WebRequest.WebRequestCallback((WebRequest.Result result3) =>
                                {
                                    Logger.Warn("LeaderboardMakeFakeUsers RanksUpdate with success");
                                }, (WebRequest.Result result3) =>
                                {
                                    Logger.Warn("LeaderboardMakeFakeUsers RanksUpdate failed" + result3.response + result3.statusCode);
                                }), new Dictionary<string, string>() { { "client_session", fakeSessionID }, { "ldb_id", fakeLdbId } }, true);

                            }, (WebRequest.Result result2) =>
                            {
                                Logger.Warn("LeaderboardMakeFakeUsers UserDataUpdate failed" + result2.response + result2.statusCode);
                            }), new Dictionary<string, string>() { { "client_session", fakeSessionID }, { "ldb_id", fakeLdbId } }, true);
                        }, (WebRequest.Result result) =>
                        {
                            Logger.Warn("LeaderboardMakeFakeUsers DeleteUserUpdate failed" + result.response + result.statusCode);
                        }), new Dictionary<string, string>() { { "client_session", fakeSessionID }, { "ldb_id", fakeLdbId } }, true);
                }
            }
        }

        /// <summary>
        /// Runs the same DeleteUser, UserData and Ranks chain as MakeFakeUsersForTowerDailyLdb for
        /// a single generated user with a fixed fbid.
        /// </summary>
        public void CreateFakeUnbeatablePlayer()
        {
             Dictionary<string, string> paramList = new Dictionary<string, string>();
            paramList.Add("game", ConfigManager.ConfigMain.Leaderboard_game);
            paramList.Add("type", ldbTypesManager.GetLeaderboardType().ToString().ToLower());

            string fakeLdbId = "cil_id_fake_pro_" + Environment.UserName;
            string fakeSessionID = "session_fake_pro_" + Environment.UserName;
            string fakeName = "user_fake_pro_" + Environment.UserName;

            {
                WebRequest request = new WebRequest();
                request.Execute(GetLeaderboardApiUrl(GetLeaderboardApiVersion(), "DeleteUser"),
                    paramList, new WebRequest.WebRequestCallback((WebRequest.Result result) =>
                    {
                        paramList["name"] = fakeName;
                        paramList["fbid"] = "fb_id_fake_222222222";
                        request = new WebRequest();
                        request.Execute(GetLeaderboardApiUrl(GetLeaderboardApiVersion(), "UserData"),
                        paramList, new WebRequest.WebRequestCallback((WebRequest.Result result2) =>
                        {
                            // 100000 points, far above the 8000 given to the highest generated
                            // user in MakeFakeUsersForTowerDailyLdb.
                            paramList["points"] = (100000).ToString();
                            request = new WebRequest();
                            request.Execute(GetLeaderboardApiUrl(GetLeaderboardApiVersion(), "Ranks"),
                            paramList, new WebRequest.WebRequestCallback((WebRequest.Result result3) =>
                            {
                                Logger.Warn("LeaderboardMakeFakeUsers RanksUpdate with success");
                            }, (WebRequest.Result result3) =>
                            {
                                Logger.Warn("LeaderboardMakeFakeUsers RanksUpdate failed" + result.response + result.statusCode);
                            }), new Dictionary<string, string>() { { "client_session", fakeSessionID }, { "ldb_id", fakeLdbId } }, true);

                        }, (WebRequest.Result result2) =>
                        {
                            Logger.Warn("LeaderboardMakeFakeUsers UserDataUpdate failed" + result.response + result.statusCode);
                        }), new Dictionary<string, string>() { { "client_session", fakeSessionID }, { "ldb_id", fakeLdbId } }, true);
                    }, (WebRequest.Result result) =>
                    {
                        Logger.Warn("LeaderboardMakeFakeUsers DeleteUserUpdate failed" + result.response + result.statusCode);
                    }), new Dictionary<string, string>() { { "client_session", fakeSessionID }, { "ldb_id", fakeLdbId } }, true);
            }
        }
    }
}
