/*
 * Builds an in-memory table from a tab-separated text asset. The constructor maps header names to
 * public fields of T once, then creates one T per non-blank line and fills each mapped column
 * through Parse. Objects keeps every row in file order, and the dictionary indexes rows by the
 * integer key field for GetObject.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// 数据表：读取 Resources/Data/表名.txt（首行为字段名，之后每行一条记录，Tab 分隔），按字段名反射填入 T。
/// GameObject 字段存的是资源路径，读取时加载。
/// </summary>
public class DataTable<T> where T : class, new()
{
    public List<T> Objects = new List<T>();
    private Dictionary<int, T> _objects = new Dictionary<int, T>();

    public DataTable(string name, string key = "Id")
    {
        TextAsset asset = Resources.Load("Data/" + name) as TextAsset;
        if (asset == null)
        {
            Debug.LogError("Can't load data table: " + name);
            return;
        }
        // Strips a byte-order mark and Windows line endings so that the first header name and the
        // last cells match field names and parse cleanly.
        string[] lines = asset.text.TrimStart('\uFEFF').Replace("\r", string.Empty).Split('\n');
        string[] names = lines[0].Split('\t');
        FieldInfo[] fields = new FieldInfo[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            fields[i] = typeof(T).GetField(names[i].Trim());
            if (fields[i] == null)
                Debug.LogWarning(name + ": unknown field " + names[i]);
        }
        FieldInfo keyField = typeof(T).GetField(key);
        for (int i = 1; i < lines.Length; i++)
        {
            if (lines[i].Trim().Length == 0)
                continue;
            string[] cells = lines[i].Split('\t');
            T obj = new T();
            // A short row leaves the remaining fields at their defaults, and cells beyond the
            // header's columns are ignored.
            for (int j = 0; j < fields.Length && j < cells.Length; j++)
            {
                if (fields[j] != null)
                    fields[j].SetValue(obj, Parse(cells[j].Trim(), fields[j].FieldType));
            }
            Objects.Add(obj);
            // The key field must be an int. For a duplicated key only the first row is indexed,
            // and later rows can be reached only through Objects.
            if (keyField != null && !_objects.ContainsKey((int)keyField.GetValue(obj)))
                _objects.Add((int)keyField.GetValue(obj), obj);
        }
    }

    public T GetObject(int id)
    {
        T obj;
        _objects.TryGetValue(id, out obj);
        return obj;
    }

    private static object Parse(string s, Type type)
    {
        if (type == typeof(string))
            return s;
        if (type == typeof(GameObject))
            return s.Length == 0 ? null : Resources.Load(s) as GameObject;
        // An empty cell gives the type's default, such as 0 for int or false for bool, while a
        // malformed number makes Convert.ChangeType throw and aborts the whole table.
        if (s.Length == 0)
            return Activator.CreateInstance(type);
        if (type == typeof(bool))
            return s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase);
        return Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
    }
}
