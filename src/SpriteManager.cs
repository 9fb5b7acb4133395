/*
 * Holds a static name-to-sprite table filled in Awake from the inspector arrays, paired by index,
 * so a later duplicate key overwrites an earlier one.
 */
using System.Collections;
using UnityEngine;

public class SpriteManager : MonoBehaviour {
	static Hashtable Sprites = new Hashtable();

	public static SpriteManager Instance;
	public const string FileName = "SpriteList";
	public const string Filter = "jpg|png";

	public Sprite[] sprites;
	public string[] keys;

	void Awake() {
		Instance = this;
		Init();
	}

	public void Init() {
		for(int i = 0; i < sprites.Length; i++) {
			Sprites[keys[i]] = sprites[i];
		}
	}

	public static Sprite[] GetAll() {
		Sprite[] tmp = new Sprite[Sprites.Count];
		int idx = 0;

		foreach (Sprite sprite in Sprites.Values) {
			tmp[idx++] = sprite;
		}

		return tmp;
	}

	public static Sprite Load(string key) {
		// An unknown key returns null.
		return Sprites[key] as Sprite;
	}
}
