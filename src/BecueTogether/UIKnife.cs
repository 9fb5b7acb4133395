/*
 * One knife tile in the shop scroll; its skin is chosen by its sibling index, so its order in the
 * scroll is its page number. It grows as it nears x = 0, and it switches to the locked material
 * whenever KnifeShopScene raises CheckMaterial while the tile is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using BecueTogether;

namespace BecueTogether
{
	public class UIKnife : MonoBehaviour
	{
		public Image KnifeImg;
		public Material unlockMat;
		private int ID;

		private void Awake()
		{
			ID = transform.GetSiblingIndex();
			KnifeImg.sprite = SpriteManager.Load(string.Format("KnifeSkin/knife-{0}.png", ID.ToString("000")));
			KnifeImg.SetNativeSize();
		}

		private void OnEnable()
		{
			CheckMaterial();
			// Subscribed only while enabled and removed in OnDisable, so disabled tiles are not
			// called.
			KnifeShopScene.CheckMaterial += CheckMaterial;
		}

		private void OnDisable()
		{
			KnifeShopScene.CheckMaterial -= CheckMaterial;
		}

		private void Update()
		{
			// Scale is 0.5 + 4^-|x|: 1.5 at x = 0 and 0.75 at x = ±1.
			float x = Mathf.Pow(4, transform.position.x * (transform.position.x < 0 ? 1 : -1));
			KnifeImg.transform.localScale = Vector3.one * (0.5f + x);
		}

		public void CheckMaterial()
		{
            if(!BelviniaBecueTogetherHelp.HasKey("Knife" + ID))
			{
				KnifeImg.material = unlockMat;
			}
			else
			{
				KnifeImg.material = null;
			}
		}
	}
}
