/*
 * Drives the main menu scene. Awake caps the frame rate, keeps the screen on, registers the
 * instance in m_pIns and loads GameRunningData, which Start then reads to choose which gift icons
 * to show. Start restarts any gift countdown that has run out. For a player whose CurrLevel is not
 * -1 it initialises the icons; for CurrLevel -1 it hides them. Escape, the exit handlers and the
 * start button all branch on CurrLevel -1, which sends a new player straight to the Battle scene
 * or lets them exit at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainmenuUIControler : MonoBehaviour
{

    /// <summary>
    /// Set in Awake and cleared in Sound, so other code sees null once the scene change has begun.
    /// </summary>
    public static MainmenuUIControler m_pIns;

    public GameObject Setting;

    public GameObject Exit;

    public GameObject ExitButton;

    public GameObject Tousu;

    public GameObject TousuButton;

    /// <summary>
    /// Set by the first Invoke_Exit call that shows a gift. The next call with it set exits the
    /// app, so the gift is offered only once per exit attempt.
    /// </summary>
    public bool ExitFlag;

	public ProbablyDisplayIcon m_Dhjl;
	public ProbablyDisplayIcon m_Beginner;
	public ProbablyDisplayIcon m_GoldIcon;
	public ProbablyDisplayIcon m_BattleIcon;
	public ProbablyDisplayIcon m_SummerIcon;
	public ProbablyDisplayIcon m_WeekendIcon;

    void Awake()
    {
        Application.targetFrameRate = 30;
        m_pIns = this;
        // -1 is SleepTimeout.NeverSleep, so the device screen stays on while the game runs.
        Screen.sleepTimeout = -1;		
		System.Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");

        // Loaded in Awake so GameRunningData.Instance is ready before any Start in the scene reads
        // CurrLevel.
        GameRunningData.Load();
    }

    // Use this for initialization
    void Start()
    {
        //新手大礼包
        if (GiftTimeCount.GetBeginnerTime() <= 0)
        {
            // A countdown at or below zero has expired, so it is restarted. The same check repeats
            // for each of the four gift timers below.
            GiftTimeCount.ResetBeginnerTime();
        }
        //周末豪礼
        if (GiftTimeCount.GetWeekendTime() <= 0)
        {
            GiftTimeCount.ResetWeekendTime();
        }
        //战斗礼包
        if (GiftTimeCount.GetBattleGiftTime() <= 0)
        {
            GiftTimeCount.ResetBattleGiftTime();
        }
        //金币礼包
        if (GiftTimeCount.GetGoldGiftTime() <= 0)
        {
            GiftTimeCount.ResetGoldGiftTime();
        }
		
        if (GameRunningData.Instance.CurrLevel != -1)
        {
			// The && short-circuits, so the chain stops at the first Init that returns true.
			// m_BattleIcon is tried only when both m_Beginner and m_GoldIcon return false.
			if (!m_Beginner.Init() && !m_GoldIcon.Init())
			{
				m_BattleIcon.Init();
			}
			m_WeekendIcon.Init();
			
			// Icons whose Init returns true are stacked downward 90 units apart, so hidden ones
			// leave no gap. For example, if m_Dhjl returns false and m_SummerIcon returns true,
			// m_SummerIcon sits at y 0.
			ProbablyDisplayIcon[] _icons = new ProbablyDisplayIcon[]{ m_Dhjl, m_SummerIcon };
			int _showCount = 0;
			for (int i = 0; i < _icons.Length; i++)
			{
				if (_icons[i].Init())
				{
					_icons[i].transform.localPosition = new Vector3(0, _showCount * -90, 0);
					_showCount++;
				}
			}
        }
        else
        {
			// m_GoldIcon and m_BattleIcon are not touched on this path.
			m_Dhjl.Show(false);
			m_WeekendIcon.Show(false);
			m_Beginner.Show(false);
			m_SummerIcon.Show(false);
        }


        Setting.SetActive(false);
        Exit.SetActive(false);
        Tousu.SetActive(false);
        AudioManager.Instance.PlayMusic(AudioManager.LogoBgMusicFilePath);
        ExitFlag = false;

        // The Tousu button appears only when TelDeclaration equals 1.
        TousuButton.SetActive(PGIAPManager.sharedInstance.TelDeclaration == 1);
    }

    void Update()
    {
        // GetKey is true on every frame the key is held, so NewExit runs again each frame while
        // Escape is down.
        if (Input.GetKey(KeyCode.Escape))
            NewExit();
    }

    public void clearData()
    {
        PlayerPrefs.DeleteAll();
    }

    public void Invoke_StartGame()
    {
        CollectInfoManager.OrdinaryEvent("Defined_Login", true);
        StartCoroutine(Sound());
    }

    public void Invoke_Tousu()
    {

        Tousu.SetActive(true);
        // Fills the four text children by name. Children with any other name are left unchanged.
        for (int i = 0; i < Tousu.transform.childCount; i++)
        {

            Transform _temp = Tousu.transform.GetChild(i);

            if (_temp.name.Equals("Text1"))
            {
                _temp.GetComponent<UILabel>().text = GlobalText.TousuText1;
            }
            else if (_temp.name.Equals("Text2"))
            {
                _temp.GetComponent<UILabel>().text = GlobalText.TousuText2;
            }
            else if (_temp.name.Equals("Text3"))
            {
                _temp.GetComponent<UILabel>().text = GlobalText.TousuText3;
            }
            else if (_temp.name.Equals("Text4"))
            {
                _temp.GetComponent<UILabel>().text = GlobalText.TousuText4;
            }
        
        }
    }

    public void Invoke_Tousu_Back()
    {
        Tousu.SetActive(false);
    }

    public void Invoke_Exit()
    {
        // When ShowOpenGift is 1, a player with progress needs two calls to exit: the first sets
        // ExitFlag and shows a gift, and the second exits. A player with CurrLevel -1 exits at
        // once.
        if (PGIAPManager.sharedInstance.ShowOpenGift == 1)
        {
            if (GameRunningData.Instance.CurrLevel == -1 || ExitFlag)
            {
                CallJavaManager.Instance.Exit();
                ExitFlag = false;
                return;
            }

            ExitFlag = true;

            if (!GameRunningData.Instance.LuckyGiftIsBuy)
            {
                GiftUIControl.Instance.ShowXINSHOU();
            }
            else
            {
                // If ShowHUANGJIN returns null, the app exits right away and ExitFlag is cleared,
                // so no second call is needed.
                if (GiftUIControl.Instance.ShowHUANGJIN(null) == null)
                {
                    CallJavaManager.Instance.Exit();
                    ExitFlag = false;
                }
            }
        }
        else
        {
            CallJavaManager.Instance.Exit();
        }
    }

    public void PlaySound(string soundPath)
    {
        // Maps short keys to sound paths. Empty, null or unknown keys play nothing.
        if (!string.IsNullOrEmpty(soundPath))
        {
            if (soundPath.Equals("Gun1"))
            {
                AudioManager.PlaySound("Sounds/Weapons/Fire/Desert_Eagle");
            }
            else if (soundPath.Equals("Gun2"))
            {
                AudioManager.PlaySound("Sounds/Weapons/Fire/MK46");
            }
            else if (soundPath.Equals("Gun3"))
            {
                AudioManager.PlaySound("Sounds/Weapons/Fire/Barrett");
            }
            else if (soundPath.Equals("Play"))
            {
                AudioManager.PlaySound(AudioManager.PlayFilePath);
            }
            else if (soundPath.Equals("Logo"))
            {
                AudioManager.PlaySound(AudioManager.LogoFilePath);
            }
        }
    }

    private IEnumerator Sound()
    {
        // Cleared first so nothing reaches this menu through m_pIns once loading has begun.
        m_pIns = null;
        GameRunningData.Instance.LastResult = true;
        GameRunningData.Instance.BuyWeaponID = -2;
        GameRunningData.Instance.BuyHeroID = -2;
        AudioManager.PlaySound(AudioManager.SelectFilePath);
        // A player with CurrLevel -1 goes straight to the Battle scene at level 0 with one medical
        // item and one grenade, and a LevelStart event is sent. Everyone else goes to the Level
        // scene.
        if (GameRunningData.Instance.CurrLevel == -1)
        {
            GameRunningData.Instance.LevelId = 0;
            CollectInfoManager.LevelStart(new string[] { GameRunningData.Instance.LevelId.ToString() });
            GameRunningData.Instance.MedicalCount = 1;
            GameRunningData.Instance.GrenadesCount = 1;
            Loading.Instance.ApplicationLoadLevel("Battle", 1);
        }
        else
        {
            Loading.Instance.ApplicationLoadLevel("Level", 1);
        }
        // The wait comes after the load request, so it does not delay the load.
        yield return new WaitForSeconds(0.3f);
    }

    public void NewExit()
    {
        // For a player with progress this only opens the Exit panel. With CurrLevel -1 the app
        // exits at once.
        if(GameRunningData.Instance.CurrLevel != -1)
        {
            Exit.SetActive(true);
        }
        else
        {
            CallJavaManager.Instance.Exit();
        }
    }
}
