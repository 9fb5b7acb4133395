/*
 * Represents one bubble, from creation through flight to its place on the rotating wheel and its
 * removal. Create instantiates the Bead prefab and picks a type, and CheckType turns random, ice
 * and spreading-ice choices into flags plus a color. Shot launches the bead on the air layer and
 * EXFixedUpdate draws a dotted trail behind it; collisions either report a hit on a wheel bead to
 * GameControl or count bounces off layer 29. Once BeadWheel holds its point, InstallIn tweens it
 * into place and hands it to AnotherBeadWheel. DropOut, FadeOut and FadeTo each disable it once
 * and destroy it after their animation, and wheel membership is always read from BeadWheel by
 * point rather than stored here.
 */
using BubbleGo.PathologicalGames;
using DG.Tweening;
using Newtonsoft.Json;
using UnityEngine;

namespace BubbleGo {
    public class Bead : EXMonoBehaviour
    {
        /// <summary>
        /// Set by EXAwake of the newest bead so Create can configure the object PrefabManager.New
        /// just built; it only refers to that bead right after the call.
        /// </summary>
        private static Bead Instance = null;
        public Rigidbody2D rb2d;
        public BeadType beadType;
        public Point point;
        public CanvasGroup canvasGroup;
        public UnityEngine.UI.Image beadImage;
        public UnityEngine.UI.Image iceImage;
        /// <summary>
        /// Scales the pulsing warning overlay's alpha in EXFixedUpdate: near 0 keeps it hidden, 1
        /// makes it plainly visible.
        /// </summary>
        public float dangerRatio;
        public Collider2D c2d;
        public bool ice;
        public bool spread;
        public string debug_layer;
        public string debug_key;
        public bool debug_inWheel;
        private float warningTime;
        /// <summary>
        /// Counts collisions with layer 29 while the bead is off the wheel; the fifth one drops the
        /// bead.
        /// </summary>
        private int hitCount;
        /// <summary>
        /// Velocity recorded at launch and on each layer-29 collision.
        /// </summary>
        public Vector2 lastVelocity;
        public UnityEngine.UI.Image warningImage;

        /// <summary>
        /// Radius of a bead resting on the wheel, shared by all beads and the base for ShotRadius.
        /// </summary>
        public static float CollisionRadius = 20f;

        /// <summary>
        /// A flying bead uses 60% of the wheel radius, e.g. 12 with the default 20, so a shot must
        /// come closer before its collider touches another.
        /// </summary>
        public static float ShotRadius {
            get {
                return CollisionRadius * 0.6f;
            }
        }
        /// <summary>
        /// Type used by game logic: spread is tested before ice because CheckType also sets ice on
        /// spreading beads, while beadType then holds the hidden color.
        /// </summary>
        public BeadType trulyType {
            get {
                if (spread) {
                    return BeadType.icebox_spread;
                }
                if (ice) {
                    return BeadType.icebox;
                }
                return beadType;
            }
        }

        /// <summary>
        /// Relies on the new bead's EXAwake having set Instance during PrefabManager.New. An
        /// explicit type above None is kept; otherwise a color present on the wheel is drawn at
        /// random, falling back to the type of the cannon's first loaded bead when the wheel lists
        /// none. CheckType then resolves random and ice types.
        /// </summary>
        public static Bead Create(BeadType bt = BeadType.None) {
            PrefabManager.New("Bead");
            if (bt > BeadType.None) {
                Instance.beadType = bt;
            } else {
                if (BeadWheel.Instance.existNormalTypes.Count > 0) {
                    Instance.beadType = BeadWheel.Instance.existNormalTypes[Random.Range(0,
                        BeadWheel.Instance.existNormalTypes.Count)];
                } else {
                    Instance.beadType = Cannon.Instance.beads[0].beadType;
                }
            }

            Instance.CheckType();
            return Instance;
        }

        /// <summary>
        /// Picks the sprite from beadType; color bubbles load from the folder of the current day or
        /// night theme, and the types with empty cases keep the existing sprite. Spreading beads
        /// also swap the ice overlay sprite.
        /// </summary>
        public void Refresh() {
            switch (beadType) {
                case BeadType.bubble_1:
                case BeadType.bubble_2:
                case BeadType.bubble_3:
                case BeadType.bubble_4:
                case BeadType.bubble_5:
                case BeadType.bubble_6:
                    switch (GameControl.themeType) {
                        case GameControl.ThemeType.day:
                            beadImage.sprite = SpriteManager.Load("hlddd/day/" + beadType + ".png");
                            break;
                        case GameControl.ThemeType.night:
                            beadImage.sprite = SpriteManager.Load("hlddd/night/" + beadType + ".png");
                            break;
                    }

                    break;
                case BeadType.rock:
                    beadImage.sprite = SpriteManager.Load("gfx/" + beadType + ".png");
                    break;
                case BeadType.skull:
                    beadImage.sprite = SpriteManager.Load("gfx/" + beadType + ".png");
                    break;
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
                case BeadType.bt10:
                    break;
                case BeadType.bt11:
                    break;
                case BeadType.random:
                    break;
                case BeadType.bt13:
                    break;
            }

            if (spread) {
                iceImage.sprite = SpriteManager.Load("gfx/icebox_spread.png");
            }
        }

