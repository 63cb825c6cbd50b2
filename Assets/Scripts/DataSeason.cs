public class DataSeason
{
	public DataLevel[] levels;
	public int count;
	// Stars of the season before that unlock this one.
	public int star_need;
	public int star_got_all;
}
