/*
 * Shows a random word of praise: on awake it moves under the current GameView, and on start it
 * plays a sound and picks one of five phrases, which it localizes. It then slides in from one
 * screen height below, waits, slides out upward and destroys itself.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
namespace BubbleGo {

public class ScorePrompt : EXMonoBehaviour
{

    public Text infoInfo;

    public override void EXAwake()
    {
        base.EXAwake();

        transform.SetParent(View<GameView>.Current.transform, false);
    }

    public override void EXStart()
    {
        base.EXStart();

        StartCoroutine(DoAction());
    }

    private IEnumerator DoAction()
    {
        SoundManager.Play("new/compliment.ogg");
        string info = null;
        // The integer Range excludes its upper bound, so the cases 0 to 4 cover every result.
        switch (Random.Range(0, 5))
        {
            case 0:
                info = "Good Shoot";
                break;
            case 1:
                info = "Nice";
                break;
            case 2:
                info = "Perfect";
                break;
            case 3:
                info = "Great";
                break;
            case 4:
                info = "Excellent";
                break;
        }

        infoInfo.text = LanguageManager.Get(info);

        transform.localPosition = Vector2.down * ViewRoot.GameResolution.y;
        // Waits one frame before the tween starts.
        yield return 1;

        transform.DOLocalMoveY(0, 0.9f);

        // The 1.2 s includes the 0.9 s slide-in, so the word rests for about 0.3 s before it
        // leaves.
        yield return new WaitForSeconds(1.2f);

        transform.DOLocalMoveY(ViewRoot.GameResolution.y, 0.9f).OnComplete(() =>
        {
            Destroy(gameObject);
        });
    }
}
}
