/*
 * A prompt box kept as a single instance. Create destroys the previous box, instantiates the
 * "PromptBox" prefab, fills the left or right layout and places it just above a given point in the
 * current view. Each box pops in with an elastic scale, lives for 3 s of fixed time, then shrinks
 * and destroys itself.
 */
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
namespace BubbleGo
{
    public class PromptBox : EXMonoBehaviour
    {
        public static PromptBox Instance;
        public GameObject leftBox;
        public GameObject rightBox;

        public Image leftIcon;
        public Image rightIcon;
        public Text leftText;
        public Text rightText;
        public Text leftNameText;
        public Text rightNameText;

        public bool touchClose = false;

        private float lifeTime = 3f;

        public override void EXAwake()
        {
            base.EXAwake();
            Instance = this;
        }

        public override void EXStart()
        {
            base.EXStart();
            transform.localScale = Vector3.zero;
            transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutElastic);
        }

        public void DoOut()
        {
            // enabled doubles as a one-shot flag, so calls after the first do nothing and the
            // shrink tween starts only once.
            if (enabled == false)
                return;

            enabled = false;
            transform.DOScale(Vector3.zero, 0.3f).OnComplete(delegate
            {
                Destroy(gameObject);
            });
        }

        public override void EXFixedUpdate()
        {
            base.EXFixedUpdate();
            lifeTime -= Time.fixedDeltaTime;
            if (lifeTime < 0)
            {
                DoOut();
            }
        }
        private void Set(string text, string name, string icon, int dir)
        {
            // dir 1 fills the left box and 2 the right; any other value changes nothing. A null
            // icon keeps the sprite already on the prefab.
            switch (dir)
            {
                case 1:
                    leftBox.SetActive(true);
                    rightBox.SetActive(false);
                    leftText.text = text;
                    leftNameText.text = name;
                    if (icon != null)
                        leftIcon.sprite = SpriteManager.Load(icon);
                    break;

                case 2:
                    leftBox.SetActive(false);
                    rightBox.SetActive(true);
                    rightText.text = text;
                    rightNameText.text = name;
                    if (icon != null)
                        rightIcon.sprite = SpriteManager.Load(icon);
                    break;
            }
        }

        //创建对话框
        public static PromptBox Create(Vector2 pos, string text, string name = null, string icon = null, int dir = 0)
        {
            if (Instance != null)
            {
                Destroy(Instance.gameObject);
            }
            // dir 0 picks a side at random; Random.Range with int bounds excludes the upper one,
            // so it gives 1 or 2.
            if (dir == 0)
            {
                dir = Random.Range(1, 3);
            }
            // Relies on the new box's EXAwake having set Instance during PrefabManager.New, since
            // Set and the placement below both go through Instance.
            PrefabManager.New("PromptBox");
            Instance.Set(text, name, icon, dir);
            Instance.transform.SetParent(ViewRoot.Main.CurrentView.transform, false);
            // The 20-unit lift is divided by ViewRoot.WorldScale.
            Instance.transform.position = pos + 20 * Vector2.up / ViewRoot.WorldScale;
            return Instance;
        }
    }
}
