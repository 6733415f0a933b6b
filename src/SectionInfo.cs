/// <summary>
/// One section of a road and what it holds. A block lies across the road at the section's middle;
/// a coin line runs along its middle at the side given by m_CoinLine.
/// </summary>
public class SectionInfo
{
	public const int COIN_NONE = 0;
	public const int COIN_LEFT = 1;
	public const int COIN_CENTER = 2;
	public const int COIN_RIGHT = 3;

	public SectionType m_type;
	public bool m_bBlock;
	public BlockID m_BlockID;
	public int m_CoinLine = COIN_NONE;
	public bool m_bStuff;
	public bool m_bItem;

	/// <summary>
	/// Height of the running surface above the road object, by the section's shape.
	/// </summary>
	public float GetGroundHeight()
	{
		SectionShapeType shape = Common.GetSectionShapeType(m_type);
		if(shape == SectionShapeType.HIGH)
		{
			return Common.Coins_High_Road_Y_Adjust;
		}
		if(shape == SectionShapeType.LOW)
		{
			return Common.Coins_Low_Road_Y_Adjust;
		}
		return Common.Coins_Normal_Road_Y_Adjust;
	}

	/// <summary>
	/// Sideways position of the coin line (negative is the runner's left).
	/// </summary>
	public float GetCoinPos()
	{
		if(m_CoinLine == COIN_LEFT)
		{
			return -Common.COIN_SIDE_POS;
		}
		if(m_CoinLine == COIN_RIGHT)
		{
			return Common.COIN_SIDE_POS;
		}
		return Common.COIN_CENTER_POS;
	}
}
