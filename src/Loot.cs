/*
 * Scene pickups that fly toward the hero, or toward a point set by GoldInScreen or GemInScreen,
 * once within attachDistance, and are collected within pickUpDistance. Update calls the subclass
 * PickUp once, marks the loot dying, then either lets the animator play out or returns the object
 * to its pool. Subclasses turn the collected value into gold, gems, healing, ammo, items or a
 * weapon slot. Loot_Random separately builds a list of loot units from guaranteed and weighted
 * tables for other code to spawn.
 */
using UnityEngine;

public class Loot : SceneObject
{
    public string resourcePath;
    /// <summary>
    /// Set by Init; when null, Destroy removes the object instead of returning it to a pool.
    /// </summary>
    protected GameObjectPool pool;
    public float value;
    public string pickUpSound;
    public Animator animator;

    public bool HeroIsTarget;
    protected Vector3 targetPos;

    /// <summary>
    /// Once set, Update does nothing, so PickUp runs at most once per spawn.
    /// </summary>
    public bool _dying = false;
    public float pickUpDistance = 0.2f;

    public float attachDistance = 1;
    public float attachSpeed = 10.0f;

    protected virtual void Start()
    {
        _dying = false;
        HeroIsTarget = true;
    }

    public virtual void Init(GameObjectPool pool)
    {
        this.pool = pool;
        _dying = false;
        HeroIsTarget = true;
    }

    protected override void Update()
    {
        if (_dying)
            return;

        Vector3 lootPos = transform.position;
        // Keeps loot inside a vertical band widened by attachDistance, e.g. with 1 it is -3.2 to
        // 1.5.
        if (lootPos.y < -2.2f - attachDistance)
            lootPos.y = -2.2f - attachDistance;
        else if (lootPos.y > 0.5f + attachDistance)
            lootPos.y = 0.5f + attachDistance;
        transform.position = lootPos;
        if (HeroIsTarget)
            targetPos = BattleScene.Instance.hero.transform.position;
        Vector3 dir = targetPos - transform.position;
        dir.z = 0;

        float distance = dir.magnitude;
        if (distance <= attachDistance)
        {
            Vector3 move = Vector3.Normalize(dir) * attachSpeed * Time.deltaTime;
            move.z = 0;
            // A step longer than the remaining distance would overshoot, so the distance is set to
            // zero and the loot is collected this frame instead.
            if (move.magnitude > distance)
            {
                distance = 0;
            }
            else
            {
                transform.position += move;
            }
        }

        if (distance <= pickUpDistance)
        {
            PickUp();
            _dying = true;
            if (animator != null)
            {
                animator.SetBool("dying", true);
            }
            else
            {
                // Without an animator there is no dying animation, so the object is removed
                // immediately.
                Destroy();
            }
        }
        base.Update();
    }

    protected virtual void PickUp()
    {
        AudioManager.PlaySound(pickUpSound, 0.1f);
    }

    public void Destroy()
    {
        if (pool != null)
            pool.Return(gameObject);
        else
            GameObject.Destroy(gameObject);
    }
}

public class Loot_Gold : Loot
{
    public bool surviveNoAutioGet;

    protected override void Start()
    {
        base.Start();
        // In a survival quest the attach radius becomes 100 so gold flies in from anywhere, unless
        // surviveNoAutioGet is set.
        foreach (QuestObjective q in BattleScene.Instance.quest.objectives)
        {
            if (q is QuestObjective_Survive && !surviveNoAutioGet)
            {
                attachDistance = 100;
                break;
            }
        }
        pickUpSound = AudioManager.SpendGoldFilePath;
    }

    protected override void PickUp()
    {
        base.PickUp();
        // Original id 4 raises gold by SkillParameter, e.g. 10 with 0.5 gives 15; the cast to int
        // then truncates.
        if (Util.GetOriginalID(BattleScene.Instance.hero.id) == 4)
        {
            value = value * (1 + DataManager.Heroes.GetObject(BattleScene.Instance.hero.id).SkillParameter);
        }
        BattleScene.Instance.AddGold((int)value);
    }

    /// <summary>
    /// Redirects only coins within 4.2 units horizontally of the camera to pos, with a new attach
    /// radius.
    /// </summary>
    public void GoldInScreen(Vector3 pos, float _attachDistance)
    {
        if (Mathf.Abs(transform.position.x - Camera.main.transform.position.x) <= 4.2f)
        {
            HeroIsTarget = false;
            targetPos = pos;
            attachDistance = _attachDistance;
        }
    }
}

