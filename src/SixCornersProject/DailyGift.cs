/*
 * Drives a daily gift button. It counts down a wait held in GameManager.DailyGiftTime, marks the
 * gift as claimable, pays the next step of an eight-step coin ladder, and mirrors that state into
 * two TextMesh labels and GiftDetailCtrl's static text. A repeating one-second invoke of
 * ReduceGiftTime runs the countdown. The static flags bo_get (gift can be taken) and bo_readtime
 * (countdown running) are shared by every instance and stop the countdown from starting twice.
 * Separately, up to five 50-coin grants are counted in persisted prefs and reset one day after the
 * first grant.
 */
using System;
using UnityEngine;

namespace SixCornersProject
{
	public class DailyGift : MonoBehaviour
	{
		private void Awake()
		{
			this.tk2dAnim = base.GetComponent<tk2dSpriteAnimator>();
		}
		private void OnEnable()
		{
			// The start tick is stored only when a free-coin run begins, so without the key there
			// is no window to expire.
			if (BelviniaSixCornersHelp.HasKey("freecoinstarttime"))
			{
				// 864000000000 ticks is one day at 100 ns per tick. Once a day has passed since
				// the first grant, the count resets and the key is removed, so the next grant
				// starts a new window.
				if (long.Parse(this.FreeCoinStartTime) + 864000000000L - DateTime.Now.Ticks <= 0L)
				{
					this.FreeCoinTime = 0;
					BelviniaSixCornersHelp.DeleteKey("freecoinstarttime");
				}
			}
			this.CheckGift();
		}
		private void CheckDailyGift()
		{
			DailyGift.bo_get = false;
			GameManager.DailyGiftNum = 0;
			GameManager.DailyGiftTime = 0;
			this.CheckGift();
			if (GameManager.DailyGiftNum < 8)
			{
				base.GetComponent<Renderer>().enabled = true;
				if (GameManager.DailyGiftTime == 0)
				{
					DailyGift.bo_get = true;
					this.LeftTime.text = "免费金币";
					this.shopLeftTime.text = "免费金币";
					GiftDetailCtrl.leftTime = "免费金币";
				}
				else if (!DailyGift.bo_readtime)
				{
					DailyGift.bo_readtime = true;
				}
			}
			else
			{
				base.CancelInvoke("ReduceGiftTime");
				this.LeftTime.text = "免费金币";
				this.shopLeftTime.text = "免费金币";
				GiftDetailCtrl.leftTime = "免费金币";
			}
		}
		/// <summary>
		/// Sets state from the current GameManager values without resetting them. The countdown
		/// starts only when no instance has already set bo_readtime, so enabling several copies
		/// doesn't stack invokes.
		/// </summary>
		private void CheckGift()
		{
			DailyGift.bo_get = false;
			if (GameManager.DailyGiftNum < 8)
			{
				base.GetComponent<Renderer>().enabled = true;
				if (GameManager.DailyGiftTime == 0)
				{
					DailyGift.bo_get = true;
					this.LeftTime.text = "免费金币";
					this.shopLeftTime.text = "免费金币";
					GiftDetailCtrl.leftTime = "免费金币";
				}
				else if (!DailyGift.bo_readtime)
				{
					DailyGift.bo_readtime = true;
					// CancelInvoke before InvokeRepeating keeps at most one repeating countdown on
					// this component.
					base.CancelInvoke("ReduceGiftTime");
					base.InvokeRepeating("ReduceGiftTime", 0f, 1f);
				}
			}
			else
			{
				// A claim count of eight or more means the day's ladder is done, so the countdown
				// stops and the labels show the claim-tomorrow text.
				base.CancelInvoke("ReduceGiftTime");
				this.LeftTime.text = "明日领取";
				this.shopLeftTime.text = "明日领取";
				GiftDetailCtrl.leftTime = "明日领取";
			}
		}
		/// <summary>
		/// Runs once a second. Example: DailyGiftTime 125 becomes 124, which is 2 minutes and 4
		/// seconds, shown as "02:04". At zero it switches to the claimable state, clears
		/// bo_readtime so a later claim can restart the countdown, and stops itself.
		/// </summary>
		private void ReduceGiftTime()
		{
			if (GameManager.DailyGiftTime == 0)
			{
				DailyGift.bo_get = true;
				this.LeftTime.text = "免费金币";
				this.shopLeftTime.text = "免费金币";
				GiftDetailCtrl.leftTime = "免费金币";
				DailyGift.bo_readtime = false;
				base.CancelInvoke("ReduceGiftTime");
				return;
			}
			GameManager.DailyGiftTime--;
			int num = GameManager.DailyGiftTime / 60;
			int num2 = GameManager.DailyGiftTime - num * 60;
			this.LeftTime.text = num.ToString("00") + ":" + num2.ToString("00");
			this.shopLeftTime.text = num.ToString("00") + ":" + num2.ToString("00");
			GiftDetailCtrl.leftTime = num.ToString("00") + ":" + num2.ToString("00");
			this.RefreshTips();
		}
		private void Update()
		{
			if (GameManager.DailyGiftNum >= 8)
			{
				return;
			}
			// After cd reaches 2 seconds, this mirrors the x scale and plays "Gift". cd resets
			// only when the flip leaves x negative. So from a positive scale the sprite plays
			// mirrored, waits 2 s, plays unmirrored, then plays mirrored again as soon as that
			// ends: two plays per pause.
			if (DailyGift.bo_get && !this.tk2dAnim.IsPlaying("Gift"))
			{
				if (this.cd < 2f)
				{
					this.cd += Time.deltaTime;
					return;
				}
				DateSetting.SetLocalScaleX(base.transform, base.transform.localScale.x * -1f);
				this.tk2dAnim.Play("Gift");
				if (base.transform.localScale.x < 0f)
				{
					this.cd = 0f;
				}
			}
		}
		/// <summary>
		/// Pays by the claim count before it is incremented: counts 1 to 8 map to 10 through 85
		/// coins. Any other count, including 0, pays nothing but still advances the count.
		/// </summary>
		public void GetGiftBtn()
		{
			if (DailyGift.bo_get)
			{
				int coinHave = 0;
				DailyGift.bo_get = false;
				// Setting cd to 2 lets the idle animation start without the 2-second wait the next
				// time the gift is ready.
				this.cd = 2f;
				switch (GameManager.DailyGiftNum)
				{
				case 1:
					coinHave = 10;
					break;
				case 2:
					coinHave = 15;
					break;
				case 3:
					coinHave = 20;
					break;
				case 4:
					coinHave = 25;
					break;
				case 5:
					coinHave = 35;
					break;
				case 6:
					coinHave = 45;
					break;
				case 7:
					coinHave = 65;
					break;
				case 8:
					coinHave = 85;
					break;
				}
				if (coinHave != 0)
				{
					GameManager.Instance.Tips.SetText(1, coinHave, 0);
					GameManager.CoinNum += coinHave;
				}
				GameManager.DailyGiftNum++;
				if (GameManager.DailyGiftNum < 8)
				{
					base.GetComponent<Renderer>().enabled = true;
					// The countdown starts here only if none is running. If DailyGiftTime is still
					// 0, the first tick makes the gift claimable again at once.
					if (!DailyGift.bo_readtime)
					{
						DailyGift.bo_readtime = true;
						base.InvokeRepeating("ReduceGiftTime", 0f, 1f);
					}
				}
				else
				{
					base.CancelInvoke("ReduceGiftTime");
					this.LeftTime.text = "明日领取";
					this.shopLeftTime.text = "明日领取";
					GiftDetailCtrl.leftTime = "明日领取";
				}
			}
			else if (base.GetComponent<Renderer>().enabled)
			{
				GameManager.Instance.Tips.SetText(16, 0, 0);
			}
			GameManager.Instance.CloseScene(GameManager.SceneName.GiftDetail);
		}
		/// <summary>
		/// coin_list holds the same amounts as GetGiftBtn's switch, but indexed from 0, and the
		/// range check keeps the index inside its eight entries. A label showing the ready text or
		/// "00:00" counts as claimable. Otherwise the tip joins the remaining time with the next
		/// amount.
		/// </summary>
		public void RefreshTips()
		{
			if (GameManager.DailyGiftNum >= 0 && GameManager.DailyGiftNum < 8)
			{
				GiftDetailCtrl.coinNum_text = this.coin_list[GameManager.DailyGiftNum].ToString();
			}
			else
			{
				GiftDetailCtrl.coinNum_text = "0";
			}
			if (GameManager.DailyGiftNum >= 8)
			{
				GiftDetailCtrl.tips_text = "明天继续送金币!不见不散哦!";
				return;
			}
			if (this.LeftTime.text.Equals("免费金币") || this.LeftTime.text.Equals("00:00"))
			{
				GiftDetailCtrl.tips_text = "点击领取免费金币";
			}
			else
			{
				GiftDetailCtrl.tips_text = string.Concat(new object[]
				{
					this.LeftTime.text,
					"分钟之后可领取",
					this.coin_list[GameManager.DailyGiftNum],
					"金币"
				});
			}
			GiftDetailCtrl.RefreshTips2();
		}
		/// <summary>
		/// Grants 50 coins at most five times per window; the first grant stamps the window start
		/// that OnEnable checks.
		/// </summary>
		private void GetDailyGift()
		{
			if (this.FreeCoinTime < 5)
			{
				GameManager.Instance.Tips.SetText(1, 50, 0);
				GameManager.CoinNum += 50;
				this.FreeCoinTime++;
				if (this.FreeCoinTime == 1)
				{
					this.FreeCoinStartTime = DateTime.Now.Ticks.ToString();
				}
			}
			else
			{
				GameManager.Instance.Tips.SetText(24, 0, 0);
			}
		}
		/// <summary>
		/// Reads and writes go straight to persisted storage under "freecointime"; the backing
		/// field only caches the last value.
		/// </summary>
		public int FreeCoinTime
		{
			get
			{
				this.freeCoinTime = BelviniaSixCornersHelp.GetInt("freecointime", 0);
				return this.freeCoinTime;
			}
			set
			{
				this.freeCoinTime = value;
				BelviniaSixCornersHelp.SetInt("freecointime", this.freeCoinTime);
			}
		}
		public string FreeCoinStartTime
		{
			get
			{
				this.freeCoinStartTime = BelviniaSixCornersHelp.GetString("freecoinstarttime");
				return this.freeCoinStartTime;
			}
			set
			{
				this.freeCoinStartTime = value;
				BelviniaSixCornersHelp.SetString("freecoinstarttime", this.freeCoinStartTime);
			}
		}
		private void BtnDown()
		{
			if (base.GetComponent<Renderer>().enabled)
			{
				MusicCtrl.Instance.Play((int)MusicCtrl.SoundEnum.Button, false);
			}
		}
		private void Close()
		{
			GameManager.Instance.CloseScene(GameManager.SceneName.GiftDetail);
		}
		private tk2dSpriteAnimator tk2dAnim;
		public TextMesh LeftTime;
		public TextMesh shopLeftTime;
		/// <summary>
		/// Seconds accumulated toward the next idle animation; starting at 2 means the first one
		/// plays at once.
		/// </summary>
		private float cd = 2f;
		private int[] coin_list = new int[]
		{
			10,
			15,
			20,
			25,
			35,
			45,
			65,
			85
		};
		/// <summary>
		/// Static, so shared across all instances.
		/// </summary>
		public static bool bo_get;
		public static bool bo_readtime;
		private int freeCoinTime;
		private string freeCoinStartTime = "";
	}
}
