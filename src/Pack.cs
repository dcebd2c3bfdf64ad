/*
 * A bundle of coins, bucks and character or vehicle unlocks. Buying, restoring and refunding apply
 * the bundle to GameData and PurchasesManager's items, then save to disk.
 */
namespace Purchases
{
	public class Pack
	{
		public string Id;
		public bool IsConsumable;
		public string GameDataId;
		public bool IsOffer;
		private int coins;
		private int bucks;
		private int[] characters;
		private int[] vehicles;

		public Pack(string id, bool isOffer, string gameDataId, int coins, int bucks, int[] characters, int[] vehicles)
		{
			Id = id;
			IsOffer = isOffer;
			GameDataId = gameDataId;
			// With no GameDataId the pack counts as consumable and never writes a saved pack flag.
			IsConsumable = string.IsNullOrEmpty(gameDataId);
			this.coins = coins;
			this.bucks = bucks;
			this.characters = characters;
			this.vehicles = vehicles;
		}

		public void OnPackBought(bool withCurrency)
		{
			// Restoring passes false, so coins and bucks are added only on a real purchase, while
			// unlocks apply either way.
			if(withCurrency)
			{
				GameData.SaveCoins(GameData.LoadCoins() + coins);
				GameData.SaveBucks(GameData.LoadBucks() + bucks);
			}
			SetUnlocked(true);
			GameData.SaveToDisk();
		}

		public void OnPackRestored()
		{
			OnPackBought(false);
		}

		public void OnRefund()
		{
			// A refund locks the items again but leaves any coins and bucks already granted.
			SetUnlocked(false);
			GameData.SaveToDisk();
		}

		private void SetUnlocked(bool unlocked)
		{
			foreach(int i in characters)
			{
				// Each index must be valid for PurchasesManager's Characters or Vehicles array.
				PurchasesManager.Instance.Characters[i].IsUnlocked = unlocked;
			}
			foreach(int i in vehicles)
			{
				PurchasesManager.Instance.Vehicles[i].IsUnlocked = unlocked;
			}
			if(!IsConsumable)
			{
				GameData.SavePackUnlocked(GameDataId, unlocked);
			}
		}
	}
}