public class Loot_Gem : Loot
{
    protected override void Start()
    {
        base.Start();
        pickUpSound = AudioManager.SpendGoldFilePath;
    }

    protected override void PickUp()
    {
        base.PickUp();
        BattleScene.Instance.AddGem((int)value);
    }

    public void GemInScreen(Vector3 pos, float _attachDistance)
    {
        if (Mathf.Abs(transform.position.x - Camera.main.transform.position.x) <= 4.2f)
        {
            HeroIsTarget = false;
            targetPos = pos;
            attachDistance = _attachDistance;
        }
    }
}

public class Loot_MedKit : Loot
{
    protected override void Start()
    {
        base.Start();
        pickUpSound = string.Empty;
    }

    protected override void PickUp()
    {
        // Zero means 20, which HealByScale receives as 0.2.
        if (value == 0)
            value = 20;
        Character hero = BattleScene.Instance.hero;
        if (hero == null)
            return;
        base.PickUp();
        // Original id 6 heals more, e.g. 20 with 0.5 becomes 30 before dividing by 100.
        if (Util.GetOriginalID(hero.id) == 6)
        {
            value = value * (1 + DataManager.Heroes.GetObject(hero.id).SkillParameter);
        }
        hero.HealByScale(value / 100f);
    }
}

public class Loot_AmmoBox : Loot
{
    protected override void Start()
    {
        base.Start();
        pickUpSound = AudioManager.PickUpAmmoBoxFilePath;
    }

    protected override void PickUp()
    {
        // Zero means one box.
        if (value == 0)
            value = 1;
        Hero hero = BattleScene.Instance.GetHero();
        if (hero == null)
            return;

        base.PickUp();
        foreach (BattleWeapon w in hero.weapons)
        {
            if (w == null || w.WeaponId == 0)
                continue;
            WeaponData weaponData = DataManager.Weapons.GetObject(w.WeaponId);
            // Weapons with no ammo capacity take no boxes.
            if (weaponData.AmmoCapacity <= 0)
                continue;
            w.AmmoBox += (int)value;
            // Clamps to at least one and at most the weapon's box maximum.
            w.AmmoBox = Mathf.Clamp(w.AmmoBox, 1, weaponData.AmmoBoxMax);

            // Original id 3 also adds SkillParameter of a clip to the current one, carrying
            // overflow into boxes: capacity 30, parameter 0.5, ammo 25 gives 40, so 39 / 30 adds
            // one box and the clip becomes 39 % 30 + 1 = 10.
            if (BattleScene.Instance.hero is Hero && Util.GetOriginalID(BattleScene.Instance.hero.id) == 3)
            {
                float capacityByScale = weaponData.AmmoCapacity * DataManager.Heroes.GetObject(hero.id).SkillParameter;
                int ammo = w.Ammo + (int)capacityByScale;
                if (ammo > weaponData.AmmoCapacity)
                {
                    int addAmmoBox = (ammo - 1) / weaponData.AmmoCapacity;
                    ammo = (ammo - 1) % weaponData.AmmoCapacity + 1;
                    w.AmmoBox += addAmmoBox;
                }
                w.Ammo = ammo;
            }

            // Each changed weapon is saved so run data keeps the new counts.
            GameRunningData.SaveWeaponAmmo(w);
        }
        BattleUIController.Instance.RefreshAmmotext();
        hero.AddExtraPrefab(PoolManager.AddBulletFilePath, new Vector3(0, 0.4f), 0.5f, null, null);
    }
}

public class Loot_Item : Loot
{
    public Item_Type itemType;
    public int ExtraData;

    protected override void Start()
    {
        base.Start();
    }
    protected override void PickUp()
    {
        if (value == 0)
            value = 1;
        Hero hero = BattleScene.Instance.GetHero();
        if (hero == null)
            return;

        base.PickUp();
        // Grants the item through Util.GetItem, then refreshes both buy-item widgets so their
        // counts update.
        Util.GetItem(itemType, ExtraData, (int)value, false);

        BattleUIController.Instance.Medical_BuyItem.RefreshUI();
        BattleUIController.Instance.Grenades_BuyItem.RefreshUI();


    }
}

