using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reuses instances of one effect prefab; each spawned instance hides itself after lifeTime seconds.
/// </summary>
public class ObjectPooling : MonoBehaviour
{
	public GameObject prefab;
	public float lifeTime = 1f;
	private List<GameObject> pool = new List<GameObject>();

	public void CollisionSpark(Collision collision, float carSpeed)
	{
		GameObject spark = Spawn(collision.contacts[0].point);
		// Faster hits give bigger sparks: 0 to 200 km/h maps to scale 0.5 to 1.5.
		float scale = Utils.ClampScale(carSpeed, 0f, 200f, 0.5f, 1.5f);
		spark.transform.localScale = new Vector3(scale, scale, scale);
	}

	public GameObject CarExplosion(Vector3 carPos)
	{
		return Spawn(carPos);
	}

	private GameObject Spawn(Vector3 position)
	{
		GameObject item = pool.Find(go => !go.active);
		if (item == null)
		{
			item = (GameObject)Instantiate(prefab);
			item.transform.parent = transform;
			pool.Add(item);
		}
		item.transform.position = position;
		item.SetActive(true);
		StartCoroutine(Recycle(item));
		return item;
	}

	private IEnumerator Recycle(GameObject item)
	{
		yield return new WaitForSeconds(lifeTime);
		item.SetActive(false);
	}
}
