/// <summary>
/// A value going from one number to another over a duration, advanced by Update(dt).
/// </summary>
public class Interpolator
{
	public enum EaseType
	{
		Linear
	}

	private float from;
	private float to;
	private float duration;
	private float elapsed;

	public static Interpolator CREATE(EaseType easeType, float from, float to, float duration)
	{
		Interpolator interpolator = new Interpolator();
		interpolator.Init(from, to, duration);
		return interpolator;
	}

	public void Init(float from, float to, float duration)
	{
		this.from = from;
		this.to = to;
		this.duration = duration;
		elapsed = 0f;
	}

	public void Update(float deltaTime)
	{
		elapsed += deltaTime;
	}

	public float Get()
	{
		return IsCompleted() ? to : from + (to - from) * elapsed / duration;
	}

	public bool IsCompleted()
	{
		return elapsed >= duration;
	}
}
