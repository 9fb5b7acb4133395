/*
 * Decides ad visibility from the TJAds tags: a channel tag always allows ads, any other non-empty
 * tag set defers to TJCfg.adOpen, and an empty set forbids them. Payment display is always off.
 */
using UnityEngine;

public class TJCfgHelp : MonoBehaviour {
	public static bool TJCfgCanShowAD()
	{
        Debug.Log("TJCfg" + TJCfg.adOpen.ToString());
        Debug.Log("TJAds.tags count"+ TJAds.tags.Count);

        if (TJAds.tags.Contains (TJAds.Tag.channel)) {

			Debug.Log("-----------------Tag.channel----------------------");
			return true;
		}

        // The early return above already guarantees that the channel test here is true.
        if (TJAds.tags.Count>=1 && !TJAds.tags.Contains(TJAds.Tag.channel))
        {
			Debug.Log("------Tag.no.channel-tags.Count >= 1---------------");
			if (TJCfg.adOpen)
            {
                return true;
            }
            else
            {
                return false;
            }
		}

		if (TJAds.tags.Count <= 0) {
			
			Debug.Log("------------------tags.Count<=0-------------------");
			return false;
		}
		return false;
	}

	public static bool TJCfgCanShowPay()
	{
		return false;
	} 
}
