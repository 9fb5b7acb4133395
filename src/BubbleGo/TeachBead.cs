/*
 * One bubble on the tutorial board. Its state is tracked by physics layer: 8 while in the wheel
 * and 9 while flying, with layers 10 and 11 also available. Create spawns the prefab, takes the
 * just-awakened Instance, assigns a type and resolves ice and random types. Shot launches the bead
 * on layer 9, where each fixed step leaves fading path dots; after more than four layer-29 hits it
 * drops out and the cannon reloads. A bead already in TeachBeadWheel reports collisions to
 * TeachGameControl, and InstallIn snaps a placed bead into its slot.
 */
using BubbleGo;

using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace BubbleGo {
public class TeachBead : EXMonoBehaviour {

  public static float CollisionRadius = 20;
  /// <summary>
  /// With CollisionRadius at 20, a flying bead's collider radius is 12. InstallIn restores the full
  /// radius.
  /// </summary>
  public static float ShotRadius { get { return CollisionRadius * 0.6f; } }

  /// <summary>
  /// Only meaningful straight after PrefabManager.New inside Create, because every EXAwake
  /// overwrites it.
  /// </summary>
  private static TeachBead Instance = null;

  public Point point;

  public CanvasGroup canvasGroup;
  public Image beadImage;
  public Image iceImage;
  public Rigidbody2D rb2d;

  public Collider2D c2d;

  public BeadType beadType;

  /// <summary>
  /// The ice flags take priority. spread reports icebox_spread and ice reports icebox, while
  /// beadType keeps the colour that CheckType chose.
  /// </summary>
  public BeadType trulyType {
    get {
      if (spread)
        return BeadType.icebox_spread;
      else if (ice)
        return BeadType.icebox;
      else
        return beadType;
    }
  }

  public Vector2 lastVelocity;

  public bool ice = false;

  public bool spread = false;

  public bool enable {
    get { return c2d.enabled; }
    set { c2d.enabled = value; }
  }

  public int layer {
    get { return gameObject.layer; }
    set {
      gameObject.layer = value;
      // GetComponentsInChildren includes this object's own Transform, so the whole hierarchy moves
      // to the new layer.
      foreach (Transform t in GetComponentsInChildren<Transform>()) {
        t.gameObject.layer = value;
      }
    }
  }

  public bool isBeadWheel {
    get { return layer == 8; }
    // The setters act only on true. Assigning false leaves the layer unchanged, so a bead leaves a
    // state only when another flag is set.
    set {
      if (value)
        layer = 8;
    }
  }

  public bool isBeadAir {
    get { return layer == 9; }
    set {
      if (value) {
        layer = 9;
      }
    }
  }

  public bool isBeadGround {
    get { return layer == 10; }
    set {
      if (value)
        layer = 10;
    }
  }

  public bool isBeadPunish {
    get { return layer == 11; }
    set {
      if (value)
        layer = 11;
    }
  }

  public bool inWheel {
    get {
      // Membership is decided by TeachBeadWheel from the point, not by the layer.
      return TeachBeadWheel.Instance.HasBead(this.point);
    }
  }

  public bool hasNormalType {
    get {
      switch (beadType) {

        case BeadType.bubble_1:
        case BeadType.bubble_2:
        case BeadType.bubble_3:
        case BeadType.bubble_4:
        case BeadType.bubble_5:
        case BeadType.bubble_6:
          return true;
        default:
          return false;
      }
    }
  }

  public bool isNormalType {
    get {
      if (!hasNormalType)
        return false;
      if (ice || spread)
        return false;
      return true;
    }
  }

  /// <summary>
  /// Requires the point to be registered in the wheel already; otherwise it only logs an error. It
  /// removes the Rigidbody2D and eases into the slot, with the ease parameter growing with distance
  /// (100 units away gives 5).
  /// </summary>
  public void InstallIn () {
    if (inWheel) {
      isBeadWheel = true;
      ((CircleCollider2D) c2d).radius = CollisionRadius;
      Destroy(rb2d);

      float speed = (transform.localPosition - (Vector3) localPos).magnitude;
      transform.DOLocalMove(localPos, 0.5f).SetEase(Ease.OutElastic, speed / 20f) .OnComplete(() => {});

    } else {
      Debug.LogError("InstallIn Error = " + this.point);
    }
  }

  #region Event

  public override void EXAwake () {
    base.EXAwake();
    Instance = this;
  }

  public override void EXStart () {
    base.EXStart();
    Refresh();
  }

  /// <summary>
  /// World-space spacing between path dots.
  /// </summary>
  float maxFlyDelta = 56 / ViewRoot.WorldScale;

  public override void EXFixedUpdate () {
    base.EXFixedUpdate();
    if (isBeadAir) {
      CheckFlyWay(Time.fixedDeltaTime);
    }
  }

  private Image effectImage;
  /// <summary>
  /// A bead in the wheel forwards any colliding TeachBead as (flying bead, this). Otherwise
  /// layer-29 hits are counted, and the fifth one drops the bead and reloads the cannon with the
  /// same type.
  /// </summary>
  private void OnCollisionEnter2D (Collision2D collision) {
    if (inWheel) {
      TeachBead bead = collision.gameObject.GetComponent<TeachBead>();
      if (bead != null)
        TeachGameControl.Instance.OnBeadCollideWheel(bead, this);
    } else {
      if (collision.gameObject.layer == 29) {
        lastVelocity = rb2d.velocity;
        if (++hitCount > 4) {
          DropOut();
          TeachCannon.Instance.Load(0, beadType);
          TeachCannon.Instance.CheckState();
        }
        SoundManager.Play("thump2.wav");
      }
    }
  }

  #endregion

  /// <summary>
  /// Icebox and unlisted types keep their current sprite. spread also turns on the ice overlay.
  /// </summary>
  public void Refresh () {
    switch (beadType) {
      default:
        break;

      case BeadType.bubble_1:
      case BeadType.bubble_2:
      case BeadType.bubble_3:
      case BeadType.bubble_4:
      case BeadType.bubble_5:
      case BeadType.bubble_6:
        beadImage.sprite = SpriteManager.Load("hlddd/day/" + beadType + ".png");
        break;

      case BeadType.rock:
      case BeadType.skull:
      case BeadType.zombie:
        beadImage.sprite = SpriteManager.Load("gfx/" + beadType + ".png");

        break;

      case BeadType.rangeClear:
        beadImage.sprite = SpriteManager.Load("zhadan.png");
        break;

      case BeadType.bomb:
        beadImage.sprite = SpriteManager.Load("球/炸弹.png");

        break;

      case BeadType.black_hole:
        beadImage.sprite = SpriteManager.Load("球/黑洞.png");
        break;

      case BeadType.snowball:
        beadImage.sprite = SpriteManager.Load("球/雪球.png");
        break;

      case BeadType.gear:
        beadImage.sprite = SpriteManager.Load("球/齿轮.png");
        break;

      case BeadType.meteor:
        beadImage.sprite = SpriteManager.Load("球/流星.png");
        break;

      case BeadType.icebox:

        break;
    }
    if (spread) {
      iceImage.gameObject.SetActive(true);
      iceImage.sprite = SpriteManager.Load("gfx/icebox_spread.png");
    }
  }

  /// <summary>
  /// dir is used directly as the velocity, so its length sets the speed. flyLastPos is reset so
  /// path-dot spacing starts from the launch point.
  /// </summary>
  public void Shot (Vector2 dir) {
    isBeadAir = true;
    lastVelocity = rb2d.velocity = dir;
    ((CircleCollider2D) c2d).radius = ShotRadius;
    flyLastPos = transform.position;
  }

  public Vector2 localPos { get { return BeadWheel.Key2Pos(point.key); } }
  /// <summary>
  /// The wheel-local position rotated by the wheel content's current z angle.
  /// </summary>
  public Vector2 trulyPos { get { return Quaternion.Euler(new Vector3(0, 0, TeachBeadWheel.Instance.beadContent.transform.eulerAngles.z)) * BeadWheel.Key2Pos(point.key); } }

  /// <summary>
  /// The order matters: icebox_spread becomes icebox, icebox becomes random, and random becomes a
  /// cast of 1 to 6. A spread bead therefore ends with both flags set and a random colour.
  /// </summary>
  private void CheckType () {
    if (beadType == BeadType.icebox_spread) {
      spread = true;
      beadType = BeadType.icebox;
    }
    if (beadType == BeadType.icebox) {
      ice = true;
      iceImage.gameObject.SetActive(true);
      beadType = BeadType.random;
    }

    if (beadType == BeadType.random)
    {
        beadType = (BeadType)(1 + UnityEngine.Random.Range(0, 6));
    }
  }
  float flyDelta = 0;
  Vector2 flyLastPos;
  int dotCount = 0;
  int hitCount = 0;

  /// <summary>
  /// Distance is accumulated and maxFlyDelta is subtracted when it is exceeded, so the remainder
  /// carries over. At most one dot is spawned per step.
  /// </summary>
  private void CheckFlyWay (float dt) {
    if (!enable)
      return;
    flyDelta += Vector2.Distance(transform.position, flyLastPos);
    flyLastPos = transform.position;
    if (flyDelta > maxFlyDelta) {
      flyDelta -= maxFlyDelta;
      GameObject go = PrefabManager.New("LevelPathDot");
      go.transform.SetParent(TeachGameControl.Instance.flyPathContent, false);
      go.transform.position = transform.position;
      go.AddComponent<BeadFlyPath>().Fade();

      // dotCount grows by 0 to 2 at random. Remainder 0 resets it and gives scale 0.5, 1 gives 0.8
      // and 2 gives 1.1.
      dotCount += Random.Range(0, 3);
      switch (dotCount % 3) {
        default:
          dotCount = 0;
          go.transform.localScale = Vector3.one * 0.5f;
          break;
        case 1:
          go.transform.localScale = Vector3.one * 0.8f;
          break;
        case 2:
          go.transform.localScale = Vector3.one * 1.1f;
          break;
        case 3:
          go.transform.localScale = Vector3.one * 1.4f;
          break;
        case 4:
          go.transform.localScale = Vector3.one * 1.7f;
          break;
      }
    }
  }

  #region Action

  #region Broken

  /// <summary>
  /// Does nothing unless the bead is iced. Clearing both flags makes trulyType fall back to
  /// beadType, and the overlay fades out over 0.5 seconds.
  /// </summary>
  public void BreakIce () {
    if (!ice)
      return;
    ice = false;
    spread = false;
    iceImage.gameObject.SetActive(true);
    iceImage.DOColor(new Color(1, 1, 1, 0), 0.5f).OnComplete(() => iceImage.gameObject.SetActive(false));
    SoundManager.Play("icebreaker2.wav");
  }

  public void DropOut () {
    // Disabling the collider first makes repeated calls return here. Beads in the wheel are never
    // dropped this way.
    if (!enable || inWheel)
      return;
    enable = false;
    Destroy(gameObject, 2.5f);
    transform.DOKill();
    transform.SetParent(TeachGameControl.Instance.transform, true);
    // The Rigidbody2D may have been destroyed by InstallIn, so one is added back before gravity
    // and a random upward impulse are applied.
    if (rb2d == null)
      rb2d = gameObject.AddComponent<Rigidbody2D>();
    rb2d.velocity = Vector3.zero;
    rb2d.gravityScale = 1.5f;
    transform.DOScale(transform.localScale * 1.3f, 0.1f).SetEase(Ease.InBack).OnComplete(() => {
      canvasGroup.DOFade(0, 2f);
      transform.DOScale(Vector3.one, 2f);
    });

    rb2d.AddForce(new Vector2(Random.Range(-1.5f, 1.5f), Random.Range(2.5f, 3.5f)), ForceMode2D.Impulse);

    // A pooled pop effect is placed one unit toward the camera and despawned after 0.5 seconds.
    // Nothing happens if the spawn returns null.
    Transform t1 = PathologicalGames.PoolManager.Pools["Pool"].Spawn("BeadPop2");
    if (t1 != null) {
      t1.SetParent(TeachGameControl.Instance.transform, false);
      t1.position = transform.position + Vector3.back;
      t1.SetParent(PathologicalGames.PoolManager.Pools["Pool"].transform);
      Timer.DelayToDo(() => {
        PathologicalGames.PoolManager.Pools["Pool"].Despawn(t1);
        t1.SetParent(PathologicalGames.PoolManager.Pools["Pool"].transform);
      }, 0.5f);
    }
  }

  public static TeachBead Create (BeadType bt) {
    PrefabManager.New("TeachBead");
    Instance.beadType = bt;
    Instance.CheckType();
    return Instance;
  }

  /// <summary>
  /// Creates at most one looping pulse overlay. Hiding destroys it, and Unity's null check then
  /// treats the destroyed image as null, so showing again creates a new one.
  /// </summary>
  public void CheckEffectImage (bool show) {
    if (show) {
      if (effectImage == null) {
        effectImage = PrefabManager.New("ClearBeadEffectImage").GetComponent<Image>();
        effectImage.transform.SetParent(transform, false);
        DOTween.Sequence().Append(effectImage.DOFade(0.3f, 0.5f)).Append(effectImage.DOFade(0.8f, 0.5f)).SetLoops(-1);
      }
    } else {
      if (effectImage != null)
        Destroy(effectImage.gameObject);
    }
  }
  #endregion

  #endregion
}
}
