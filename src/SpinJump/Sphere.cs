/*
 * Controls the bouncing ball: each frame it adds extra downward force and counts a combo pass
 * whenever it drops below GameCtrl.CurrentBoard. On a collision it smashes the board at combo
 * three or more, ends the game on a Danger-tagged part, or snaps above the surface and bounces.
 * The static Combo property also drives the power particle and emission colour and resets to zero
 * after every handled hit. GameCtrl's restart and revive events reposition the ball, and skins
 * other than 0 hide the trail and particle effects.
 */
using DG.Tweening;
using UnityEngine;


namespace SpinJump
{
    /// <summary>
    /// 弹跳的球
    /// </summary>
    public class Sphere : MonoBehaviour
    {
        /// <summary>
        /// While false, Update and collisions do nothing until a restart or revive sets it again.
        /// </summary>
        public static bool Bo_alive = true;
        public static Sphere instance;
        public Transform SphereSkin;
        public SpriteRenderer SRCollisionEffect;
        public ParticleSystem JumpEffect;
        public ParticleSystem PowerEF;
        public TrailRenderer ballTrail;
        // 小球物理组件
        private Rigidbody _rb;
        /// <summary>
        /// 皮肤材质
        /// </summary>
        public Material mMaterial;
        /// <summary>
        /// 连击
        /// </summary>
        public static int _combo = 0;
        /// <summary>
        /// The setter uses the static instance, so a Sphere must have run Awake; 2 starts the power
        /// effect, 3 turns it and the emission red, 0 restores the dim look, and values above 3
        /// keep the look of 3.
        /// </summary>
        public static int Combo
        {
            get
            {
                return _combo;
            }
            set
            {
                _combo = value;
                switch (value)
                {
                    case 0:
                        instance.PowerEF.startColor = new Color32(255, 81, 81, 200);
                        instance.mMaterial.SetColor("_EmissionColor", new Color(41 / 255f, 41 / 255f, 41 / 255f, 1));
                        instance.PowerEF.Stop();
                        break;
                    case 1:
                        break;
                    case 2:
                        instance.PowerEF.Play();
                        break;
                    case 3:
                        instance.PowerEF.startColor = new Color32(255, 0, 0, 200);
                        instance.mMaterial.SetColor("_EmissionColor", Color.red);
                        break;
                }
            }
        }
        /// <summary>
        /// 小球的物理实例
        /// </summary>
        private Rigidbody mRigidbody
        {
            get
            {
                if (!_rb)
                {
                    _rb = GetComponent<Rigidbody>();
                }
                return _rb;
            }
        }
        private void Awake()
        {
            instance = this;
        }

        private void OnEnable()
        {
            // Removed in OnDisable, so an inactive ball ignores restarts and revives.
            GameCtrl.GameRestartEvent += GameRestart;
            GameCtrl.GameReviveEvent += GameRevive;
            Texture2D newMat = Resources.Load("SpinJumpSkins/skin" + GameManager.CurrentBall) as Texture2D;
            instance.mMaterial.mainTexture = newMat;
            if (GameManager.CurrentBall != 0)
            {
                JumpEffect.gameObject.SetActive(false);
                PowerEF.gameObject.SetActive(false);
                SphereSkin.GetComponent<TrailRenderer>().enabled = false;
            }
        }

        private void OnDisable()
        {
            GameCtrl.GameRestartEvent -= GameRestart;
            GameCtrl.GameReviveEvent -= GameRevive;
        }

        /// <summary>
        /// 小球复活
        /// </summary>
        private void GameRevive()
        {
            GameCtrl.CurrentBoard.ChangeToNormal();
            Bo_alive = true;
            // Same 0.5 offset and 11.5 upward speed as a normal bounce.
            DateSetting.SetPositionY(transform, GameCtrl.CurrentBoard.transform.position.y+0.5f);
            mRigidbody.velocity = Vector3.up * 11.5f;
        }

        /// <summary>
        /// 小球重新开始游戏
        /// </summary>
        private void GameRestart()
        {
            // The trail is off while the ball jumps to y = 4 and returns 0.1 seconds later in A,
            // so the jump isn't drawn; A leaves it off for skins other than 0.
            SphereSkin.GetComponent<TrailRenderer>().enabled = false;
            DateSetting.SetPositionY(transform, 4);
            Bo_alive = true;
            Invoke("A", 0.1f);
        }
        void A()
        {
            if (GameManager.CurrentBall != 0)
            {
                return;
            }
            SphereSkin.GetComponent<TrailRenderer>().enabled = true;
        }
       
