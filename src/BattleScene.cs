/*
 * Runs one battle level. Start loads the level data, picks the music, builds the quest objective,
 * places the hero and the enemy spawners, and subscribes to the EventBus. Kill events drive screen
 * shake, slow-motion bursts, achievements, combos and task counters. Update advances kill-quest
 * stages and widens the hero's and camera's x-range as each stage is cleared. Game over offers a
 * weapon gift and resurrection through GiftUIControl, whose outcomes land in the resurrection
 * callbacks. Clear stops music and coroutines and sets isComplete, which silences further kill
 * handling.
 */
using UnityEngine;
using System.Collections;

public class BattleScene : MonoBehaviour
{
	/// <summary>
	/// Slow motion triggers when slowEffectKillNum kills are counted inside one slowEffectTimeLimit
	/// window. Update clears the count every 0.2 s whether or not kills happened.
	/// </summary>
	private float slowEffectTimeLimit = 0.2f;
	private int slowEffectKillNum = 5;
	private float _slowEffectTimer;
	private int _slowEffectCounter;
	private EventBus _eventBus = new EventBus();
	public Quest quest;
	public Transform enemiesRoot;
	public float PlayTime;
	public int _fireCounter;
	public int _hitCounter;//计算命中率
	public GameObject missionComplete;
	public BattlePausePanelController pausePanel;
	public Character hero;
	public LevelData levelData;// 当前level数据
	public bool isComplete = false;//是否已战斗完成 完成后不再计算命中率
	private bool KillAllenemiesFlag = false;
	
	public float FightingBuff;
	private float FightingBuffMax = 0.5f;
	private float FightingBuffMin = -0.1f;
	
	public BattleStatsPanelController statsPanel;
	public GameObject m_PanelGuide;
	//---奖品关卡-----
	public int LootWeaponID;
	//---------------
	
	public float HitRate
	{
		// Returns 1 before any shot, so a fresh battle reads as 100%; 8 hits from 10 shots gives
		// 0.8.
		get { return _fireCounter == 0 ? 1.0f : (float)_hitCounter / _fireCounter; }
	}
	
	public EventBus EventBus
	{
		get { return _eventBus; }
	}
	
	/// <summary>
	/// Set in Awake with no duplicate check, so the most recently awakened BattleScene wins.
	/// </summary>
	private static BattleScene _instance;
	public static BattleScene Instance
	{
		get { return _instance; }
	}
	
	private CameraShakeZoom _cameraShakeZoom;
	private QuestObjective_Kill questObjectiveKill;
	
	public int currHeroStage;
	void Awake()
	{
		_instance = this;
	}
	
	void Start()
	{
		isComplete = false;
		missionComplete.SetActive(false);
		KillAllenemiesFlag = false;
		LoadLevel();
		LoadHero();
		// Each spawner entry is kept with chance Probability, because Random.value above it skips
		// the entry. A value of 0.3 adds a CharacterSpawner about 30% of the time.
		LevelSpawnerData[] LevelSpawnerDatas = DataManager.GetLevelSpawners(levelData.Id).Objects;
		foreach (LevelSpawnerData data in LevelSpawnerDatas)
		{
			if (Random.value > data.Probability) continue;
			CharacterSpawner characterSpawner = gameObject.AddComponent<CharacterSpawner>();
			characterSpawner.parent = enemiesRoot;
			characterSpawner.data = data;
		}
		// Stage 0 sets the first camera and hero x-bounds, which needs the hero from LoadHero.
		// AddGold(0) only refreshes the price display.
		OnKillStageComplete(0);
		AddGold(0);
		EventBus.listeners += OnKillZombie;
		AudioManager.PlaySound(AudioManager.MissionStartFilePath);		
		Invoke("StartGuide",1);
	}
	/// <summary>
	/// Time scale saved by TogglePause when pausing and restored on resume. It may be a slow-motion
	/// value.
	/// </summary>
	private float _timeScale;
	
