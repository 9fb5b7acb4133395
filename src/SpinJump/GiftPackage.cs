/*
 * Redeems gift codes typed into a text field: CheckPassword matches the input against a fixed set
 * of prefixes, parses the number that follows, and for a valid code grants gold and unlocks one
 * ball skin through GameManager and PlayerPrefs. Each prefix redeems only once, tracked by a
 * GameManager gift-package key. Feedback comes from PromitText, a three-second message, and
 * ShowInfo, which opens a result panel and refreshes every shop SkinItem so the new skin shows as
 * unlocked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SpinJump
{
    public class GiftPackage : MonoBehaviour
    {
        public Text promptText;
        public InputField inputField;
        public Text infoText;
        public GameObject infoPanel;
        /// <summary>
        /// A prefix's position plus one becomes the head that picks the reward in CheckPassword.
        /// </summary>
        private string[] infos = new string[] { "AHLQQ", "BHLQQ", "CHLQQ", "DHLQQ" };
        private void Awake()
        {
            promptText.text = "请在下方输入兑换码";
            // Nine characters fit a five-character prefix plus up to four digits, matching the 1
            // to 9999 range accepted later.
            inputField.characterLimit = 9;
        }

        void OnEnable()
        {
            promptText.text = "请在下方输入兑换码";
        }

        void OnDisable()
        {
            // Reopening the panel, for example after CancelClick, starts with an empty field.
            inputField.text = "";
        }

        public void CheckPassword()
        {
            string str = inputField.text;
            bool flag = false;
            for (int i = 0; i < infos.Length; i++)
            {
                if (str.Contains(infos[i]))
                {
                    flag = true;
                }
            }
            if (!flag)
            {
                StartCoroutine(PromitText("兑换码错误！"));
                return;
            }
            string head = "";
            string num = "";
            // If several prefixes occur, the one latest in the array wins, since each match
            // overwrites head and num; Replace strips the prefix, so the second prefix followed by
            // 42 gives head "2" and num "42".
            for (int i = 0; i < infos.Length; i++)
            {
                if (str.Contains(infos[i]))
                {
                    head = (i + 1).ToString();
                    num = str.Replace(infos[i], "");
                }
            }
            int Num;
            // A leftover that isn't a plain integer, including an empty string when only a prefix
            // was typed, makes Parse throw and is reported as a wrong code.
            try { Num = int.Parse(num); }
            catch (System.Exception e) { StartCoroutine(PromitText("兑换码错误！")); Debug.Log("兑换码数字错误" + e); return; }
            // Numbers outside 1 to 9999 fall through with no reward and no message.
            if (Num >= 1 && Num <= 9999)
            {
                ///////////////雪花皮肤兑换码//////////////////////
                if (head == "1")
                {
                    // The key is head plus this fixed 1, so every number under one prefix maps to
                    // the same key and only the first redeems.
                    int id = 1;
                    //雪花皮肤
                    
                    if (!GameManager.IsGiftPackage(head + id.ToString()))
                    {
                        GameManager.Gold += 10;
                        PlayerPrefs.SetInt("SpinJumpskin8", 1);
                        GameManager.SetGiftPackage(head + id.ToString(), "true"); ;
                        StartCoroutine(PromitText("恭喜，兑换成功"));
                        ShowInfo("恭喜获得\n10金币\n雪花皮肤");
                        
                    }
                    else
                    {
                        StartCoroutine(PromitText("你已经兑换过了！")); ;
                    }
                }
                //精灵球皮肤
                                             
                else if (head == "2")
                {
                    // Same flow as head 1 with a different skin key; heads 3 and 4 follow it too.
                    int id = 1;                                 
                    if (!GameManager.IsGiftPackage(head + id.ToString()))
                    {
                        GameManager.Gold += 10;
                        PlayerPrefs.SetInt("SpinJumpskin15", 1);
                        GameManager.SetGiftPackage(head + id.ToString(), "true");
                        StartCoroutine(PromitText("恭喜，兑换成功"));
                        ShowInfo("恭喜获得\n10金币\n精灵球皮肤");
                        
                    }
                    else
                    {
                        StartCoroutine(PromitText("你已经兑换过了！")); ;
                    }
                }
                //皮球皮肤
                else if (head == "3")
                {
                    int id = 1;
                    if (!GameManager.IsGiftPackage(head + id.ToString()))
                    {
                        GameManager.Gold += 10;
                        PlayerPrefs.SetInt("SpinJumpskin2", 1);
                        GameManager.SetGiftPackage(head + id.ToString(), "true");
                        StartCoroutine(PromitText("恭喜，兑换成功"));
                        ShowInfo("恭喜获得\n10金币\n皮球皮肤");
                        
                    }
                    else
                    {
                        StartCoroutine(PromitText("你已经兑换过了！")); ;
                    }
                }
                //黄糖果皮肤
                else if (head == "4")
                {
                    int id = 1;
                    if (!GameManager.IsGiftPackage(head + id.ToString()))
                    {
                        GameManager.Gold += 10;
                        PlayerPrefs.SetInt("SpinJumpskin3", 1);
                        GameManager.SetGiftPackage(head + id.ToString(), "true");
                        StartCoroutine(PromitText("恭喜，兑换成功"));
                        ShowInfo("恭喜获得\n10金币\n黄糖果皮肤");
                        
                    }
                    else
                    {
                        StartCoroutine(PromitText("你已经兑换过了！")); ;
                    }
                }
            }
        }

        public void CancelClick()
        {
            this.gameObject.SetActive(false);
        }

        /// <summary>
        /// As a coroutine on this component it stops if the panel is deactivated first; OnEnable
        /// then restores the prompt.
        /// </summary>
        IEnumerator PromitText(string str)
        {
            promptText.text = str;
            yield return new WaitForSeconds(3f);
            promptText.text = "请在下方输入兑换码";
        }

        /// <summary>
        /// Refreshes shop tiles so they follow the PlayerPrefs flag just written; with an empty
        /// skinList only the panel changes.
        /// </summary>
        void ShowInfo(string str)
        {
            infoPanel.SetActive(true);
            
            if (ChooseScene.instance.skinList.Count > 0)
            {
                for (int i = 0; i < ChooseScene.instance.skinList.Count; i++)
                {                                  
                    ChooseScene.instance.skinList[i].GetComponent<SkinItem>().UpdateSkin();                                      
                }
            }
            infoText.text = str;
        }

        public void IncentOk()
        {
            infoPanel.SetActive(false);
        }
    }

}
