/// <summary>
/// Pairs a currency type with an amount; the price tables in Common are built from it.
/// </summary>
public class PriceTypePair{
	public CURRENCY_TYPE CurrencyType;
	public int CurrencyValue;
	public PriceTypePair(CURRENCY_TYPE ct,int cv)
	{
		CurrencyType = ct;
		CurrencyValue = cv;
	}
}
