/*
 * Holds the prefab references set on the scene object and serves them through a lazily found or
 * created singleton; GetRockPrefab returns one rock prefab chosen uniformly at random.
 */
using UnityEngine;

public class Prefabs : MonoBehaviour {
	public GameObject dirtPrefab;
	public GameObject rootPrefab;
	public GameObject rootTipPrefab;
	public GameObject[] rockPrefabs;

	private static Prefabs _instance;

	public static Prefabs Instance
	{
		get
		{
			if (!_instance)
			{
				_instance = FindObjectOfType(typeof (Prefabs)) as Prefabs;
				if (!_instance)
				{
					GameObject go = new GameObject();
					go.name = "Prefabs";
					_instance = go.AddComponent(typeof (Prefabs)) as Prefabs;
				}
			}
			return _instance;
		}
	}

	public GameObject GetRockPrefab() {
		int randomIndex = Random.Range(0, rockPrefabs.Length);
		return rockPrefabs[randomIndex];
	}
}
