/*
 * Grants a one-time set of props to devices whose IMEI matches fixed values. The object stays
 * visible only while a matching device has not yet claimed the grant. The claimed flag is kept in
 * prefixed PlayerPrefs as the string form of a bool.
 */
using UnityEngine;
namespace BubbleGo {

public class IMEIHelp : MonoBehaviour {

	public static IMEIHelp Instance = null;
	private string IMEI = "test";
	void Awake()
	{
		Instance = this;
	}
	// Use this for initialization
	void Start () {

		if (IMEI == "000000000000011" || IMEI == "000000000000012" || IMEI=="000000000000013")
		{
			gameObject.SetActive (!HasGiveGift);
		}
		else
		{
			gameObject.SetActive (false);
		}
	}

	void OnEnable()
	{
		
	}

	private AndroidJavaObject jc;

	public static bool HasGiveGift
    {
        get
        {
            // A missing key defaults to False; stored values come from bool.ToString, which
            // bool.Parse reads back.
            return bool.Parse(BelviniaBubbleGoPlayerprefsHelp.GetString("HasGiveGift", bool.FalseString));
        }
        set
        {
            BelviniaBubbleGoPlayerprefsHelp.SetString("HasGiveGift", value.ToString());
            Debug.Log(value.ToString() + "-------");
        }
    }

	public void CheckIMEIGiveGift()
    {
		// The flag makes the grant one-time: once it is set, later calls add nothing.
		if (!HasGiveGift)
        {
			if (IMEI == "000000000000014" ||
				IMEI == "000000000000015" ||
				IMEI == "000000000000013")
			{
				Prop.ChangeCount(PropType.刷新顺序, 55);
				Prop.ChangeCount(PropType.震荡消除, 55);
				Prop.ChangeCount(PropType.炸弹消除, 55);
				Prop.ChangeCount(PropType.Laser, 55);
				TJApp.ShowToast("补单成功");
				HasGiveGift = true;
                gameObject.SetActive(!HasGiveGift);
                Debug.Log("补单成功");
			}
		}
	}

	// Update is called once per frame
	void Update () {
	}
}
}