	private void StartGuide()
	{
		bool isstart = false;
		m_PanelGuide.SetActive(true);
		// Level 0 wipes the finished guide zones, so the Contains(2) check below fails and zone 2
		// starts again.
		if(levelData.Id == 0)
		{
			GameRunningData.Instance.FinishedGuideZoneID.Clear();
		}
		if(GameRunningData.Instance.FinishedGuideZoneID.Contains(2))
		{
			// Once zone 2 is finished, level N from 1 to 49 starts zone N + 29, so level 1 starts
			// zone 30 and level 49 starts zone 78. Other level ids start nothing, and the panel is
			// hidden.
			switch(levelData.Id)
			{
			case 1: isstart = GuideUIControler.m_pIns.StartGuideZoneByID(30);break;
			case 2: isstart = GuideUIControler.m_pIns.StartGuideZoneByID(31);break;
			case 3: isstart = GuideUIControler.m_pIns.StartGuideZoneByID(32);break;
			case 4: isstart = GuideUIControler.m_pIns.StartGuideZoneByID(33);break;
			case 5: isstart = GuideUIControler.m_pIns.StartGuideZoneByID(34);break;
			case 6: isstart = GuideUIControler.m_pIns.StartGuideZoneByID(35);break;
			case 7: isstart = GuideUIControler.m_pIns.StartGuideZoneByID(36);break;
			case 8: isstart = GuideUIControler.m_pIns.StartGuideZoneByID(37);break;
			case 9: isstart = GuideUIControler.m_pIns.StartGuideZoneByID(38);break;
			case 10: isstart = GuideUIControler.m_pIns.StartGuideZoneByID(39);break;
			case 11: isstart = GuideUIControler.m_pIns.StartGuideZoneByID(40);break;
			case 12: isstart = GuideUIControler.m_pIns.StartGuideZoneByID(41);break;
			case 13: isstart = GuideUIControler.m_pIns.StartGuideZoneByID(42);break;
			case 14: isstart = GuideUIControler.m_pIns.StartGuideZoneByID(43);break;
			case 15: isstart = GuideUIControler.m_pIns.StartGuideZoneByID(44);break;
			case 16: isstart = GuideUIControler.m_pIns.StartGuideZoneByID(45);break;
			case 17: isstart = GuideUIControler.m_pIns.StartGuideZoneByID(46);break;
			case 18: isstart = GuideUIControler.m_pIns.StartGuideZoneByID(47);break;
			case 19: isstart = GuideUIControler.m_pIns.StartGuideZoneByID(48);break;
			case 20: isstart = GuideUIControler.m_pIns.StartGuideZoneByID(49);break;
			case 21: isstart = GuideUIControler.m_pIns.StartGuideZoneByID(50);break;
			case 22: isstart = GuideUIControler.m_pIns.StartGuideZoneByID(51);break;
			case 23: isstart = GuideUIControler.m_pIns.StartGuideZoneByID(52);break;
			case 24: isstart = GuideUIControler.m_pIns.StartGuideZoneByID(53);break;
			case 25: isstart = GuideUIControler.m_pIns.StartGuideZoneByID(54);break;
			case 26: isstart = GuideUIControler.m_pIns.StartGuideZoneByID(55);break;
			case 27: isstart = GuideUIControler.m_pIns.StartGuideZoneByID(56);break;
			case 28: isstart = GuideUIControler.m_pIns.StartGuideZoneByID(57);break;
			case 29: isstart = GuideUIControler.m_pIns.StartGuideZoneByID(58);break;
			case 30: isstart = GuideUIControler.m_pIns.StartGuideZoneByID(59);break;
			case 31: isstart = GuideUIControler.m_pIns.StartGuideZoneByID(60);break;
			case 32: isstart = GuideUIControler.m_pIns.StartGuideZoneByID(61);break;
			case 33: isstart = GuideUIControler.m_pIns.StartGuideZoneByID(62);break;
			case 34: isstart = GuideUIControler.m_pIns.StartGuideZoneByID(63);break;
			case 35: isstart = GuideUIControler.m_pIns.StartGuideZoneByID(64);break;
			case 36: isstart = GuideUIControler.m_pIns.StartGuideZoneByID(65);break;
			case 37: isstart = GuideUIControler.m_pIns.StartGuideZoneByID(66);break;
			case 38: isstart = GuideUIControler.m_pIns.StartGuideZoneByID(67);break;
			case 39: isstart = GuideUIControler.m_pIns.StartGuideZoneByID(68);break;
			case 40: isstart = GuideUIControler.m_pIns.StartGuideZoneByID(69);break;
			case 41: isstart = GuideUIControler.m_pIns.StartGuideZoneByID(70);break;
			case 42: isstart = GuideUIControler.m_pIns.StartGuideZoneByID(71);break;
			case 43: isstart = GuideUIControler.m_pIns.StartGuideZoneByID(72);break;
			case 44: isstart = GuideUIControler.m_pIns.StartGuideZoneByID(73);break;
			case 45: isstart = GuideUIControler.m_pIns.StartGuideZoneByID(74);break;
			case 46: isstart = GuideUIControler.m_pIns.StartGuideZoneByID(75);break;
			case 47: isstart = GuideUIControler.m_pIns.StartGuideZoneByID(76);break;
			case 48: isstart = GuideUIControler.m_pIns.StartGuideZoneByID(77);break;
			case 49: isstart = GuideUIControler.m_pIns.StartGuideZoneByID(78);break;
			}
		}
		else
		{
			isstart = GuideUIControler.m_pIns.StartGuideZoneByID(2);
		}
		if(!isstart)
			m_PanelGuide.SetActive(false);
	}
	
