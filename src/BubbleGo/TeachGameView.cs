/*
 * Plays a looping tutorial demo. On start it shows or hides the prop hint depending on propType
 * and picks the tutorial level by teachId. It then repeatedly spawns a TeachGameControl under
 * controlContent, lets it run for five seconds and destroys it. Destroying this view reports the
 * end of teaching to GameControl.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace BubbleGo
{
    public class TeachGameView : View<TeachGameView>
    {
        public Transform controlContent;
        public Text titleText;
        public GameObject clickGO;
        public Image clickIconImage;
        public int teachId;
        public PropType propType;
        LevelData levelData;

        public override void EXOnDestroy()
        {
            base.EXOnDestroy();
            GameControl.Instance.TeachingEnd();
        }

        public override void EXStart()
        {
            base.EXStart();
            if (propType != PropType.None)
            {
                clickIconImage.sprite = SpriteManager.Load(Prop.NormalIconPath(propType));
            }
            else
            {
                clickGO.SetActive(false);
            }
            // teachId must be a valid index or key into GameData.TeachLevels.
            this.levelData = GameData.TeachLevels[teachId];
            StartCoroutine(DoTeaching());
        }

        IEnumerator DoTeaching()
        {
            while (true)
            {
                PrefabManager.New("TeachGameControl");
                // The loop reaches the new copy only through TeachGameControl.Instance, so that
                // field must point at the object just spawned by PrefabManager.New.
                TeachGameControl.Instance.transform.SetParent(controlContent, false);
                TeachGameControl.Instance.selectLevel = levelData;
                yield return new WaitForSeconds(5.0f);
                Destroy(TeachGameControl.Instance.gameObject);
            }
        }

    }
}
