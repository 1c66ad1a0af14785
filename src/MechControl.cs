/*
 * Controls the battle vehicle button and the hero-to-mech swap. Click checks the lock, battle
 * state and hero state, then either opens the mech dialog when no uses remain or calls
 * ChangeToMech once the RollButton cooldown on CDMask is done. ChangeToMech hides the hero,
 * borrows the mech from PoolManager, copies the hero's life into it and makes it BattleScene's
 * hero. ChangeToHero reverses this using the hero and scale saved there, so it must follow
 * ChangeToMech. Update counts down the mech's lifetime and fires the explosion alarm.
 */
using UnityEngine;
using System.Collections;

public class MechControl : MonoBehaviour {
	//载具存在时间
	public float _existTime = 0f;
	//载具生存周期快结束时发出爆炸警告
	private float _alarmTime = 0f;
	
	public Character mech;
	public Character hero;
	Vector3 mechScale;
	Vector3 heroScale;

	public GameObject fightingTime;
	public GameObject CDMask;
	public GameObject jiayou;
	public GameObject fightingAnim;
	//关卡机甲，默认锁住不能进入
	public GameObject Lock;

	/// <summary>
	/// Remaining transformations; Click decrements it and shows the mech dialog once it reaches
	/// zero.
	/// </summary>
	private int _mechTime = 1;
	public int mechTime{
		set{ _mechTime = value;}
		get{ return _mechTime;}
	}
	
	/// <summary>
	/// Number of transformations done, read-only from outside.
	/// </summary>
	private int _mechCount = 0;
	public int mechCount{
		get{ return _mechCount;}
	}

	private MechData _mechData;
	//道具解锁的载具
	public MechData mechData{
		// Looked up on first access from GameRunningData "MechId" (51 passed as the default)
		// through Util.GetCurrMaxID, then cached.
		get{
			if(_mechData == null)
			{
				int id = Util.GetCurrMaxID(false,GameRunningData.LoadData("MechId",51));
				_mechData = DataManager.Mechs.GetObject(id);
			}
			return _mechData;
		}
	}
	private bool _isLocked = true;

	public void Init(){
		gameObject.SetActive (true);
		fightingTime.SetActive(false);
		CDMask.SetActive (true);
		jiayou.SetActive(true);
		fightingAnim.SetActive(false);
		Lock.SetActive (false);
		_isLocked = false;
	}
	//关卡机甲，默认锁住不能进入
	public void LockMech(){
		gameObject.SetActive (true);
		fightingTime.SetActive(false);
		CDMask.SetActive (false);
		jiayou.SetActive(false);
		fightingAnim.SetActive(false);
		Lock.SetActive (true);
		_isLocked = true;
	}

	/// <summary>
	/// A locked mech button runs no countdown and never switches to the ready animation.
	/// </summary>
	void Update(){
		if (_isLocked)
			return;
		
		if (_existTime > 0) {
			//载具存在时间
			_existTime -= Time.deltaTime;
			//转移载具显示的时间
			fightingTime.GetComponent<UILabel>().text = ((int)_existTime).ToString();
		} 
		
		//载具倒计时，大于零时才开始倒计时
		if (_alarmTime > 2f) {
			//载具存在时间
			_alarmTime -= Time.deltaTime;
			if (_alarmTime <= 2f) {
				(mech as Mech).OnAlarm ();
			}
		}  
		
		//载具冷却时间
		if(CDMask.GetComponent<RollButton>().IsCanRoll())
		{
			jiayou.SetActive(false);
			fightingAnim.SetActive(true);
		}
	}
	//载具点击事件
	void OnClick()
	{
		BattleUIController.Instance.mechControl.Click ();
	}
	public void Click(){
		if (_isLocked == true) {
			//关卡机甲，默认锁住不能进入
			return;
		}
		if (BattleScene.Instance.isComplete)
			return;
		Character hero = BattleScene.Instance.hero;
		if(!hero.gameObject.activeSelf || hero.Dying || hero.Freezed)
			return;
		// A live, unexploded mech means the player is already transformed.
		if(mech != null && !((Mech) mech).isExploded ) 
			return;
		
		if (_mechTime <= 0) {
			DialogUIControl.Instance.ShowMech ();
		} else if (CDMask.GetComponent<RollButton>().IsCanRoll()) {
			ChangeToMech ();
			_mechTime --;
			_mechCount ++;
		}
	}

