using System;
using UnityEngine;

/// <summary>
/// Keeps its GameObject across scene loads; it is destroyed explicitly on quit.
/// </summary>
public class DontDestroyed : MonoBehaviour
{
	private void Awake()
	{
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
	}
	
	private void OnApplicationQuit()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}
}
