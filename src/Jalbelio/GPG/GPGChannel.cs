/*
 * Defines the message types sent on the Play Games event channel. Each nested class derives from
 * GPGChannel, and its payload is set in the constructor with a private setter.
 * GPGAchievementsManager takes the signed-in user from Login, and the main menu publishes
 * OpenQuestsClick with PublishWithFeedback, counting handlers to decide whether to close.
 */
#region Using Directives
using GooglePlayGames.BasicApi.Quests;
using System.Collections.Generic;
using GooglePlayGames;

using Jalbelio.Events;

#endregion

namespace Jalbelio.GPG
{
	public class GPGChannel : GameEvent
    {
        public string channelName = "GameChannel";
        #region Messages

        public class Login : GPGChannel
        {
			public Login(PlayGamesLocalUser user)
            {
                this.user = user;
            }

			public PlayGamesLocalUser user { get; private set;}
        }


        public class AcceptQuest : GPGChannel
        {
			public AcceptQuest(IQuest quest)
            {
                this.quest = quest;
            }
            public IQuest quest { get; private set; }
        }


        public class ClaimReward : GPGChannel
        {
			public ClaimReward(IQuest quest, IQuestMilestone milestone)
            {
                this.quest = quest;
                this.milestone = milestone;
            }

            public IQuest quest { get; private set; }
            public IQuestMilestone milestone { get; private set; }
        }

        public class FetchQuests : GPGChannel
        {
			/// <summary>
			/// Carries the quest list together with the GPGQuestsManager that produced it.
			/// </summary>
			public FetchQuests(List<IQuest> allQuests, GPGQuestsManager questManager)
            {
                this.questManager = questManager;
                this.allQuests = allQuests;
            }

            public List<IQuest> allQuests { get; private set; }
            public GPGQuestsManager questManager { get; private set; }
        }
        public class OpenQuestsClick : GPGChannel
        {
			public OpenQuestsClick()
            {
            }

        }
		/// <summary>
		/// These two messages carry no data; the message type alone is the signal.
		/// </summary>
		public class QuestsShowDefaultIcon : GPGChannel
		{
		}
		public class QuestsConnectionTimeOut : GPGChannel
		{
		}
        #endregion
    }
}