	private void LoadLevel()
	{
		
		levelData = DataManager.Levels.GetObject(GameRunningData.Instance.LevelId);
		
		// Measures the hero's power relative to the recommended power and clamps it to [-0.1,
		// 0.5]. With a recommended power of 1000, a power of 1500 gives 0.5, and 800 gives -0.2,
		// which clamps to -0.1. The 1.0f factor makes the division floating-point.
		FightingBuff = (FightingControler.GetAllFighting() - levelData.RecommendedFighting)*1.0f/(levelData.RecommendedFighting);
		FightingBuff = Mathf.Clamp(FightingBuff,FightingBuffMin,FightingBuffMax);
		// A random battle track is picked first. It is replaced by the StreetId track when
		// StreetId is within the array, and boss levels (Type 2) always use boss music.
		string MusicFilePath = AudioManager.BattleBgMusicFilePath[Random.Range(0,AudioManager.BattleBgMusicFilePath.Length)];
		if(levelData.StreetId < (int)(AudioManager.BattleBgMusicFilePath.Length))
		{
			MusicFilePath = AudioManager.BattleBgMusicFilePath[levelData.StreetId];
		}
		if(levelData.Type == 2 )
		{
			MusicFilePath = AudioManager.BossFilePath;
		}
		AudioManager.Instance.PlayMusic(MusicFilePath,0.5f);
		quest = gameObject.AddComponent<Quest>();
		// The objective component is chosen by name, "QuestObjective_" plus the level's objective
		// type, so that type must match an existing component class.
		QuestObjective objective = gameObject.AddComponent("QuestObjective_" + levelData.QuestObjectiveType) as QuestObjective;
		// A target string of "10,25,40" gives stage targets 10, 25 and 40, and the last entry, 40,
		// becomes the overall target.
		int[] ints =  Util.GetIntArrayFromString(levelData.QuestObjectiveTarget, ',');
		//---点击当前的最后一关为每个参数的值-----------
		objective.target = ints[ints.Length - 1];
		//-----------------------------------------
		objective.statusTextFormat = levelData.QuestStatusTextFormat;
		
		// Only kill objectives have stages. questObjectiveKill stays null otherwise, which turns
		// off stage handling in Update.
		if ((objective is QuestObjective_Kill))
		{
			questObjectiveKill = (QuestObjective_Kill)objective;
			questObjectiveKill.zombieId = int.Parse(levelData.QuestObjectiveParam);
			questObjectiveKill.questStageTargets = ints;
			questObjectiveKill.isStageFinished = false;
			questObjectiveKill.curStageIndex = 0;
			currHeroStage = 0;
		}
		quest.objectives = new QuestObjective[] {objective};
		quest.onFinish.Add(new EventDelegate(OnQuestFinish));
		
		
		// Each objective receives every EventBus event alongside OnKillZombie.
		foreach (QuestObjective o in quest.objectives)
		{
			_eventBus.listeners += o.OnEvent;
		}
		
	}
	private void LoadHero()
	{
		int heroId = Util.GetCurrMaxID(false,GameRunningData.Instance.HeroId);
		HeroData heroData = DataManager.Heroes.GetObject(heroId);

		GameObject heroObject = PoolManager.Instance.BorrowResource(heroData.PrefabPath);
		hero = heroObject.GetComponent<Character>();
		hero.lifeBar = BattleUIController.Instance.lifeBar;
		hero.id = heroId;
		hero.Init(PoolManager.Instance._resourcePool[heroData.PrefabPath]);
		hero.transform.position = new Vector3(levelData.StartX, -0.5f, 0);
		//装上刚体用于响应碰撞
		
		Rigidbody2D body = heroObject.AddMissingComponent<Rigidbody2D>();
		// High mass and drag, a fixed angle and no gravity keep the hero from turning or falling
		// and make it hard to push during collisions.
		body.mass = 100;
		body.drag = 100;
		body.fixedAngle = true;
		body.gravityScale = 0;
		
		
		Transform avatarTransform = (Instantiate(heroData.HeadPrefab) as GameObject).transform;
		BattleUIController.Instance.avatar.AttachChild(avatarTransform, true);
		BattleUIController.Instance.fighting.text = FightingControler.GetAllFighting().ToString();
		UI2DSprite[] sprites = avatarTransform.GetComponentsInChildren<UI2DSprite>();
		foreach (UI2DSprite sprite in sprites)
		{
			// Raising each avatar sprite's depth by 3 makes it draw in front of lower-depth
			// widgets.
			sprite.depth += 3;
		}
		// A value of -1 means no loot weapon, which GameOver checks.
		LootWeaponID = -1;
		Camera.main.GetComponent<CameraFollower>().target = heroObject.transform;
		_cameraShakeZoom = Camera.main.GetComponent<CameraShakeZoom>();
	}
	
