/*
 * Reads the opponents_gender resource itself to count the entries with bundle set. It then checks
 * that OpponentsTable hands out only players with an avatar, that registering the table twice adds
 * no duplicates, and that asking for more than exist returns each such opponent once.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using Xunit;

namespace Game.Tests.Rules
{
	public class OpponentsTableTests
	{
		[Fact]
		public void TheTableLoadsTheOpponentsOnceAndHandsOutThoseWithAnAvatar()
		{
			Fresh.Start();
			JsonElement file = JsonDocument.Parse(Resources.Load<TextAsset>("opponents_gender").text).RootElement;
			int withAvatar = file.EnumerateArray().Count(o => o.GetProperty("bundle").GetBoolean());
			DBHelper db = MHDBManager.GetHelper();
			db.Register<OpponentsTable.OpponentsSchema>(new OpponentsTable(db));
			db.Register<OpponentsTable.OpponentsSchema>(new OpponentsTable(db));

			List<AlraVex.Player> three = new OpponentsTable(db).getOpponents(3);
			Assert.Equal(3, three.Count);
			Assert.All(three, p => Assert.True(p.HasAvatar()));

			// Asking for 100 returns every avatar opponent exactly once, so the count is capped by
			// the file.
			List<AlraVex.Player> all = new OpponentsTable(db).getOpponents(100);
			Assert.Equal(withAvatar, all.Select(p => p.GetFacebookId()).Distinct().Count());
			Assert.Equal(withAvatar, all.Count);
			string named = file.EnumerateArray().First(o => o.GetProperty("bundle").GetBoolean()).GetProperty("name").GetString();
			Assert.Contains(all, p => p.GetFirstName() == named);
		}
	}
}
