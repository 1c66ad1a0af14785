/*
 * Shows a pooled floating number: Show fills in the text and restarts the timer, and Update raises
 * it at speed units per second until duration runs out, then returns it to the pool; with the
 * defaults it rises 0.6 units.
 */
using UnityEngine;

/// <summary>
/// 伤害数字：在受伤处冒出并向上飘，随后收回对象池
/// </summary>
public class DamageText : MonoBehaviour
{
    public TextMesh text;
    public float duration = 0.6f;
    public float speed = 1;

    private float _time;

    public static void Show(int damage, Vector3 pos)
    {
        GameObject go = PoolManager.Instance.BorrowResource(PoolManager.DamageTextFilePath);
        go.transform.position = pos;
        DamageText damageText = go.GetComponent<DamageText>();
        damageText.text.text = damage.ToString();
        damageText._time = damageText.duration;
    }

    void Update()
    {
        transform.position += Vector3.up * speed * Time.deltaTime;
        _time -= Time.deltaTime;
        if (_time <= 0)
            PoolManager.Instance.ReturnResource(PoolManager.DamageTextFilePath, gameObject);
    }
}
