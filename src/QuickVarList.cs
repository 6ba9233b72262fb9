using System;
using System.Collections.Generic;

/// <summary>
/// Pooled list of typed values: a server custom message's arguments, a rule message, or what the
/// client sends. Values are read by index or with a cursor (ReadNext*); numbers convert between
/// widths, so an entry written as Int32 reads back as Int64, Float or Bool too. Get takes a list
/// from the pool; Dispose clears it and gives it back.
/// </summary>
public class QuickVarList
{
    private static readonly Stack<QuickVarList> s_pool = new Stack<QuickVarList>();

    private readonly LSQuickVarListBuf m_buf = new LSQuickVarListBuf();
    private int m_position;

    public static QuickVarList Get()
    {
        lock (s_pool)
        {
            if (s_pool.Count > 0)
            {
                return s_pool.Pop();
            }
        }
        return new QuickVarList();
    }

    public void Dispose()
    {
        Clear();
        lock (s_pool)
        {
            s_pool.Push(this);
        }
    }

    public void Clear()
    {
        m_buf.Clear();
        m_position = 0;
    }

    public int Length
    {
        get { return m_buf.Count; }
    }

    /// <summary>
    /// Index of the value the next ReadNext* call returns.
    /// </summary>
    public int Position
    {
        get { return m_position; }
    }

    public object UnderlyBuf
    {
        get { return m_buf; }
    }

    public bool IsEnd()
    {
        return m_position >= m_buf.Count;
    }

    public void WriteInt32(int val) { m_buf.Add(val); }
    public void WriteInt64(long val) { m_buf.Add(val); }
    public void WriteBool(bool val) { m_buf.Add(val); }
    public void WriteFloat(float val) { m_buf.Add(val); }
    public void WriteDouble(double val) { m_buf.Add(val); }
    public void WriteString(string val) { m_buf.Add(val); }

    /// <summary>
    /// Any value, null included: a null closes a nested list in rule messages.
    /// </summary>
    public void WriteObject(object val) { m_buf.Add(val); }

    public object ReadObject(int index) { return m_buf.Get(index); }
    public int ReadInt32(int index) { return Convert.ToInt32(m_buf.Get(index)); }
    public long ReadInt64(int index) { return Convert.ToInt64(m_buf.Get(index)); }
    public float ReadFloat(int index) { return Convert.ToSingle(m_buf.Get(index)); }
    public string ReadString(int index) { return Convert.ToString(m_buf.Get(index)); }

    /// <summary>
    /// Null at a null entry and at the end; the cursor does not move past the end.
    /// </summary>
    public object ReadNextObject()
    {
        if (IsEnd())
        {
            return null;
        }
        return m_buf.Get(m_position++);
    }

    public int ReadNextInt32() { return ReadInt32(m_position++); }
    public long ReadNextInt64() { return ReadInt64(m_position++); }
    public bool ReadNextBool() { return Convert.ToBoolean(m_buf.Get(m_position++)); }
    public float ReadNextFloat() { return ReadFloat(m_position++); }
    public string ReadNextString() { return ReadString(m_position++); }
    public sbyte ReadNextInt8() { return (sbyte)ReadNextInt32(); }
    public byte ReadNextUInt8() { return (byte)ReadNextInt32(); }
}
