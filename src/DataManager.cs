/// <summary>
/// 游戏数据表，各表在第一次使用时从 Resources/Data 读取
/// </summary>
public static class DataManager
{
    /// <summary>
    /// These are the backing fields for the lazily loaded tables. Each stays null until its first
    /// access and then keeps the parsed table, because nothing here clears them.
    /// </summary>
    private static DataTable<WeaponData> _weapons;
    private static DataTable<HeroData> _heroes;
    private static DataTable<MechData> _mechs;
    private static DataTable<MechWeaponData> _mechWeapons;
    private static DataTable<ZombieData> _zombies;
    private static DataTable<LevelData> _levels;
    private static DataTable<LevelSpawnerData> _levelSpawners;
    private static DataTable<LevelRewardData> _levelRewards;
    private static DataTable<GiftData> _giftDatas;
    private static DataTable<BuyData> _buyDatas;
    private static DataTable<SlotData> _slotDatas;
    private static DataTable<EndSlotData> _endSlotDatas;
    private static DataTable<DailyAwardsData> _dailyAwardsDatas;
    private static DataTable<DailyData> _dailyDatas;
    private static DataTable<AchievementData> _achievements;
    private static DataTable<TaskData> _taskData;
    private static DataTable<GuideData> _guideDatas;
    private static DataTable<ItemData> _itemDatas;
    private static DataTable<WeaponUpgrades> _weaponUpgrades;
    private static DataTable<HeroUpgrades> _heroUpgrades;
    private static DataTable<MechUpgrades> _mechUpgrades;
    private static DataTable<AttackDefenceFactor> _attackDefenceFactors;

    /// <summary>
    /// Each getter builds its table on first use and returns the same instance afterwards. A file
    /// that fails to load leaves a cached empty table whose GetObject returns null, and it is not
    /// retried.
    /// </summary>
    public static DataTable<WeaponData> Weapons { get { return _weapons ?? (_weapons = new DataTable<WeaponData>("Weapons")); } }
    public static DataTable<HeroData> Heroes { get { return _heroes ?? (_heroes = new DataTable<HeroData>("Heroes")); } }
    public static DataTable<MechData> Mechs { get { return _mechs ?? (_mechs = new DataTable<MechData>("Mechs")); } }
    public static DataTable<MechWeaponData> MechWeapons { get { return _mechWeapons ?? (_mechWeapons = new DataTable<MechWeaponData>("MechWeapons")); } }
    public static DataTable<ZombieData> Zombies { get { return _zombies ?? (_zombies = new DataTable<ZombieData>("Zombies")); } }
    public static DataTable<LevelData> Levels { get { return _levels ?? (_levels = new DataTable<LevelData>("Levels")); } }
    public static DataTable<LevelRewardData> LevelRewads { get { return _levelRewards ?? (_levelRewards = new DataTable<LevelRewardData>("LevelRewards")); } }
    public static DataTable<GiftData> GiftDatas { get { return _giftDatas ?? (_giftDatas = new DataTable<GiftData>("GiftDatas")); } }
    public static DataTable<SlotData> SlotDatas { get { return _slotDatas ?? (_slotDatas = new DataTable<SlotData>("SlotDatas")); } }
    public static DataTable<EndSlotData> EndSlotDatas { get { return _endSlotDatas ?? (_endSlotDatas = new DataTable<EndSlotData>("EndSlotDatas")); } }
    public static DataTable<DailyAwardsData> DailyAwardsDatas { get { return _dailyAwardsDatas ?? (_dailyAwardsDatas = new DataTable<DailyAwardsData>("DailyAwardsDatas")); } }
    public static DataTable<DailyData> DailyDatas { get { return _dailyDatas ?? (_dailyDatas = new DataTable<DailyData>("DailyDatas")); } }
    public static DataTable<AchievementData> Achievements { get { return _achievements ?? (_achievements = new DataTable<AchievementData>("Achievements")); } }
    public static DataTable<TaskData> TaskData { get { return _taskData ?? (_taskData = new DataTable<TaskData>("TaskData")); } }
    public static DataTable<GuideData> GuideDatas { get { return _guideDatas ?? (_guideDatas = new DataTable<GuideData>("GuideDatas")); } }
    public static DataTable<ItemData> ItemDatas { get { return _itemDatas ?? (_itemDatas = new DataTable<ItemData>("ItemDatas")); } }
    /// <summary>
    /// The three upgrade tables are indexed by FromId instead of Id, so GetObject(id) returns the
    /// upgrade row that starts from that id.
    /// </summary>
    public static DataTable<WeaponUpgrades> WeaponUpgrades { get { return _weaponUpgrades ?? (_weaponUpgrades = new DataTable<WeaponUpgrades>("WeaponUpgrades", "FromId")); } }
    public static DataTable<HeroUpgrades> HeroUpgrades { get { return _heroUpgrades ?? (_heroUpgrades = new DataTable<HeroUpgrades>("HeroUpgrades", "FromId")); } }
    public static DataTable<MechUpgrades> MechUpgrades { get { return _mechUpgrades ?? (_mechUpgrades = new DataTable<MechUpgrades>("MechUpgrades", "FromId")); } }

    /// <summary>
    /// LevelSpawners has no property: the table is loaded here on the first call, and each call
    /// returns a new array of the rows whose LevelId matches, in file order, which is empty when
    /// none match.
    /// </summary>
    public static LevelSpawners GetLevelSpawners(int levelId)
    {
        if (_levelSpawners == null)
            _levelSpawners = new DataTable<LevelSpawnerData>("LevelSpawners");
        return new LevelSpawners { Objects = _levelSpawners.Objects.FindAll(s => s.LevelId == levelId).ToArray() };
    }

    /// <summary>
    /// Returns null when no row has this Id; as with the other tables, only the first row with a
    /// duplicated Id can be found.
    /// </summary>
    public static BuyData GetBuyDataByID(int id)
    {
        if (_buyDatas == null)
            _buyDatas = new DataTable<BuyData>("BuyDatas");
        return _buyDatas.GetObject(id);
    }

    /// <summary>
    /// Scans every row on each call. The first row that matches both types wins, and a pair with no
    /// row gets the neutral factor 1.
    /// </summary>
    public static float GetAttackDefenceFactor(int attackType, int defenceType)
    {
        if (_attackDefenceFactors == null)
            _attackDefenceFactors = new DataTable<AttackDefenceFactor>("AttackDefenceFactors");
        foreach (AttackDefenceFactor f in _attackDefenceFactors.Objects)
        {
            if (f.AttackType == attackType && f.DefenceType == defenceType)
                return f.Factor;
        }
        return 1;
    }
}