        private void Update()
        {
            if (!Bo_alive)
            {
                return;
            }
          
            // Each pass below the current board adds one and calls Recovery on it; three passes
            // without a touch arm the smash in OnCollisionEnter.
            if (transform.position.y < GameCtrl.CurrentBoard.transform.position.y)
            {
                Combo += 1;
                GameCtrl.CurrentBoard.Recovery();
            }
            //最大弹跳速度
            if (Bo_alive && mRigidbody.velocity.y > -15)
            {
                // Force is added only while falling slower than 15, which keeps the fall speed
                // near that limit.
                mRigidbody.AddForce(Vector3.down*27.3f);
            }
        }
        /// <summary>
        /// 碰撞
        /// </summary>
        /// <param name="other"></param>
        private void OnCollisionEnter(Collision other)
        {
            if (!Bo_alive)
            {
                return;
            }
            JumpEffect.Play();
            //最先弹跳
            if (other.transform.localScale.y == 1)
            {
                // Scale y of exactly 1 uses offset 0.26, other hits from above 1.56; the mark
                // turns orange at combo 3 and is parented to the hit object so it moves with it.
                SpriteRenderer sr = Instantiate(SRCollisionEffect, new Vector3(0, other.transform.position.y + 0.26f, -2.2f), Quaternion.identity);
                sr.transform.eulerAngles = new Vector3(90, 0, Random.Range(0, 360));
                if (Combo >= 3)
                {
                    sr.color = new Color32(255, 71, 0, 255);
                }
                sr.transform.SetParent(other.transform);
                if (GameManager.CurrentBall != 0)
                {
                    sr.gameObject.SetActive(false);
                }
            }else if(transform.position.y > other.transform.position.y)
            {
                //碰撞返回
                SpriteRenderer sr = Instantiate(SRCollisionEffect, new Vector3(0, other.transform.position.y + 1.56f, -2.2f), Quaternion.identity);
                sr.transform.eulerAngles = new Vector3(90, 0, Random.Range(0, 360));
                if (Combo >= 3)
                {
                    sr.color = new Color32(255, 71, 0, 255);
                }
                sr.transform.SetParent(other.transform);
                if (GameManager.CurrentBall != 0)
                {
                    sr.gameObject.SetActive(false);
                }
            }
            //如果连续碰撞3次
            if (Combo >= 3)
            {
                // Example: three boards passed, Combo is 3, so this hit breaks the parent Board
                // and bounces at 9, even on a Danger part.
                other.transform.parent.GetComponent<Board>().Break();
                mRigidbody.velocity = Vector3.up * 9;
                if(!AudioManager.IsPlayingClip(1))
                    AudioManager.PlaySound(1, false);
            }
            else
            {//否则

                if (other.gameObject.CompareTag("Danger"))
                {// 如果碰到黑色悬崖
                    GameCtrl.GameOverEvent();
                    Bo_alive = false;
                    mRigidbody.velocity = Vector3.zero;
                    if (!AudioManager.IsPlayingClip(2))
                        AudioManager.PlaySound(2, false);
                }
                else
                {// 如果碰到板子的时候，设置小球保持在板子上方弹开的效果
                 // 设置小球的位置，主要针对低速情况下大板块与小球处于同个坐标时候的情况
                    DateSetting.SetPositionY(transform, other.transform.position.y + 0.5f);
                    // 设置物理速度 起弹跳效果
                    mRigidbody.velocity = Vector3.up * 11.5f;
                    if (!AudioManager.IsPlayingClip(1))
                        AudioManager.PlaySound(1, false);
                }
                
            }
            // Reset after every handled hit, including a smash, so the combo counts only boards
            // passed since the last touch.
            Combo = 0;
            // Killing the running tween and resetting scale first keeps squashes from stacking.
            SphereSkin.DOKill(false);
            SphereSkin.localScale = Vector3.one * 0.5f;
            SphereSkin.DOShakeScale(0.5f, Vector3.one * 0.2f, 10, 90, true);
        }
    }
}
