/*
 * Reuses instances of one prefab loaded at construction. Idle objects are reused last-returned
 * first, and BorrowedCount tracks how many are out.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 一个预制体的对象池：借出时激活（没有闲置的就实例化），归还时隐藏留待再用
/// </summary>
public class GameObjectPool
{
    private GameObject _prefab;
    private List<GameObject> _idle = new List<GameObject>();
    private int _borrowedCount;

    public int BorrowedCount
    {
        get { return _borrowedCount; }
    }

    public GameObjectPool(string path)
    {
        _prefab = Resources.Load(path) as GameObject;
    }

    /// <summary>
    /// Destroyed objects compare equal to null in Unity, which is how the loop skips them. If the
    /// prefab failed to load, the method returns null without counting a borrow.
    /// </summary>
    public GameObject Borrow()
    {
        GameObject go = null;
        // 换场景时被销毁的闲置物体跳过
        while (go == null && _idle.Count > 0)
        {
            go = _idle[_idle.Count - 1];
            _idle.RemoveAt(_idle.Count - 1);
        }
        if (go == null)
        {
            if (_prefab == null)
                return null;
            go = Object.Instantiate(_prefab) as GameObject;
        }
        go.SetActive(true);
        _borrowedCount++;
        return go;
    }

    public void Return(GameObject go)
    {
        go.SetActive(false);
        _idle.Add(go);
        _borrowedCount--;
    }
}