	/// <summary>
	/// 获取所有敌人
	/// </summary>
	/// <returns>敌人数组</returns>
	public Character[] GetEnemies()
	{
		return enemiesRoot.GetComponentsInChildren<Character>();
	}
	
	/// <summary>
	/// 收集当前关卡的所有金币进入视野
	/// </summary>
	public void GetGoldInScreen()
	{
		Loot_Gold[] golds = enemiesRoot.GetComponentsInChildren<Loot_Gold>();
		if(golds == null)
		{
			return ;
		}
		GameObject goldUI = BattleUIController.Instance.priceIcon.transform.FindChild("IconCoin").gameObject;
		Camera camera = NGUITools.FindCameraForLayer(goldUI.layer);
		// Maps the coin icon's UI position to screen space, then to a world point 1 unit in front
		// of the main camera. Each coin is sent toward that point.
		Vector3 requePos = camera.WorldToScreenPoint(goldUI.transform.position);
		requePos.z = 1;
		requePos = Camera.main.ScreenToWorldPoint(requePos);
		foreach (Loot_Gold gold in golds)
		{
			gold.GoldInScreen(requePos, 100);
		}
	}
	/// <summary>
	/// 收集当前关卡的所有钻石
	/// </summary>
	public void GetGemInScreen()
	{
		Loot_Gem[] gems = enemiesRoot.GetComponentsInChildren<Loot_Gem>();
		if(gems == null)
		{
			return ;
		}
		// Same mapping as for gold, but toward the gem icon.
		GameObject goldUI = BattleUIController.Instance.priceIcon.transform.FindChild("IconGem").gameObject;
		Camera camera = NGUITools.FindCameraForLayer(goldUI.layer);
		Vector3 requePos = camera.WorldToScreenPoint(goldUI.transform.position);
		requePos.z = 1;
		requePos = Camera.main.ScreenToWorldPoint(requePos);
		foreach (Loot_Gem gem in gems)
		{
			gem.GemInScreen(requePos, 100);
		}
	}
	
	private void OnKillZombie(EventBus.EventType type,  object param)
	{
		// Events are ignored after completion, during KillAllenemies and while the hero is dying.
		// Every other event shakes the screen, but only ZombieKilled is counted.
		if (isComplete || KillAllenemiesFlag || hero.Dying) return;
		ShakeScreen(0.05f,0.2f);
		if (type == EventBus.EventType.ZombieKilled)
		{
			_slowEffectCounter ++;
			if (_slowEffectCounter >= slowEffectKillNum)
			{
				_slowEffectTimer = 0;
				_slowEffectCounter = 0;
				// The fifth kill in one window slows time to 0.2 and zooms 1.5 on the victim for 2
				// s. param must be a Character here.
				SlowAndZoomIn(0.2f,(param as Character).transform.position,1.5f,2);
			}
			//击杀成就
			if(param is Zombie)
			{
				GameRunningData.Instance.AchievementKill ++;
				// Shield-type zombies also count toward the boss achievement.
				if((param as Zombie).defenceType == (int)ZombieState.Shield)
				{
					GameRunningData.Instance.AchievementBoss ++;
				}
				//连击技
				BattleUIController.Instance.combo.AddCombo();
				//任务技
				TaskControler.TypeKill((param as Zombie).id);
			}
			
		}
	}
	
