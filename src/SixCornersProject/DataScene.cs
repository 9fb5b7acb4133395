/*
 * Drives the profile panel. On enable it shows Board2 in read-only mode, with the name, age and
 * gender copied from GameManager into working fields. EnterEditor switches the inputs on, the
 * edit-end handlers change only the working fields, and CheckClick writes them back to GameManager
 * and leaves edit mode. On disable it stops the tweens and shrinks both boards so they scale up
 * again next time.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SixCornersProject
{
    /// <summary>
    /// 按钮控制，面板的显示和隐藏等，不包括场景之间的切换
    /// </summary>
    public class DataScene : MonoBehaviour
    {
        public GameObject Board1;
        public GameObject Board2;
        public GameObject EditorMode;
        public GameObject CommonMode;
        public Mask NameMask;

        public InputField EditorName;
        public InputField EditorAge;

        public tk2dSprite Btn_Gender;

        /// <summary>
        /// Working copies of the profile; edits land here and reach GameManager only in CheckClick.
        /// </summary>
        private string LsName;
        private int LsAge;
        private int LsGender;

        private void OnEnable()
        {
            ShowBoard2();
        }

        private void OnDisable()
        {
            iTween.Stop(this.gameObject, true);
            // Boards are reset to a tenth of full size so the next ScaleTo grows them from there.
            Board1.transform.localScale = new Vector3(0.1f, 0.1f, 1f);
            Board2.transform.localScale = new Vector3(0.1f, 0.1f, 1f);
            Board1.SetActive(false);
            Board2.SetActive(false);
        }

        private void ShowBoard1()
        {
            Board1.SetActive(true);
            iTween.ScaleTo(Board1, iTween.Hash(
                                        "scale", Vector3.one,
                                        "time", 0.5f,
                                        "easetype", iTween.EaseType.easeOutBack
                                  ));
        }

        private void ShowBoard2()
        {
            ExitEditor();
            LsGender = GameManager.MyGender;
            // Gender sprites start at index 6, so gender 0, 1 and 2 use sprites 6, 7 and 8.
            Btn_Gender.spriteId = LsGender + 6;
            LsName = GameManager.MyName;
            LsAge = GameManager.MyAge;
            EditorName.text = LsName;
            EditorAge.text = LsAge.ToString();
            Board2.SetActive(true);
            iTween.ScaleTo(Board2, iTween.Hash(
                                       "scale", Vector3.one,
                                       "time", 0.5f,
                                       "easetype", iTween.EaseType.easeOutBack
                                       ));
        }

        /// <summary>
        /// 进入编辑模式
        /// </summary>
        private void EnterEditor()
        {
            EditorMode.SetActive(true);
            CommonMode.SetActive(false);
            EditorAge.enabled = true;
            EditorName.enabled = true;
            NameMask.enabled = true;
            // The gender button's collider follows edit mode, so the button can be clicked only
            // while editing.
            Btn_Gender.GetComponent<BoxCollider>().enabled = true;
        }
        /// <summary>
        /// 退出编辑模式
        /// </summary>
        private void ExitEditor()
        {
            EditorMode.SetActive(false);
            CommonMode.SetActive(true);
            EditorAge.enabled = false;
            EditorName.enabled = false;
            NameMask.enabled = false;
            Btn_Gender.GetComponent<BoxCollider>().enabled = false;
        }
        private void EditorClick()
        {
            LORMEMEX.Event("Edit");
            EnterEditor();
        }

        private void CheckClick()
        {
            LORMEMEX.Event("Finish");
            GameManager.MyName = LsName;
            GameManager.MyGender = LsGender;
            GameManager.MyAge = LsAge;
            ExitEditor();
        }

        private void ChangeGender()
        {
            LsGender++;
            // Gender cycles through 0, 1 and 2: after 2 the increment gives 3, which Repeat wraps
            // to 0.
            LsGender = (int)Mathf.Repeat(LsGender, 3);
            Btn_Gender.spriteId = LsGender + 6;
        }

        public void NameEditorEnd(string s)
        {
            // A name containing any sensitive word is rejected: the field reverts to the last
            // accepted name and a tip is shown.
            foreach (string i in DataManager.Sensitive)
            {
                if (s.Contains(i))
                {
                    EditorName.text = LsName;
                    GameManager.Instance.Tips.SetText(19, 0, 0);
                    return;
                }
            }
            LsName = s;
        }
        public void AgeEditorEnd(string s)
        {
            // An empty field, or one too long for an int, goes back to the previous age.
            int age;
            if (!int.TryParse(s, out age))
            {
                EditorAge.text = LsAge.ToString();
                return;
            }
            LsAge = age;
        }
        private void BtnDown()
        {
            MusicCtrl.Instance.Play((int)MusicCtrl.SoundEnum.Button, false);
        }

        private void Close()
        {
            GameManager.Instance.CloseScene(GameManager.CurrentScene);
        }
    }
}
