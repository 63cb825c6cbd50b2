public class DataLevel
{
	public int keyIndex;
	public int map_scene_id;
	public int map_scene_section;
	public string sceneSectionName;
	public string sceneName;
	public int race_type;
	public bool is_reverse;
	public DataTask[] taskList;
	public int taskCount;
	public bool finished;
	// Best rank so far, 0 before the first race.
	public int rank;
	public int star_get;
}