	/// <summary>
	/// 摄像机震动 
	/// </summary>
	/// <param name="amplitude">震幅</param>
	/// <param name="duration">持续时间</param>
	public void ShakeScreen(float amplitude, float duration)
	{
		_cameraShakeZoom.ShakeScreen(amplitude,duration);
	}

	/// <summary>
	/// 模拟慢镜头 并 紧贴镜头 
	/// </summary>
	/// <param name="timeScale">时间流速比例 越小则越慢</param>
	/// <param name="zoom">镜头深度(控制镜头视野大小) 越小视野越大</param>
	/// <param name="duration">持续时间</param>
	public void SlowAndZoomIn(float timeScale, Vector3 center, float zoom, float duration)
	{
		_cameraShakeZoom.SlowAndZoomIn(timeScale,center, zoom, duration);
	}
	
	void Update()
	{

		// The window is fixed-period, not sliding.
		_slowEffectTimer += Time.deltaTime;
		if (_slowEffectTimer > slowEffectTimeLimit)
		{
			_slowEffectTimer = 0;
			_slowEffectCounter = 0;
		}
		
		if (questObjectiveKill != null && questObjectiveKill.isStageFinished)
		{
			
			// After a stage is cleared, reaching the current right border advances one stage at a
			// time and widens the bounds. The flag is cleared once currHeroStage catches up with
			// curStageIndex. The Go prompt shows while further stages remain.
			if (IsHeroArriveBorder() && currHeroStage < questObjectiveKill.curStageIndex)
			{
				++currHeroStage;
				OnKillStageComplete(currHeroStage);
				if (currHeroStage == questObjectiveKill.curStageIndex) questObjectiveKill.isStageFinished  = false;
			}
			if (questObjectiveKill.curStageIndex < questObjectiveKill.questStageTargets.Length)
			{
				BattleUIController.Instance.battleGo.ShowGo();
			}
		}
	}
	
	/// <summary>
	/// Clear this instance.
	/// </summary>
	private void Clear()
	{
		AudioManager.Instance.StopMusic();
		// StopAllCoroutines stops only the coroutines started on this component.
		StopAllCoroutines();
		isComplete = true;
	}
	
	public void OnQuestFinish()
	{
		AudioManager.PlaySound(AudioManager.MissionCompleteFilePath);
		//---杀死所有敌人
		foreach(QuestObjective obj in quest.objectives){
			// Finishing a boss objective also kills the remaining zombies.
			if(obj is QuestObjective_Boss){
				KillAllenemies(true);
				break;
			}
		}
		//---------
		if( GameRunningData.Instance.isGuide && levelData.Id == 0 && !GameRunningData.Instance.FinishedGuideZoneID.Contains(12))
		{
			// A first clear of level 0 during the guide shows zone 12 instead of the completion
			// marker.
			GuideUIControler.m_pIns.StartGuideZoneByID(12);
		} 
		else
		{
			ShowPlane(hero.transform.position.x,false);
		}
	}
	public void ShowPlane(float posx,bool isYZero)
	{
		// The marker is shown once, and later calls are ignored.
		if (missionComplete.activeSelf ) return;
		Character hero = Instance.hero;

		float y = 0;
		// The marker goes toward the side with more room: the top edge, or 0.8 above the bottom
		// edge. With yMax 2, yMin -3 and hero y 0, the room is 2 above and 3 below, so y = -2.2.
		// isYZero puts it at 0.
		if (!isYZero)
		{
			
			float duy = hero.moveRange.yMax - hero.transform.position.y;
			float ddy = hero.transform.position.y - hero.moveRange.yMin;
			y = duy > ddy ? hero.moveRange.yMax : hero.moveRange.yMin + 0.8f;
		}
		missionComplete.transform.SetX(posx);
		missionComplete.transform.SetY(y);
		missionComplete.SetActive(true);
	}
	/// <summary>
	/// pause
	/// </summary>
	public void TogglePause()
	{
		AudioManager.PlaySound(AudioManager.SelectFilePath);
		if (Time.timeScale == 0)
		{
			Time.timeScale = _timeScale;
			pausePanel.gameObject.SetActive(false);
		}
		else
		{
			// Saves the current scale, possibly slow motion, so resuming restores it rather than
			// 1.
			_timeScale = Time.timeScale;
			Time.timeScale = 0;
			pausePanel.gameObject.SetActive(true);
		}
	}
	
