/*
 * One slot button in the weapon bar; its inherited value is the hero's weapon slot index. Start
 * shows the slot's weapon icon, level and quality background, or blanks the slot if it is empty.
 * Update re-runs Start when the slot fills or its weapon changes, highlights the equipped slot and
 * shows ammo. Releasing a selectable slot calls OnClick on the SwitchButton two parents up,
 * toggling the bar.
 */
using UnityEngine;

public class SelectWeaponButton : InputAxisButton {

	public UILabel ammoInfo;
	//是否可选
	public bool optional = false;
	//选择武器的ID
	int weaponId = 0;
	//按钮的底色
	UI2DSprite _bg;
	//按钮的底色
	public Sprite[] m_bgSprites; 
	//按下后有变化
	private bool _selectable = false ;
	//是否被选中
	public Sprite select;
	public Sprite unSelect;
	//选择的武器
	WeaponData weapon;
	//武器级别
	public WeaponLevel _weaponLevel;


	// Use this for initialization
	void Start () {
		_bg = GetComponent<UI2DSprite> ();
		weapon = BattleScene.Instance.GetHero().GetWeaponData ((int)value);
		if (weapon == null) {
			_selectable = false;
			// not optional should show by default, even disabled
			if(optional) _bg.enabled = false;
			ammoInfo.text = string.Empty;
			_weaponLevel.gameObject.SetActive(false);
			return;
		}
		_bg.enabled = true;
		_selectable = true;
		//显示武器图标
		GameObject weaponGO = Instantiate (weapon.IconPrefab) as GameObject;
		transform.Find ("Weapons").DestroyAllChild ();
		transform.Find ("Weapons").AttachChild (weaponGO.transform);
		weaponGO.transform.localScale = weaponGO.transform.localScale * 1f;
		weaponGO.transform.localEulerAngles = Vector3.zero;
		_weaponLevel.UpdateLevel(weapon.Id, 30);
		// Quality is 1-based, while m_bgSprites is indexed from 0.
		unSelect = m_bgSprites[weapon.Quality - 1];

	}
	
	// Update is called once per frame
	void Update () {
		//位置序号
		int i = (int)value;
		BattleWeapon bWeapon = BattleScene.Instance.GetHero().weapons[(int)value];
		if (bWeapon == null || bWeapon.WeaponId == 0)
			return;
		
		if (_selectable == false ) 
		{
			this.Start();
			return;
		}

		if (weaponId != bWeapon.WeaponId) {
			this.Start();
			weaponId = bWeapon.WeaponId;
			return;
		}

		if (BattleScene.Instance.GetHero ().weaponIndex == i) {
			if(_bg.sprite2D.Equals(select) == false)
				_bg.sprite2D = select;
		} else {
			//再按下后取消
			if(_bg.sprite2D.Equals(unSelect) == false)
				_bg.sprite2D = unSelect;
		}

		// Negative capacity shows nothing, and zero shows the fixed unlimited text.
		if (weapon.AmmoCapacity < 0) {
			ammoInfo.text = string.Empty;
		} else if (weapon.AmmoCapacity == 0) {
			ammoInfo.text = "无限";
		} else {
			int ammo = bWeapon.Ammo;
			int ammoBox = bWeapon.AmmoBox;
			WeaponData defaultWeapon = DataManager.Weapons.GetObject(weaponId);
			// An empty magazine is refilled from a spare box. The count after the slash is
			// capacity times the boxes beyond the current one: capacity 30, ammo 0 and 3 boxes
			// becomes 30 ammo and 2 boxes, shown as "30/30".
			if(ammo <= 0 && ammoBox > 1){
				bWeapon.Ammo = defaultWeapon.AmmoCapacity;
				bWeapon.AmmoBox -- ;
				ammo = bWeapon.Ammo;
				ammoBox = bWeapon.AmmoBox;
			}
			ammoInfo.text = ammo.ToString() + "/" + defaultWeapon.AmmoCapacity * (ammoBox - 1);
		}	
	}
	public override void Release ()
	{
		//已解锁的情况
		if (_selectable == false )
			return ;
		
		base.Release ();
		//切换武器
		this.transform.parent.parent.GetComponent<SwitchButton>().OnClick();
	}  	
	
	public override void Press ()
	{
		//已解锁的情况
		if (_selectable == false)
			return ;
		
		base.Press ();
	} 
}
