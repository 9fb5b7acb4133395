/*
 * On start, copies the sprite of the UI image named imgCleanColorIcon onto SpriteObject's
 * renderer.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Turkey
{
	public class CollectorPrefab : MonoBehaviour
	{

		public GameObject MagicEffect, SpriteObject;
	
		void Start ()
		{
			Image iconSprite = GameObject.Find ("imgCleanColorIcon").GetComponent<Image> ();
			SpriteObject.GetComponent<SpriteRenderer> ().sprite = iconSprite.sprite;
		}

	}
}