/// <summary>
/// One spawnable loot entry: the prefab, the total value and how many objects share it.
/// </summary>
[System.Serializable]
public class LootUnit
{
    public GameObject lootObj;
    public int lootValue;
    public int lootCount;
}

public class Loot_Random : MonoBehaviour
{
    public int randomCount = 1;
    public System.Collections.Generic.List<RandomLoot> randomLoot;
    //必掉的
    public System.Collections.Generic.List<RandomLoot> sureLoot;

    public System.Collections.Generic.List<LootUnit> finalLoot { get { return _finalLoot; } }
    private System.Collections.Generic.List<LootUnit> _finalLoot;

    private GameObjectPool pool;

    /// <summary>
    /// Guaranteed entries are rolled first, then randomCount weighted draws; entries that roll zero
    /// count or have no prefab are left out.
    /// </summary>
    public void Init(GameObjectPool pool)
    {
        this.pool = pool;
        _finalLoot = new System.Collections.Generic.List<LootUnit>();

        foreach (RandomLoot rLoot in sureLoot)
        {
            var temp = RandomLootCount(rLoot);
            if (temp != null)
                _finalLoot.Add(temp);
        }

        for (int i = 0; i < randomCount; i++)
        {
            LootUnit lootUnit = OnRandomLoot();
            if (lootUnit != null)
                _finalLoot.Add(lootUnit);
        }
    }

    private LootUnit OnRandomLoot()
    {
        float probabilitySum = 0;
        if (randomLoot == null || 0 == randomLoot.Count)
            return null;

        foreach (RandomLoot rLoot in randomLoot)
            probabilitySum += rLoot._Probability;

        if (probabilitySum == 0)
        {
            Debug.LogError("Loot Random Probability Sum is 0!");
            return null;
        }
        // Weighted pick over cumulative probabilities: weights 1 and 3 sum to 4, so a value of 2.5
        // passes 1 and falls under 4, choosing the second entry.
        float randomValue = Random.value * probabilitySum;
        float rValue = 0;
        LootUnit lootUnit = null;

        foreach (RandomLoot rLoot in randomLoot)
        {
            rValue += rLoot._Probability;
            if (randomValue < rValue)
            {
                var temp = rLoot;
                lootUnit = RandomLootCount(temp);
                break;
            }
        }

        return lootUnit;
    }

    public void Destroy()
    {
        if (pool != null)
            pool.Return(gameObject);
        else
            Destroy(gameObject);
    }

    private LootUnit RandomLootCount(RandomLoot _rLoot)
    {
        if (_rLoot.lootObj == null)
            return null;
        System.Random random = new System.Random();
        // The upper bound is exclusive in System.Random.Next, so the +1 makes maxCount reachable.
        int randomLootCounter = random.Next(_rLoot.minCount, _rLoot.maxCount + 1);
        if (randomLootCounter <= 0)
            return null;
        // Value scales with the rolled count using integer division first, e.g. maxValue 10,
        // maxCount 4 and count 3 give 2 * 3 = 6.
        int temp = _rLoot.maxValue / _rLoot.maxCount * randomLootCounter;
        LootUnit lt = new LootUnit
        {
            lootObj = _rLoot.lootObj,
            lootCount = randomLootCounter,
            lootValue = temp
        };
        return lt;
    }
}

[System.Serializable]
public class RandomLoot : System.Object
{
    /// <summary>
    /// Relative weight, not a percentage; only its share of the summed weights matters.
    /// </summary>
    public float _Probability;
    public GameObject lootObj;
    public int maxValue;

    public int maxCount;
    public int minCount;
}


public class Loot_Weapon : Loot
{
    public int weaponId;
    public int Ammo
    {
        // Value is a fraction of a clip, e.g. 0.5 of capacity 30 gives 15.
        get { return (int)(value * DataManager.Weapons.GetObject(weaponId).AmmoCapacity); }
    }

