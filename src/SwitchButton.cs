/*
 * Weapon bar toggle. OnClick either opens the bar and pauses time, or closes it and resumes.
 * RefreshWeaponBar redraws the button with the hero's current weapon icon, quality background and
 * level.
 */
using UnityEngine;

public class SwitchButton : MonoBehaviour {

	//选择武器的按钮
	public GameObject weaponBarObject;
	
	//切换的武器按钮
	public Transform weaponTransform;
	
	//当前武器的等级
	public WeaponLevel _WeaponLevel;

	private float timeScale = 0;
	
	//按钮的底色
	public Sprite[] m_bgSprites; 

	private bool showing = false;
	// Use this for initialization
	void Start () {
		weaponBarObject.SetActive(false);
		showing = false;
	}
	
	public void OnClick() {
		if (showing == true) {
			// If time was already paused when the bar opened, closing resumes at 1 rather than
			// staying at 0.
			if(timeScale == 0) timeScale = 1;
			Time.timeScale = timeScale;
			weaponBarObject.SetActive(false);
			showing = false;
		} else {
			timeScale = Time.timeScale;
			Time.timeScale = 0f;
			weaponBarObject.SetActive(true);
			showing = true;
		}
	}

	public void RefreshWeaponBar(){
		//预防切换武器后，有BUG。
		int weaponIndex = BattleScene.Instance.GetHero().weaponIndex;
		WeaponData weapon = BattleScene.Instance.GetHero().GetWeaponData (weaponIndex);
	
		GameObject weaponGO = Instantiate (weapon.IconPrefab) as GameObject;
		weaponTransform.DestroyAllChild ();
		weaponTransform.AttachChild (weaponGO.transform);
		GetComponent<UI2DSprite> ().sprite2D = m_bgSprites [weapon.Quality - 1];
		//强行将按钮的图放大，并显示在按钮之上
		foreach (UI2DSprite sprite2D in weaponGO.GetComponentsInChildren<UI2DSprite>()) {
			// Raises the icon sprites by 3 so they draw over the button background.
			sprite2D.depth = sprite2D.depth + 3;
		}
		_WeaponLevel.UpdateLevel (weapon.Id, 30);
	}
}
