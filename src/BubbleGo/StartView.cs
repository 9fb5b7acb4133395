/*
 * Start screen view. It plays background music when sound is on, fills a decorative wheel with
 * random bubbles once, and moves straight on. Players with more than one passed level go to level
 * select. Everyone else starts level 1, with the game view entered on top of level select. Escape
 * quits the app from here, and the view's own ESC handler does nothing.
 */
using BubbleGo;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace BubbleGo {
public class StartView : View<StartView> {
  public GameObject beadPrefab;

  private new AudioSource audio;

  public RectTransform beadContent;
  
  public override void EXStart () {
    base.EXStart ();
    // The wheel is built only while beadContent has no children, so starting the view again does
    // not stack a second set of beads. The build runs after a 0.01 second Timer delay.
    if (beadContent.childCount < 1) {
      Timer.DelayToDo (() => {
        InitBeadWheel ();
      }, 0.01f); }
    audio = gameObject.AddComponent<AudioSource> ();
    audio.clip = SoundManager.Load ("new/peergynt.ogg");
    if (SoundManager.SoundState) {
      audio.Play ();
    }
    Play ();
  }

  public override void OnCurrentViewESC () {
  }

  void Update () {
    if (Input.GetKeyDown (KeyCode.Escape)) {
      TJApp.Quit ();
    }
  }

  public void Play () {
    if (GameData.PassLevelCount > 1) {
      ViewTransition.Cover (() => {
        ViewRoot.Main.IntoView (View<SelectLevelView>.Info);
      }, 0);
    } else {
      // New players are sent straight into level 1.
      LORMEMEX.HolaT07 (1);
       GameControl.LevelID = 1;
      ViewTransition.Cover (() => {
        ViewRoot.Main.IntoView (View<SelectLevelView>.Info);
        // Level select is entered first and the game view second, inside the same cover callback.
        ViewRoot.Main.IntoView (View<GameView>.Info);
      }, 0);
    }
    TJGsa.Event (new TJGsa.Param { id = "start" });
  }

  /// <summary>
  /// Extra wheel positions added after the rings. InitBeadWheel places each one together with its
  /// getOpposite point.
  /// </summary>
  private Point[] duoyu = new Point[]
  {
    new Point(-2, 4),
    new Point(0, 4),
    new Point(2, 4),
    new Point(5, 3),
    new Point(6, 2),
    new Point(7, 1),
    new Point(7, -1),
    new Point(6, -2),
    new Point(5, -3),
    new Point(-1, 5),
    new Point(1, 5),
    new Point(7, 3),
    new Point(8, 2),
    new Point(8, -2),
    new Point(7, -3),
    new Point(0, 6),
    new Point(9, 3),
    new Point(9, -3),
  };

  /// <summary>
  /// Builds two rings, for n = 2 and 3. The first loop walks i down from 2n while j rises from 0 to
  /// n-1, adding (±i, ±j); a sign loop runs once when its coordinate is zero, so no point repeats.
  /// For n = 2 this gives (4,0), (-4,0), (3,±1) and (-3,±1).
  /// </summary>
  public void InitBeadWheel () {
    for (int n = 2; n < 4; n++) {
      int j = 0;
      int i = n * 2;
      while (j < n) {
        int t1 = 1;
        if (i != 0) {
          t1 = 2;
        }

        for (int d1 = 0; d1 < t1; d1++) {
          int t2 = 1;
          if (j != 0) {
            t2 = 2;
          }

          for (int d2 = 0; d2 < t2; d2++) {
            int x = i;
            int y = j;

            AddBead(new Point(x, y));
            j = -j;
          }

          j = Mathf.Abs(j);
          i = -i;
        }

        i = Mathf.Abs(i);
        j += 1;
        i -= 1;
      }

      // Adds rows y = ±n with x = -n, -n+2, …, n. For n = 2 that is (-2,±2), (0,±2) and (2,±2).
      // The body flips n twice per pass and the increment takes Mathf.Abs, so n is positive again
      // for the outer loop.
      for (int i1 = 0; i1 < n + 1; i1++, n = Mathf.Abs(n)) {
        int t2 = 1;
        if (n != 0) {
          t2 = 2;
        }

        for (int i2 = 0; i2 < t2; i2++) {
          int x = i1 * 2 - Mathf.Abs(n);

          int y = n;

          AddBead(new Point(x, y));
          n = -n;
        }
      }
    }

    for (int n = 0; n < duoyu.Length; n++) {
      AddBead(duoyu[n]);
      AddBead(duoyu[n].getOpposite());
    }
  }

  /// <summary>
  /// n = 0, the only value InitBeadWheel passes, picks a random bubble_1 to bubble_6, since
  /// Random.Range's integer maximum is exclusive. n = 2, 3 and 4 pick fixed sprites.
  /// </summary>
  public void AddBead (Point p, int n = 0) {
    GameObject go = Instantiate(beadPrefab);

    // Passing false keeps local values, so the localPosition set next is relative to beadContent.
    go.transform.SetParent(beadContent, false);
    go.transform.localPosition = BeadWheel.Key2Pos(p.key);
    Image im = go.GetComponent<Image>();

    switch (n) {
      default:
        im.sprite = SpriteManager.Load("hlddd/day/bubble_" + UnityEngine.Random.Range(1, 7) + ".png");
        break;
      case 2:
        im.sprite = SpriteManager.Load("hlddd/day/bubble_4.png");
        break;
      case 3:
        im.sprite = SpriteManager.Load("hlddd/day/bubble_2.png");
        break;
      case 4:
        im.sprite = SpriteManager.Load("hlddd/day/bubble_1.png");
        break;
    }

    go.SetActive(true);
  }

}
}
