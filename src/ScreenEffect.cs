/*
 * Flashes a white overlay: it fades to 0.7 alpha in 0.2 s, holds until 0.3 s, fades out over 0.5 s
 * and is destroyed as that fade ends.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
namespace BubbleGo {

public class ScreenEffect : EXMonoBehaviour
{
    public Image image;

    public override void EXStart()
    {
        base.EXStart();

        StartCoroutine(DoAction());
    }

    private IEnumerator DoAction()
    {
        image.color = new Color(1, 1, 1, 0);
        image.DOColor(new Color(1, 1, 1, 0.7f), 0.2f);

        yield return new WaitForSeconds(0.3f);

        image.DOColor(new Color(1, 1, 1, 0), 0.5f);
        Destroy(gameObject, 0.5f);
    }

    public override void EXUpdate()
    {
        base.EXUpdate();

        // Runs every frame so the flash stays drawn over siblings added later.
        transform.SetAsLastSibling();
    }
}
}
