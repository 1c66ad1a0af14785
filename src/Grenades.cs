/*
 * Pooled grenade projectile. The static Show borrows a grenade, parents it under the enemies root
 * at the throw position and starts Throw toward a point throwDistance away on x. Throw moves the
 * grenade along an arc for flyTime seconds, then plays sound and screen shake and damages every
 * living zombie inside a rectangle around the landing point. It finishes by spawning a pooled
 * explosion animation and returning the grenade to the pool.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 手雷：向英雄面朝的方向抛出，落地爆炸，伤害范围内的僵尸
/// </summary>
public class Grenades : MonoBehaviour
{
    public static string GrenadeFilePath = "Prefab/Weapons/Bullet/Grenade";

    public float throwDistance = 3;
    public float throwHeight = 1;
    public float flyTime = 0.6f;

    public static void Show(bool flipped, Vector3 pos, int damage, Vector2 range)
    {
        GameObject go = PoolManager.Instance.BorrowResource(GrenadeFilePath);
        go.transform.parent = BattleScene.Instance.enemiesRoot;
        go.transform.position = pos;
        Grenades grenade = go.GetComponent<Grenades>();
        // flipped sends the grenade toward negative x; the target keeps the throw position's y.
        grenade.StartCoroutine(grenade.Throw(pos + new Vector3(flipped ? -grenade.throwDistance : grenade.throwDistance, 0), damage, range));
    }

    private IEnumerator Throw(Vector3 to, int damage, Vector2 range)
    {
        Vector3 from = transform.position;
        for (float t = 0; t < flyTime; t += Time.deltaTime)
        {
            float k = t / flyTime;
            // 4·k·(1−k) is 0 at both ends and 1 at k = 0.5, so the grenade peaks throwHeight above
            // the straight line halfway; with throwHeight 1 the peak is 1 unit up.
            transform.position = Vector3.Lerp(from, to, k) + new Vector3(0, throwHeight * 4 * k * (1 - k));
            yield return null;
        }
        AudioManager.PlaySound(AudioManager.boomFilePath, 0.1f);
        BattleScene.Instance.ShakeScreen(0.1f, 0.4f);
        foreach (Character c in BattleScene.Instance.GetEnemies())
        {
            if (c.Dying || !(c is Zombie))
                continue;
            Vector3 d = c.transform.position - to;
            // range holds half-sizes: a zombie is hit if it lies within range.x horizontally and
            // range.y vertically of the landing point.
            if (Mathf.Abs(d.x) <= range.x && Mathf.Abs(d.y) <= range.y)
                c.TakeDamage(damage);
        }
        GameObject bomb = PoolManager.Instance.BorrowResource(PoolManager.BombAnimFilePath);
        // Gives the animation its pool so it can return itself after playing.
        bomb.GetComponent<PlayOnceAnimation>().pool = PoolManager.Instance._resourcePool[PoolManager.BombAnimFilePath];
        bomb.transform.parent = BattleScene.Instance.enemiesRoot;
        bomb.transform.position = to;
        PoolManager.Instance.ReturnResource(GrenadeFilePath, gameObject);
    }
}
