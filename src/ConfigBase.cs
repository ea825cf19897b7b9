using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// A config table: rows of TLine read from text whose first line names TLine's fields and whose
/// other lines are rows, cells separated by tabs. Lines are looked up by the key column given to
/// the constructor ("" means the table has no key).
/// </summary>
public class ConfigBase<TLine> : ScriptableObject, IConfig where TLine : class
{
    public const char CELL_SEPARATOR = '\t';

    public TLine[] m_dataArr = new TLine[0];
    protected Dictionary<string, TLine> m_dataDic = new Dictionary<string, TLine>();
    protected string m_keyName;
    private FieldInfo m_keyField;

    protected ConfigBase(string keyName)
    {
        m_keyName = keyName ?? "";
        if (m_keyName != "")
        {
            m_keyField = typeof(TLine).GetField(m_keyName, BindingFlags.Public | BindingFlags.Instance);
            if (m_keyField == null)
                Debug.LogError(GetType().Name + ": key column " + m_keyName + " is not a field of " + typeof(TLine).Name);
        }
    }

    /// <summary>
    /// Replaces the table's lines with the rows of content. A row that doesn't parse is logged
    /// with its row and column and left out; the other rows still load.
    /// </summary>
    public virtual void Load(string content)
    {
        Clear();
        List<TLine> lines = new List<TLine>();
        string[] rows = (content ?? "").Split('\n');
        FieldInfo[] columns = null;
        for (int r = 0; r < rows.Length; r++)
        {
            string row = rows[r].TrimEnd('\r');
            if (row.Trim().Length == 0)
                continue;
            if (columns == null)
            {
                columns = ReadHeader(row.TrimStart('\uFEFF'));
                continue;
            }
            TLine line = ParseRow(row, r + 1, columns);
            if (line != null)
                lines.Add(line);
        }
        m_dataArr = lines.ToArray();
        ReBuildDic();
    }

    /// <summary>
    /// Takes a copy of another table's lines, so that changing them leaves the other table as it was.
    /// </summary>
    public void Load(ConfigBase<TLine> other)
    {
        if (other == null)
        {
            Clear();
            return;
        }
        Load(other.Export());
    }

    public virtual string Export()
    {
        FieldInfo[] fields = LineFields();
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < fields.Length; i++)
        {
            if (i > 0)
                sb.Append(CELL_SEPARATOR);
            sb.Append(fields[i].Name);
        }
        sb.Append('\n');
        for (int n = 0; n < m_dataArr.Length; n++)
        {
            if (m_dataArr[n] == null)
                continue;
            for (int i = 0; i < fields.Length; i++)
            {
                if (i > 0)
                    sb.Append(CELL_SEPARATOR);
                sb.Append(ConfigCell.Format(fields[i].GetValue(m_dataArr[n]), fields[i].FieldType, 0));
            }
            sb.Append('\n');
        }
        return sb.ToString();
    }

    /// <summary>
    /// Rebuilds the key lookup from m_dataArr (tables that keep other lookups rebuild them here too).
    /// When two lines share a key the later one wins.
    /// </summary>
    public virtual void ReBuildDic()
    {
        m_dataDic.Clear();
        if (m_keyField == null || m_dataArr == null)
            return;
        for (int i = 0; i < m_dataArr.Length; i++)
        {
            TLine line = m_dataArr[i];
            if (line == null)
                continue;
            string key = ConfigCell.KeyString(m_keyField.GetValue(line), m_keyField.FieldType);
            if (key == null)
                continue;
            if (m_dataDic.ContainsKey(key))
                Debug.LogWarning(GetType().Name + ": key " + key + " appears more than once, the later row is used");
            m_dataDic[key] = line;
        }
    }

    public virtual void Clear()
    {
        m_dataArr = new TLine[0];
        ReBuildDic();
    }

    /// <summary>
    /// The line whose key column equals key, compared as text so that an int key finds a line
    /// keyed by a string column and the reverse; null when there is none or the table has no key.
    /// </summary>
    public TLine GetLine(object key)
    {
        if (m_keyField == null || key == null)
            return null;
        string k = ConfigCell.KeyString(key, m_keyField.FieldType);
        TLine line;
        if (k != null && m_dataDic.TryGetValue(k, out line))
            return line;
        return null;
    }

    private FieldInfo[] ReadHeader(string row)
    {
        string[] names = row.Split(CELL_SEPARATOR);
        FieldInfo[] columns = new FieldInfo[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            string name = names[i].Trim();
            if (name.Length == 0)
                continue;
            columns[i] = typeof(TLine).GetField(name, BindingFlags.Public | BindingFlags.Instance);
            if (columns[i] == null)
                Debug.LogWarning(GetType().Name + ": column " + name + " is not a field of " + typeof(TLine).Name + ", ignored");
        }
        return columns;
    }

    private TLine ParseRow(string row, int rowNumber, FieldInfo[] columns)
    {
        string[] cells = row.Split(CELL_SEPARATOR);
        TLine line = (TLine)ConfigCell.NewObject(typeof(TLine));
        for (int i = 0; i < columns.Length; i++)
        {
            if (columns[i] == null)
                continue;
            string cell = i < cells.Length ? cells[i] : "";
            try
            {
                if (cell.Trim().Length > 0)
                    columns[i].SetValue(line, ConfigCell.Parse(cell, columns[i].FieldType, 0));
            }
            catch (Exception e)
            {
                Debug.LogError(GetType().Name + ": row " + rowNumber + ", column " + columns[i].Name
                    + ": cannot read \"" + cell + "\" as " + columns[i].FieldType.Name + " (" + e.Message + "), row skipped");
                return null;
            }
        }
        ConfigCell.FillEmpty(line);
        return line;
    }

    private static FieldInfo[] LineFields()
    {
        return typeof(TLine).GetFields(BindingFlags.Public | BindingFlags.Instance);
    }
}