	public void Back()
	{
		Clear();
		// A CurrLevel of -1 returns to MainMenu; anything else loads the Level scene.
		if(GameRunningData.Instance.CurrLevel == -1) {
			Loading.Instance.ApplicationLoadLevel ("MainMenu",1);
		}
		else {
			Loading.Instance.ApplicationLoadLevel ("Level",1);
		}
	}
	
	public void Complete()
	{
		Clear();
		statsPanel.Show();
	}
	/// <summary>
	/// gameover
	/// </summary>
	public void GameOver()
	{
		
		// The gift lookup takes the first weapon gift whose extra data matches the loot weapon by
		// GetOriginalID. It is offered before resurrection only when the hero lacks that weapon.
		// The callback given to ShowFUHUO calls CallbackBuyRseurrectionFailed(null).
		if(LootWeaponID != -1)
		{
			GiftData _Data = null;
			foreach(GiftData _item in DataManager.GiftDatas.Objects)
			{
				if(_item.Type == (int)GiftType.WeaponGift && Util.GetOriginalID(_item.Gift1ExtraData ) == Util.GetOriginalID(LootWeaponID))
				{
					_Data = _item;
					break;
				}
			}

			//---判断武器不能出是否满足
			if(_Data != null && !Util.IsHaveWeapon(LootWeaponID))
			{
				
				GiftUIControl.Instance.ShowWUQI(_Data,0,()=>{
									GiftUIControl.Instance.ShowFUHUO( ()=>{ CallbackBuyRseurrectionFailed(null);} );
								});
			}
			else
			{
				GiftUIControl.Instance.ShowFUHUO( ()=>{ CallbackBuyRseurrectionFailed(null);} );
			}
		}
		else
		{
			GiftUIControl.Instance.ShowFUHUO( ()=>{ CallbackBuyRseurrectionFailed(null);} );
		}
	}




/// <summary>
/// 复活失败回到结算界面 
/// </summary>
/// <param name="_item">发送的商品信息</param>
	public void CallbackBuyRseurrectionFailed(PayItem _item)
	{
		
		// Hides the hero and the completion marker before the stats panel appears.
		hero.gameObject.SetActive(false);
		if (missionComplete.activeSelf)
		{
			missionComplete.SetActive(false);
		}
		Clear();
		statsPanel.Show();
	}

	/// <summary>
	/// 复活成功回调
	/// </summary>
	public void CallbackBuyRseurrectionSuccess(PayItem _item)
	{
		
		// A pooled fighter is parented under enemiesRoot and initialised from its pool entry. Its
		// bomb count, timing and damage come from the level data.
		Transform go = PoolManager.Instance.BorrowResource(PoolManager.ResurrectionFighterFilePath).transform;
		enemiesRoot.AttachChild(go, false);
		go.GetComponent<ResurrectionFighter>().Init(PoolManager.Instance._resourcePool[PoolManager.ResurrectionFighterFilePath]);
		go.GetComponent<ResurrectionFighter>().Show(levelData.FighterBombCount,levelData.FighterStartBombTime,levelData.FighterBombCooldownTime,
			levelData.FighterBombDamage);

	}
	/// <summary>
	/// 英雄复活
	/// </summary>
	public void Rseurrection()
	{
		(hero as Hero).Resurrection();
		ShakeScreen(0.1f, 0.6f);
		SlowAndZoomIn(0.9f, hero.transform.position,1.3f, 0.6f);
		// The zones are measured as distances from the hero on each axis. Shield zombies within 4
		// x 3 are knocked back and take 0.1 scaled damage. Other zombies within 1.5 x 1 die, and
		// those within 3 x 2 are knocked back and take 0.2. A normal zombie 2 right and 0.5 up is
		// knocked back, not killed.
		Character[] enemy = GetEnemies();
		foreach (Character e in enemy)
		{
			if (e.Dying) continue;
			if (!(e is Zombie)) continue;
			Vector3 dis = e.transform.position - hero.transform.position;
			if (e.defenceType == (int)ZombieState.Shield)
			{
				if (Mathf.Abs(dis.x) <= 4 && Mathf.Abs(dis.y) <= 3)
				{
					e.Knockback(2);
					e.TakeDamageByScale(0.1f);
				}
				continue;
			}
			if (Mathf.Abs(dis.x) <= 1.5f && Mathf.Abs(dis.y) <= 1)
			{
				e.Die();
				continue;
			}
			if (Mathf.Abs(dis.x) <= 3 && Mathf.Abs(dis.y) <= 2)
			{
				e.Knockback(2);
				e.TakeDamageByScale(0.2f);
				continue;
			}
		}
	}
	
