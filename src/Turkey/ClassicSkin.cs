/*
 * Implements the Skin interface as a scene component whose inspector-assigned prefabs, sprites,
 * sound names and text keys are looked up by colour, size, booster and enum value. Colour ids 0 to
 * 4 follow the b, y, p, l, g order. Sizes are 1-based and stored at index size - 1. The brick and
 * clean-colour lookups turn an out-of-range colour into 0 and an out-of-range size into 1, so they
 * return the first entry instead of throwing. Enum values with no mapping return null.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Turkey {
	public class ClassicSkin : MonoBehaviour, Skin {
		/// <summary>
		/// Each colour list holds that colour's brick prefabs by size, with size 1 at index 0 and
		/// up to four sizes.
		/// </summary>
		public List<Transform> brickListB; // b, y, p, l, g order
		public List<Transform> brickListY;
		public List<Transform> brickListP;
		public List<Transform> brickListL;
		public List<Transform> brickListG;
		/// <summary>
		/// Blowing bricks come in sizes 1 to 4 and present bricks in sizes 1 to 2, both stored at
		/// size - 1.
		/// </summary>
		public List<Transform> brickListBlowing;
		public List<Transform> brickListPresent;

		public Transform Effect_RowDestroy;
		public GameObject Effect_RowHighlight;

		/// <summary>
		/// Indexed directly by colour id in GetEyeSprite. An empty array makes that method return
		/// null.
		/// </summary>
		public Sprite[] BlockEyesLookingUp;
		public Sprite[] BlockEyesWink;

		public Sprite boosterCharger;
		public Sprite boosterCollector;
		public Sprite boosterSmasher;
		/// <summary>
		/// One sprite per colour id 0 to 4, read through GetBoosterSpriteCleanColor.
		/// </summary>
		public List<Sprite> BoosterSpriteCleanColor;

		public Sprite spriteLockedBlowingIcon;
		public Sprite spriteLockedCleanColorIcon;
		public Sprite spriteLockedSmasherIcon;

		public Transform BoosterBlowingPrefab;
		public Transform BoosterCleanBoardPrefab;
		public Transform BoosterClearColorsPrefab;

		public Sprite spriteSunnyBlowingIcon;
		public Sprite spriteSunnyCleanColorIcon;
		public Sprite spriteSunnySmasherIcon;

		/// <summary>
		/// GetBoosterName, GetBoosterDesc and GetBoosterTip return these keys exactly as stored.
		/// </summary>
		public string txtKeyOfBlowing;
		public string txtKeyOfCleanColor;
		public string txtKeyOfSmasher;
		public string txtKeyOfBlowingDesc;
		public string txtKeyOfCleanColorDesc;
		public string txtKeyOfSmasherDesc;
		public string txtKeyOfBlowingTip;
		public string txtKeyOfCleanColorTip;
		public string txtKeyOfSmasherTip;

		public Sprite spriteGlowBlowingIcon;
		public Sprite spriteGlowCleanColorIcon;
		public Sprite spriteGlowSmasherIcon;

		public Sprite spriteMonsterOutline;
		public Sprite spriteMonsterEar;
		public Sprite spriteMonsterArm;
		public Sprite spriteMonsterLeg;
		public Sprite spriteMonsterMouth;
		public Sprite spriteMonsterLip;
		public Sprite spriteMonsterTopTeeth;
		public Sprite spriteMonsterBottomTeeth;

		public string sfxDestroyRow;
		public string sfxMonsterEat;

		/// <summary>
		/// Cache of the five colour lists in b, y, p, l, g order. It stays null until the first
		/// colour lookup.
		/// </summary>
		List<List<Transform>> brickList;

		public GameObject GetGameObject() {
			return this.gameObject;
		}

		public Transform GetRowDestroyEffect() {
			return Effect_RowDestroy;
		}

		public GameObject GetRowHighlightEffect() {
			return Effect_RowHighlight;
		}

		/// <summary>
		/// Size 3 returns brickListBlowing[2]. Size 0 or 5 becomes 1 and returns index 0. The list
		/// must hold four entries.
		/// </summary>
		public Transform GetBlowingBrick(int size) {
			if (size < 1 || size > 4) {
				size = 1;
			}
			return brickListBlowing[size - 1];
		}

		/// <summary>
		/// Any size other than 1 or 2 returns the size-1 present brick.
		/// </summary>
		public Transform GetPresentBrick(int size) {
			if (size < 1 || size > 2) {
				size = 1;
			}
			return brickListPresent[size - 1];
		}

		/// <summary>
		/// For example, color 2 with size 4 gives brickListP[3], and color 7 with size 2 falls back
		/// to brickListB[1].
		/// </summary>
		public Transform GetColoredBrick(int color, int size) {
			// The return value is not needed here because the call fills the brickList field.
			if (brickList == null) {
				GetColoredBrickList();
			}
			if (color < 0 || color > 4) {
				color = 0;
			}
			if (size < 1 || size > 4) {
				size = 1;
			}

			return brickList[color][size - 1];
		}

		/// <summary>
		/// The cache stores references to the inspector lists themselves, so later changes to those
		/// lists show through it.
		/// </summary>
		public List<List<Transform>> GetColoredBrickList() {
			if (brickList == null) {
				brickList = new List<List<Transform>>();
				brickList.Add(brickListB);
				brickList.Add(brickListY);
				brickList.Add(brickListP);
				brickList.Add(brickListL);
				brickList.Add(brickListG);
			}

			return brickList;
		}

		/// <summary>
		/// The sprite is chosen by lookUp and then by color. Color is not range-checked here,
		/// unlike in the brick lookups, so it must be a valid index into the chosen array.
		/// </summary>
		public Sprite GetEyeSprite(bool lookUp, int color, int size, BrickTypeEnum type, int eye) {
			if (lookUp) {
				if (BlockEyesLookingUp.Length == 0) {
					return null;
				}
				return BlockEyesLookingUp[color];
			} else {
				if (BlockEyesWink.Length == 0) {
					return null;
				}
				return BlockEyesWink[color];
			}
		}

		/// <summary>
		/// The outer switch picks the booster's sprite family and the inner switch picks the
		/// variant. NORMAL maps to the charger, collector and smasher sprites. An icon type not
		/// listed breaks out of the switch and returns null.
		/// </summary>
		public Sprite GetBoosterIcon(BoosterName type, SkinBoosterIconType iconType) {
			switch (type) {
				case BoosterName.BlowingBrick:
					switch (iconType) {
						case SkinBoosterIconType.NORMAL:
							return boosterCharger;
						case SkinBoosterIconType.DISABLED:
							return spriteLockedBlowingIcon;
						case SkinBoosterIconType.SUNNY:
							return spriteSunnyBlowingIcon;
						case SkinBoosterIconType.GLOW:
							return spriteGlowBlowingIcon;
					}
					break;
				case BoosterName.CleanColor:
					switch (iconType) {
						case SkinBoosterIconType.NORMAL:
							return boosterCollector;
						case SkinBoosterIconType.DISABLED:
							return spriteLockedCleanColorIcon;
						case SkinBoosterIconType.SUNNY:
							return spriteSunnyCleanColorIcon;
						case SkinBoosterIconType.GLOW:
							return spriteGlowCleanColorIcon;
					}
					break;
				case BoosterName.CleanBoard:
					switch (iconType) {
						case SkinBoosterIconType.NORMAL:
							return boosterSmasher;
						case SkinBoosterIconType.DISABLED:
							return spriteLockedSmasherIcon;
						case SkinBoosterIconType.SUNNY:
							return spriteSunnySmasherIcon;
						case SkinBoosterIconType.GLOW:
							return spriteGlowSmasherIcon;
					}
					break;
			}
			return null;
		}

		/// <summary>
		/// CleanColor maps to the clear-colours prefab and CleanBoard to the clean-board prefab.
		/// Any other booster returns null.
		/// </summary>
		public Transform GetBoosterPrefab(BoosterName type) {
			switch (type) {
				case BoosterName.BlowingBrick:
					return BoosterBlowingPrefab;
				case BoosterName.CleanColor:
					return BoosterClearColorsPrefab;
				case BoosterName.CleanBoard:
					return BoosterCleanBoardPrefab;
			}
			return null;
		}

		/// <summary>
		/// Uses the same 0 to 4 clamp as the brick lookups, so an invalid colour shows the first
		/// sprite.
		/// </summary>
		public Sprite GetBoosterSpriteCleanColor(int color) {
			if (color < 0 || color > 4) {
				color = 0;
			}
			return BoosterSpriteCleanColor[color];
		}

		/// <summary>
		/// This method and the other lookups below return null for any value they don't map, so
		/// callers must handle a missing entry.
		/// </summary>
		public string GetSFX(SkinSFX_Type type) {
			switch (type) {
				case SkinSFX_Type.ROW_DESTROY:
					return sfxDestroyRow;
				case SkinSFX_Type.MONSTER_EAT:
					return sfxMonsterEat;
				default:
					return null;
			}
		}

		public Sprite GetSprite(SkinSprite_Type type) {
			switch (type) {
				case SkinSprite_Type.MONSTER_OUTLINE:
					return spriteMonsterOutline;
				case SkinSprite_Type.MONSTER_EAR:
					return spriteMonsterEar;
				case SkinSprite_Type.MONSTER_ARM:
					return spriteMonsterArm;
				case SkinSprite_Type.MONSTER_LEG:
					return spriteMonsterLeg;
				case SkinSprite_Type.MONSTER_MOUTH:
					return spriteMonsterMouth;
				case SkinSprite_Type.MONSTER_LIP:
					return spriteMonsterLip;
				case SkinSprite_Type.MONSTER_TOP_TEETH:
					return spriteMonsterTopTeeth;
				case SkinSprite_Type.MONSTER_BOTTOM_TEETH:
					return spriteMonsterBottomTeeth;
				default:
					return null;
			}
		}

		public string GetBoosterName(BoosterName type) {
			switch (type) {
				case BoosterName.BlowingBrick:
					return txtKeyOfBlowing;
				case BoosterName.CleanColor:
					return txtKeyOfCleanColor;
				case BoosterName.CleanBoard:
					return txtKeyOfSmasher;
				default:
					return null;
			}
		}

		public string GetBoosterDesc(BoosterName type) {
			switch (type) {
				case BoosterName.BlowingBrick:
					return txtKeyOfBlowingDesc;
				case BoosterName.CleanColor:
					return txtKeyOfCleanColorDesc;
				case BoosterName.CleanBoard:
					return txtKeyOfSmasherDesc;
				default:
					return null;
			}
		}

		public string GetBoosterTip(BoosterName type) {
			switch (type) {
				case BoosterName.BlowingBrick:
					return txtKeyOfBlowingTip;
				case BoosterName.CleanColor:
					return txtKeyOfCleanColorTip;
				case BoosterName.CleanBoard:
					return txtKeyOfSmasherTip;
				default:
					return null;
			}
		}

	    // Use this for initialization
        void Start()
	    {
	        
	    }
	
	    // Update is called once per frame
	    void Update()
	    {
	    }
	}
}
