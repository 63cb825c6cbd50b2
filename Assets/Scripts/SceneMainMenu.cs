using UnityEngine;

/// <summary>
/// Garage scene controller: shows the chosen car model and opens the menu state GameHelper.STATE_MENU
/// names. UIStateManager.RunFunction reaches ChangeCar, ShowCar and ChangeColor.
/// </summary>
public class SceneMainMenu : MonoBehaviour
{
	public static int carIndex = -1;
	public static bool IsCarReady;
	public GameObject[] carModels;

	private void Start()
	{
		// Unset (-1) means the equipped car; the game-over store button sets it before loading.
		if (carIndex < 0)
		{
			carIndex = ItemManager.Instance.GetUser().GetCarIndex();
		}
		for (int i = 0; i < carModels.Length; i++)
		{
			carModels[i].GetComponent<ShaderReaderNew>().SetColorIndex(GamePreferences.Instance.GetCarColor(i), true);
		}
		ShowCar(carIndex);
		string state = UIMainMenuState.StateName;
		if (GameHelper.STATE_MENU == 1)
		{
			state = UIModeCareerState.StateName;
		}
		else if (GameHelper.STATE_MENU == 2)
		{
			state = UICarShopState.StateName;
		}
		Singleton<UIStateManager>.Instance.GoNext(state, new object[0]);
	}

	public void ChangeCar(int delta)
	{
		ShowCar((carIndex + delta + Var.MAX_CAR_COUNT) % Var.MAX_CAR_COUNT);
	}

	// Paints the car shown, and keeps the paint with that car.
	public void ChangeColor(int colorIndex)
	{
		carModels[carIndex].GetComponent<ShaderReaderNew>().SetColorIndex(colorIndex, true);
		GamePreferences.Instance.SetCarColor(carIndex, colorIndex);
	}

	public void ShowCar(int index)
	{
		for (int i = 0; i < carModels.Length; i++)
		{
			GameHelper.SetActive(carModels[i], i == index);
		}
		carIndex = index;
		IsCarReady = true;
	}
}
