/*
 * Pops the object in from zero scale on enable; Explode spawns the Ex prefab under ExPos at local
 * z -0.15 and fades ExPos out over 0.5 s, while Init fades it back in.
 */
namespace SixCornersProject
{
using UnityEngine;

public class StarExplain : MonoBehaviour {

    public GameObject Ex;
    public Transform ExPos;

    void OnEnable()
    {
        iTween.ScaleFrom(gameObject, iTween.Hash("scale", Vector3.zero, "time", 0.3f,"easetype",iTween.EaseType.easeOutBack));
    }


    void Init()
    {
        iTween.FadeTo(ExPos.gameObject, 1.0f, 0.1f);
    }

    void Explode()
    {
        GameObject e = Instantiate(Ex, ExPos.position, Quaternion.identity) as GameObject;
        e.transform.parent = ExPos;
        DateSetting.SetLocalPositionZ(e.transform, -0.15f);
        iTween.FadeTo(ExPos.gameObject, 0f, 0.5f);
    }

}
}
