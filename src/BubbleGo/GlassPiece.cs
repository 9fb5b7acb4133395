/*
 * Plays a one-off shatter effect. Create spawns the prefab, whose EXAwake makes it Instance, and
 * places it under GameControl at the given world point. EXStart then bursts copies of each
 * template outward while fading the group, and the object destroys itself after 5 s.
 */
using System;
using UnityEngine;
using DG.Tweening;

namespace BubbleGo
{
    /// <summary>
    /// 玻璃片
    /// </summary>
    public class GlassPiece : EXMonoBehaviour
    {
        public static GlassPiece Instance;

        public CanvasGroup canvasGroup;

        public GameObject[] types;

        public override void EXAwake()
        {
            base.EXAwake();
            Instance = this;
        }

        public override void EXStart()
        {
            base.EXStart();
            StartCoroutine(DoAnimation());
        }

        private System.Collections.IEnumerator DoAnimation()
        {
            canvasGroup.DOFade(0, 5);
            foreach (GameObject go in types)
            {
                // Range with int bounds excludes the top value, so each template yields 9 to 11
                // pieces. The velocity is up to 2.1 in any direction plus 0.8 upward, so vertical
                // speed falls between -1.3 and 2.9.
                for (int i = UnityEngine.Random.Range(9, 12); i > 0; i--)
                {
                    GameObject glassPiece = GameObject.Instantiate(go);
                    glassPiece.transform.SetParent(transform, false);
                    glassPiece.transform.localPosition = Vector3.zero;
                    glassPiece.GetComponent<Rigidbody2D>().velocity = UnityEngine.Random.insideUnitCircle * 2.1f + Vector2.up * 0.8f;
                }
                // The template itself is hidden so only the flying copies show.
                go.SetActive(false);

            }
            yield return new WaitForSeconds(5);
            Destroy(gameObject);
        }

        /// <summary>
        /// 生成一个玻璃
        /// </summary>
        /// <param name="pos"></param>
        public static void Create(Vector2 pos)
        {
            // Instance is read right after New, so it must already refer to the piece just
            // created.
            PrefabManager.New("GlassPiece");
            Instance.transform.SetParent(GameControl.Instance.transform, false);
            Instance.transform.position = pos;

        }
    }
}
