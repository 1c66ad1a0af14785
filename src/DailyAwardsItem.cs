/*
 * Builds the visual for one daily reward slot on an Item. InitUI places the given transform and
 * activates the child that matches the reward type. For hero, weapon and fragment rewards it also
 * instantiates the matching head or icon prefab from DataManager inside that child's "Root", and
 * raises each instantiated sprite's depth by 4 so it draws over the slot background. DailyAwardsUI
 * creates one of these per day cell from that day's DailyAwardsData.
 */
using UnityEngine;

[System.Serializable]
public class DailyAwardsItem : Item {

	/// <summary>
	/// Both constructors only forward to Item, which supplies the Type and ExtraData that InitUI
	/// reads.
	/// </summary>
	public DailyAwardsItem(SlotData s):base(s){
	}

	public DailyAwardsItem(Item_Type type
	, int extraData
	, int num
	, float probability
	, string text)
	: base(type
	, extraData
	, num
	, probability
	, text)
	{
	}

	/// <summary>
	/// pos is used only as the local Y offset; parent is not read here.
	/// </summary>
	public override void InitUI(Transform item_Transform, Transform parent, int pos)
	{
		item_Transform.localPosition = new Vector3(0, pos,0);
		item_Transform.localScale = Vector3.one;
		item_Transform.localRotation = Quaternion.identity;
	
		//强行挂上子节点
		string name = string.Empty;
		switch (Type)
		{
		case Item_Type.Gold:
			name = "SlotGold";
			break;
		case Item_Type.Gem:
			name = "SlotGem";
			break;
		case Item_Type.CharacterFragment:
			name = "SlotCharacterFragment";
			break;
		case Item_Type.WeaponFragment:
			name = "SlotWeaponFragment";
			break;
		case Item_Type.Medical:
			name = "SlotMedical";
			break;
		case Item_Type.Grenade:
			name = "SlotGrenade";
			break;
		case Item_Type.Character:
			name = "SlotCharacter";
			break;
		case Item_Type.Weapon:
			name = "SlotWeapon";
			break;
		// Any other type logs a warning and falls back to the gold slot visual, so the cell still
		// shows something.
		default:
			Debug.LogWarning("UnKnown Slot Type:" + Type);
			name = "SlotGold";
			break;
		}
		
		// The returned child is the root for all type-specific content added below; Gold, Gem,
		// Medical and Grenade need nothing more.
		Transform itemUI = item_Transform.SetChildActive(name);
		
		switch (Type)
		{
		case Item_Type.CharacterFragment:
			//加载角色头
			int fragmentBaseHeroID = FragmentUtils.GetFragmentBaseID(ExtraData);
			HeroData heroData = DataManager.Heroes.GetObject(fragmentBaseHeroID);
			GameObject heroHead = Instantiate(heroData.HeadPrefab) as GameObject;
			itemUI.FindChild("Root").AttachChild(heroHead.transform);
			heroHead.transform.localScale = Vector3.one; 
			//强行加入UI遮罩
			foreach (UI2DSprite sprite in heroHead.GetComponentsInChildren<UI2DSprite>()) {
				//遮罩图层为Item背景图层的子，优先级
				sprite.depth = sprite.depth + 4;
			}
			break;
		case Item_Type.WeaponFragment:
			//加载武器头
			int fragmentBaseWeaponID = FragmentUtils.GetFragmentBaseID(ExtraData);
			WeaponData weaponData = DataManager.Weapons.GetObject(fragmentBaseWeaponID);
			GameObject weaponHead = Instantiate(weaponData.IconPrefab) as GameObject;
			itemUI.FindChild("Root").AttachChild(weaponHead.transform);
			//强行加入UI遮罩
			foreach (UI2DSprite sprite in weaponHead.GetComponentsInChildren<UI2DSprite>()) {
				//遮罩图层为Item背景图层的子，优先级
				sprite.depth = sprite.depth + 4;
			}
			//标注是第几块碎片
			Transform whichUI = itemUI.FindChild("Which");
			// Activates the child under "Which" whose name is the fragment's index as text,
			// marking which piece this is.
			whichUI.SetChildActive(FragmentUtils.GetWhichFragment(ExtraData).ToString());
			break;
		case Item_Type.Character:
			HeroData hero = DataManager.Heroes.GetObject(ExtraData);
			GameObject _hero = Instantiate(hero.HeadPrefab) as GameObject;
			itemUI.FindChild("Root").AttachChild(_hero.transform);
			_hero.transform.localScale = Vector3.one;
			//强行加入UI遮罩
			foreach (UI2DSprite sprite in _hero.GetComponentsInChildren<UI2DSprite>()) {
				//遮罩图层为Item背景图层的子，优先级
				sprite.depth = sprite.depth + 4;
			}
			break;
		case Item_Type.Weapon:
			WeaponData weapon = DataManager.Weapons.GetObject(ExtraData);
			GameObject _weapon = Instantiate(weapon.IconPrefab) as GameObject;
			itemUI.FindChild("Root").AttachChild(_weapon.transform);
			//强行加入UI遮罩
			foreach (UI2DSprite bg in _weapon.GetComponentsInChildren<UI2DSprite>()) {
				//遮罩图层为Item背景图层的子，优先级
				bg.depth = bg.depth + 4;
			}
			break;
		}
	
	}

}
