/*
 * Lazily created singleton that keeps one GameObjectPool per resource path string in
 * _resourcePool. The static path fields are the keys callers pass in. BorrowResource creates a
 * pool on first use of a path. ReturnResource needs that pool to exist already, otherwise it
 * destroys the object. Clear only removes the map entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoolManager
{
    private static PoolManager _instance;
    public Dictionary<string, GameObjectPool> _resourcePool = new Dictionary<string, GameObjectPool>();

    /// <summary>
    /// Created on first access; later reads return the same instance.
    /// </summary>
    public static PoolManager Instance {
        get
        {
            if (_instance == null)
            {
                _instance = new PoolManager();
            }
            return _instance;
        }
    }
 
	/// <summary>
	/// Borrow and Return must be given the same string for one object, so that the object goes back
	/// to the pool it came from.
	/// </summary>
	public static string DamageOuchFilePath = "Prefab/Effect/DamageOuch";
    public static string DamageTextFilePath = "Prefab/Effect/DamageText";
	public static string BombAnimFilePath = "Prefab/Effect/BombAnim";
    public static string AddBloodFilePath = "Prefab/Effect/AddBlood";
    public static string AddBulletFilePath = "Prefab/Effect/AddBullet";
    public static string WeaponLightFilePath = "Prefab/Effect/WeaponLight";
    public static string TJL_TargetEffectFilePath = "Prefab/Scene/Map/TJL_TargetEffect";
    public static string Map_TargetEffectFilePath = "Prefab/Scene/Map/Map_TargetEffect";
    public static string ResurrectionFilePath = "Prefab/Effect/Resurrection";
    public static string ResurrectionFighterFilePath = "Prefab/Effect/ResurrectionFighter";
    public static string ZombieSleepFilePath = "Prefab/Effect/ZombieSleep";
    public static string HeadBoomFilePath = "Prefab/Effect/HeadBoom";

	public static string GoldFilePath = "Prefab/Loot/Gold";//金币飞行动画、金币动画
	public static string GiftFilePath = "Prefab/UI/Gift";
	public static string BuyBoxFilePath = "Prefab/UI/BuyBox";
	public static string GETAnimFilePath = "Prefab/Effect/GETAnim";//“Get!"动画
   
    
    public static string ZombieAppearFilePath = "Prefab/Effect/ZombieAppear";
    public static string TankAppearFilePath = "Prefab/Effect/Tank_Appear";
	public static string TankExplosionFilePath = "Prefab/Effect/Baozha";
    public static string ResurrectionBaozhaFilePath = "Prefab/Effect/ResurrectionBaozha";
	public static string MainBatteryFilePath = "Prefab/Effect/Tank_paodan";
    public static string AchievementItemFilePath = "Prefab/UI/AchievementItem";
    public static string GloryItemFilePath = "Prefab/UI/GloryItem";
	public static string RankItemFilePath = "Prefab/UI/RankItem";
    public static string WeaponScrollViewFilePath = "Prefab/UI/Shop/WeaponScrollView";
	public static string MechItemScrollViewFilePath = "Prefab/UI/Shop/MechItemScrollView";
	public static string MechIconScrollViewFilePath = "Prefab/UI/Shop/MechIconScrollView";
	public static string HeroItemScrollViewFilePath = "Prefab/UI/Shop/HeroItemScrollView";
	public static string HeroIconScrollViewFilePath = "Prefab/UI/Shop/HeroIconScrollView";
    public static string shieldFilePath = "Prefab/Effect/Shield";
    public static string changeWeaponAmmoPrefab = "Prefab/Effect/Reloading";
    /// <summary>
    /// Pre-creates the pool for a path. A duplicate path keeps the existing pool, and the method
    /// returns true in both branches.
    /// </summary>
    public bool InitResource(string path)
    {
        if (_resourcePool.ContainsKey(path))
            return true;

        GameObjectPool pool = new GameObjectPool(path);
        _resourcePool[path] = pool;
        return true;
    }

    //清空对象池
    public void Clear()
    {
        _resourcePool.Clear();
    }

    //借出一个资源
    public GameObject BorrowResource(string path)
    {
        // On a miss this does the same as InitResource, then borrows from the new pool.
        if (_resourcePool.ContainsKey(path))
            return _resourcePool[path].Borrow();

        GameObjectPool pool = new GameObjectPool(path);
        _resourcePool[path] = pool;
        return pool.Borrow();
    }

    //归还一个资源
    public void ReturnResource(string path, GameObject go)
    {
        // An unknown path, for example after Clear, logs a warning and destroys the object instead
        // of pooling it.
        if (!_resourcePool.ContainsKey(path))
        {
            Debug.LogWarning("Can't find resource pool by path:" + path);
            GameObject.Destroy(go);
            return;
        }
        _resourcePool[path].Return(go);
    }
}
