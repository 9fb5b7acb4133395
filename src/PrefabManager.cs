/*
 * Keeps a static key-to-prefab table filled from the inspector arrays keys and prefabs, paired by
 * index, for lookup and instantiation.
 */
using System.Collections;
using UnityEngine;

public class PrefabManager : MonoBehaviour {
	static Hashtable Prefabs = new Hashtable();

	public static PrefabManager Instance;
	public const string FileName = "PrefabList";
	public const string Filter = "prefab";

	public GameObject[] prefabs;
	public string[] keys;

	/// <summary>
	/// Only records Instance; the table stays empty until Init is called.
	/// </summary>
	void Awake() {
		Instance = this;
	}

	public void Init() {
		for(int i = 0; i < prefabs.Length; i++) {
			Prefabs[keys[i]] = prefabs[i];
		}
	}

	public static GameObject[] GetAll() {
		GameObject[] tmp = new GameObject[Prefabs.Count];
		int idx = 0;

		foreach (GameObject obj in Prefabs.Values) {
			tmp[idx++] = obj;
		}

		return tmp;
	}

	public static GameObject Load(string key) {
		return Prefabs[key] as GameObject;
	}

	public static GameObject New(string key) {
		// New("Cup") instantiates the entry stored under "Cup.prefab".
		return Instantiate(Load(key + ".prefab"));
	}
}
