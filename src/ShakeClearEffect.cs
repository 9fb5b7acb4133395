/*
 * Spawns a prefab copy every 0.1 s, each growing to five times its size over 0.6 s and then
 * destroyed, while the group fades in over 0.9 s. When the fade-in ends, spawning stops, the group
 * fades out over 0.6 s and the object destroys itself.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
namespace BubbleGo {

public class ShakeClearEffect : EXMonoBehaviour
{

    public CanvasGroup CG;
    public GameObject prefab;


    public override void EXStart()
    {
        base.EXStart();

        // The handle is kept so the fade callback can stop this otherwise endless loop.
        Coroutine coroutine = StartCoroutine(DoAnimation());
        CG.DOFade(1, 0.9f).OnComplete(() =>
        {
            StopCoroutine(coroutine);
            CG.DOFade(0, 0.6f).OnComplete(() =>
            {
                Destroy(gameObject);
            });
        });
    }

    IEnumerator DoAnimation()
    {

        while (true)
        {
            GameObject go = Instantiate(prefab);
            go.transform.SetParent(transform, false);
            go.transform.localPosition = Vector3.zero;
            go.transform.DOScale(Vector3.one * 5, 0.6f).OnComplete(() =>
            {
                // Each copy removes itself, so copies already spawned finish after the loop stops.
                Destroy(go);
            });
            yield return new WaitForSeconds(0.1f);
        }
    }
}
}
