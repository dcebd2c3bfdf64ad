/*
 * A buyable character or vehicle. Its unlocked state lives in GameData under the car or skin key
 * for its index, and the IsUnlocked getter and setter read and write it there; the object itself
 * does not store it.
 */
namespace Purchases
{
	public class Item
	{
		public string ProductId;
		public string AchievementId;
		public CurrencyType Currency;
		private bool vehicle;
		private int index;

		public Item(bool vehicle, int index, CurrencyType currency, string productId, string achievementId)
		{
			this.vehicle = vehicle;
			this.index = index;
			Currency = currency;
			ProductId = productId;
			AchievementId = achievementId;
		}

		public bool IsUnlocked
		{
			get
			{
				return vehicle ? GameData.LoadUnlockCar(index) : GameData.LoadUnlockSkin(index);
			}
			set
			{
				if(vehicle)
				{
					GameData.SaveUnlockCar(index, value);
				}
				else
				{
					GameData.SaveUnlockSkin(index, value);
				}
			}
		}
	}
}
