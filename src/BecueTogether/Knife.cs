/*
 * Drives one knife, which is either a thrown one or a preset one stuck in the circle from the
 * start. Awake picks its sprite from the stage, the boss state and the chosen skin. Shoot moves it
 * to the circle in 0.08 s, and then a coroutine decides hit or miss: a hit sticks it into the
 * circle, and a miss calls Break, which ends the game through GameCtrl. On a hit it lowers
 * GameCtrl.KnifeCount and either asks for the next knife or triggers LvSuccess; touching another
 * knife while still in flight also breaks it.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

namespace BecueTogether
{
    public class Knife : MonoBehaviour
    {
        /// <summary>
        /// True once the knife is stuck, broken or preset; only a knife with this set to false can
        /// break on contact.
        /// </summary>
        public bool ShootOver;
        public ParticleSystem HitEf;
        public SpriteRenderer KnifeImg;
        public SpriteRenderer[] FoodImg;

        private void Awake()
        {
            // The art follows the previous stage, capped at MaxStage: stage 1 gives 0 and stage 12
            // gives 9.
            int _stage = Mathf.Min(GameCtrl.MaxStage, GameManager.CurrentStage - 1);
            if (GameCtrl.Bo_Boss)
            {
                if (_stage == 4 || _stage == 5)
                {
                    KnifeImg.sprite = SpriteManager.Load("Hamburger.png");
                }
                else if (_stage == 6 || _stage == 7)
                {
                    // For this item the animation is turned off and the sprite is centred on the
                    // knife.
                    GetComponent<Animation>().enabled = false;
                    KnifeImg.transform.SetLocalPositionY(0);
                    KnifeImg.sprite = SpriteManager.Load("Coffee.png");
                }
                else if (_stage == 8 || _stage == 9)
                {
                    KnifeImg.sprite = SpriteManager.Load("Pizza.png");
                }
                else
                {
                    KnifeImg.sprite = SpriteManager.Load(string.Format("Stage/{0}-{1} mini.png", _stage, Random.Range(0, 3)));
                }
            }
            else
            {
                KnifeImg.sprite = SpriteManager.Load(string.Format("KnifeSkin/knife-{0}.png", GameManager.KnifeID.ToString("000")));
                // Awake runs at Instantiate, after CreatCircle has incremented CurrentLv, so a
                // knife on the third circle shows food images 0 and 1; at most three are shown.
                for (int i = 1; i < Mathf.Min(4, GameManager.CurrentLv); i++)
                {
                    FoodImg[i - 1].sprite = SpriteManager.Load(string.Format("Stage/{0}-{1} mini.png", _stage, i - 1));
                    FoodImg[i - 1].gameObject.SetActive(true);
                }
            }
        }

        public void Shoot()
        {
            // Boss knives stop at -0.8, and others stop at _CircleHeight - 3.3, which is -1.8.
            transform.DOMoveY(GameCtrl.Bo_Boss ? -0.8f : GameCtrl._CircleHeight - 3.3f, 0.08f).SetEase(Ease.Linear).OnComplete(() =>
            {
                if (GameCtrl.Bo_Boss)
                {
                    StartCoroutine(CheckHitBoss());
                }
                else
                {
                    StartCoroutine(CheckPosition());
                }
            });
        }

        void Break()
        {
            if (SettingScene.Bo_ScreenShake)
            {
                Handheld.Vibrate();
            }
            AudioManager.PlaySound(0);
            // Set first so the trigger cannot reach Break a second time.
            ShootOver = true;
            GameCtrl.instance.GameOver(transform.position);
            transform.DOKill();
            GetComponent<BoxCollider2D>().enabled = false;
            Rigidbody2D _rb = GetComponent<Rigidbody2D>();
            // Handing the knife to physics with heavy gravity, an upward kick and fast spin flips
            // it away before it is destroyed after 1 s.
            _rb.isKinematic = false;
            _rb.gravityScale = 40;
            _rb.velocity = new Vector2(0, 20);
            _rb.angularDrag = 0;
            _rb.angularVelocity = 1500;
            Destroy(gameObject, 1);
        }

        public void LvSuccess()
        {
            // Detached first so it flies free instead of following the circle.
            transform.parent = null;
            transform.DOKill();
            GetComponent<BoxCollider2D>().enabled = false;
            Rigidbody2D _rb = GetComponent<Rigidbody2D>();
            _rb.isKinematic = false;
            _rb.gravityScale = 10;
            // Int ranges exclude the top value: x speed is 10 to 14 toward a random side, y speed
            // is 14 to 24, and spin is 540 to 719 degrees per second in either direction.
            _rb.velocity = new Vector2(Random.Range(10, 15) * (-1 + 2 * Random.Range(0, 2)), Random.Range(14, 25));
            _rb.angularVelocity = Random.Range(540, 720) * (-1 + 2 * Random.Range(0, 2));
            Destroy(gameObject, 1);
        }

        IEnumerator CheckHitBoss()
        {
            Transform _parent = transform.parent;
            // The knife is parented to the circle for the hit test and put back on its old parent
            // before Break, so a broken knife does not turn with the circle.
            transform.SetParent(GameCtrl.CurrentCircle.transform);
            if (!GameCtrl.Bo_GameStart || !GameCtrl.CurrentCircle.CheckBossHit())
            {
                transform.SetParent(_parent);
                Break();
                yield break;
            }
            else
            {
                ShootOver = true;
                // The clip id is 14 or 15.
                AudioManager.PlaySound((int)(13 + Mathf.Repeat(0 + Random.Range(1, 3), 3)));
                HitEf.startColor = Color.white;
                HitEf.Play();
                GameManager.Score++;

                // Waits one frame before counting the hit.
                yield return 1;
                GameCtrl.CurrentCircle.BeHit();
                GameCtrl.KnifeCount--;
                if (GameCtrl.KnifeCount <= 0)
                {
                    GameCtrl.instance.LvSuccess();
                    // On the last hit the knife is removed at once instead of sliding in.
                    DestroyImmediate(gameObject);
                }
                else
                {
                    GameCtrl.instance.CreatKnife();
                    GetComponent<BoxCollider2D>().enabled = false;
                    // Slides into the circle centre and is then hidden rather than left sticking
                    // out.
                    transform.DOLocalMove(Vector3.zero, 0.2f).OnComplete(() =>
                    {
                        gameObject.SetActive(false);
                    });
                }
            }
        }

        IEnumerator CheckPosition()//检查是否切中盘子
        {
            Transform _parent = transform.parent;
            transform.SetParent(GameCtrl.CurrentCircle.transform);
            // A knife carrying food, detected by a sprite on its first food image, gets a hit
            // tolerance of 15 instead of 8.
            if (!GameCtrl.Bo_GameStart || !GameCtrl.CurrentCircle.CheckHitPos(FoodImg[0].sprite != null ? 15 : 8))
            {//没切中
                transform.SetParent(_parent);
                Break();
                yield break;
            }
            else
            {//切中
                ShootOver = true;
                int _soundid = 0;
                // Random.Range(1, 3) followed by Repeat by 3 leaves 1 or 2, so normal hits play
                // clip 8 or 9.
                _soundid += Random.Range(1, 3);
                _soundid = (int)Mathf.Repeat(_soundid, 3);
                if (!GameCtrl.Bo_Boss)
                {
                    AudioManager.PlaySound(_soundid + 7);
                }
                else
                {
                    AudioManager.PlaySound(_soundid + 13);
                }
                if (GameCtrl.Bo_Boss)
                {
                    HitEf.startColor = GameCtrl.instance.HitEFColorArray[GameCtrl.BossID % 100];
                }
                HitEf.Play();
                GameCtrl.CurrentCircle.KnifeList.Add(this);
                // The tomato tolerance is 16 when food is shown and 10 when it is not.
                GameCtrl.CurrentCircle.CheckHitTomato(FoodImg[0].gameObject.activeSelf ? 16 : 10);
                GameManager.Score++;
                // Snaps the knife to radius 1.7 from the circle centre in local space, the same
                // radius as the preset knives; this is repeated after the frame wait.
                transform.localPosition = transform.localPosition.normalized * 1.7f;
                yield return 1;
                transform.localPosition = transform.localPosition.normalized * 1.7f;

                GameCtrl.CurrentCircle.BeHit();

                GameCtrl.KnifeCount--;
                if (GameCtrl.KnifeCount <= 0)
                {
                    GameCtrl.instance.LvSuccess();
                }
                else
                {
                    GameCtrl.instance.CreatKnife();
                }
            }
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            // Preset and stuck knives have ShootOver set, so only the knife in flight breaks when
            // it touches another collider tagged "Knife".
            if (GameCtrl.Bo_GameStart && !ShootOver)
            {
                if (other.CompareTag("Knife"))
                {
                    Break();
                }
            }
        }
    }
}
