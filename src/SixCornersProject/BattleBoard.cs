/*
 * Drives score popups and the end-of-match result panel for a battle mode. AddScore is spawned for
 * each scoring event. In Classic scenes it adds num × combo to the score at once and floats a
 * fading "+N" label. In other scenes it flies as a tinted trail toward a player transform and adds
 * num only when it arrives, and SetCombo can turn an instance into a combo banner. BattleBoard
 * does all of its result work in OnEnable, reading the static bo_success flag, adjusting
 * GameManager.PKScore and keeping a screenshot path in ShareCtrl that OnDisable deletes.
 */
using SixCornersProject;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using VELMENEX.ADS;
using UnityEngine;
using UnityEngine.UI;

namespace SixCornersProject
{
    public class AddScore : MonoBehaviour
    {
        public TextMesh gt;
        /// <summary>
        /// Set only on the non-Classic path of SetNum; while it is null, Update treats the object
        /// as a falling label instead of a homing particle.
        /// </summary>
        private Transform target;


        /// <summary>
        /// Cleared on arrival so the score is added and the hit effects run once, even though
        /// Destroy waits another 0.4 s.
        /// </summary>
        private bool bo_move = true;
        private TrailRenderer tr;
        private ParticleSystem ps;
        /// <summary>
        /// Since the switch in SetNum has no default, a num outside 1 to 8 leaves this at its prior
        /// value, all zeros on a fresh component.
        /// </summary>
        private Color32 c;

        public Material TRm;

        public Sprite[] combosp;
        public SpriteRenderer ComboSp;

        /// <summary>
        /// Copy of SetNum's bo_Oppo for Update: false credits CurrentScore, true credits
        /// OpponentScore.
        /// </summary>
        private bool bo_Op;

        private int n;
        private int co;

        private Vector3 targetdirection;
        /// <summary>
        /// Current heading, started at random in SetNum and steered toward the target each frame;
        /// its length drifts, so it is normalized before each move.
        /// </summary>
        private Vector2 direction;

