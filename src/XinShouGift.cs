/*
 * Shows a repeating 180-second countdown. Once per real-time second it computes the start second
 * saved under "XinShou" plus freeTime minus the server second. At zero it saves the current second
 * as the new start, which restarts the cycle. Example: start 1000, now 1100 leaves 80.
 */
using UnityEngine;

public class XinShouGift : Gift
{
    public static int freeTime = 180;
    public UILabel FreeTimeLeft;
    private float timeTemp;
    private int XinShou;
    void OnEnable()
    {
        timeTemp = 0;
        // If nothing is saved the start is 0, so the first update hits zero and saves the current
        // time.
        XinShou = GameRunningData.LoadData("XinShou", 0);
    }

    // Update is called once per frame
    void Update()
    {
        // timeTemp starts at 0, so the label is filled on the first frame and then refreshed every
        // second.
        timeTemp -= RealTime.deltaTime;
        if (timeTemp < 0)
        {
            timeTemp = 1;
            var curtime = (int)(ServerTime.Instance.GetTime().currenttimemillis()/1000);
            int left = XinShou + freeTime - curtime ;
            if (left <= 0)
            {
                GameRunningData.SaveData("XinShou", curtime);
                XinShou = curtime;
                left = 0;
            }
            FreeTimeLeft.text = Util.ToTimeMinutes(left);
        }
    }


}
