/*
 * A settable quest for tests, with three constructors that fill in more fields in turn. BannerUrl
 * and IconUrl are fixed. GetDummyQuests builds a ready-made list of six quests, each linked to its
 * own DummyMilestone and dated relative to the local clock.
 */
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi.Quests;

namespace Jalbelio.Quests
{
	/// <summary>
	/// For testing purpose only!
	/// </summary>
	public class DummyQuest : IQuest
	{
		/// <summary>
		/// StartTime and ExpirationTime stay at default(DateTime), which is DateTime.MinValue, and
		/// AcceptedTime and Milestone stay null.
		/// </summary>
		public DummyQuest(string id, string name, string description, QuestState state)
		{
			this.Id = id;
			this.Name = name;
			this.Description = description;
			this.State = state;
		}

		/// <summary>
		/// AcceptedTime and Milestone stay null; only the last constructor sets them.
		/// </summary>
		public DummyQuest(string id, string name, string description, QuestState state, DateTime startTime, DateTime expirationTime)
		{
			this.Id = id;
			this.Name = name;
			this.Description = description;
			this.State = state;
			this.StartTime = startTime;
			this.ExpirationTime = expirationTime;
		}

		public DummyQuest(string id, string name, string description, QuestState state, DateTime startTime, DateTime acceptedTime, DateTime expirationTime, IQuestMilestone milestone)
		{
			Id = id;
			Name = name;
			Description = description;
			State = state;
			StartTime = startTime;
			AcceptedTime = acceptedTime;
			ExpirationTime = expirationTime;
			Milestone = milestone;
		}

		public string Id { get; set; }

		public string Name { get; set; }

		public string Description { get; set; }

		/// <summary>
		/// The getter always returns the same constant, and the setter discards its value, so an
		/// assignment has no effect. IconUrl works the same way.
		/// </summary>
		public string BannerUrl
		{
			get { return "http://www.shiva-engine.com/legacy/wiki/images/archive/a/aa/20100523235954%21Unity_logo.png"; }
			set { }
		}

		public string IconUrl
		{
			get { return "http://www.shiva-engine.com/legacy/wiki/images/archive/a/aa/20100523235954%21Unity_logo.png"; }
			set { }
		}

		public DateTime StartTime { get; set; }

		public DateTime ExpirationTime { get; set; }

		/// <summary>
		/// Nullable because only the full constructor gives it a value.
		/// </summary>
		public DateTime? AcceptedTime { get; set; }

		public IQuestMilestone Milestone { get; set; }

		public QuestState State { get; set; }

		/// <summary>
		/// Each quest "questN" gets the milestone whose QuestId is "questN". Only quest2 is
		/// Accepted, and the others are Open. All six started yesterday, were accepted now and
		/// expire tomorrow.
		/// </summary>
		public static List<IQuest> GetDummyQuests()
		{
            // These strings become the milestones' CompletionRewardData bytes. conditionString is
            // shared by milestones 1 and 6, and conditionString4 by milestones 4 and 5.
            string conditionString = "[{\"n\":magic,\"v\":1}, {\"n\":tournaments, \"v\":0}]";
			string conditionString2 = "[{\"n\":magic,\"v\":0}, {\"n\":tournaments, \"v\":1}]";
			string conditionString3 = "[{\"n\":magic,\"v\":0}, {\"n\":tournaments, \"v\":3}]";
            string conditionString4 = "[{\"n\":magic,\"v\":0}, {\"n\":tournaments, \"v\":5}]";


            // Every milestone starts at 0 and NotStarted; milestones 1 to 3 target 100 and
            // milestones 4 to 6 target 3.
            DummyMilestone milestone1 = new DummyMilestone("milestone1", "event1", "quest1", 0, 100, MilestoneState.NotStarted, conditionString);
			DummyMilestone milestone2 = new DummyMilestone("milestone2", "event2", "quest2", 0, 100, MilestoneState.NotStarted, conditionString2);
			DummyMilestone milestone3 = new DummyMilestone("milestone3", "event3", "quest3", 0, 100, MilestoneState.NotStarted, conditionString3);
            DummyMilestone milestone4 = new DummyMilestone("milestone4", "event4", "quest4", 0, 3, MilestoneState.NotStarted, conditionString4);
            DummyMilestone milestone5 = new DummyMilestone("milestone5", "event5", "quest5", 0, 3, MilestoneState.NotStarted, conditionString4);
            DummyMilestone milestone6 = new DummyMilestone("milestone6", "event6", "quest6", 0, 3, MilestoneState.NotStarted, conditionString);

            // Each DateTime.Now call reads the clock again, so yesterday and tomorrow are 24 hours
            // from slightly later instants than now, all in local time.
            DateTime now = DateTime.Now;
			DateTime yesterday = DateTime.Now.Subtract(new TimeSpan(24, 0, 0));
			DateTime tomorrow = DateTime.Now.Add(new TimeSpan(24, 0, 0));

			DummyQuest quest1 = new DummyQuest("quest1", "Quest name 1", "Quest description 1", QuestState.Open, yesterday, now, tomorrow, milestone1);
			DummyQuest quest2 = new DummyQuest("quest2", "Quest name 2", "Quest description 2", QuestState.Accepted, yesterday, now, tomorrow, milestone2);
			DummyQuest quest3 = new DummyQuest("quest3", "Quest name 3", "Quest description 3", QuestState.Open, yesterday, now, tomorrow, milestone3);
			DummyQuest quest4 = new DummyQuest("quest4", "Quest name 4", "Quest description 4", QuestState.Open, yesterday, now, tomorrow, milestone4);
			DummyQuest quest5 = new DummyQuest("quest5", "Quest name 5", "Quest description 5", QuestState.Open, yesterday, now, tomorrow, milestone5);
			DummyQuest quest6 = new DummyQuest("quest6", "Quest name 6", "Quest description 6", QuestState.Open, yesterday, now, tomorrow, milestone6);

			return new List<IQuest>()
			{
				quest1,
				quest2,
				quest3,
				quest4,
				quest5,
				quest6
			};
		}
	}
}