    protected override void Start()
    {
        base.Start();
        pickUpSound = AudioManager.WeaponSwitchFilePath;
        // Rebuilds the display each spawn: a light object with the weapon name and a small tilted
        // copy of the weapon model mounted on it.
        transform.DestroyAllChild();
        WeaponData data = DataManager.Weapons.GetObject(weaponId);
        if (data != null)
        {
            var weaponLightObj = PoolManager.Instance.BorrowResource(PoolManager.WeaponLightFilePath);
            Transform weaponLight = weaponLightObj.transform;
            transform.AttachChild(weaponLight, true);
            weaponLight.localPosition = Vector3.zero;
            weaponLight.localRotation = Quaternion.identity;
            weaponLight.localScale = Vector3.one;

            TextMesh t = weaponLight.GetComponentInChildren<TextMesh>();
            t.text = data.Name;

            GameObject weaponObj = PoolManager.Instance.BorrowResource("Prefab/Weapons/Boy/" + data.PrefabName);
            weaponObj.name = data.Id.ToString();
            Transform weapon = weaponObj.transform;
            ///////////武器灯光挂点
            weaponLight.GetChild(0).Find("Weapon").AttachChild(weapon, true);
            weapon.localPosition = Vector3.zero;
            weapon.localEulerAngles = new Vector3(0, 0, 15);
            // Shrinks the weapon model to fit the pickup display.
            weapon.localScale = Vector3.one * 0.004f;
            for (int i = 0; i < weapon.childCount; i++)
            {
                weapon.GetChild(i).localRotation = Quaternion.identity;
            }
            Weapon_Hero weaponScript = weaponObj.GetComponent<Weapon_Hero>();
            if (weaponScript != null)
            {
                weaponScript.updateUI(data);
            }
            GuideUIControler.m_pIns.StartGuideZoneByID((int)GuideSpot.WeaponButton);
        }
        else
        {
            // An unknown weapon id marks the loot dying so Update never collects it.
            _dying = true;
        }
    }

    protected override void PickUp()
    {
        if (value == 0)
            value = 1;
        Hero hero = BattleScene.Instance.GetHero();
        if (hero == null)
            return;

        base.PickUp();
        BattleScene.Instance.LootWeaponID = weaponId;
        // Slot search result: first empty slot if one exists, -1 when all are full, or -2 once a
        // weapon of the same original id was handled.
        int validIndex = -1;
        for (int i = 0; i < hero.weapons.Length; i++)
        {
            BattleWeapon w = hero.weapons[i];
            if (w == null || w.WeaponId == 0)
            {
                if (validIndex < 0)
                    validIndex = i;
                continue;
            }

            if (Util.GetOriginalID(w.WeaponId) == Util.GetOriginalID(weaponId))    //颜色应该不影响装备位置
            {
                // The stronger id is kept: an equal or higher held id only gains four boxes,
                // clamped between 4 and its maximum; a lower one is replaced by the new id
                // carrying over ammo and boxes.
                if (w.WeaponId >= weaponId)
                {
                    w.AmmoBox += 4;
                    WeaponData data = DataManager.Weapons.GetObject(w.WeaponId);
                    w.AmmoBox = Mathf.Clamp(w.AmmoBox, 4, data.AmmoBoxMax);
                    GameRunningData.SaveWeaponAmmo(w);
                }
                else
                {
                    w.AmmoBox += 4;
                    WeaponData data = DataManager.Weapons.GetObject(weaponId);
                    w.AmmoBox = Mathf.Clamp(w.AmmoBox, 4, data.AmmoBoxMax);
                    BattleWeapon newBW = new BattleWeapon()
                    {
                        WeaponId = weaponId,
                        Ammo = w.Ammo,
                        AmmoBox = w.AmmoBox
                    };
                    w = newBW;
                    hero.weapons[i] = newBW;
                    hero.AttachWeapon(weaponId, i);
                    GameRunningData.SaveWeaponAmmo(w);
                }
                hero.weaponIndex = i;
                validIndex = -2;
                break;
            }
        }
        BattleWeapon bw = GameRunningData.LoadWeaponAmmo(weaponId);
        bw.WeaponId = weaponId;
        if (validIndex >= 0)
        {
            hero.weapons[validIndex] = bw;
            hero.weaponIndex = validIndex;
            hero.AttachWeapon(weaponId, validIndex);
        }
        else if (validIndex == -1)
        {
            validIndex = 3;
            hero.weapons[validIndex] = bw;
            hero.weaponIndex = validIndex;
            hero.AttachWeapon(weaponId, validIndex);
        }

        // Switches to the slot chosen above, playing the equip sound.
        hero.UpdateWeapon(hero.GetWeaponData(hero.weaponIndex));
    }
}
