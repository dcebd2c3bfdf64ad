/*
 * Tells whether an item is paid for with in-game coins or real money.
 */
namespace Purchases
{
	public enum CurrencyType
	{
		Coins,
		RealMoney
	}
}