        /// <summary>
        /// Subscribing here lets a single GameEventManager.ClearAll event destroy every live popup.
        /// </summary>
        private void OnEnable()
        {
            GameEventManager.ClearAll += new GameEventManager.GameEvent(ClearAll);
        }
        private void OnDisable()
        {
            GameEventManager.ClearAll -= new GameEventManager.GameEvent(ClearAll);
            GameEventManager.ClearCombo -= new GameEventManager.GameEvent(ClearCombo);
        }
        /// <summary>
        /// Must be called right after spawning, because Update depends on the target or the physics
        /// this sets up.
        /// </summary>
        public void SetNum(int num, int combo, bool bo_Oppo = false)
        {
            DateSetting.SetPositionZ(transform, -0.25f);
            if (GameManager.SceneList.Contains(GameManager.SceneName.Classic))
            {
                // Drives Fade from 1 to 0 over 1.5 s, but Destroy at 1 s ends it early, leaving
                // alpha near 1 − 1/1.5 ≈ 0.33 on the last frame.
                iTween.ValueTo(gameObject, iTween.Hash(new object[] { "from", 1, "to", 0, "time", 1.5f, "easetype", iTween.EaseType.linear, "onupdate", "Fade" }));

                // Example: num 3 with combo 2 shows "+6" and adds 6 at once.
                gt.text = "+" + (num * combo).ToString();
                if (bo_Oppo == false)
                {
                    GameManager.CurrentScore += num * combo;
                }
                else
                {
                    GameManager.OpponentScore += num * combo;
                }
                // The impulse scales with popup size: at localScale.x 1 it is x in [-1, 1] and y
                // in [5, 7]; Update then adds a downward pull since target stays null.
                GetComponent<Rigidbody>().AddForce(new Vector3(Random.Range(-1f, 1f) * transform.localScale.x, Random.Range(5f, 7f) * transform.localScale.x, 0f), ForceMode.Impulse);
                Destroy(gameObject, 1f);
            }
            else
            {
                // A random start heading makes each particle curve differently before it homes in.
                direction = new Vector2(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f));
                tr = GetComponent<TrailRenderer>();
                ps = GetComponent<ParticleSystem>();
                tr.enabled = true;
                // Tint chosen by num; 7 and 8 both give white.
                switch (num)
                {
                    case 1:
                        c = new Color32(244, 99, 84, 255);
                        break;
                    case 2:
                        c = new Color32(132, 137, 245, 255);
                        break;
                    case 3:
                        c = new Color32(254, 226, 35, 255);
                        break;
                    case 4:
                        c = new Color32(129, 227, 82, 255);
                        break;
                    case 5:
                        c = new Color32(252, 137, 177, 255);
                        break;
                    case 6:
                        c = new Color32(76, 206, 234, 255);
                        break;
                    case 7:
                        c = new Color32(255, 255, 255, 255);
                        break;
                    case 8:
                        c = new Color32(255, 255, 255, 255);
                        break;
                }


                // Sets the color on this trail's own material instance, so only this particle
                // changes tint.
                tr.material.SetColor("_TintColor", c);
                ps.startColor = c;

                gt.text = "";
                // A player's point sends the particle to Player2 and an opponent's point to
                // Player1.
                if (bo_Oppo == false)
                {
                    bo_Op = false;
                    target = BattleCtrl.Instance.Player2;
                }
                else
                {
                    bo_Op = true;
                    target = BattleCtrl.Instance.Player1;
                }

                // Update adds n alone on arrival, whereas the Classic path adds num × combo.
                n = num;
                co = combo;

                // Target goes to z -0.2 while this particle sits at -0.25, so the 0.5 arrival test
                // below includes a 0.05 z gap.
                DateSetting.SetPositionZ(target, -0.2f);
            }

        }
        void Update()
        {
            if (target != null)
            {
                if (bo_move)
                {
                    if ((target.position - transform.position).magnitude > 0.5f)
                    {
                        targetdirection = target.position - transform.position;
                        // z is dropped so steering and speed stay in the XY plane.
                        targetdirection.z = 0;
                        targetdirection = targetdirection.normalized;
                        // Each frame the heading moves deltaTime × 5 of the way toward the target
                        // direction, about 8% per frame at 60 fps, while the speed stays 15 units
                        // per second.
                        direction.x += (targetdirection.x - direction.x) * Time.deltaTime * 5f;
                        direction.y += (targetdirection.y - direction.y) * Time.deltaTime * 5f;
                        transform.Translate(direction.normalized * Time.deltaTime * 15f);
                    }
                    else
                    {
                        bo_move = false;
                        if (bo_Op == false)
                        {
                            GameManager.CurrentScore += n;
                        }
                        else
                        {
                            GameManager.OpponentScore += n;
                        }

                        BattleCtrl.Instance.Shake(target);
                        ps.Play();
                        MusicCtrl.Instance.Play(10, false);
                        // Stopping the body holds the particle in place while the 0.4 s burst,
                        // shake and sound play.
                        GetComponent<Rigidbody>().velocity = Vector3.zero;
                        Destroy(gameObject, 0.4f);
                    }
                }
            }
            else
            {
                // Applied every frame while there is no target, as a continuous downward force
                // scaled by popup size.
                GetComponent<Rigidbody>().AddForce(new Vector3(0, -9f * transform.localScale.x, 0));
            }

        }
        void ClearAll()
        {
            Destroy(gameObject);
        }
        /// <summary>
        /// Fires ClearCombo before this instance subscribes in ComboAnim, so older banners are
        /// destroyed and this one survives. Only a popup at scale x exactly 1 becomes a banner; any
        /// other is destroyed. num picks combosp[num − 2], so combo 2 uses the first sprite and num
        /// must be from 2 to combosp.Length + 1.
        /// </summary>
        public void SetCombo(int num)
        {
            GameEventManager.TriggerClearCombo();
            if (transform.localScale.x == 1)
            {
                ComboSp.sprite = combosp[num - 2];
                ComboSp.enabled = true;
                StartCoroutine(ComboAnim());
            }
            else
            {
                Destroy(gameObject);
            }

        }
        /// <summary>
        /// Making the body kinematic stops physics moving the banner. It grows from 0.1 to 1.2 in
        /// 0.25 s, holds until 0.8 s, shrinks to 0 over 0.4 s and is destroyed at 1.3 s.
        /// </summary>
        IEnumerator ComboAnim()
        {
            GameEventManager.ClearCombo += new GameEventManager.GameEvent(ClearCombo);
            GetComponent<Rigidbody>().isKinematic = true;

            transform.localScale = new Vector3(0.1f, 0.1f, 1f);
            transform.position = new Vector3(0f, 2.5f, -0.25f);
            iTween.ScaleTo(gameObject, iTween.Hash(new object[] { "scale", new Vector3(1.2f, 1.2f, 1f), "time", 0.25f, "easetype", iTween.EaseType.easeOutBack }));
            yield return new WaitForSeconds(0.8f);
            iTween.ScaleTo(gameObject, iTween.Hash(new object[] { "scale", new Vector3(0f, 0f, 0f), "time", 0.4f, "easetype", iTween.EaseType.easeInBack }));
            yield return new WaitForSeconds(0.5f);
            Destroy(gameObject);
        }
        /// <summary>
        /// Runs when a newer combo banner starts and removes this one immediately.
        /// </summary>
        void ClearCombo()
        {
            StopCoroutine("ComboAnim");
            Destroy(gameObject);
        }
        /// <summary>
        /// iTween onupdate target for the Classic label; only the alpha changes, and the colour
        /// stays white.
        /// </summary>
        void Fade(float value)
        {
            gt.color = new Color(1f, 1f, 1f, value);
        }

    }

    public class BattleBoard : MonoBehaviour
    {
        /// <summary>
        /// The result is computed on activation, so bo_success must be set before the panel is
        /// enabled. Each enable also bumps screenshotNumber, so this showing gets a new screenshot
        /// name.
        /// </summary>
        private void OnEnable()
        {
            // Random.Range with ints excludes the upper bound, so index 0 to 7 covers all eight
            // tips.
            Tips.text = TipContent[Random.Range(0, TipContent.Length)];
            Btn_WatchAdv.SetActive(false);
            bo_reward = true;
            Reward.SetActive(true);
            Board1.SetActive(true);
            Board2.SetActive(false);
            ShareCtrl.screenshotNumber++;

            Success.SetActive(false);
            Fail.SetActive(false);
            ShareGold.text = "金币\n+" + GameManager.ShareReward;

            if (bo_success)
            {
                DateSetting.SetLocalPositionX(EFSuccess, 157);
                DateSetting.SetLocalPositionX(EFFail, -157);
                MusicCtrl.Instance.Play(11, false);
                Arrow.spriteId = 2;
                Trsocre.color = new Color32(33, 238, 77, 255);
                // Win points are 15 to 24 at PKRank 200 or below and 20 to 29 above it, since the
                // integer upper bound is excluded.
                if (GameManager.PKRank <= 200)
                {
                    Rscore = Random.Range(15, 25);
                }
                else
                {
                    Rscore = Random.Range(20, 30);
                }

                Success.SetActive(true);
                CheckAdv();
            }
            else
            {
                DateSetting.SetLocalPositionX(EFSuccess, -157);
                DateSetting.SetLocalPositionX(EFFail, 157);
                MusicCtrl.Instance.Play(0, false);
                Arrow.spriteId = 3;
                Trsocre.color = new Color32(238, 67, 33, 255);
                // Loss points are -30 to -21 at PKRank 200 or below and -25 to -16 above it.
                if (GameManager.PKRank <= 200)
                {
                    Rscore = Random.Range(-30, -20);
                }
                else
                {
                    Rscore = Random.Range(-25, -15);
                }
                Fail.SetActive(true);
                // Below 970 the button text offers the reset to 1000 that WatchAdv performs, while
                // the button itself stays hidden.
                if (GameManager.PKScore < 970)
                {
                    TWatchAdv.text = "点击回到1000积分";
                    Btn_WatchAdv.SetActive(false);
                }
            }
            // PKPunish holds Rscore only while PKScore is updated and is deleted at the end of
            // this method.
            BelviniaSixCornersHelp.SetInt("PKPunish", Rscore);
            Trsocre.text = Rscore.ToString();

            // Example: PKScore 1000 after a win of 18 becomes 1018.
            GameManager.PKScore += Rscore;

            if (bo_success)
            {
                GameManager.PKWinCount++;
            }
            BelviniaSixCornersHelp.DeleteKey("PKPunish");
        }
        /// <summary>
        /// Deleting the file and clearing the path makes Share capture again on the next showing;
        /// iTween.Stop with true also stops tweens on child objects.
        /// </summary>
        void OnDisable()
        { //关闭时 执行相应方法

            if (!string.IsNullOrEmpty(ShareCtrl.filename))
            {
                File.Delete(ShareCtrl.filename);
                ShareCtrl.filename = null;
            }
            iTween.Stop(gameObject, true);
            gameObject.SetActive(false);
        }
        private void CheckAdv()
        {
            Btn_WatchAdv.SetActive(false);
        }

        private void Share()
        {
            // Captures only when no screenshot exists at the current path, so repeated shares in
            // one showing reuse the same file.
            if (string.IsNullOrEmpty(ShareCtrl.filename) || !File.Exists(ShareCtrl.filename))
            {
                CaptureCamera(GameManager.Instance.UICamera, new Rect(0.5f, 0.5f, 640f, 1136f));
            }
        }

        public void refreshShare()
        {

        }

        public GameObject Success;
        public GameObject Fail;

        public tk2dSprite Arrow;
        public TextMesh Trsocre;

        public Text ShareGold;


        /// <summary>
        /// Below 1000, PKScore is raised back to 1000. Otherwise Rscore is added a second time and
        /// the text shows double: a win of 20 that already gave +20 gives +20 more and shows 40.
        /// DoubleScore counts these uses.
        /// </summary>
        private void WatchAdv()
        {
            if (GameManager.PKScore < 1000)
            {
                GameManager.PKScore = 1000;
                BelviniaSixCornersHelp.DeleteKey("PKPunish");
            }
            else
            {
                BelviniaSixCornersHelp.SetInt("DoubleScore", BelviniaSixCornersHelp.GetInt("DoubleScore", 0) + 1);
                Trsocre.text = (Rscore * 2).ToString();
                GameManager.PKScore += Rscore;
                BelviniaSixCornersHelp.DeleteKey("PKPunish");

            }
            Btn_WatchAdv.SetActive(false);
        }

        public GameObject Board1;
        public GameObject Board2;
        public GameObject Btn_WatchAdv;
        public TextMesh TWatchAdv;
        public Transform EFSuccess;
        public Transform EFFail;
        /// <summary>
        /// Static so the result can be set before the board is activated; OnEnable reads it.
        /// </summary>
        public static bool bo_success;

        private void BtnDown()
        {
            MusicCtrl.Instance.Play((int)MusicCtrl.SoundEnum.Button, false);
        }

        /// <summary>
        /// Renders the camera once into a 640×1136 RenderTexture with Board2 shown in place of
        /// Board1, then encodes the pixels as PNG and writes them to disk. The camera target and
        /// the active RenderTexture are reset before rt is destroyed so screen rendering resumes.
        /// </summary>
        void CaptureCamera(Camera camera, Rect rect)
        {
            Board1.SetActive(false);
            Board2.SetActive(true);
            // 创建一个RenderTexture对象  
            RenderTexture rt = new RenderTexture((int)rect.width, (int)rect.height, 0);
            // 临时设置相关相机的targetTexture为rt, 并手动渲染相关相机  
            camera.targetTexture = rt;
            camera.Render();
            // 激活这个rt, 并从中中读取像素。  
            RenderTexture.active = rt;
            Texture2D screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
            // Reads from the active RenderTexture starting at (0.5, 0.5) with the rect's size and
            // writes to the texture's origin.
            screenShot.ReadPixels(rect, 0, 0);
            screenShot.Apply();
            // 重置相关参数，以使用camera继续在屏幕上显示  
            camera.targetTexture = null;
            RenderTexture.active = null;

            Destroy(rt);
            // 最后将这些纹理数据，成一个png图片文件  
            byte[] bytes = screenShot.EncodeToPNG();
            Destroy(screenShot);
            // The file name uses ShareCtrl.screenshotNumber, so one showing reuses one file;
            // OnDisable deletes it.
            ShareCtrl.filename = Application.persistentDataPath + "/Screenshot" + ShareCtrl.screenshotNumber + ".png";//截图保存的路径  
            File.WriteAllBytes(ShareCtrl.filename, bytes);
            Board1.SetActive(true);
            Board2.SetActive(false);

        }

        /// <summary>
        /// This showing's point change, kept so WatchAdv can apply it again.
        /// </summary>
        int Rscore;
        public TextMesh Tips;
        string[] TipContent = new string[]
        {
            "挑战无极限，高分精彩由你创造！",
            "撩妹必备神器，今天你约了么？",
            "烧脑pk对战，挑战智力极限！",
            "超有创意的游戏，给你初恋般的感觉！",
            "畅享快乐,和无聊说拜拜！",
            "高分无极限，别对自己说不行！",
            "简约而不简单，小游戏也有大智慧！",
            "女神都在玩的游戏，还不快来邂逅你的心中的她！"
        };

        bool bo_reward = true;
        public GameObject Reward;
    }
}
