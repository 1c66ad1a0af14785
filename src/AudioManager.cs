/*
 * Plays background music and one-shot sound effects through a single audio object that persists
 * across scene loads. Instance builds that object on first use, with a looping AudioSource, and
 * Awake keeps only one copy alive. Music runs on that AudioSource: PlayMusic swaps clips by
 * resource path and can cross-fade through FadeAudio. Effects go through the static PlaySound,
 * which caches loaded clips, throttles repeats per path and hands the clip to NGUITools. Volumes
 * are written to GameRunningData, and a music volume of 0.5 or less is treated as music off.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class AudioManager : MonoBehaviour
{
	public string currMusicPath = string.Empty;
	
	
	/// <summary>
	/// Set by Awake, not by the Instance getter. AddComponent runs Awake on the new component at
	/// once, so m_pIns is filled before the getter returns.
	/// </summary>
	private static AudioManager m_pIns = null;
	public static string BackFilePath = "Sounds/UI/Common/Back";
	public static string SelectFilePath = "Sounds/UI/Common/Select";
	public static string GainGemsFilePath = "Sounds/UI/Shop/GainGems";
	public static string GainGoldFilePath = "Sounds/UI/Shop/GainGold";
	public static string SpendGoldFilePath = "Sounds/SpendGold";
	public static string PowerAddFilePath = "Sounds/PowerAdd";
	public static string WeaponSwitchFilePath = "Sounds/WeaponSwitch";
	public static string EvoultionSuccessFilePath = "Sounds/UI/Equip/EvoultionSuccess";
	public static string EnhancedSuccessFilePath = "Sounds/UI/Equip/EnhancedSuccess";
	public static string BossDropGoldFilePath = "Music/BossDropGold";
	public static string EquipRoleFilePath = "Sounds/UI/Common/EquipRole";
	public static string BuyWeaponFilePath = "Sounds/UI/Common/BuyWeapon";
	public static string CloseDoorFilePath = "Sounds/CloseDoor";
	public static string LogoFilePath = "Sounds/06_Nurse_Sommer";
	public static string PlayFilePath = "Sounds/04_ZBro_SkillA";
	public static string GoldAddFilePath = "Sounds/GoldAdd";
	public static string ResurrectionFilePath = "Sounds/Resurrection";
	public static string MissionCompleteFilePath = "Sounds/MissionComplete";
	public static string MissionStartFilePath = "Sounds/MissionStart";
	public static string YouAreGreatFilePath = "Sounds/YouAreGreat";
	public static string warningFilePath = "Sounds/warning";
	public static string healFilePath = "Sounds/heal";
	public static string boomFilePath = "Sounds/boom";
	public static string NBombFilePath = "Sounds/NBomb";
	public static string GoFilePath = "Sounds/Go";
	public static string BossFilePath = "Music/Boss";
	/// <summary>
	/// BattleScene indexes this array by the level's StreetId, so the order decides which track
	/// each street gets. Streets past the last entry get a random track.
	/// </summary>
	public static string[] BattleBgMusicFilePath = new string[]{"Music/Battle2","Music/Battle3","Music/Battle4","Music/Battle3","Music/Battle2","Music/Battle1"};
	public static string MenuBgMusicFilePath = "Music/Map";
	public static string LogoBgMusicFilePath = "Music/Logo";
	public static string SlotBgMusicFilePath = "Music/SlotMusic";
	public static string ShopBgMusicFilePath = "Music/Shop";
	public static string GameLoseFilePath = "Sounds/GameLose";
	public static string GameWinFilePath = "Sounds/GameWin";
	public static string EndSlotFilePath = "Sounds/SelectCard";

	public static string PickUpAmmoBoxFilePath = "Sounds/PickUpAmmoBox";
	public static string ExplosionFilePath = "Sounds/Zombies/Die/09_Explosion";
	public static string[] ComboFilePath = new string[]{ "Sounds/Guide/Combo1", "Sounds/Guide/Combo1", "Sounds/Guide/Combo2", "Sounds/Guide/Combo3", "Sounds/Guide/Combo4", "Sounds/Guide/Combo5"};
	public static string WuXianFilePath = "Sounds/Guide/WuXian";
	public static string ZhenZuoFilePath = "Sounds/Guide/ZhenZuo";
	public static string GongXiFilePath = "Sounds/Guide/GongXi";
	public static string ChongHuoFilePath = "Sounds/Guide/ChongHuo";
	public static string FireFilePath = "Sounds/Fire";
	public static string Big_BoomFilePath = "Sounds/Mech/big_boom";
	public static string FighterFilePath = "Sounds/fighter";
	public static string shieldSoundFilePath = "Sounds/shield";
	public static string changeWeaponAmmoSound = "Sounds/WeaponReload";

	
	
	/// <summary>
	/// Clips are keyed by resource path. A failed load is cached as null, so that path is not
	/// loaded again and stays silent.
	/// </summary>
	private static Dictionary<string, AudioClip> AudioClipPool = new Dictionary<string, AudioClip>();
	/// <summary>
	/// Holds the Time.time of the last accepted play for each path. PlaySound uses it to drop
	/// repeats that fall inside the interval.
	/// </summary>
	private static Dictionary<string, float> LastSoundPlayTime = new Dictionary<string, float>();
	
	public static AudioManager Instance
	{
		get
		{
			if (m_pIns == null)
			{
				GameObject _go = new GameObject();
				_go.name = "Sound";
				AudioSource _source = _go.AddComponent<AudioSource>();
				_source.loop = true;
				_source.playOnAwake = false;
				_source.bypassReverbZones = true;
				
				return _go.AddComponent<AudioManager>();
			}
			return m_pIns;
		}
	}
	
	void Awake()
	{
		// A second AudioManager, such as one placed in a newly loaded scene, destroys its own
		// GameObject so the first one stays the only instance.
		if(m_pIns != null && m_pIns != this)  
		{  
			Destroy(gameObject);
		} else {
			m_pIns = this;
		}
		
		DontDestroyOnLoad (gameObject);
	}
	
	// Use this for initialization
	void Start ()
	{
	
		// When MobileType is 1, the platform-side music setting overrides the saved volumes. A
		// value of 0 mutes both music and effects, and 1 sets both to full; other values leave the
		// saved volumes as they are.
		if (PGIAPManager.sharedInstance.MobileType == 1)
		{
			if(CallJavaManager.Instance.isMusicOn() == 0)
			{
				UpdateMusicVolume(0);
				UpdateSoundVolum(0);
			}
			else if(CallJavaManager.Instance.isMusicOn() == 1)
			{
				UpdateMusicVolume(1);
				UpdateSoundVolum(1);
			}
		}
		// set music volume
		audio.volume = GameRunningData.Instance.musicVolume;
	}
	
	/// <summary>
	/// 设置背景音乐大小
	/// </summary>
	/// <param name="_volume">_volume.</param>
	public void UpdateMusicVolume(float _volume)
	{
		GameRunningData.Instance.musicVolume = _volume;
		if ( null == audio )
		{
			return;
		}

		// Any volume above 0.5 counts as on. It resumes the current clip, or starts the logo track
		// if no clip was ever set; any lower volume pauses the music.
		if (_volume > 0.5f)
		{
			if (null == audio.clip)
			{
				PlayMusic(LogoBgMusicFilePath);
			} else {
				Play();
			}
		}
		else
		{
			StopMusic();
		}
		audio.volume = _volume;
	}
	
	/// <summary>
	/// 点击音效音量设置
	/// </summary>
	/// <param name="_volume">_volume.</param>
	public void UpdateSoundVolum(float _volume)
	{
		GameRunningData.Instance.soundVolume = _volume;
		// Effects play through NGUITools, so its global volume has to match the saved effect
		// volume.
		NGUITools.soundVolume = _volume;
	}
	
	/// <summary>
	/// 播放背景音乐
	/// </summary>
	void Play()
	{
		if (!audio.isPlaying)
		{
			audio.Play();
		}
	}
	
	/// <summary>
	/// 播放音效资源
	/// </summary>
	/// <param name="filePath">File path.</param>
	public static void PlaySound(string filePath, float Interval = 0.1f)
	{
		if (string.IsNullOrEmpty(filePath)) {
			return;
		}
		AudioClip clip = null;
		// The first request for a path loads and caches the clip with no throttling. Later
		// requests are dropped if fewer than Interval seconds have passed. For example, with
		// Interval 0.1, a last play at 5.00 and a request at 5.05, 0.1 > 0.05, so the call
		// returns.
		if (!AudioClipPool.TryGetValue(filePath, out clip))
		{
			clip = (Resources.Load(filePath) as AudioClip);
			AudioClipPool.Add(filePath, clip);
		}
		else
		{
			if(Interval > (Time.time - LastSoundPlayTime[filePath]))
			{
				return;
			}
			// The old timestamp is removed because the Add below throws on a key that is already
			// present.
			LastSoundPlayTime.Remove(filePath);
		}
		
		LastSoundPlayTime.Add(filePath,Time.time);
		
		PlaySound(clip);
	}
	
	public static void PlaySound(AudioClip clip)
	{
		if (clip == null) {
			return;
		}
		NGUITools.PlaySound (clip);
	}
	
	/// <summary>
	/// 关闭背景音乐
	/// </summary>
	public void StopMusic()
	{
		// Pause is used instead of Stop, so a later Play resumes the track where it left off.
		if (audio.isPlaying)
		{
			audio.Pause();
		}
	}

    private void setAudio(string filePath)
    {
        // The clip is reloaded only when the path changes, so asking for the current track keeps
        // its position. The path is recorded even while music is off, so turning music on later
        // plays the last requested track.
        if (!currMusicPath.Equals(filePath))
        {
            AudioClip clip1 = Resources.Load(filePath) as AudioClip;
            audio.clip = clip1;
        }
        currMusicPath = filePath;
    }
	/// <summary>
	/// 播放背景音乐
	/// </summary>
	/// <param name="filePath">音乐资源文件路径</param>
    public void PlayMusic(string filePath, float musicFadeOutTime = 0f)
	{
		
        // With music off, only the clip is swapped; UpdateMusicVolume can start it later.
        if (GameRunningData.Instance.musicVolume < 0.5f)
        {
            setAudio(filePath);
            return;
        }
		// Fade times under 0.1 s switch at once at full volume. If the same clip is already
		// playing, it simply continues.
		if (musicFadeOutTime < 0.1f)
		{
			setAudio(filePath);
			audio.volume = 1;
			if (!audio.isPlaying)
			{
				audio.Play();
			}
		}
		else
		{
			// With a longer fade, a playing track fades to 0 over musicFadeOutTime. PlayMusicClip
			// then swaps in the new track and fades it in over the same time. A silent source
			// skips the fade-out.
			if (audio.isPlaying)
			{
				StartCoroutine(FadeAudio(0f, musicFadeOutTime, () => PlayMusicClip(filePath, musicFadeOutTime)));
			}
			else
			{
				PlayMusicClip(filePath, musicFadeOutTime);
			}
		}
	}

	private void PlayMusicClip(string filePath, float musicFadeOutTime )
	{
		setAudio(filePath);
		audio.volume = 0f;
		audio.Play();
		StartCoroutine(FadeAudio(1f, musicFadeOutTime));
	}
	
	IEnumerator FadeAudio(float volumeTo, float time, System.Action callback = null)
	{
		// The rate is in volume per second; going from 1 to 0 over 0.5 s gives -2. The loop ends
		// early when the time scale is 0, after which the volume snaps to the target and the
		// callback still runs, so the track switch always completes.
		float speed = (volumeTo - audio.volume) / time;
		while (time > 0 && Time.timeScale != 0f)
		{
			
			audio.volume += speed * Time.deltaTime;
			yield return new WaitForFixedUpdate();
			time -= Time.deltaTime;
		}
		audio.volume = volumeTo;
		if (callback != null) callback();
	}
}
