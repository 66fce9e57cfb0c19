/*
 * Trims and orders Google Play Games quest lists in place for display. PruneQuests drops failed
 * quests that expired more than a given number of days ago. SortQuests orders the rest by claimed
 * state, then by state rank, then by reward amounts or start time, then by name. Both methods
 * change the caller's list and do nothing when it is null or empty.
 */
using UnityEngine; 
using System.Collections.Generic;
using GooglePlayGames.BasicApi.Quests;
using System;

namespace Jalbelio.Quests {
	public class QuestSorter {
		public QuestSorter() {
		}

		public static void PruneQuests(List<IQuest> quests, int daysToKeepFailedQuest) {
			if (quests == null || quests.Count == 0) {
				return;
			}

			// Removals are collected first, because removing from a List while iterating it with
			// foreach throws InvalidOperationException.
			List<IQuest> toPrune = new List<IQuest>();

			DateTime now = DateTime.UtcNow;
			
			foreach (IQuest quest in quests) {
				if (quest.State == QuestState.Failed) {
					// For example, with daysToKeepFailedQuest 3, a quest that expired 3.5 days ago
					// is pruned and one that expired 2 days ago is kept. A quest expiring in the
					// future gives negative days and stays for any non-negative limit.
					if (now.Subtract(quest.ExpirationTime).TotalDays > daysToKeepFailedQuest) {
						toPrune.Add(quest);
					}
				}
			}

			foreach (IQuest quest in toPrune) {
				quests.Remove(quest);
			}
		}

		public static void SortQuests(List<IQuest> quests) {
			if (quests == null || quests.Count == 0) {
				return;
			}
			// Rank used only when the two quests differ in state and in nothing before it. For
			// example, Accepted (1) sorts before Failed (3).
			Dictionary<QuestState, int> sortingOrder = new Dictionary<QuestState, int> {{QuestState.Completed, 0},
																						{QuestState.Accepted, 1},
																						{QuestState.Open, 2},
																						{QuestState.Failed, 3},
																						{QuestState.Upcoming, 4},
																						{QuestState.Expired, 5}};
			quests.Sort((x, y)  => {
				// Completed quests with a claimed milestone sink to the end; two of them sort as one
				// state below.
				bool xClaimed = (x.State == QuestState.Completed) && (x.Milestone.State == MilestoneState.Claimed);
				bool yClaimed = (y.State == QuestState.Completed) && (y.Milestone.State == MilestoneState.Claimed);
				if (xClaimed && !yClaimed) {
					return 1;
				} else if (yClaimed && !xClaimed) {
					return -1;
				} else if (x.State == y.State) {
					// Upcoming quests with the same state sort by start time, so the one opening
					// soonest comes first.
					if (x.State == QuestState.Upcoming) {
						return x.StartTime.CompareTo(y.StartTime);
					}
					
					int xMagicAmount = AlraVex.RewardManager.GetQuantityFromGAGPayload(x.Milestone, "magic");
					int yMagicAmount = AlraVex.RewardManager.GetQuantityFromGAGPayload(y.Milestone, "magic");
					
					// When both give magic, the smaller amount comes first, so 50 sorts before
					// 100.
					if ((xMagicAmount > 0) && (yMagicAmount > 0)) {
						return xMagicAmount.CompareTo(yMagicAmount);
					}

					
					int xTournamentsAmount = AlraVex.RewardManager.GetQuantityFromGAGPayload(x.Milestone, "tournament");
					int yTournamentsAmount = AlraVex.RewardManager.GetQuantityFromGAGPayload(y.Milestone, "tournament");
					
					if ((xTournamentsAmount > 0) && (yTournamentsAmount > 0)) {
						return xTournamentsAmount.CompareTo(yTournamentsAmount);
					}

					// A magic reward sorts before a tournament reward.
					if ((xMagicAmount > 0) && (yTournamentsAmount > 0)) {
						return -1;
					}
					
					if ((yMagicAmount > 0) && (xTournamentsAmount > 0)) {
						return 1;
					}
					// With no magic or tournament reward on either side, string.Compare orders by
					// name and accepts null names.
					if ((xMagicAmount == 0) && (yMagicAmount == 0) && (xTournamentsAmount == 0) && (yTournamentsAmount == 0)) {
						return string.Compare(x.Name, y.Name);
					}
				} else {
					return sortingOrder[x.State].CompareTo(sortingOrder[y.State]);
				}

				// Pairs the reward checks above leave undecided, such as one quest with magic and
				// the other with neither reward, fall through to a name comparison here.
				if (string.IsNullOrEmpty(x.Name) && string.IsNullOrEmpty(y.Name)) {
					return -1;
				}
				return x.Name.CompareTo(y.Name);
			});
		}
	}
}
