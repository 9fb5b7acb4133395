/*
 * Sets the attached Image's sprite once, in Start, to the current skin's icon for the chosen
 * booster and icon type.
 */
namespace Turkey{
	using UnityEngine;
	using UnityEngine.UI;

	public class BoosterIcon : MonoBehaviour {

		public BoosterName type;
		public SkinBoosterIconType iconType;
		void Start () {
			GetComponent<Image> ().sprite = SingletonManager.Instance.SkinManager.GetCurrentSkin().GetBoosterIcon(type,iconType);	
		}
	
		void Update () {
		
		}
	}

}
