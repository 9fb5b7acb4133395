/*
 * Drives the home screen's bottom menu, switching among the main menu, mask, skin and social
 * leaderboard panels. Each Show method calls HideAll before enabling its own panel, so one panel
 * is visible at a time. The main menu uses the shrunk background with the close button hidden. The
 * mask, skin and leaderboard panels enlarge the background and wire the close button back to
 * ShowBottomMenu. Awake registers this object with the canvas manager.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Turkey
{
	public class HomeBottomMenuHelper : MonoBehaviour
	{
		public GameObject btnCloseBottomMenu;
		public GameObject pnlHomeBottomBg;
		public GameObject pnlChangeMask;
		public GameObject pnlChangeSkin;
		public GameObject pnlBottomMenu;

		public GameObject pnlSocialLeaderboard;
		public GameObject pnlSocialLBContent;
		public GameObject prefabSocialLeaderBoardItem;
		public GameObject prefabSocialAddFriends;

		public GameObject BtnRemoveAd;
		public GameObject BtnShop;
		public GameObject BtnFacebook;
		public GameObject BtnRestorePurchase;

		void Awake()
		{
			// Awake runs before any Start at scene load, so the canvas manager holds this
			// reference before other objects' Start methods use it.
			SingletonManager.Instance.CanvasManager.pnlMaskSelectionModal = this.gameObject;
		}

		void Start()
		{
		}

		public void ChangeMask_Clicked()
		{
			ShowChangeMask();
		}

		public void FBButton_Clicked()
		{
			ShowLeaderboard();
		}

		/// <summary>
		/// Only these three buttons change; BtnRestorePurchase and the panels keep whatever state
		/// they had.
		/// </summary>
		public void SetForGameOver()
		{
			BtnRemoveAd.SetActive(true);
			BtnShop.SetActive(false);
			BtnFacebook.SetActive(true);
		}

		public void OpenShop_Clicked()
		{
			SingletonManager.Instance.CanvasManager.ShowBuyGemModal();
		}

		void HideAll()
		{
			pnlBottomMenu.SetActive(false);
			pnlChangeMask.SetActive(false);
			pnlChangeSkin.SetActive(false);
			pnlSocialLeaderboard.SetActive(false);
		}

		public void ShrinkBottomMenu()
		{
			pnlHomeBottomBg.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 107);
			pnlHomeBottomBg.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 213);
			pnlHomeBottomBg.GetComponent<Image>().color = new Color(24f / 255f, 54f / 255f, 102f / 255f);
			btnCloseBottomMenu.SetActive(false);
		}

		public void EnlargeBottomMenu()
		{
			pnlHomeBottomBg.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 139);
			pnlHomeBottomBg.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 324);
			pnlHomeBottomBg.GetComponent<Image>().color = new Color(82f / 255f, 91f / 255f, 105f / 255f);
			btnCloseBottomMenu.SetActive(true);

			// EnlargeBottomMenu runs on every panel switch, so listeners are cleared first; adding
			// without removing would stack one ShowBottomMenu call per earlier switch onto a
			// single click.
			btnCloseBottomMenu.GetComponent<Button>().onClick.RemoveAllListeners();
			btnCloseBottomMenu.GetComponent<Button>().onClick.AddListener(ShowBottomMenu);
		}

		public void ShowBottomMenu()
		{
			HideAll();
			ShrinkBottomMenu();
			pnlBottomMenu.SetActive(true);
			SoundTrigger.Instance.PlayButtonClick();
		}

		public void HideBottomMenu()
		{
			this.gameObject.SetActive(false);
		}

		public void ShowLeaderboard()
		{
			SoundTrigger.Instance.PlayButtonClick();
			// The object is reactivated first because HideBottomMenu deactivates it, and its
			// panels would stay hidden otherwise.
			this.gameObject.SetActive(true);
			HideAll();
			EnlargeBottomMenu();
			pnlSocialLeaderboard.SetActive(true);
		}

		public void ShowChangeMask()
		{
			this.gameObject.SetActive(true);
			HideAll();
			EnlargeBottomMenu();
			pnlChangeMask.SetActive(true);
		}

		public void ShowChangeSkin()
		{
			this.gameObject.SetActive(true);
			HideAll();
			EnlargeBottomMenu();
			pnlChangeSkin.SetActive(true);
		}
	}
}
