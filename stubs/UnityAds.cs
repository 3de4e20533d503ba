// Stand-in for the ad service, which is not rebuilt: it shows nothing and records each ad asked for.
using System.Collections.Generic;
using UnityEngine;

public class UnityAds : MonoBehaviour
{
    public List<string> adsShown = new List<string>();

    public void ShowAd(string placement)
    {
        adsShown.Add(placement);
        Debug.Log("UnityAds.ShowAd " + placement);
    }
}
