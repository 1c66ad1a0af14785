/*
 * Fires a main-battery shell for the mech: Shows borrows the shell from the pool, parents it under
 * the enemy root and initializes damage and range from mech weapon data. When the shell touches
 * any character other than a mech, or OnExplosion is called, it damages every living enemy inside
 * a rectangle around its center once. After half a second a coroutine returns both the explosion
 * effect and the shell to the pool.
 */
using System.Collections;
using UnityEngine;

public class MainBattery : SceneObject
{
    private bool Flipped;
    public Animator anim;
    public Transform m_Center;
    private bool isExploded = false;
    private MechWeaponData _mainBatteryData;
    public float Damage = 100;
    public Vector2 DamageRange = new Vector2(3, 2);

    protected void Init(bool flipped, Vector3 pos, MechWeaponData mainBatteryData)
    {
        _mainBatteryData = mainBatteryData;
        m_Center.gameObject.SetActive(true);
        Flipped = flipped;
        DamageRange = new Vector2(mainBatteryData.RangeX, mainBatteryData.RangeY);
        // Damage scales with the battle buff, and again when the hero controlling the mech has
        // original id 1.
        Damage = mainBatteryData.Damage * (1 + BattleScene.Instance.FightingBuff);
        Character c = BattleUIController.Instance.mechControl.hero;
        if (Util.GetOriginalID(c.id) == 1)
        {
            Damage *= 1 + DataManager.Heroes.GetObject(c.id).SkillParameter;
        }

        transform.position = pos;
        // A negative x scale mirrors the shell for the flipped direction.
        transform.localScale = new Vector3(Flipped ? -1 : 1, 1, 1);
        isExploded = false;
    }

    public static GameObject Shows(bool Flipped, Vector3 pos, MechWeaponData mainBatteryData)
    {
        AudioManager.PlaySound(mainBatteryData.FireSoundPath, 0.1f);
        GameObject go = PoolManager.Instance.BorrowResource(PoolManager.MainBatteryFilePath);
        BattleScene.Instance.enemiesRoot.AttachChild(go.transform, true);
        go.GetComponent<MainBattery>().Init(Flipped, pos, mainBatteryData);
        return go;
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        Character target = coll.gameObject.GetComponent<Character>();
        if (target != null && !(target is Mech))
        {
            OnExplosion();
        }
    }

    public void OnExplosion()
    {
        // Guards against several contacts triggering more than one explosion per shot.
        if (isExploded)
            return;
        isExploded = true;
        AudioManager.PlaySound(_mainBatteryData.HitSoundPath, 0.1f);
        BattleScene.Instance.ShakeScreen(0.1f, 1f);

        Character[] enemies = BattleScene.Instance.GetEnemies();

        foreach (Character target in enemies)
        {
            if (target.Dying)
                continue;

            if (target.CompareTag("Fence"))
                continue;

            Vector3 distance = target.transform.position - m_Center.position;
            // The damage area is a rectangle of half-widths RangeX and RangeY, not a circle.
            if (Mathf.Abs(distance.x) <= DamageRange.x
                && Mathf.Abs(distance.y) <= DamageRange.y)
            {
                // About half of the target's maximum life plus flat damage, e.g. 200 life and
                // Damage 100 deal roughly 200; shield zombies take a tenth of the life part,
                // roughly 110.
                float takeDamage = target.lifeMax * Random.Range(0.48f, 0.52f);
                if (target is Zombie && (target as Zombie).defenceType == (int)ZombieState.Shield)
                    takeDamage *= 0.1f;
                target.TakeDamage(takeDamage + Damage, 0);
            }
        }

        GameObject effect = PoolManager.Instance.BorrowResource(PoolManager.TankExplosionFilePath);
        BattleScene.Instance.enemiesRoot.AttachChild(effect.transform, false);
        effect.transform.localScale = Vector3.one;
        effect.transform.localRotation = Quaternion.identity;
        effect.transform.position = m_Center.position;
        // Hides the shell body while the explosion effect plays.
        m_Center.gameObject.SetActive(false);
        StartCoroutine(CoroutineReturnResource(effect, 0.5f));
    }

    private IEnumerator CoroutineReturnResource(GameObject explosionGo, float lastTime)
    {
        yield return new WaitForSeconds(lastTime);
        // Resets the guard before the shell goes back to the pool for its next use.
        isExploded = false;
        PoolManager.Instance.ReturnResource(PoolManager.TankExplosionFilePath, explosionGo);
        PoolManager.Instance.ReturnResource(PoolManager.MainBatteryFilePath, gameObject);
    }
}
