/*
 * Runs the knife shop, a paged horizontal scroll of skins with a large preview of the current
 * page. A page counts as unlocked when the persistent key "Knife" plus its index exists; buying
 * for 300 gold or watching a video creates that key and equips the knife. After a drag ends, the
 * scroll snaps to the nearest page once its horizontal velocity reaches zero. Setting CurrentPage
 * swaps the preview sprite and its locked material. The static CheckMaterial action lets every
 * enabled UIKnife refresh its own material after an unlock.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

namespace BecueTogether
{
	public class KnifeShopScene : SceneCtrl
	{
		public static KnifeShopScene Instance;
		public static Action CheckMaterial;
		public Material UnlockMaterial;
		public Text KnifeTips;
		public Text VideoCount;
		public ScrollRect SRKnifeCollection;
		public Image Pref_Points;
		public Image ShowKnifeImg;
		public GameObject Btn_BuyKnife;
		public GameObject TomatoTip;
		public GameObject Btn_VideoKnife;
		public Transform KnifeLight;
		//总页数
		private int Page;
		private List<Image> PointList = new List<Image>();

		//当前页数
		public static int _currentpage;
		/// <summary>
		/// 滑动进度的最小分隔区域 对应页数 x的区域
		/// </summary>
		private float Offset
		{
			get
			{
				// Half the gap between pages in normalized scroll: with 5 pages the gap is 0.25
				// and Offset is 0.125, so the borders between pages fall on odd multiples of
				// Offset.
				return 1f / (2 * (Page - 1 ));
			}
		}
		/// <summary>
		/// 除去最小分离区域的每页进度
		/// </summary>
		private float PageOffset
		{
			get 
			{ 
				// Page n sits at n * PageOffset, so with 5 pages page 2 is at 0.5.
				return 1f / (Page - 1); 
			}
		}
		public static int CurrentPage
		{
			get
			{
				return _currentpage;
			}
			set
			{
				// The setter also loads the preview by zero-padded index (page 7 loads
				// knife-007.png) and refreshes its material, so it needs Instance, which Awake
				// sets.
				_currentpage = value;
				Instance.ShowKnifeImg.sprite = SpriteManager.Load(string.Format("KnifeSkin/knife-{0}.png", CurrentPage.ToString("000")));
				Instance.ShowKnifeImg.SetNativeSize();
				Instance.CheckKnifeMaterial();
			}
		}

		/// <summary>
		/// 标记是否进入结尾调整接口
		/// </summary>
		private bool bo_checkSR;
		private void Awake()
		{
			Instance = this;
			CheckPage();
		}

		private void OnEnable()
		{
			ShowKnifeImg.transform.DOKill();
			// Endless pulse between scale 1 and 1.15; DOKill first so enabling the panel again
			// does not stack a second loop.
			ShowKnifeImg.transform.DOScale(Vector3.one * 1.15f, 0.7f).ChangeStartValue(Vector3.one).SetLoops(-1, LoopType.Yoyo);
			CurrentPage = GameManager.KnifeID;
			// The scroll opens on the page of the equipped knife.
			SRKnifeCollection.horizontalNormalizedPosition = CurrentPage * PageOffset;
			Btn_BuyKnife.SetActive(false);
		}

		private void Update()
		{

			KnifeLight.Rotate(new Vector3(0, 0, -60 * Time.deltaTime));
			// Checked every frame as well as in SRUpdate, and the flag is cleared by whichever
			// sees the motion stop first, so the snap runs once.
			if (bo_checkSR)
			{
				
				if (SRKnifeCollection.velocity.x == 0)
				{
					bo_checkSR = false;
					SRCheckPage();					
				}
				
			}
		}

		private void CheckPage()
		{
			// Each child of the scroll content is one page.
			Page = SRKnifeCollection.content.childCount;
			Destroy(Pref_Points.gameObject);
		}

		public void SRPointDown()
		{
			Btn_BuyKnife.SetActive(false);
			KnifeTips.gameObject.SetActive(false);
			Btn_VideoKnife.SetActive(false);
			// Touching the scroll cancels any pending snap and hides the page buttons.
			bo_checkSR = false;
		}
		/// <summary>
		/// ScrollRect 拖拽结束事件
		/// </summary>
		public void SREndDrag()
		{
			bo_checkSR = true;
		}
		/// <summary>
		/// ScrollRect滑动事件
		/// </summary>
		/// <param name="_v2"></param>
		public void SRUpdate(Vector2 _v2)
		{
			if (bo_checkSR)
			{

				if (SRKnifeCollection.velocity.x == 0)
				{
					bo_checkSR = false;
					SRCheckPage();
				}

			}
		}
		/// <summary>
		/// 计算到最近的最小偏差点  用自插
		/// </summary>
		public void SRCheckPage()
		{
			float value = SRKnifeCollection.horizontalNormalizedPosition;
			float v = SRKnifeCollection.velocity.x;
			SRKnifeCollection.velocity = Vector2.zero;//取消滑动惯性
			// Rounds to the nearest page: with Offset 0.125, a position of 0.4 gives 3, which is
			// odd and becomes 4, so page 2; a position of 0.3 gives 2, so page 1.
			int tempvalue = (int)(value / Offset);
			tempvalue = tempvalue % 2 != 0 ? tempvalue + 1 : tempvalue; //快速滑动时可能会出现 偏差
			int targetPage = tempvalue / 2;
			if (targetPage == CurrentPage)
			{
				// When rounding lands on the current page, a flick faster than 5 still moves one
				// page, but only if the position has passed that page's centre in the flick's
				// direction.
				if (v < -5 && value > CurrentPage * PageOffset)
				{
					targetPage = CurrentPage + 1;
				}
				else if (v > 5 && value < CurrentPage * PageOffset)
				{
					targetPage = CurrentPage - 1;
				}
			}
			// Keeps a flick at either end inside 0 to Page-1.
			targetPage = Mathf.Clamp(targetPage, 0, Page - 1);

			// Tweens a local copy of the position for 0.2 s and writes it back on each update;
			// CurrentPage changes when the tween starts, and the equipped knife changes only if
			// that page is unlocked.
			DOTween.To(() => value, x => value = x, targetPage * PageOffset, 0.2f).OnStart(() =>
			{
				CurrentPage = targetPage;
				CheckBtn();
                if (BelviniaBecueTogetherHelp.HasKey("Knife" + CurrentPage))
                {
                    GameManager.KnifeID = CurrentPage;
                }
			}).OnUpdate(() =>
			{
				SRKnifeCollection.horizontalNormalizedPosition = value;//赋值修正
			});
		}

		public void Close()
		{
			// The in-game knife is reloaded from KnifeID on close, so browsing a locked page
			// leaves the equipped skin unchanged.
			GameCtrl.CurrentKnife.KnifeImg.sprite = SpriteManager.Load(string.Format("KnifeSkin/knife-{0}.png", GameManager.KnifeID.ToString("000")));
			SceneManager.instance.CloseScene(SceneManager.SceneName.KnifeShop);
		}

        /// <summary>
        /// 检查按键
        /// </summary>
        private void CheckBtn()
        {
            if (!BelviniaBecueTogetherHelp.HasKey("Knife" + CurrentPage))
            {
                // Locked pages up to 5 show a tip naming the food from the switch; a locked page 0
                // matches no case and gets an empty name. Higher locked pages offer the buy
                // button.
                if (CurrentPage <= 5)
                {
                    string foodName = "";
                    switch (CurrentPage)
                    {
                        case 1:
                            foodName = "烧烤";
                            break;
                        case 2:
                            foodName = "火锅";
                            break;
                        case 3:
                            foodName = "汉堡";
                            break;
                        case 4:
                            foodName = "咖啡";
                            break;
                        case 5:
                            foodName = "比萨";
                            break;
                    }
                    KnifeTips.text = string.Format("吃 光\n<color=red><b>{0}</b></color>", foodName);
                    KnifeTips.gameObject.SetActive(true);
                }
                else
                {
                    Btn_BuyKnife.SetActive(true);
                }
            }
        }

        //购买按键
        public void BuyKnife()
		{
			// Only the key's existence marks a knife unlocked, so the stored value 0 does not
			// matter.
			if(GameManager.Gold >= 300)
			{
				GameManager.Gold -= 300;
                BelviniaBecueTogetherHelp.SetInt("Knife" + CurrentPage, 0);
                GameManager.KnifeID = CurrentPage;
				Btn_BuyKnife.SetActive(false);
				// Raises the shared action so each subscribed UIKnife drops its locked material,
				// then updates the preview.
				CheckMaterial();
				CheckKnifeMaterial();

			}
			else
			{
				// Without enough gold, a copy of the tip is shown where the template sits and
				// destroyed after 1 s, so each tap gets its own copy.
				GameObject S = Instantiate(TomatoTip, TomatoTip.transform.position, Quaternion.identity, TomatoTip.transform.parent);
				S.SetActive(true);
				GameObject.Destroy(S, 1f);
			}
		}
		/// <summary>
		/// 播放视频按键
		/// </summary>
		public void WatchVideo()
		{
            // Unlocks and equips with no gold check.
            BelviniaBecueTogetherHelp.SetInt("Knife" + CurrentPage, 0);
            GameManager.KnifeID = CurrentPage;
			Btn_VideoKnife.SetActive(false);
			CheckMaterial();
			CheckKnifeMaterial();
		}

		/// <summary>
		/// 给解锁的刀锁定材质
		/// </summary>
		public void CheckKnifeMaterial()
		{
            // Locked pages get UnlockMaterial; a null material puts the image back on the default
            // UI material.
            if(!BelviniaBecueTogetherHelp.HasKey("Knife" + CurrentPage))
			{
				ShowKnifeImg.material = UnlockMaterial;
			}
			else
			{
				ShowKnifeImg.material = null;
			}
		}
	}
}
