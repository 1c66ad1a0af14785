/*
 * Static helpers shared by game code: text formatting, arithmetic on ids where values under 100
 * are base ids and values over 100 encode base times 100 plus level minus one, string splitting,
 * and price lookups. GetItem credits a reward to GameRunningData, shows an optional dialog and
 * saves. EquipWeapon and RemoveWeapon manage the three weapon slots in GameRunningData.Weapons,
 * and AttachWeapon spawns a weapon prefab under a mount.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class Util
{
    public static int RandomSign
    {
        get { return Random.value < .5 ? -1 : 1; }
    }

    public static string ToPercentage(float f)
    {
        // The 0.0001 bias keeps float error such as 28.999 from dropping a point before
        // truncation; 0.456 gives 45%.
        return ((int)((f + 0.0001f) * 100)) + "%";
    }

    public static string ToTimeMinutes(int seconds)
    {
        // 3725 seconds give 01:02:05; below an hour 125 gives 02:05.
        if (seconds >= 3600)
        {
            int hour = (int)(seconds / 3600);
            int min = (int)((seconds % 3600) / 60);
            int s = (int)(seconds % 60);
            return (string.Format("{0:D2}:{1:D2}:{2:D2}", hour, min, s));
        }
        else
        {
            int min = (int)(seconds / 60);
            int s = (int)(seconds % 60);
            return (string.Format("{0:D2}:{1:D2}", min, s));
        }
    }
    public static string NumToString(int x)
    {
        string[] s = { "零", "一", "二", "三", "四", "五", "六", "七", "八", "九", "十" };
        // Values 0 to 10 map to Chinese numerals, and 11 or more give an empty string.
        if (x < s.Length)
        {
            return s[x];
        }
        return string.Empty;
    }

    public static int GetOriginalID(int currentID)
    {
        // 1 to 99 are already base ids and 1203 gives 12; exactly 100, zero and negatives log an
        // error and give -1.
        if (currentID > 0 && currentID < 100)
            return currentID;
        if (currentID > 100)
            return currentID / 100;
        Debug.LogError("Error ID" + currentID);
        return -1;
    }
    public static int[] GetIntArrayFromString(string src, char _split = ',')
    {
        if (string.IsNullOrEmpty(src))
        {
            Debug.LogError("IntArray is null!!!");
            return null;
        }

        string[] strs = src.Split(_split);
        int[] ints = new int[strs.Length];
        for (int i = 0; i < strs.Length; i++)
        {
            // An entry that fails to parse becomes 0, so "1,x,3" yields 1, 0, 3.
            int.TryParse(strs[i], out ints[i]);
        }
        return ints;
    }

    public static string[] GetStringArrayFromString(string src, char _split = ',')
    {
        if (string.IsNullOrEmpty(src))
        {
            Debug.LogError("StringArray is null!!!");
            return null;
        }
            
        string[] strs = src.Split(_split);
        string[] outs = new string[strs.Length];
        for (int i = 0; i < strs.Length; i++)
        {
            outs[i] = strs[i];
        }
        return outs;
    }
    
    /// <summary>
    /// This func return the full level ID which stands for the max weapon-part currently the user owns.
    /// </summary>
    public static int GetCurrMaxID(bool isWeapon, int currentID)
    {
        // The id is reduced to its base id and replaced by the recorded highest id from the
        // upgrade dictionary; with no entry the base id is returned.
        if (isWeapon)
        {
            int id = Util.GetOriginalID(currentID);   // 当前szID对应的原始ID
            int maxLevelId = 0;
            if (GameRunningData.Instance.WeaponsUpgradesFlag.TryGetValue(id, out maxLevelId)) id = maxLevelId;
            return id;
        }
        else
        {
            int id = Util.GetOriginalID(currentID);  // 当前szID对应的原始ID
            int maxLevelId = 0;
            if (GameRunningData.Instance.HerosUpgradesFlag.TryGetValue(id, out maxLevelId)) id = maxLevelId;
            return id;
        }
    }

    public static int GetWeaponHeroLevelID(int currentID)
    {
        // Base ids are level 1 and 1203 gives level 4; exactly 100, zero and negatives log an
        // error and give -1.
        if (currentID > 0 && currentID < 100)
            return 1;
        if (currentID > 100)
            return (currentID % 100) + 1;
        Debug.LogError("Error ID" + currentID);
        return -1;
    }

    /// <summary>
    /// 将ID转为level, 最正常的情况返回1~MAX
    /// </summary>
    public static int GetLevel(int currentID)
    {
        // Like GetWeaponHeroLevelID but with no error path: 100 and anything below it count as
        // level 1.
        return ((currentID < 100) ? 1 : (currentID % 100) + 1);
    }

    public static bool IsZombie(Character c)
    {
        // Returns true only for defenceType values 1, 2, 3, 4 and 8, and false for a null
        // character.
        if (c != null)
            switch (c.defenceType)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                case 8:
                    return true;
                default:
                    break;
            }
        return false;
    }

    public static int GetTJLDegree(int levelID)
    {
        // Returns the last decimal digit, so 37 gives 7.
        return levelID % 10;
    }

    public static bool CanBuy(int Gold, int Gem)
    {
        // True only when both balances cover both costs.
        return !(GameRunningData.Instance.GoldSize < Gold || GameRunningData.Instance.GemSize < Gem);
    }

    public static BuyData GetBuyDataByGoldOrGem(int Gold, int Gem, bool constFlag = false)
    {
        // Unless constFlag is set, the price becomes a shortfall by subtracting the balance; gold
        // is used when Gold is positive, otherwise gems.
        if (!constFlag)
        {
            if (Gold > 0)
            {
                Gold -= GameRunningData.Instance.GoldSize;
            }
            else
            {
                Gem -= GameRunningData.Instance.GemSize;
            }
        }

        BuyData ret;
        // Returns the first of records 1 to 8 whose amount covers the shortfall; a 500 gold price
        // with 200 owned needs the first record with at least 300 gold.
        for (int i = 1; i <= 8; i++)
        {
            ret = DataManager.GetBuyDataByID(i);
            if (Gold > 0)
            {
                if (Gold <= ret.Gold)
                {
                    return ret;
                }
            }
            else
            {
                if (Gem <= ret.Gem)
                {
                    return ret;
                }
            }
        }
        // When no record is large enough, record 8 is returned for gold and record 7 for gems.
        if (Gold > 0)
        {
            return DataManager.GetBuyDataByID(8);
        }
        else
        {
            return DataManager.GetBuyDataByID(7);
        }
        
    }

    public static PriceItem GetWeaponPrice(WeaponData _weapon)
    {
        PriceItem ret = new PriceItem(0, 0, 0);
        // A weapon above the player's current level is priced at its unlock costs plus real money;
        // otherwise at its regular gold and gem price with no money.
        if (_weapon.UnlockLevel > GameRunningData.Instance.CurrLevel)
        {
            ret.GoldSize = _weapon.UnlockGold;
            ret.GemSize = _weapon.UnlockGems;
            ret.Money = _weapon.PriceMoney;
        }
        else
        {
            ret.GoldSize = _weapon.PriceGold;
            ret.GemSize = _weapon.PriceGems;
            ret.Money = 0;
        }
        return ret;
    }
    
    public static PriceItem GetAmmoBoxPrice(WeaponData _weapon)
    {
        PriceItem ret = new PriceItem(0, 0, 0);
        {
            ret.GoldSize = _weapon.AmmoBoxGold;
            ret.GemSize = _weapon.AmmoBoxGem;
            ret.Money = _weapon.AmmoBoxMoney;
        }
        return ret;
    }

    public static PriceItem GetHeroPrice(HeroData _hero)
    {
        PriceItem ret = new PriceItem(0, 0, 0);
        if (_hero.UnlockLevel > GameRunningData.Instance.CurrLevel)
        {
            ret.GoldSize = _hero.UnlockGold;
            ret.GemSize = _hero.UnlockGems;
            ret.Money = _hero.PriceMoney;
        }
        else
        {
            ret.GoldSize = _hero.PriceGold;
            ret.GemSize = _hero.PriceGem;
            ret.Money = 0;
        }
        return ret;
    }

    public static PriceItem GetMechPrice(MechData _mech)
    {
        PriceItem ret = new PriceItem(0, 0, 0);
        {
            ret.GoldSize = _mech.PriceGold;
            ret.GemSize = _mech.PriceGem;
            ret.Money = _mech.PriceMoney;
        }
        return ret;
    }

    public static int GetCurrentTime()
    {
        // The yyyyMMdd digits are read as one integer, so later days compare as larger numbers.
        if (ServerTime.Instance == null)
            return int.Parse(System.DateTime.Now.ToString("yyyyMMdd"));
        return int.Parse(ServerTime.Instance.GetTime().ToString("yyyyMMdd"));

    }

    public static void GetItem(Item_Type type, int ExtraData, int Num, bool showDialog = true)
    {
        // A zero amount does nothing; other amounts, including negative ones, go to the matching
        // case.
        if (Num == 0) return;
        switch (type)
        {
            case Item_Type.Gold:
                GameRunningData.Instance.GoldSize += Num;
                AudioManager.PlaySound(AudioManager.GainGoldFilePath, 0.1f);
                break;
            case Item_Type.Gem:
                GameRunningData.Instance.GemSize += Num;
                AudioManager.PlaySound(AudioManager.GainGemsFilePath, 0.1f);
                break;
			case Item_Type.Medical:
				GameRunningData.Instance.MedicalCount += Num;
				AudioManager.PlaySound(AudioManager.GainGemsFilePath, 0.1f);
				break;
			case Item_Type.Grenade:
				GameRunningData.Instance.GrenadesCount += Num;
				AudioManager.PlaySound(AudioManager.GainGemsFilePath, 0.1f);
				break;
			case Item_Type.WeaponFragment:
                FragmentUtils.AddFragment(Fragment_Type.Weapon, ExtraData, Num);

                // Fragments are always added, but collection info is reported only for a positive
                // amount.
                if (Num > 0)
                {                   
                    WeaponData data = DataManager.Weapons.GetObject(FragmentUtils.GetFragmentBaseID(ExtraData));
                    CollectInfoManager.GetWeaponPart(new[] { data.Name, ExtraData.ToString() });
                }
                break;
            case Item_Type.CharacterFragment:
                FragmentUtils.AddFragment(Fragment_Type.Hero, ExtraData, Num);

                if (Num > 0)
                {
                    HeroData data = DataManager.Heroes.GetObject(FragmentUtils.GetFragmentBaseID(ExtraData));
                    CollectInfoManager.GetRoleDNA(new[] { data.Name, ExtraData.ToString(), Num.ToString() });
                } 
                break;            
            case Item_Type.Character:
                // Characters, weapons and mechs are stored by base id, and one already owned
                // returns early with no dialog and no save.
                ExtraData = GetOriginalID(ExtraData);
                if (IsHaveHeroOrMech(ExtraData)) return;
                GameRunningData.Instance.CharactersBuyFlag.Add(ExtraData);
                GameRunningData.Instance.HeroId = ExtraData;
                break;
            case Item_Type.Weapon:
                ExtraData = GetOriginalID(ExtraData);
                if (IsHaveWeapon(ExtraData)) return;
                GameRunningData.Instance.WeaponsBuyFlag.Add(ExtraData);
                // A new weapon gets its ammo record loaded and saved, then is equipped into slot
                // 0.
                var w = GameRunningData.LoadWeaponAmmo(ExtraData);
                GameRunningData.SaveWeaponAmmo(w);
                EquipWeapon(ExtraData);
                break;
            case Item_Type.TJL:
                GameRunningData.Instance.TJLSize += Num;
                break;
            case Item_Type.MechFragment:
                FragmentUtils.AddFragment(Fragment_Type.Mech, ExtraData, Num);

                if(Num > 0)
                {
                    MechData data = DataManager.Mechs.GetObject(FragmentUtils.GetFragmentBaseID(ExtraData));
                    CollectInfoManager.GetRoleDNA(new[] { data.Name, ExtraData.ToString(), Num.ToString() });
                }      
                break;
            case Item_Type.Mech:
                ExtraData = GetOriginalID(ExtraData);
                if (IsHaveHeroOrMech(ExtraData)) return;
                GameRunningData.Instance.CharactersBuyFlag.Add(ExtraData);
                GameRunningData.SaveData("MechId", ExtraData);
                break;
            default:
                // Unknown types return before the dialog and the save.
                return;
        }

         
        if (SimpleDialog.Instance != null && showDialog)
        {
            SimpleDialog.Instance.ShowItem(type, ExtraData, Num);
        }

        GameRunningData.Save();
	
    }

    public static void RemoveWeapon(int weaponID)
    {
        // Only the first slot whose base id matches is cleared.
        for (int i = 0; i < 3; i++)
        {
            if (GameRunningData.Instance.Weapons[i] != null && GameRunningData.Instance.Weapons[i].WeaponId != 0)
            {
                if (GetOriginalID(GameRunningData.Instance.Weapons[i].WeaponId) == GetOriginalID(weaponID))
                {
                    GameRunningData.Instance.Weapons[i] = null;
                    return;
                }
            }
        }
    }

    public static void AttachWeapon(Character owner, Transform weaponMount, bool isMech, int weaponId)
    {
        WeaponSimpleData weaponData;
        if (isMech)
            weaponData = (WeaponSimpleData)DataManager.MechWeapons.GetObject(weaponId);
        else
            weaponData = (WeaponSimpleData)DataManager.Weapons.GetObject(weaponId);

        // The child name equals the weapon id, which both blocks duplicates here and lets
        // SetChildActive find the weapon by name.
        if (weaponMount.FindChild(weaponData.Id.ToString()) != null)
        {
            Debug.LogWarning("Weapon " + weaponData.Id + " already exists!");
            return;
        }

        var weapon = PoolManager.Instance.BorrowResource("Prefab/Weapons/Boy/" + weaponData.PrefabName);

        var w = weapon.GetComponent<Weapon>();
        if (w != null)
        {
            w.hero = owner;
            w.updateUI(weaponData);
        }
        weapon.name = weaponData.Id.ToString();

        // The layer change puts the whole weapon hierarchy on the mount's layer.
        weaponMount.AttachChild(weapon.transform, true);
    }

    public static bool IsHaveWeapon(int weaponID)
    {
        return GameRunningData.Instance.WeaponsBuyFlag.Contains(GetOriginalID(weaponID));
    }

    public static bool IsHaveHeroOrMech(int heroID)
    {
        return GameRunningData.Instance.CharactersBuyFlag.Contains(GetOriginalID(heroID));
    }

    public static void EquipWeapon(int weaponID)
    {
        // An equipped copy with the same base id is removed first, so the weapon appears only
        // once.
        RemoveWeapon(weaponID);

        int originID = weaponID;
        int replaceID;
        // The weapon goes into slot 0 and pushes occupied slots right until an empty one; slots A,
        // B, C become D, A, B with C dropped, and A, empty, C become D, A, C.
        for (int i = 0; i < 3; i++)
        {
            if (originID == -1) return;

            if (GameRunningData.Instance.Weapons[i] != null && GameRunningData.Instance.Weapons[i].WeaponId != 0)
            {
                replaceID = GameRunningData.Instance.Weapons[i].WeaponId;
                // Shifted weapons are recreated with 100 ammo and 4 boxes rather than keeping
                // their previous counts.
                GameRunningData.Instance.Weapons[i] = new BattleWeapon() { WeaponId = originID, Ammo = 100, AmmoBox = 4 };
                originID = replaceID;
            }
            else
            {
                GameRunningData.Instance.Weapons[i] = new BattleWeapon() { WeaponId = originID, Ammo = 100, AmmoBox = 4 };
                originID = -1;
            }
        }
    }

    public static IEnumerator TweenFillAmount(UI2DSprite sprite, float value, float duration = 0.3f)
    {
        var t = 0f;
        while (t < duration)
        {
            // The fill grows linearly from 0 toward value, and the final assignment after the loop
            // sets it exactly to value.
            sprite.fillAmount = value * t / duration;

            t += Time.deltaTime;
            yield return new WaitForFixedUpdate();
        }
        sprite.fillAmount = value;
    }
}