	//变成载具
	public void ChangeToMech()
	{
		if (_existTime > 0)
			return;
		
		ChangeMechButton (true);
		
		hero = BattleScene.Instance.hero;
		heroScale = hero.transform.localScale;
		// The hero stays in the scene but is marked Dying and shrunk to zero; its scale is saved
		// for ChangeToHero.
		hero.Dying = true;
		//角色消失
		hero.transform.localScale = Vector3.zero;
		
		//载具初始化
		_existTime = mechData.LifeMax;
		_alarmTime = _existTime;
		GameObject mechGO = PoolManager.Instance.BorrowResource (mechData.PrefabPath);
		mechGO.SetActive (true);
		mech = mechGO.GetComponent<Character> ();
		mech.damageScale = 0;
		mech.id = mechData.Id;
		mech.Init (PoolManager.Instance._resourcePool [mechData.PrefabPath]);
		//根据角色血量计算载具血量
		mech.lifeMax = hero.lifeMax;
		mech.life = hero.life;
		mech.lifeBar = BattleUIController.Instance.lifeBar;
		mech.UpdateLifeBar ();
		
		//出场动画
		mech.AddExtraPrefab(PoolManager.TankAppearFilePath,
		                    ((Mech)mech).appearCenter.localPosition,
		                    0.6f);
		
		//飞行修改
		Rigidbody2D rb2D = NGUITools.AddMissingComponent<Rigidbody2D> (mechGO);
		rb2D.mass = 10000f;
		rb2D.drag = 100f;
		rb2D.fixedAngle = true;
		rb2D.gravityScale = 0.0f; 
		
		//初始位置
		mechGO.transform.localPosition = BattleScene.Instance.hero.transform.localPosition;
		mech.moveRange = hero.moveRange;
		
		// From here on, every system reading BattleScene.Instance.hero, including the camera, acts
		// on the mech.
		BattleScene.Instance.hero = mech;
		Camera.main.GetComponent<CameraFollower> ().target = BattleScene.Instance.hero.transform;
		BattleUIController.Instance.mechUI.SetActive (true);
		BattleUIController.Instance.heroUI.SetActive (false);
		//载具子弹
		BattleUIController.Instance.mainBatteryCount.text = ((Mech)mech).weapons[0].Ammo.ToString ();
		
		//变身音效
		AudioManager.PlaySound (mechData.ChangeSoundPath, 0.1f);
	}
	public void ChangeToHero(){
		hero.transform.localScale = heroScale;
		hero.Dying = false;
		// The hero reappears 0.1 above the mech's position, since the mech is still BattleScene's
		// hero at this point.
		hero.transform.localPosition = BattleScene.Instance.hero.transform.localPosition + new Vector3 (0, 0.1f, 0);
		hero.moveRange = mech.moveRange;
		hero.lifeMax = mech.lifeMax;
		hero.life = mech.life;
		hero.lifeBar = BattleUIController.Instance.lifeBar;
		hero.UpdateLifeBar ();
		//重新绑定武器
		BattleScene.Instance.hero = hero;
		Hero _hero = (hero as Hero);

		_hero.UpdateWeapon (_hero.GetWeaponData (_hero.weaponIndex),false);
		_hero.Flipped = mech.Flipped;
		_hero.OnOutMech ();
		Camera.main.GetComponent<CameraFollower> ().target = BattleScene.Instance.hero.transform;
		BattleUIController.Instance.mechUI.SetActive (false);
		BattleUIController.Instance.heroUI.SetActive (true);
	}
	public void ChangeMechButton(bool isFighting){
		//载具冷却时间
		if (isFighting) {
			//载具战斗
			fightingTime.SetActive(true);
			CDMask.SetActive(false);
			fightingTime.GetComponent<UILabel>().text = _existTime.ToString();
		} else {
			//载具没有倒计时
			fightingTime.SetActive(false);
			CDMask.SetActive(true);
			jiayou.SetActive(true);
			fightingAnim.SetActive(false);
			// Leaving combat mode starts the cooldown roll for mechData.CoolDown seconds, which
			// gates the next Click.
			CDMask.GetComponent<RollButton>().StartRoll(mechData.CoolDown);
		}
	}

	//载具爆炸
	public void MechExplosion(Transform mechTrans){
		AudioManager.PlaySound (AudioManager.boomFilePath, 0.1f);
		GameObject tankExplosion = 
			PoolManager.Instance.BorrowResource (PoolManager.TankExplosionFilePath);
		BattleScene.Instance.enemiesRoot.AttachChild (tankExplosion.transform, false);
		tankExplosion.transform.localScale = Vector3.one;
		tankExplosion.transform.localRotation = Quaternion.identity;
		//从角色身上发射
		tankExplosion.transform.position = mechTrans.position;
		//延迟返回，爆炸持续时间
		StartCoroutine (CoroutineReturnResource (PoolManager.TankExplosionFilePath, tankExplosion, 1f));
	}
	//延迟返回，对象，资源路径，持续时间
	IEnumerator CoroutineReturnResource(string PrefabPath, GameObject go, float lastTime){
		yield return new WaitForSeconds (lastTime);
		PoolManager.Instance.ReturnResource (PrefabPath, go);
	}
}
