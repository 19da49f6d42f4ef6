// The game's static data asset, written from its callers (NewStaticData, TestMatch): every table's JSON text by table name.
using System;
using System.Collections.Generic;
using UnityEngine;

public class StaticDataObject : ScriptableObject
{
    [Serializable]
    public class Table
    {
        public string name;
        public string text;
    }

    public List<Table> tables = new List<Table>();

    private Dictionary<string, string> mTextTable = null;
    private int mIndexedCount = -1;

    /// <summary>
    /// The stored text of the named table, or null when the asset has no such table.
    /// </summary>
    public string GetText(string table)
    {
        if (tables == null || table == null)
        {
            return null;
        }
        if (mTextTable == null || mIndexedCount != tables.Count)
        {
            mTextTable = new Dictionary<string, string>();
            foreach (Table t in tables)
            {
                if (t != null && t.name != null)
                {
                    mTextTable[t.name] = t.text;
                }
            }
            mIndexedCount = tables.Count;
        }
        string text = null;
        mTextTable.TryGetValue(table, out text);
        return text;
    }
}
