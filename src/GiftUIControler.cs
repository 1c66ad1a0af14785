/*
 * Pages through gift zones 1 to 3. For each zone it activates the child named after the zone id
 * under GiftRoot and Tips, and fills that panel through GiftUIControl. Zone 2 is built at runtime
 * from gift data of Type 2, skipping entries that Util reports as already owned. If none are left,
 * the paging limit drops to 2 and the view moves on in the direction it came from. Left/right
 * clicks change currZoneID, update button visibility and reload the zone.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GiftUIControler : MonoBehaviour
{
    #region 全局变量
	public static GiftUIControler m_pIns;

    /// <summary>
    /// Upper limit for the right button. It is lowered to 2 once zone 2 turns out empty and is
    /// never raised again in this class.
    /// </summary>
    private int MaxZone = 3;
    public int currZoneID = -1;
    public Transform GiftRoot;
    public Transform ChaoZhiRoot;
    public Transform Tips;
    public GameObject leftButton;
    public GameObject rightButton;
    #endregion

    #region Unity回调函数
    void Awake()
    {
        m_pIns = this;
        currZoneID = -1;
        MaxZone = 3;
        gameObject.SetActive(false);
    }

    // Use this for initialization
    void Start()
    {
        currZoneID = 1;
        LeftRightRefresh();
        InitLevelData(currZoneID);
    }

    void OnEnable()
    {
        Refresh();
    }
    #endregion

    #region 逻辑函数

    public void Refresh()
    {
        InitLevelData(currZoneID);
    }

    public void InitLevelData(int ZoneId, bool leftFlag = true)
    {
        var GiftPanel  = GiftRoot.SetChildActive(ZoneId.ToString());
        var TipsPanel  = Tips.SetChildActive(ZoneId.ToString());
		
		switch (ZoneId)
		{
            case 1:
                GiftUIControl.Instance.ShowDAOJV(GiftPanel);
			    break;
		   case 2:
               var CHAOZHIList = new List<GiftData>();
       		   foreach (var GiftData in DataManager.GiftDatas.Objects)
       		   {      
				    if (GiftData.Type==2)
				    {
				        CHAOZHIList.Add(GiftData);
				    }
			   }
               // Previous rows are destroyed each time, so a refresh rebuilds the list from
               // scratch.
               ChaoZhiRoot.DestroyAllChild();
               int index = 0;

	            foreach (var tempData in CHAOZHIList)
	            {
	                if(Util.IsHaveWeapon(tempData.Gift1ExtraData)||Util.IsHaveHeroOrMech(tempData.Gift2ExtraData)) continue;
	                var chaozhiGO = PoolManager.Instance.BorrowResource(PoolManager.GiftFilePath).transform;
	                ChaoZhiRoot.AttachChild(chaozhiGO);
	                // Rows stack downward in steps of 120: the first at y 0, the third at y −240.
	                chaozhiGO.localPosition = new Vector3(0, -120 * index, 0);
	                ++index;
	                GiftUIControl.Instance.ShowCHAOZHI(tempData, chaozhiGO);

	            }

	            // Zone 2 is skipped when empty. With leftFlag true (reached via LeftOnClick,
	            // Refresh or Start) it steps back to zone 1. When reached via RightOnClick it
	            // steps forward to zone 3, where the right button hides because 3 < MaxZone is
	            // false.
	            if (index == 0)
	            {
	                MaxZone = 2;
                    if(leftFlag)LeftOnClick();
                    else RightOnClick();
	            }
                break;
           case 3:
                GiftUIControl.Instance.ShowHUANGJIN(GiftPanel);
			    break;
		}
    }

    public void LeftOnClick()
    {
        currZoneID -= 1;
        // Only the lower bound is clamped here. RightOnClick has no upper clamp and depends on the
        // right button being hidden at MaxZone.
        if (currZoneID < 1) currZoneID = 1;
        LeftRightRefresh();
        InitLevelData(currZoneID);
    }

    public void RightOnClick()
    {
        currZoneID += 1;
        LeftRightRefresh();
        InitLevelData(currZoneID,false);
    }

    void LeftRightRefresh()
    {
        rightButton.SetActive(currZoneID < MaxZone);
        leftButton.SetActive(currZoneID>1); 

    }
    #endregion
}
