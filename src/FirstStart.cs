/*
 * Shows a consent panel until the player ticks hasRead and confirms; the stored FirstStart flag
 * then hides the panel on every later start.
 */
using UnityEngine;
using UnityEngine.UI;

public class FirstStart : MonoBehaviour
{
    public Toggle hasRead;

    private void Start()
    {
        if (PlayerPrefs.GetInt("FirstStart", 0) != 0)
        {
            gameObject.SetActive(false);
        }
    }
    public void FirstStartGame()
    {
        if (hasRead.isOn)
        {
            gameObject.SetActive(false);
            // Start treats any nonzero value as already accepted.
            PlayerPrefs.SetInt("FirstStart", 1);
        }
        else
        {
            TJApp.ShowToast("需要先同意用户协议和隐私政策");
        }
    }
    public void yhxy()
    {
        VELMENEX.APP.Api.UserAgreement();
    }
    public void yszc()
    {
        VELMENEX.APP.Api.PrivacyPolicy();
    }
}
