/*
 * Keeps its GameObject alive across scene loads and destroys it when the application quits.
 */
using UnityEngine;

public class DontDestroyed : MonoBehaviour
{
	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
	
	private void OnApplicationQuit()
	{
		Destroy(gameObject);
	}
}