        /// <summary>
        /// Only works once BeadWheel already holds this bead's point; otherwise it just logs the
        /// point.
        /// </summary>
        public void InstallIn() {
            if (inWheel) {
                // Moves the bead and its children to the wheel layer, restores the full radius
                // that Shot had reduced, and removes the Rigidbody2D so physics stops moving it;
                // DropOut adds a new one when needed.
                isBeadWheel = true;
                ((CircleCollider2D)c2d).radius = CollisionRadius;
                Destroy(rb2d);
                // The distance to the slot is passed, divided by 20, as the elastic ease's
                // overshoot-or-amplitude value, so a bead 40 units away gets 2 while all beads
                // take the same 0.5 s.
                float delay = (transform.localPosition - (Vector3) localPos).magnitude;
                transform.DOLocalMove(localPos, 0.5f).SetEase(Ease.OutElastic, delay / 20)
                    .OnComplete(() => {
                        // Rechecked after the tween because the bead may have been dropped, faded
                        // or removed from BeadWheel meanwhile; only then is its image hidden and
                        // the bead registered with AnotherBeadWheel.
                        if (this.enabled && inWheel) {
                            beadImage.gameObject.SetActive(false);
                            AnotherBeadWheel.Instance.AddBead(point, this);
                        }
                    });
            } else {
                Debug.LogError("InstallIn Error = " + point);
            }
        }

        /// <summary>
        /// Acts once on a bead no longer on the wheel: clearing both the component and the collider
        /// makes repeat calls do nothing and stops further collisions.
        /// </summary>
        public void DropOut() {
            if (this.enabled && !inWheel) {
                this.enabled = false;
                enable = false;
                // Destruction is scheduled after the 0.1 s pop plus the 2 s fade.
                Destroy(gameObject, 2.5f);
                // Stops any InstallIn tween still moving the bead.
                transform.DOKill();
                // Reparenting with the world position kept detaches it from the rotating wheel
                // without a jump.
                transform.SetParent(GameControl.Instance.transform, true);
                // InstallIn destroys the Rigidbody2D, so an installed bead needs a new one before
                // it can fall.
                if (rb2d == null) {
                    rb2d = gameObject.AddComponent<Rigidbody2D>();
                }

                // Clears earlier motion, then gravity plus a random impulse with x in -1.5..1.5
                // and y in 2.5..3.5 throws it up before it falls.
                rb2d.velocity = Vector3.zero;
                rb2d.gravityScale = 1.5f;
                transform.DOScale(transform.localScale * 1.3f, 0.1f).SetEase(Ease.InBack).OnComplete(() => {
                    canvasGroup.DOFade(0f, 2f);
                    transform.DOScale(Vector3.one, 2f);
                });
                rb2d.AddForce(new Vector2(Random.Range(-1.5f, 1.5f), Random.Range(2.5f, 3.5f)), ForceMode2D.Impulse);
                // Pop effect placed at the bead offset by Vector3.back, then moved under the pool
                // with its world position kept and despawned after 0.5 s.
                var go = PoolManager.Pools["Pool"].Spawn("BeadPop2");
                if (go != null) {
                    go.SetParent(GameControl.Instance.transform, false);
                    go.position = transform.position + Vector3.back;
                    go.SetParent(PoolManager.Pools["Pool"].transform);
                    Timer.DelayToDo(() => {
                        PoolManager.Pools["Pool"].Despawn(go);
                        go.SetParent(PoolManager.Pools["Pool"].transform);
                    }, 0.5f);
                }
                
            }
        }

        /// <summary>
        /// Same once-only guard as DropOut; over 5 s the bead grows fivefold, turns 270 degrees in
        /// a random direction and fades, then is destroyed.
        /// </summary>
        public void FadeOut() {
            if (enabled) {
                enabled = false;
                enable = false;
                transform.SetParent(GameControl.Instance.transform, true);
                transform.DOScale(Vector3.one * 5, 5f);
                transform.DORotateQuaternion(
                    Quaternion.Euler(0, 0, 270 * (UnityEngine.Random.Range(0, 2) * 2 - 1)), 5f);
                canvasGroup.DOFade(0, 5f);
                Destroy(gameObject, 5f);
            }
        }

