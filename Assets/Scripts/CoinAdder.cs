using System;
using UnityEngine;

/// <summary>
/// A balance shown on this GameObject's UILabel; an animated change counts to the new balance over
/// half a second of real time.
/// </summary>
public class CoinAdder : MonoBehaviour
{
	private const float COUNT_TIME = 0.5f;
	private int balance;
	private float shown;
	private float speed;

	public void AddMoney(int delta, bool animate)
	{
		balance += delta;
		if (!animate)
		{
			shown = balance;
		}
		speed = Math.Abs(balance - shown) / COUNT_TIME;
		Show();
	}

	private void Update()
	{
		if (shown != balance)
		{
			shown = shown < balance ? Math.Min(balance, shown + speed * RealTime.deltaTime) : Math.Max(balance, shown - speed * RealTime.deltaTime);
			Show();
		}
	}

	private void Show()
	{
		GetComponent<UILabel>().text = "" + (int)shown;
	}
}
