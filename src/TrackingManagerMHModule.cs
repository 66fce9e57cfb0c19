using System.Collections.Generic;
using DRADAFEN;
using Jalbelio.Analytics;
using Jalbelio.Events;
using Jalbelio.Framework.Modules;

/// <summary>
/// Tracking: the analytics category of each shop type. At start it registers the analytics table
/// with the game's database, stores every TrackingChannel.LogEvent in it as a row waiting to be
/// sent, and creates the TrackingManager, which logs its events.
/// </summary>
[System.Serializable]
public class TrackingManagerMHModule : MHModule
{
	/// <summary>
	/// Comma-separated "shopType:category" pairs; a key with " missout" after the type is used for
	/// a missed-out sale.
	/// </summary>
	public MHModuleProperty shop_categories = new MHModuleProperty("shop_categories", "defaultShop:Shop,zeroShop:Zero magic shop,welcomeShop:Welcome shop,newGameShop:New game shop,narrowLoss:Narrow loss shop,sale:Sale main,sale missout:Sale missout");

	public override void AtStartApp()
	{
		DBHelper dbHelper = MHDBManager.GetHelper();
		MHAnalyticsTable table = new MHAnalyticsTable(dbHelper);
		dbHelper.Register<MHAnalyticsSchema>(table);
		IMHAnalyticsStorage storage = table;
		EventBus.Instance.AddListener<TrackingChannel.LogEvent>(this, e => storage.InsertAll(new List<MHAnalyticsSchema> { new MHAnalyticsSchema { Data = e.GetData() } }));
		new TrackingManager() { enabledLogging = true };
	}

	/// <summary>
	/// The category logged for a shop; the shop type's name when the settings name none.
	/// </summary>
	public string GetShopTrackingData(ShopType shopType, bool isMissOut)
	{
		Dictionary<string, string> categories = new Dictionary<string, string>();
		foreach (string pair in shop_categories.AsString.Split(','))
		{
			string[] parts = pair.Split(':');
			categories[parts[0].Trim()] = parts[1].Trim();
		}
		string category;
		if (isMissOut && categories.TryGetValue(shopType + " missout", out category))
		{
			return category;
		}
		return categories.TryGetValue(shopType.ToString(), out category) ? category : shopType.ToString();
	}
}
