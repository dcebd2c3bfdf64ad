using System.Linq;
using AlleTro;
using Purchases;
using UnityEngine;
using Xunit;

public class StoreTests
{
	private static PurchasesManager Shop
	{
		get { return PurchasesManager.Instance; }
	}

	[Fact]
	public void LaunchRegistersEveryProductAndLoadsTheStore()
	{
		World.Start();
		string[] expected = new[] { AppEventHandler.DoubleCoinsId, AppEventHandler.NoAdsId, "com.om.my.free.little.pony.misty", "com.om.my.free.little.pony.daisy", "com.om.my.free.little.pony.carriage" }
			.Concat(Shop.Packs.Concat(Shop.CoinPacks).Concat(Shop.BuckPacks).Select(pack => pack.Id)).ToArray();
		Assert.Equal(expected.OrderBy(id => id), Bridge.Products.OrderBy(id => id));
		Assert.Contains("Store: 17 products\nStore: connected", World.Log.ToString());
	}
}
