/*
 * Pooled resurrection fighter. Init must supply the pool the fighter returns to. Show revives the
 * hero and starts Bomb, which waits startTime, runs count strikes centred on the camera's x, and
 * then returns the fighter to the pool.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 复活战机：飞来时英雄复活，等 startTime 后每隔 cooldown 轰炸一次屏幕内的敌人，共 count 次，之后飞走
/// </summary>
public class ResurrectionFighter : MonoBehaviour
{
    private GameObjectPool pool;

    public void Init(GameObjectPool pool)
    {
        this.pool = pool;
    }

    public void Show(int count, float startTime, float cooldown, float damage)
    {
        AudioManager.PlaySound(AudioManager.FighterFilePath, 0.1f);
        BattleScene.Instance.Rseurrection();
        StartCoroutine(Bomb(count, startTime, cooldown, damage));
    }

    private IEnumerator Bomb(int count, float startTime, float cooldown, float damage)
    {
        yield return new WaitForSeconds(startTime);
        for (int i = 0; i < count; i++)
        {
            Vector3 center = Camera.main.transform.position;
            transform.position = new Vector3(center.x, 0);
            foreach (Character e in BattleScene.Instance.GetEnemies())
            {
                // Fences are skipped. Any other living enemy within 4.2 units horizontally of the
                // camera centre is hit, with no vertical check.
                if (e.Dying || e.CompareTag("Fence"))
                    continue;
                if (Mathf.Abs(e.transform.position.x - center.x) <= 4.2f)
                    e.TakeDamage(damage);
            }
            GameObject bomb = PoolManager.Instance.BorrowResource(PoolManager.ResurrectionBaozhaFilePath);
            bomb.GetComponent<PlayOnceAnimation>().pool = PoolManager.Instance._resourcePool[PoolManager.ResurrectionBaozhaFilePath];
            bomb.transform.parent = BattleScene.Instance.enemiesRoot;
            bomb.transform.position = new Vector3(center.x, -0.8f);
            AudioManager.PlaySound(AudioManager.Big_BoomFilePath, 0.1f);
            BattleScene.Instance.ShakeScreen(0.1f, 0.5f);
            // The wait also follows the last strike, so the fighter stays one extra cooldown
            // before returning; with count 0 it returns right after startTime.
            yield return new WaitForSeconds(cooldown);
        }
        pool.Return(gameObject);
    }
}
