/*
 * Runs tutorial steps stored in DataManager.GuideDatas, grouped by ZoneId and taken in consecutive
 * id order. StartGuideZoneByID opens a zone, and ShowNextGuide advances one id at a time until it
 * reaches an id outside the zone. A step can clone named buttons into CopyButton and hide the
 * originals, place an arrow, show an NPC speech panel, play a sound and freeze time. The step ends
 * by clicking a clone, by a screen tap through OnClick, or by simulated axis input seen in Update.
 * All three paths go through ShowGuideOver, which restores the originals and the time scale and
 * then calls ShowNextGuide. During battle, Update also starts certain zones from the hero's
 * position, enemy distance and quest progress.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GuideUIControler : MonoBehaviour
{
    #region 全局变量
    public static GuideUIControler m_pIns;
    public Transform CopyButton;
    public Transform Arrow;
    public GameObject Mask; 
    public Transform GirlSay;
    private UILabel girlText, girlName;
    /// <summary>
    /// Originals hidden while their clones are shown. ShowGuideOver reactivates them and clears the
    /// list.
    /// </summary>
    private List<Transform> srcButton = new List<Transform>();
    public GuideData currGuide;
    public int ZoneID;
    public int GuideWhich;
    /// <summary>
    /// Makes the per-step actions in Update run once per step. ShowNextGuide resets it.
    /// </summary>
    private bool SpecialFlag;
    /// <summary>
    /// Time.timeScale saved when a step freezes time, restored in ShowGuideOver.
    /// </summary>
    private float beforeTime;
    /// <summary>
    /// Time.time when the current step was shown, used by OnClick for the tap delay.
    /// </summary>
    private float startTime;  

    #endregion

    #region Unity回调函数
    void Awake()
    {
        m_pIns = this;
    }

    #endregion

    #region 逻辑函数

    public bool StartGuideZoneByID(int ZoneID)
    {
        // Only one zone can run at a time. Zones already finished and sessions with isGuide off
        // are rejected.
        if (currGuide != null) return false;
        if (GameRunningData.Instance.FinishedGuideZoneID.Contains(ZoneID)) return false;
        if (!GameRunningData.Instance.isGuide) return false;
        var zones = new List<GuideData>();
        foreach (var data in DataManager.GuideDatas.Objects)
        {
            if (data.ZoneId == ZoneID) zones.Add(data);
        }
        // The list is never null here, so the check that matters is Count: an empty list means the
        // table has no rows for this zone.
        if (zones == null || zones.Count == 0) return false;

        gameObject.SetActive(true);
        Mask.SetActive(true);
        GirlSay.gameObject.SetActive(true);
        this.ZoneID = ZoneID;
        // Set one below the first row's id because ShowNextGuide increments before loading.
        // Example: the first row has Id 12, so GuideWhich becomes 11 and ShowNextGuide loads 12.
        this.GuideWhich = zones[0].Id - 1;
        ShowNextGuide();

        return true;
    }

    void Update()
    {
        #region 当在战斗中时
        if (Application.loadedLevelName.Equals("Battle"))
        {
            if (currGuide == null)
            {
                // With no active step and a last zone of 5, 6 or 7, zone 4 is attempted every
                // frame. StartGuideZoneByID rejects it once it is finished or another step is
                // running.
                if (ZoneID == 5 || ZoneID == 6 || ZoneID == 7)
                {
                    StartGuideZoneByID(4);
                }

                if (GameRunningData.Instance.LevelId == 0)
                {
                    #region 寻找神秘空投箱
                    if (GameRunningData.Instance.FinishedGuideZoneID.Contains(22) == false)
                    {
                        // Zone 22 starts once the hero's local x passes 15.2.
                        if (BattleScene.Instance.hero.transform.localPosition.x > 15.2f)
                            StartGuideZoneByID(22);
                    }
                    #endregion

                    #region 提示第一个敌人
                    if (GameRunningData.Instance.FinishedGuideZoneID.Contains(11) == false)
                    {
                        Hero hero = BattleScene.Instance.hero as Hero;
                        if (hero != null)
                        {
                            WeaponData w = hero.GetWeaponData(hero.weaponIndex);
                            // After one enemy starts zone 11, later calls in this loop return
                            // false because currGuide is already set.
                            foreach (var character in BattleScene.Instance.GetEnemies())
                                if (character is Zombie)
                                {
                                    // The offset is mirrored when the hero is flipped, so a
                                    // positive x always means in front. Enemies behind are
                                    // skipped. Example: offset (5, 0.5) with BulletsMaxRange 6 and
                                    // RangeY 1 starts zone 11.
                                    Vector3 off = character.transform.position - hero.transform.position;
                                    if (hero.Flipped)
                                    {
                                        off.x = -off.x;
                                    }
                                    if (off.x < 0f)
                                    {
                                        continue;
                                    }
                                    if (off.x <= w.BulletsMaxRange && Mathf.Abs(off.y) <= w.RangeY)
                                    {
                                        StartGuideZoneByID(11);
                                    }
                                }
                        }
                    }
                    #endregion

                    #region 快过线的时候，提示切换机甲
                    if (GameRunningData.Instance.FinishedGuideZoneID.Contains(28) == false)
                    {
                        // Zone 28 starts when the first objective's counter goes above 65. The
                        // mech control is initialised just before.
                        if (BattleScene.Instance.quest.objectives[0].counter > 65)
                        {
                            BattleUIController.Instance.mechControl.Init();
                            StartGuideZoneByID(28);
                        }
                    }
                    #endregion
                }
            }
            else
            {
                // 特殊处理，第1步引导战斗中的全屏
                if (GameRunningData.Instance.LevelId == 0 && currGuide.Id == 3)
                {
                    // Called every frame while step 3 of level 0 is active.
                    BattleUIController.Instance.battleGo.ShowGo();
                }
            }
        }
        #endregion
        
        // 当点了指定的摇杆后,显示 ShowGuideOver
        if (currGuide != null && !string.IsNullOrEmpty(currGuide.SimInput))
        {
            // SimInput is a comma list of axis names, and any nonzero axis ends the step. All
            // listed axes are reset to 0 so the same input does not also end the next step.
            string[] sims = currGuide.SimInput.Split(',');
            foreach (string sim in sims)
            {
                if (SimInput.GetAxis(sim) != 0)
                {
                    // 特殊处理，第3步引导准备好后，走出第一屏再继续
                    if (currGuide.Id == 3)
                    {
                        // Step 3 only ends once the hero's x reaches 1. The return skips the rest
                        // of Update for this frame.
                        if (BattleScene.Instance.hero.transform.position.x < 1) return;
                    }
                    
                    foreach (string currSim in sims)
                    {
                        SimInput.SetAxis(currSim, 0); 
                    }
                    ShowGuideOver();
                    break;
                }
            }
        }

        // 特殊处理，第9步时，进入武器界面选3号武器
        if (currGuide != null && currGuide.Id == 9 && !SpecialFlag && PanelWeaponControler.m_pIns.InitWeaponFlag)
        {
            // Runs once, after the weapon panel reports it has initialised.
            PanelWeaponControler.SelectWeapon = 4;
            SpecialFlag = true;
        }

        if (currGuide != null && currGuide.Id == 21 && !SpecialFlag)
        {
            PanelHeroControler.m_pIns.ScrollByID(0);
            SpecialFlag = true;
        }
    }

    public void ShowNextGuide()
    {
        SpecialFlag = false;
        startTime = Time.time;
        // Steps are looked up by id, so a zone's rows must have consecutive ids.
        GuideWhich += 1;
        currGuide = DataManager.GuideDatas.GetObject(GuideWhich);
        // A missing id or one from another zone ends the guide: currGuide becomes null, which lets
        // Update and StartGuideZoneByID start a new zone.
        if (currGuide == null || currGuide.ZoneId != ZoneID)
        {
            currGuide = null;
            Mask.SetActive(false);
            return;
        }
        GuideData nextGuide = DataManager.GuideDatas.GetObject(GuideWhich+1);
        // The zone is saved as finished when its last step is shown, before the player completes
        // it. Example: zone rows 12 and 13; while 13 is shown, id 14 belongs elsewhere, so the
        // zone is recorded.
        if (nextGuide == null || nextGuide.ZoneId != ZoneID)
        {
            GameRunningData.Instance.FinishedGuideZoneID.Add(ZoneID);
            GameRunningData.Save();
        }
        if (!string.IsNullOrEmpty(currGuide.CopyButton))
        {
            string[] buttons = currGuide.CopyButton.Split(',');
            CopyButton.gameObject.SetActive(true);
            foreach (string button in buttons)
            {
                // Paths are resolved under this object, and only buttons that are active are
                // copied.
                Transform srcButton = transform.Find(button);
                if (srcButton != null && srcButton.gameObject.activeSelf)
                {
                    CopyButtonGameObject(srcButton);
                }
            }
            // The originals are hidden after all copies exist, so only the clones stay visible.
            foreach (Transform tf in srcButton)
                tf.gameObject.SetActive(false);
        }
        else
        {
            CopyButton.gameObject.SetActive(false);
            // With no buttons to copy, the arrow is moved to (1000, 1000). ShowArrow then applies
            // this step's offsets on top.
            ShowArrow(new Vector3(1000, 1000));
        }
        if (!string.IsNullOrEmpty(currGuide.Text))
        {
            for (int i = 0; i < GirlSay.childCount; i++)
            {
                GirlSay.GetChild(i).gameObject.SetActive(false);
            }

            // A positive NPCPositionX selects the "Right" panel and any other value selects
            // "Left". Its children are filled by matching the names GirlText, GirlNme and NPC.
            Transform girlSayGUIText = GirlSay.SetChildActive(currGuide.NPCPositionX > 0 ? "Right" : "Left");
            for (int i = 0; i < girlSayGUIText.childCount; i++)
            {
                var child = girlSayGUIText.GetChild(i);

                if (child.name.Equals("GirlText"))
                {
                    child.GetComponent<UILabel>().text = currGuide.Text;
                }
                else if (child.name.Equals("GirlNme"))
                {
                    child.GetComponent<UILabel>().text = currGuide.NPCName;
                }
                else if (child.name.Equals("NPC"))
                {
                    child.SetChildActive(currGuide.NPCGameObject);
                }
            }
            girlSayGUIText.transform.localPosition = new Vector3(currGuide.NPCPositionX, currGuide.NPCPositionY);
        }
        else
        {
            // A step with no text hides every speech panel.
            GirlSay.SetChildActive(string.Empty);
            for (int i = 0; i < GirlSay.childCount; i++)
            {
                GirlSay.GetChild(i).gameObject.SetActive(false);
            }
        }

        AudioManager.PlaySound(currGuide.SoundPath);
        // Only a TimeScale of exactly 0 changes the time scale. The previous value is kept so
        // ShowGuideOver can restore it.
        if (currGuide.TimeScale == 0)
        {
            beforeTime = Time.timeScale;
            Time.timeScale = currGuide.TimeScale;
        }
    }

    public void ShowGuideOver()
    {
        AudioManager.PlaySound(AudioManager.SelectFilePath);
        // The list is initialised at declaration, so this only tests whether the step copied any
        // buttons. During step 10 the originals stay hidden.
        if (srcButton != null && srcButton.Count > 0)
        {
            foreach (var tf in srcButton)
            {
                if (currGuide.Id != 10) tf.gameObject.SetActive(true);
            }
            if (currGuide.ZoneId == 4)
            {
                // In zone 4 the clone's SwitchButton is disabled, so the first original's OnClick
                // is invoked here to perform the switch.
                srcButton[0].GetComponent<SwitchButton>().OnClick();
            }
            srcButton.Clear();
        }
        CopyButton.DestroyAllChild();
        CopyButton.gameObject.SetActive(false);
        ShowArrow(new Vector3(1000, 1000));
        if (currGuide.TimeScale == 0)
        {
            // Restored before ShowNextGuide, which may freeze time again for the next step.
            Time.timeScale = beforeTime;
        }
        ShowNextGuide();
    }

    void CopyButtonGameObject(Transform _srcButton)
    {
        srcButton.Add(_srcButton);
        // The clone copies the original's world position and rotation, and its scale is multiplied
        // by the step's LocalScale. The original is tracked so it can be restored later.
        Transform guideButton = Instantiate(_srcButton) as Transform;
        CopyButton.AttachChild(guideButton);
        guideButton.position = _srcButton.position;
        guideButton.rotation = _srcButton.rotation;
        guideButton.localScale = _srcButton.localScale*currGuide.LocalScale;
        if (currGuide.ZoneId == 4)
        {
            guideButton.gameObject.GetComponentInChildren<SwitchButton>().enabled = false;
        }
        UIButton uiButton = guideButton.gameObject.GetComponentInChildren<UIButton>();
        // A UIButton is added to a clone that lacks one, unless the step ends on a screen tap or
        // is step 3. Clicking any clone's UIButton then runs ShowGuideOver. When several buttons
        // are copied, the arrow ends at the last one.
        if (uiButton == null && !currGuide.TouchScreen && currGuide.Id != 3)
        {
            uiButton = NGUITools.AddMissingComponent<UIButton>(guideButton.gameObject);
        }
        if (uiButton != null)
        {
            EventDelegate eventDelegate = new EventDelegate(this, "ShowGuideOver");
            EventDelegate.Add(uiButton.onClick, eventDelegate);
        }
        ShowArrow(_srcButton.position);
    }

    /// <summary>
    /// Screen-tap handler. Time.time does not advance while the time scale is 0, so the
    /// TouchScreenDelayTime check is skipped for frozen steps. Step 16 waits until the hero panel
    /// has initialised. Only steps marked TouchScreen end on a tap, and in zone 12 the tap also
    /// shows the plane at the hero's x.
    /// </summary>
    public void OnClick()
    {
        if (Time.timeScale != 0)
        {
            if (Time.time - startTime < currGuide.TouchScreenDelayTime) return;
        }
        if (currGuide.Id == 16 && !PanelHeroControler.m_pIns.InitCharacterFlag) return;
        if (currGuide.TouchScreen)
        {
            if (currGuide.ZoneId == 12)
            {
                Character character = BattleScene.Instance.hero;
                BattleScene.Instance.ShowPlane(character.transform.position.x, false);
            }
            ShowGuideOver();
        }
    }

    void ShowArrow(Vector3 _position)
    {
        // With UseButtonPos the step offset is added to the button's position. Otherwise the arrow
        // is placed at the offset in local coordinates and the position passed in is discarded.
        // With no current step, only the position is set.
        Arrow.position = _position;
        if (currGuide != null)
        {
            if (currGuide.UseButtonPos)
            {
                Arrow.localPosition += new Vector3(currGuide.ShowArrowOffsetX, currGuide.ShowArrowOffsetY);
            }
            else
            {
                Arrow.localPosition = new Vector3(currGuide.ShowArrowOffsetX, currGuide.ShowArrowOffsetY);
            }
            Arrow.localEulerAngles = new Vector3(0, 0, currGuide.ArrowEulerAngles);
            Transform fingerAnim = Arrow.FindChild("FingerAnim");
            if (fingerAnim != null)
            {
                fingerAnim.gameObject.SetActive(currGuide.ShowFinger);
            }
            Transform arrowChild = Arrow.FindChild("ArrowChild");
            if (arrowChild != null)
            {
                arrowChild.gameObject.SetActive(currGuide.ShowArrow);
            }
        }
    }
    #endregion
}