	public void AddGold(int value)
	{
		// A value of 0 only refreshes the price display.
		GameRunningData.Instance.GoldSize += value;
		BattleUIController.Instance.priceIcon.UpdatePrice();
	}
	
	public void AddGem(int value)
	{
		GameRunningData.Instance.GemSize += value;
		BattleUIController.Instance.priceIcon.UpdatePrice();
	}
	
	private IEnumerator AddTextNum(UILabel label, int value, float duration = 0.2f)
	{
		// Counts the label up linearly: 100 plus 50 over 0.2 s reads 125 at 0.1 s and ends at
		// exactly 150. The label must hold integer text.
		int num = int.Parse(label.text);
		float t = 0;
		while (t < duration)
		{
			label.text = (num + (int)(value * t / duration)).ToString();
			yield return new WaitForFixedUpdate();
			t += Time.deltaTime;
		}
		label.text = (num + value).ToString(); 
		
	}
	/// <summary>
	/// 杀死敌人
	/// </summary>
	/// <param name="onlyZombie"></param>
	public void KillAllenemies(bool onlyZombie)
	{
		// The flags are set first, so any kill events from these deaths are ignored by
		// OnKillZombie.
		isComplete = true;
		KillAllenemiesFlag = true;
		Character[] enemy = GetEnemies();
		foreach (Character e in enemy)
		{
			if (e.Dying) continue;
			if (onlyZombie && !(e is Zombie)) continue;
			e.Die();
		}
	}
	/// <summary>
	/// 当前关卡任务完成的时候，重新设置英雄走动的范围，不能超过当前关卡任务完成时的界限位置
	/// </summary>
	/// <param name="stageId">任务Id</param>
	private void OnKillStageComplete(int stageId)
	{
		// Stage s spans CameraRangeX entry s-1 (0 for stage 0) to entry s. With "15,30,45", stage
		// 1 spans 15 to 30, and the hero may move from 12 to 33. stageId must be less than the
		// number of entries.
		float minBoder = stageId <= 0? 0:float.Parse(levelData.CameraRangeX.Split(',')[stageId - 1]);
		float maxBoder = Util.GetIntArrayFromString(levelData.CameraRangeX, ',')[stageId];
		GameObject.FindObjectOfType<CameraFollower>().rangeX = new  Vector2(minBoder, maxBoder);
		//随时间向后推进  防止  英雄移动太快 摄像机跟不上
		hero.moveRange.xMin = minBoder - 3;
		hero.moveRange.xMax = maxBoder + 3;
	}
	
	/// <summary>
	/// 检查当前英雄移动的位置是否 触碰到了 下一个任务检查点的位置
	/// </summary>
	/// <returns><c>true</c>, if hero arrive border was ised, <c>false</c> otherwise.</returns>
	private bool IsHeroArriveBorder()
	{
		// xMax - 3 equals the camera border set by OnKillStageComplete, so this is true once the
		// hero reaches the stage's right edge.
		if (hero.transform.position.x >= hero.moveRange.xMax - 3)
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// Gets the hero.
	/// </summary>
	/// <returns>The hero.</returns>
	public Hero GetHero()
	{
		// Falls back to the mech control's hero when the scene's hero is not a Hero.
		Hero hero = this.hero as Hero;
		if (hero == null)
		{
			hero = BattleUIController.Instance.mechControl.hero as Hero;
		}
		return hero;
	}
}