        /// <summary>
        /// Moves the bead into the wheel content with its world position kept, then over 2 s slides
        /// it to locPos, shrinks it to 30% and fades it before destroying it.
        /// </summary>
        public void FadeTo(Vector2 locPos) {
            if (enabled) {
                var duration = 2f;
                enabled = false;
                enable = false;
                transform.SetParent(BeadWheel.Instance.beadContent, true);
                transform.DOLocalMove(locPos, duration);
                transform.DOScale(transform.localScale * 0.3f, duration);
                canvasGroup.DOFade(0, duration);
                Destroy(gameObject, duration);
            }
        }

        /// <summary>
        /// Collider switch, separate from the component's own enabled flag; the removal methods
        /// clear both.
        /// </summary>
        public bool enable {
            get => c2d.enabled;
            set => c2d.enabled = value;
        }

        /// <summary>
        /// Assigning sets the layer on this object and its active descendants, since Unity layers
        /// are per GameObject.
        /// </summary>
        public int layer {
            get => gameObject.layer;
            set {
                gameObject.layer = value;
                foreach (var childTransform in GetComponentsInChildren<Transform>()) {
                    childTransform.gameObject.layer = value;
                }
            }
        }

        /// <summary>
        /// Each of these four flags maps to one layer number from 8 to 11, so at most one reads
        /// true; assigning false leaves the layer unchanged, so changing state means setting
        /// another flag true.
        /// </summary>
        public bool isBeadWheel {
            get => layer == 8;
            set {
                if (value) {
                    layer = 8;
                }
            }
        }

        public bool isBeadAir {
            get => layer == 9;
            set {
                if (value) {
                    layer = 9;
                }
            }
        }

        public bool isBeadGround {
            get => layer == 10;
            set {
                if (value) {
                    layer = 10;
                }
            }
        }

        public bool isBeadPunish {
            get => layer == 11;
            set {
                if (value) {
                    layer = 11;
                }
            }
        }

        /// <summary>
        /// Read from BeadWheel by point on every access, so it changes as soon as the wheel adds or
        /// removes this point.
        /// </summary>
        public bool inWheel {
            get {
                return BeadWheel.Instance.HasBead(point);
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
                }

                return false;
            }
        }

