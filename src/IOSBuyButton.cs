/*
 * Shows exactly one of two buy-button variants: the ios object when PGIAPManager's MobileType is
 * 100, otherwise the android object. It writes the matching text into the first UILabel under the
 * shown object, if there is one, and returns that object.
 */
using UnityEngine;

public class IOSBuyButton : MonoBehaviour {

    public GameObject ios;
    public GameObject android;

    public GameObject Show(string iosText, string androidText)
    {
        if (PGIAPManager.sharedInstance.MobileType == 100)
        {
            ios.SetActive(true);
            android.SetActive(false);
            if (ios.GetComponentInChildren<UILabel>() != null)
            {
                ios.GetComponentInChildren<UILabel>().text = iosText;
            }
            return ios;
        }
        else
        {
            ios.SetActive(false);
            android.SetActive(true);
            if (android.GetComponentInChildren<UILabel>() != null)
            {
                android.GetComponentInChildren<UILabel>().text = androidText;
            }
            return android;
        }
    }

}
