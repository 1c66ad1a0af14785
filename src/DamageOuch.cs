/*
 * Shows a pooled ouch object at a position and uses Invoke to schedule its return to the same pool
 * after duration seconds. Invoke follows scaled time, so slow motion keeps it up longer.
 */
using UnityEngine;

/// <summary>
/// 英雄受伤时头上冒出的“哎哟”，显示一会儿后收回对象池
/// </summary>
public class DamageOuch : MonoBehaviour
{
    public float duration = 0.5f;

    public static void ShowOuch(Vector3 pos)
    {
        GameObject go = PoolManager.Instance.BorrowResource(PoolManager.DamageOuchFilePath);
        go.transform.position = pos;
        DamageOuch ouch = go.GetComponent<DamageOuch>();
        ouch.Invoke("Hide", ouch.duration);
    }

    void Hide()
    {
        PoolManager.Instance.ReturnResource(PoolManager.DamageOuchFilePath, gameObject);
    }
}
