public class GlobalDefine
{
	/// <summary>
	/// Heavy effects (explosions, speed lines) only play on a good phone.
	/// </summary>
	public static bool goodPhone = true;

	public static bool IsGoodPhone()
	{
		return goodPhone;
	}
}