        /// <summary>
        /// A plain color bead: one of the six bubbles with neither ice nor spread.
        /// </summary>
        public bool isNormalType {
            get {
                if (!hasNormalType)
                    return false;

                if (ice || spread) {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Slot position for the point key in the wheel's unrotated frame; InstallIn tweens to it.
        /// </summary>
        public Vector2 localPos {
            get { return BeadWheel.Key2Pos(point.key); }
        }

        /// <summary>
        /// localPos rotated by the wheel content's current z angle; e.g. a slot at (10, 0) with the
        /// content turned 90 degrees gives about (0, 10).
        /// </summary>
        public Vector2 trulyPos {
            get {
                var value = Quaternion.Euler(new Vector3(0, 0,
                    BeadWheel.Instance.beadContent.transform.eulerAngles.z)) * BeadWheel.Key2Pos(point.key);
                return value;
            }
        }

        public override void EXAwake() {
            base.EXAwake();
            Instance = this;
        }

        /// <summary>
        /// The sprite is chosen here rather than in EXAwake because Create sets beadType after
        /// instantiation.
        /// </summary>
        public override void EXStart() {
            base.EXStart();
            Refresh();
        }

        /// <summary>
        /// Inspector mirrors of height, key and wheel membership, refreshed every frame.
        /// </summary>
        public override void EXUpdate() {
            base.EXUpdate();
            debug_layer = point.height + "";
            debug_key = point.key + "";
            if (inWheel) {
                debug_inWheel = true;
            } else {
                debug_inWheel = false;
            }
        }

        /// <summary>
        /// For random, MyTool.MyRandom gets the leftover weight first, then the level's ten special
        /// probabilities; the case numbers follow that argument order, and 0 keeps random.
        /// </summary>
        private void CheckType() {
            if (beadType == BeadType.random) {
                switch (MyTool.MyRandom(1f - GameControl.Instance.selectLevel.iceProbability -
                                        GameControl.Instance.selectLevel.rockProbability -
                                        GameControl.Instance.selectLevel.skullProbability -
                                        GameControl.Instance.selectLevel.zombieProbability -
                                        GameControl.Instance.selectLevel.spreadingIceProbability -
                                        GameControl.Instance.selectLevel.bombProbability -
                                        GameControl.Instance.selectLevel.blackHoleProbability -
                                        GameControl.Instance.selectLevel.snowballProbability -
                                        GameControl.Instance.selectLevel.gearProbability -
                                        GameControl.Instance.selectLevel.meteorProbability,
                    GameControl.Instance.selectLevel.iceProbability, GameControl.Instance.selectLevel.rockProbability,
                    GameControl.Instance.selectLevel.skullProbability, GameControl.Instance.selectLevel.zombieProbability,
                    GameControl.Instance.selectLevel.spreadingIceProbability,
                    GameControl.Instance.selectLevel.bombProbability, GameControl.Instance.selectLevel.blackHoleProbability,
                    GameControl.Instance.selectLevel.snowballProbability, GameControl.Instance.selectLevel.gearProbability,
                    GameControl.Instance.selectLevel.meteorProbability)) {
                    case 0:
                        break;
                    case 1:
                        beadType = BeadType.icebox;
                        break;
                    case 2:
                        beadType = BeadType.rock;
                        break;
                    case 3:
                        beadType = BeadType.skull;
                        break;
                    case 4:
                        beadType = BeadType.zombie;
                        break;
                    case 5:
                        beadType = BeadType.icebox_spread;
                        break;
                    case 6:
                        beadType = BeadType.bomb;
                        break;
                    case 7:
                        beadType = BeadType.black_hole;
                        break;
                    case 8:
                        beadType = BeadType.snowball;
                        break;
                    case 9:
                        beadType = BeadType.gear;
                        break;
                    case 10:
                        beadType = BeadType.meteor;
                        break;
                    default:
                        break;
                }
            }

            // The conversions cascade: icebox_spread sets spread and becomes icebox, icebox sets
            // ice and becomes random, and random draws a color from the level's typeList. A
            // spreading-ice bead thus ends with spread, ice and a color such as bubble_3.
            if (beadType == BeadType.icebox_spread) {
                spread = true;
                beadType = BeadType.icebox;
            }

            if (beadType == BeadType.icebox) {
                ice = true;
                beadType = BeadType.random;
            }

            if (beadType == BeadType.random) {
                beadType =
                    GameControl.Instance.selectLevel.typeList[UnityEngine.Random.Range(0,
                        GameControl.Instance.selectLevel.typeList.Count)];
            }
        }

        /// <summary>
        /// A wheel bead reports any bead that hits it, passing the other bead first and itself
        /// second. A bead off the wheel reacts only to layer 29: it records velocity and thumps on
        /// each hit, and on the fifth it drops out, reloads the cannon with its type and clears
        /// isShot.
        /// </summary>
        private void OnCollisionEnter2D(Collision2D collision) {
            if (inWheel) {
                var otherBead = collision.gameObject.GetComponent<Bead>();
                if (otherBead != null) {
                    GameControl.Instance.OnBeadCollideWheel(otherBead, this);
                }
            }else if  (collision.gameObject.layer == 29)
             {
                lastVelocity = rb2d.velocity;
                if (++hitCount > 4) {
                    DropOut();
                    Cannon.Instance.Load(0, beadType);
                    Cannon.Instance.CheckState();
                    GameControl.Instance.isShot = false;
                }

                SoundManager.Play("thump2.wav", 1f);
            }
        }

        /// <summary>
        /// dir is the full velocity, so its length is the speed. The smaller radius lasts until
        /// InstallIn restores CollisionRadius, and flyLastPos is reset so the trail measures from
        /// the launch point.
        /// </summary>
        public void Shot(Vector2 dir) {
            isBeadAir = true;
            lastVelocity = rb2d.velocity = dir;
            ((CircleCollider2D)c2d).radius = ShotRadius;
            flyLastPos = transform.position;
        }

        /// <summary>
        /// Showing the overlay turns on the alpha pulse in EXFixedUpdate.
        /// </summary>
        public void DoWarning() {
            warningImage.gameObject.SetActive(true);
        }

        public void EndWarning() {
            warningImage.gameObject.SetActive(false);
        }

        private float warningValue = 100f;

        /// <summary>
        /// Alpha is -50 + 150·dangerRatio plus a sine of amplitude 50 and period about 1.67 s,
        /// clamped to 0..255: dangerRatio 1 pulses between 50 and 150, while 0 stays at 0.
        /// </summary>
        public override void EXFixedUpdate() {
            base.EXFixedUpdate();
            if (warningImage.gameObject.activeSelf) {
                warningTime += Time.fixedDeltaTime;
                warningImage.color = new Color32(255, 255, 255,
                    (byte) Mathf.Clamp(
                        -50 + 150 * dangerRatio + 50 * Mathf.Sin(Mathf.PI * warningTime * 1.2f),
                        0, 255
                    )
                );
            }

            // Trail dots are laid only while the bead is on the air layer and a shot is in
            // progress.
            if (isBeadAir && GameControl.Instance.isShot) {
                CheckFlyWay(Time.fixedDeltaTime);
            }
        }

        /// <summary>
        /// Only swaps the overlay sprite; whether it shows still depends on DoWarning.
        /// </summary>
        public void DoDanger() {
            warningImage.sprite = SpriteManager.Load("gfx/warning.png");
        }

        /// <summary>
        /// Only an iced bead reacts: both flags clear, so trulyType falls back to the color. The
        /// ice overlay is shown and faded to transparent over 0.5 s, and AnotherBeadWheel and
        /// AnotherCamera are updated.
        /// </summary>
        public void BreakIce() {
            if (ice) {
                ice = false;
                spread = false;
                iceImage.gameObject.SetActive(true);
                iceImage.DOColor(new Color(1, 1, 1, 0), 0.5f).OnComplete(() => {
                    iceImage.gameObject.SetActive(false);
                });
                SoundManager.Play("icebreaker2.wav", 1f);
                AnotherBeadWheel.Instance.BreakIce(point);
                AnotherCamera.Instance.Draw();
            }
        }

        /// <summary>
        /// Distance flown since the last dot; the remainder carries over so the dots stay evenly
        /// spaced.
        /// </summary>
        private float flyDelta;
        private Vector2 flyLastPos;
        /// <summary>
        /// Dot spacing of 56, converted to world units by ViewRoot.WorldScale.
        /// </summary>
        private float maxFlyDelta = 56f / ViewRoot.WorldScale;
        
        /// <summary>
        /// While the collider is on, adds the distance moved this step; each time it exceeds
        /// maxFlyDelta one dot is spawned and the excess kept, so at most one dot appears per step.
        /// </summary>
        private void CheckFlyWay(float dt) {
            if (enable) {
                flyDelta += Vector2.Distance(transform.position, flyLastPos);
                flyLastPos = transform.position;
                if (flyDelta > maxFlyDelta) {
                    flyDelta -= maxFlyDelta;
                    var pathDot = PrefabManager.New("LevelPathDot");
                    pathDot.transform.SetParent(GameControl.Instance.flyPathContent, false);
                    pathDot.transform.position = transform.position;
                    pathDot.AddComponent<BeadFlyPath>().Fade();

                    // dotCount grows by 0 to 2 at random, and its remainder by 3 picks the size: 1
                    // gives 0.8, 2 gives 1.1, and 0 gives 0.5 and resets the count. E.g. 2 plus 1
                    // is 3, a small dot.
                    dotCount += Random.Range(0, 3);
                    switch (dotCount % 3) {
                        default:
                            dotCount = 0;
                            pathDot.transform.localScale = Vector3.one * 0.5f;
                            break;
                        case 1:
                            pathDot.transform.localScale = Vector3.one * 0.8f;
                            break;
                        case 2:
                            pathDot.transform.localScale = Vector3.one * 1.1f;
                            break;
                        case 3:
                            pathDot.transform.localScale = Vector3.one * 1.4f;
                            break;
                        case 4:
                            pathDot.transform.localScale = Vector3.one * 1.7f;
                            break;
                    }
                    
                }
            }
        }

        private int dotCount = 0;

        private UnityEngine.UI.Image effectImage;

        /// <summary>
        /// Showing creates the overlay once and loops its alpha between 0.3 and 0.8 in 0.5 s steps
        /// forever. Hiding destroys it, and Unity's null check on destroyed objects lets a show in
        /// a later frame build a new one.
        /// </summary>
        public void CheckEffectImage(bool show) {
            if (show) {
                if (effectImage == null) {
                    effectImage = PrefabManager.New("ClearBeadEffectImage").GetComponent<UnityEngine.UI.Image>();
                    effectImage.transform.SetParent(transform, false);
                    DOTween.Sequence().Append(effectImage.DOFade(0.3f, 0.5f)).Append(effectImage.DOFade(0.8f, 0.5f))
                        .SetLoops(-1);
                }
            } else {
                if (effectImage != null) {
                    Destroy(effectImage.gameObject);
                }
            }
        }
    }
}
