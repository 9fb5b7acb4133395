/*
 * Builds the level map once, in EXStart. It places a button per level and dotted paths between
 * levels, repeating GameData.LevelPos on floors 2000 units apart, plus a dotted lock line at
 * lockFloor, and sizes the scroll content to the unlocked floors. OnScrollMove clamps the scroll,
 * shifts the star bar and calls CheckState, which offsets levelContext and switches pooled objects
 * on only near the visible area. Fixed steps choose background audio by scroll depth and spin the
 * lottery wheel, and frame updates show the gift timer and call Refresh every 300 frames.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
namespace BubbleGo {



public class SelectLevelView : View<SelectLevelView>
{
    /// <summary>
    /// Static, so the scroll position outlives the view: CheckSlidePosition stores it and EXStart
    /// restores it.
    /// </summary>
    public static Vector2 slidePosition;

    public RectTransform levelContext;
    public RectTransform scrollContext;
    public ScrollRect levelScrollRect;
    public CanvasGroup[] backgrounds;
    public CanvasGroup[] clouds;
    public GameObject unlockInfoGO;
    public GameObject starBarGO;
    public Text unlockInfoText;

    Vector3 starBarP0;

    /// <summary>
    /// The floor that holds the lock line; a floor is LevelPos.Length levels. A value of 0 from
    /// LockData means nothing is locked, and EXStart then replaces it with the floor count.
    /// </summary>
    public int lockFloor;
    /// <summary>
    /// levelContext is shifted by 0.35 times the scroll offset in CheckState.
    /// </summary>
    const float dvRatio = 0.35f;
    float offsetX;
    float offsetY;

    float lastScrollVertical;

    public RotateAnimation lotteryRotate;
    public Text lotteryTimeText;
    public GameObject lotteryTip;
    #region POOL
    List<LevelButton> levelButtons = new List<LevelButton>();
    List<GameObject> levelPathDots = new List<GameObject>();
    List<GameObject> levelPathDotLines = new List<GameObject>();
    Rect viewRect = Rect.zero;
    #endregion

    AudioSource bgAS;

    /// <summary>
    /// Starts at 3, so the first spin comes about one second in, once it passes 4.
    /// </summary>
    float lotteryRotateCD = 3f;

    public override void EXOnDestroy()
    {
        base.EXOnDestroy();
    }

    public override void EXAwake()
    {
        base.EXAwake();
        // Looping background source; EXFixedUpdate picks its clip.
        bgAS = gameObject.AddComponent<AudioSource>();
        bgAS.loop = true;
    }

    public override void EXStart()
    {
        base.EXStart();

        WatchAdReward.instance.WatchAdRewardPanelHide();
        WatchAdReward.instance.GetRewardBtnHide();

        // Recorded before any scrolling so OnScrollMove can offset from the resting position.
        this.starBarP0 = starBarGO.transform.localPosition;

        GameObject go = PrefabManager.New("MenuPlate");
        go.transform.SetParent(transform, false);
        go.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0);
        go.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0);
        // Anchored at bottom centre, so this places the plate at (-280, 240) from there.
        go.GetComponent<RectTransform>().anchoredPosition = new Vector2(-280, 90) + new Vector2(0, 150);

        // x is the lock floor and y the number of stars still needed, which the unlock text shows.
        Vector2 lockData = GameData.LockData;
        lockFloor = Mathf.RoundToInt(lockData.x);
        int unlockValue = Mathf.RoundToInt(lockData.y);
        for (int i = 0; i < GameData.LevelDatas.Count; i++)
        {
            if (i > 0)
            {
                // The gap from the previous level, scaled by 1/1.5 like the button positions.
                Vector2 dis = (GameData.LevelPos[i % GameData.LevelPos.Length] - GameData.LevelPos[(i - 1) % GameData.LevelPos.Length]) / 1.5f;
                if (i % GameData.LevelPos.Length == 0)
                {
                    // At the first level of a new floor, the previous level sits one floor lower,
                    // so 2000 units up are added to span the floors.
                    dis += 2000 * Vector2.up;
                }
                // One dot per 60 units, minus two so dots stay clear of the buttons. For example,
                // a gap of 300 gives 5 - 2 = 3 dots, and a negative count gives none.
                int dn = (int)(dis.magnitude / 60) - 2;
                for (int j = 0; j < dn; j++)
                {
                    go = PrefabManager.New("LevelPathDot");
                    go.SetActive(false);
                    go.transform.SetParent(levelContext, false);
                    // Dots walk back from level i toward level i-1, the first 100 units from its
                    // button and then every 60 units.
                    go.transform.localPosition = Vector2.up * ((i / GameData.LevelPos.Length) * 2000) + GameData.LevelPos[i % GameData.LevelPos.Length] / 1.5f - dis.normalized * (100 + j * 60);
                    levelPathDots.Add(go);
                }

                // True only for the first level of lockFloor, that is i = lockFloor *
                // LevelPos.Length.
                if (i % GameData.LevelPos.Length == 0 && (i / GameData.LevelPos.Length) == lockFloor)
                {
                    go = new GameObject("LevelPathDotLine");
                    go.SetActive(false);
                    go.transform.SetParent(levelContext, false);
                    go.transform.localPosition = Vector2.up * (lockFloor * 2000 + 100);
                    levelPathDotLines.Add(go);

                    unlockInfoGO.transform.localPosition = go.transform.localPosition + new Vector3(-170, 50);

                    // Thirteen dots at (-6..6) × width/13 centre the line across the screen.
                    for (int j = 0; j < 13; j++)
                    {
                        GameObject dot = PrefabManager.New("LevelPathDot");
                        dot.transform.SetParent(go.transform, false);
                        dot.transform.localPosition = Vector2.right * (-6 + j) * ViewRoot.GameResolution.x / 13;
                    }
                }
            }

            LevelButton levelButton = PrefabManager.New("LevelButton").GetComponent<LevelButton>();
            levelButton.gameObject.SetActive(false);
            levelButton.transform.SetParent(levelContext, false);
            // For example, with 10 positions per floor, level index 23 sits at y 4000 plus
            // LevelPos[3]/1.5.
            levelButton.transform.localPosition = Vector2.up * ((i / GameData.LevelPos.Length) * 2000) + GameData.LevelPos[i % GameData.LevelPos.Length] / 1.5f;
            // Level ids are 1-based.
            levelButton.id = i + 1;
            levelButtons.Add(levelButton);
        }

        if (lockFloor == 0)
        {
            lockFloor = GameData.LevelDatas.Count / GameData.LevelPos.Length;
            // Nothing is locked, so the scroll reaches the last level's position within the top
            // floor.
            scrollContext.sizeDelta = new Vector2(0, (lockFloor * 2000 - ViewRoot.GameResolution.y + GameData.LevelPos[GameData.LevelDatas.Count % GameData.LevelPos.Length].y) / 1.35f + ViewRoot.GameResolution.y + 150);

            // Moves the text two screen heights down, out of view.
            unlockInfoText.transform.localPosition = Vector2.down * ViewRoot.GameResolution.y * 2;

        }
        else
        {
            // For example, lockFloor 2 and a resolution height of 1280 give (4000 - 1280)/1.35 +
            // 1280 + 150 ≈ 3444.8.
            scrollContext.sizeDelta = new Vector2(0, (lockFloor * 2000 - ViewRoot.GameResolution.y) / 1.35f + ViewRoot.GameResolution.y + 150);
            unlockInfoText.text = string.Format(LanguageManager.Get("Collect {0} more stars to unlock"), unlockValue);
        }

        // Uses lockFloor after the zero case has been replaced.
        UnlockAnimation();

        scrollContext.localPosition = slidePosition;
        // Runs the scroll logic once, so visibility and the star bar match the restored position
        // before any scroll event.
        OnScrollMove(new Vector2(levelScrollRect.horizontalNormalizedPosition, levelScrollRect.verticalNormalizedPosition));

        if (GameData.StarCount < 1)
        {
            // A player with no stars yet gets a hand pointing at the first level.
            HandTip handTip = HandTip.Create(levelButtons[0].transform.position, 235, 120, 3);
            handTip.transform.SetParent(levelContext);
        }


        
        if (GameData.ShopLocked)
        {
            lotteryRotate.transform.parent.gameObject.SetActive(false);
            lotteryTip.SetActive(false);
            // Refresh returns early when the shop is locked, so these stay hidden.
            newGiftIcon.SetActive(false);
        }

        Refresh();
        BannerControl.instance.CloseBanner();
    }

    public void CheckSlidePosition()
    {
        slidePosition = scrollContext.localPosition;
    }

    private void OnApplicationPause(bool pause)
    {
    }

    void UnlockAnimation()
    {
        // Built fresh rather than pooled, and destroyed when its 2.8 s slide off to the left ends.
        GameObject go = new GameObject("LevelPathDotLine");
        go.transform.SetParent(levelContext, false);
        go.transform.localPosition = Vector2.up * ((lockFloor - 1) * 2000 + 100);
        for (int j = 0; j < 13; j++)
        {
            var temp = PrefabManager.New("LevelPathDot");
            temp.transform.SetParent(go.transform, false);
            temp.transform.localPosition = Vector2.right * (-6 + j) * ViewRoot.GameResolution.x / 13;
        }

        go.transform.DOLocalMoveX(-ViewRoot.GameResolution.x, 2.8f).SetEase(Ease.InOutCubic).OnComplete(() =>
        {
            UnityEngine.Object.Destroy(go);
        });
    }



    void CheckState()
    {
        // For example, with a resolution height of 1280, a scroll y of -1280 gives no offset and
        // -3280 gives -700.
        levelContext.localPosition = Vector2.up * ((scrollContext.localPosition.y + ViewRoot.GameResolution.y) * dvRatio);
        // The visible area in level coordinates: one resolution wide, centred on x 0, with its
        // bottom at -scroll y - resolution height.
        viewRect = new Rect(-ViewRoot.GameResolution.x / 2, -scrollContext.localPosition.y - ViewRoot.GameResolution.y, ViewRoot.GameResolution.x, ViewRoot.GameResolution.y);

        offsetX = 0;
        // A 200-unit vertical margin switches objects on before they enter view.
        offsetY = 200;
        foreach (var levelButton in levelButtons)
        {
            Vector2 point = levelButton.transform.localPosition + levelContext.localPosition;
            Rect indexRect = new Rect(viewRect.x - offsetX, viewRect.y - offsetY, viewRect.width + offsetX * 2, viewRect.height + offsetY * 2);
            if (indexRect.Contains(point))
            {
                levelButton.gameObject.SetActive(true);

            }
            else
            {
                levelButton.gameObject.SetActive(false);
            }
        }

        foreach (var levelPathDot in levelPathDots)
        {
            Vector2 point = levelPathDot.transform.localPosition + levelContext.localPosition;
            Rect indexRect = new Rect(viewRect.x - offsetX, viewRect.y - offsetY, viewRect.width + offsetX * 2, viewRect.height + offsetY * 2);
            if (indexRect.Contains(point))
            {
                levelPathDot.gameObject.SetActive(true);
            }
            else
            {
                levelPathDot.gameObject.SetActive(false);
            }
        }
        foreach (var levelPathDotLine in levelPathDotLines)
        {
            Vector2 point = levelPathDotLine.transform.localPosition + levelContext.localPosition;
            Rect indexRect = new Rect(viewRect.x - offsetX, viewRect.y - offsetY, viewRect.width + offsetX * 2, viewRect.height + offsetY * 2);
            if (indexRect.Contains(point))
            {
                levelPathDotLine.gameObject.SetActive(true);
            }
            else
            {
                levelPathDotLine.gameObject.SetActive(false);
            }
        }

        offsetX = 0;
        // Clouds use a 700 margin and a point raised 500, and are hidden through alpha rather than
        // deactivation.
        offsetY = 700;
        foreach (var bg in clouds)
        {
            Vector2 point = bg.transform.localPosition + Vector3.up * 500;
            Rect indexRect = new Rect(viewRect.x - offsetX, viewRect.y - offsetY, viewRect.width + offsetX * 2, viewRect.height + offsetY * 2);
            if (indexRect.Contains(point))
            {
                bg.alpha = 1;
            }
            else
            {
                bg.alpha = 0;
            }
        }
        // Backgrounds are tested at their own local position without the levelContext offset,
        // using wide margins.
        offsetX = 1000;
        offsetY = 1280;
        foreach (var bg in backgrounds)
        {
            Vector2 point = bg.transform.localPosition;
            Rect indexRect = new Rect(viewRect.x - offsetX, viewRect.y - offsetY, viewRect.width + offsetX * 2, viewRect.height + offsetY * 2);
            if (indexRect.Contains(point))
            {
                bg.alpha = 1;
            }
            else
            {
                bg.alpha = 0;
            }
        }
    }

    public void OnScrollMove(Vector2 pos)
    {
        // Allows overscroll of a quarter screen. For example, 1280/3444.8 × 0.25 ≈ 0.093 limits
        // pos.y to about -0.093..1.093.
        float my = 0.25f * ViewRoot.GameResolution.y / scrollContext.sizeDelta.y;
        pos.y = Mathf.Clamp(pos.y, -my, 1 + my);
        levelScrollRect.verticalNormalizedPosition = pos.y;

        if (lockFloor > 0)
        {
            // Min keeps the bar at or below its start; it is pushed down only when (height +
            // scroll y) × 1.35 - 90 is negative.
            starBarGO.transform.localPosition = starBarP0 + Vector3.up * Mathf.Min(0, (scrollContext.sizeDelta.y + scrollContext.localPosition.y) * 1.35f - 90);
        }
        CheckState();
        lastScrollVertical = levelScrollRect.verticalNormalizedPosition;
    }

    public override void OnCurrentViewESC()
    {
        ReturnLastView();
    }

    public void Lottery()
    {
        ViewRoot.Main.OpenView(LotteryView.Info);
    }

    public void Special()
    {
        ViewRoot.Main.OpenView(View<NewGiftView>.Info);
        TGAnalyzeEventHelp.AnalyzeEvent("new_button", null);
    }

    public override void EXFixedUpdate()
    {
        base.EXFixedUpdate();

        // Depth in screen heights modulo 8; C# % keeps the sign, so negative depths give (-8, 0].
        // For example, -5 gives space and -9 gives -1, which gives birds.
        if (scrollContext.localPosition.y / ViewRoot.GameResolution.y % 8 > -3.5f)
        {
            // The clip is compared first so playback restarts only when the clip changes.
            if (bgAS.clip != SoundManager.Load("new/birds.ogg"))
            {
                bgAS.clip = SoundManager.Load("new/birds.ogg");
                bgAS.Play();
            }
        }
        else
        {
            if (bgAS.clip != SoundManager.Load("new/space.ogg"))
            {
                bgAS.clip = SoundManager.Load("new/space.ogg");
                bgAS.Play();
            }
        }


        lotteryRotateCD += Time.fixedDeltaTime;

        if (lotteryRotateCD > 4)
        {
            lotteryRotateCD = 0;
            // A spin of -300 degrees per second every 4 s, which RotateAnimation then decays.
            lotteryRotate.angularVelocity = -300;
        }
    }

    int updateCD;

    public GameObject newGiftIcon;

    public override void EXUpdate()
    {
        base.EXUpdate();

        if (GameData.HasDailyGift)
        {
            lotteryTimeText.text = null;
        }
        else
        {
            lotteryTimeText.text = GameData.DailyGiftTime;
        }

        // Counts frames from 0, so the first Update calls Refresh and every 300th frame after does
        // too.
        if (--updateCD <= 0)
        {
            updateCD = 300;
            Refresh();
        }

    }

    public override void Refresh()
    {
        if (GameData.ShopLocked) return;

        if (GameData.NewGiftFlag == true)
            newGiftIcon.SetActive(false);
        else
            newGiftIcon.SetActive(TJCfgHelp.TJCfgCanShowPay());

        // The lottery button stays hidden until network time is synced.
        if (NetTime.IsSync == false)
        {
            lotteryRotate.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            lotteryRotate.transform.parent.gameObject.SetActive(TJCfgHelp.TJCfgCanShowPay());
        }

        // The tip shows when either daily gift is available; both branches clear overrideSprite.
        if (GameData.HasDailyGift || GameData.HasADDailyGift)
        {
            lotteryTip.SetActive(true);
            if (GameData.HasDailyGift)
            {
                lotteryTip.GetComponent<Image>().overrideSprite = null;
            }
            else
            {
                lotteryTip.GetComponent<Image>().overrideSprite = null;
            }
        }
        else
        {
            lotteryTip.SetActive(false);
        }
    }

}
}
