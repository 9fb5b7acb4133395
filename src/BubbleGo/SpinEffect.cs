/*
 * Spinning visual effect. Create spawns the prefab through PrefabManager, reads the static
 * Instance that the new object's EXAwake sets, and spins it at a fixed angular velocity. Remove
 * fades the CanvasGroup out over one second and then destroys the object.
 */
using DG.Tweening;
using UnityEngine;

namespace BubbleGo {
  public class SpinEffect : EXMonoBehaviour {
    public static SpinEffect Instance;

    public Rigidbody2D rb2d;

    public CanvasGroup CG;

    public override void EXAwake () {
      base.EXAwake();
      Instance = this;
    }

    public override void EXFixedUpdate () {
      base.EXFixedUpdate();
    }

    void DoSpin () {
      // A negative angular velocity in Unity 2D turns clockwise, here at 1500 degrees per second.
      rb2d.angularVelocity = -1500;
    }

    public void Remove () {
      CG.DOFade(0, 1).OnComplete(() => {
        Destroy(gameObject);
      });
    }

    public static SpinEffect Create () {
      PrefabManager.New("SpinEffect");
      Instance.DoSpin();
      return Instance;
    }
  }
}
