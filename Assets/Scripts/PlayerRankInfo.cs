/// <summary>
/// A single player id field, with no behaviour of its own.
/// </summary>
public class PlayerRankInfo
{
	public int playerId;
}
