/*
 * Decides from the ad tags, the config's ad switch and the app channel whether ads and payment may
 * be shown.
 */
using UnityEngine;

public class TJCfgHelp : MonoBehaviour {
    static public bool TJCfgCanShowAD()
    {
        Debug.Log("TJCfg" + TJCfg.adOpen);
        Debug.Log("TJAds.tags count" + TJAds.tags.Count);
        // A channel tag allows ads outright; other tags defer to TJCfg.adOpen; no tags, as on any
        // non-Android platform, means no ads. Each tags access refetches from Java.
        if (TJAds.tags.Contains(TJAds.Tag.channel))
        {
            Debug.Log("-----------------Tag.channel----------------------");
            return true;
        }

        else if (TJAds.tags.Count >= 1 && !TJAds.tags.Contains(TJAds.Tag.channel))
        {
            Debug.Log("------Tag.no.channel-tags.Count >= 1---------------");
            if (TJCfg.adOpen)
            {
                return true;
            }
            return false;
        }

        else if (TJAds.tags.Count <= 0)
        {
            Debug.Log("------------------tags.Count<=0-------------------");
            return false;
        }

        return false;
    }


    void Start()
    {

    }


    static public bool TJCfgCanShowPay()
    {
        // Exact, case-sensitive match.
        if (TJApp.channel.Equals("huawei"))
        {
            return true;
        }
        else
        {
            return false;
        }
    }


    // Update is called once per frame
    void Update () {
		
	}

  
   
}
