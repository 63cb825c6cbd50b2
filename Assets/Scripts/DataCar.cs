/// <summary>
/// One car of the garage: name, class, price and its stats with no part upgraded and with every
/// part at the top level.
/// </summary>
public class DataCar
{
	public int index;
	public string carName;
	public string carLevel;
	public string carCode;
	public int buyPrice;
	public int buyType;
	public int topSpeed, topSpeedMax;
	public float accelTime, accelTimeMax;
	public float nitro, nitroMax;
	public int control, controlMax;

	public DataCar(int index, string carName, string carLevel, int buyPrice, int buyType, int topSpeed, int topSpeedMax, float accelTime, float accelTimeMax, float nitro, float nitroMax, int control, int controlMax)
	{
		this.index = index;
		this.carName = carName;
		this.carLevel = carLevel;
		carCode = "car" + index;
		this.buyPrice = buyPrice;
		this.buyType = buyType;
		this.topSpeed = topSpeed;
		this.topSpeedMax = topSpeedMax;
		this.accelTime = accelTime;
		this.accelTimeMax = accelTimeMax;
		this.nitro = nitro;
		this.nitroMax = nitroMax;
		this.control = control;
		this.controlMax = controlMax;
	}
}
