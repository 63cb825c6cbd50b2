/// <summary>
/// A level's task, worth one star: type 0 is finishing at rank value or better, type 1 finishing
/// within value seconds.
/// </summary>
public class DataTask
{
	public int type;
	public int value;
	public bool isCompleted;

	public DataTask(int type, int value)
	{
		this.type = type;
		this.value = value;
	}
}
