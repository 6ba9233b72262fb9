/*
 * Reads one received LS frame: Init takes a stream whose first byte is the message ID and copies
 * the rest into a reusable buffer, after which the typed Read methods walk it with a cursor. Every
 * reader checks the cursor against m_length and throws with the ID and position when too few bytes
 * remain; multi-byte values come from BitConverter, so they are in the host's byte order. For a
 * few IDs CheckDecompress swaps the data source to a decompressed copy. Dispose hands the instance
 * back to the LS adapter's pool for reuse.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;

public class NetReceiver
{
    /// <summary>
    /// Shared by every instance and guarded by m_lock: marks that some receiver is inside
    /// CheckDecompress.
    /// </summary>
    private static bool	isInUse	 = false;
    private static object m_lock = new object();
    public  const int	RECV_BUFFER_SIZE = 102400;
    /// <summary>
    /// Capacity of m_buffer; grows in Init when a frame is larger, up to RECV_BUFFER_SIZE.
    /// </summary>
    private int			m_buffer_size;
    private int			m_lzbuffer_size;
    /// <summary>
    /// Points at m_buffer after Init and at m_lzbuffer after a decompression; all reads go through
    /// it.
    /// </summary>
    private byte[]		m_data;
    private byte[]      m_lzbuffer;
    private byte[]		m_buffer;
    /// <summary>
    /// Number of readable bytes in m_data, not counting the ID byte.
    /// </summary>
    private int			m_length;
    private int			m_curPosi;
    public	 int ID = 299;

    public NetReceiver(int buffer_size, int lzbuffer_size)
    {
        m_buffer_size = buffer_size;
        m_buffer = new byte[m_buffer_size];
        if (lzbuffer_size > 0)
        {
            m_lzbuffer_size = lzbuffer_size;
            m_lzbuffer = new byte[m_lzbuffer_size];
        }
    }
    public int Length
    {
        get
        {
            return m_length;
        }
    }
    public int BufferSize
    {
        get { return m_buffer_size; }
    }
    public bool NeedZip
    {
        get { return m_lzbuffer != null; }
    }
    public int Position
    {
        get { return m_curPosi; }
    }

    /// <summary>
    /// Uses the whole stream Length, so the stream is expected to sit at its start. Example: an
    /// 11-byte stream gives ID = first byte and a 10-byte payload, so m_length = 10. An empty
    /// stream gives a size of -1, the negative count makes Read throw, and Init logs and returns
    /// false. Payloads over RECV_BUFFER_SIZE return false before anything is read.
    /// </summary>
    public bool Init(Stream stream)
    {
        try
        {
            int data_len = (int)stream.Length;

            // 读取包头
            int package_size = data_len - 1;
            if (package_size > RECV_BUFFER_SIZE) return false;
            // A frame longer than this receiver's pool size gets a buffer of its own size.
            if (package_size > m_buffer_size) { m_buffer_size = package_size; m_buffer = new byte[m_buffer_size]; }
            m_length = package_size;
        
            this.ID = stream.ReadByte();
            stream.Read(m_buffer, 0, package_size);

            m_curPosi = 0;
            m_data = m_buffer;
            return true;
        }
        catch (Exception ex)
        {
            UnityEngine.Debug.LogException(ex);
            return false;
        }
    }

    public void Dispose()
    {
        LSProtocolAdapter.PutNetReceiver(this);
    }

    public void Reset()
    {
        m_curPosi   = 0;
        m_length    = 0;
        m_data      = null;
    }

    /// <summary>
    /// The end position m_length itself is allowed, leaving nothing to read.
    /// </summary>
    public bool Seek(int posi)
    {
        if (posi < 0 || posi > m_length)
            return false;
        m_curPosi = posi;
        return true;
    }

    public bool IsEnd()
    {
        return m_curPosi >= m_length;
    }

    public byte PeekByte()
    {
        return m_data[m_curPosi];
    }

    public byte ReadByte()
    {
        if (m_curPosi + sizeof(byte) > m_length)
        {
            throw new Exception(string.Format("ReadUInt8 message:{0} is read end:{1} length:{2} buffer:{3}", this.ID, m_curPosi, m_length, m_buffer_size));
        }
        byte val = m_data[m_curPosi];
        m_curPosi += sizeof(byte);
        return val;
    }
    public sbyte ReadInt8()
    {
        if (m_curPosi + sizeof(sbyte) > m_length)
        {
            throw new Exception(string.Format("ReadInt8 message:{0} is read end:{1} length:{2} buffer:{3}", this.ID, m_curPosi, m_length, m_buffer_size));
        }
        sbyte val = (sbyte)m_data[m_curPosi];
        m_curPosi += sizeof(sbyte);
        return val;
    }

    /// <summary>
    /// Reads one byte and widens it, so only U+0000 to U+00FF can come back.
    /// </summary>
    public char ReadChar()
    {
        if (m_curPosi + sizeof(byte) > m_length)
        {
            throw new Exception(string.Format("ReadUInt8 message:{0} is read end:{1} length:{2} buffer:{3}", this.ID, m_curPosi, m_length, m_buffer_size));
        }
        char val = (char)m_data[m_curPosi];
        m_curPosi += sizeof(byte);
        return val;
    }

    public string ReadUtf8String(int len)
    {
        if (m_curPosi + len > m_length)
        {
            throw new Exception(string.Format("ReadUtf8String message:{0} is read end:{1} length:{2} buffer:{3} need:{4}", this.ID, m_curPosi, m_length, m_buffer_size, len));
        }
        string val = Encoding.UTF8.GetString(m_data, m_curPosi, len);
        m_curPosi += len;
        return val;
    }

    public UInt16 ReadUInt16()
    {
        if (m_curPosi + sizeof(UInt16) > this.m_length)
        {
            throw new Exception(string.Format("ReadUInt16 message:{0} is read end:{1} length:{2} buffer:{3}", this.ID, this.m_curPosi, this.m_length, this.m_buffer_size));
        }
        UInt16 val = BitConverter.ToUInt16(this.m_data, this.m_curPosi);
        this.m_curPosi += sizeof(UInt16);
        return val;
    }
    public Int16 ReadInt16()
    {
        if (m_curPosi + sizeof(Int16) > m_length)
        {
            throw new Exception(string.Format("ReadInt16 message:{0} is read end:{1} length:{2} buffer:{3}", this.ID, m_curPosi, m_length, m_buffer_size));
        }
        Int16 val = BitConverter.ToInt16(m_data, m_curPosi);
        m_curPosi += sizeof(Int16);
        return val;
    }

    public UInt32 ReadUInt32()
    {
        if (m_curPosi + sizeof(UInt32) > m_length)
        {
            throw new Exception(string.Format("ReadUInt32 message:{0} is read end:{1} length:{2} buffer:{3}", this.ID, m_curPosi, m_length, m_buffer_size));
        }
        UInt32 val = BitConverter.ToUInt32(m_data, m_curPosi);
        m_curPosi += sizeof(UInt32);
        return val;
    }
    public Int32 ReadInt32()
    {
        if (m_curPosi + sizeof(Int32) > m_length)
        {
            throw new Exception(string.Format("ReadInt32 message:{0} is read end:{1} length:{2} buffer:{3}", this.ID, m_curPosi, m_length, m_buffer_size));
        }
        Int32 val = BitConverter.ToInt32(m_data, m_curPosi);
        m_curPosi += sizeof(Int32);
        return val;
    }

    public UInt64 ReadUInt64()
    {
        if (m_curPosi + sizeof(UInt64) > m_length)
        {
            throw new Exception(string.Format("ReadUInt64 message:{0} is read end:{1} length:{2} buffer:{3}", this.ID, m_curPosi, m_length, m_buffer_size));
        }
        UInt64 val = BitConverter.ToUInt64(m_data, m_curPosi);
        m_curPosi += sizeof(UInt64);
        return val;
    }
    public Int64 ReadInt64()
    {
        if (m_curPosi + sizeof(Int64) > m_length)
        {
            throw new Exception(string.Format("ReadInt64 message:{0} is read end:{1} length:{2} buffer:{3}", this.ID, m_curPosi, m_length, m_buffer_size));
        }
        Int64 val = BitConverter.ToInt64(m_data, m_curPosi);
        m_curPosi += sizeof(Int64);
        return val;
    }

    public float ReadFloat()
    {
        if (m_curPosi + sizeof(float) > m_length)
        {
            throw new Exception(string.Format("ReadFloat message:{0} is read end:{1} length:{2} buffer:{3}", this.ID, m_curPosi, m_length, m_buffer_size));
        }
        float val = BitConverter.ToSingle(m_data, m_curPosi);
        m_curPosi += sizeof(float);
        return val;
    }

    public double ReadDouble()
    {
        if (m_curPosi + sizeof(double) > m_length)
        {
            throw new Exception(string.Format("ReadDouble message:{0} is read end:{1} length:{2} buffer:{3}", this.ID, m_curPosi, m_length, m_buffer_size));
        }
        double val = BitConverter.ToDouble(m_data, m_curPosi);
        m_curPosi += sizeof(double);
        return val;
    }

    /// <summary>
    /// Wire form matches NetSender.WriteString: an Int32 holding the byte count plus one, the UTF-8
    /// bytes, then a zero byte. Example: "abc" on a little-endian host is 04 00 00 00 'a' 'b' 'c'
    /// 00; strLength is 4, three bytes are decoded, and the cursor moves 4. A length of 0 or less
    /// returns empty after only the prefix is consumed.
    /// </summary>
    public string ReadString()
    {
        int strLength = ReadInt32();
        if (m_curPosi + strLength > m_length)
        {
            throw new Exception(string.Format("ReadString message:{0} is read end:{1} length:{2} buffer:{3}", this.ID, m_curPosi, m_length, m_buffer_size));
        }
        if (strLength < 1) return string.Empty;
        string val = Encoding.UTF8.GetString(m_data, m_curPosi, strLength - 1);
        if (val == null)
        {
            return string.Empty;
        }

        m_curPosi += strLength;
        return val;
    }
    /// <summary>
    /// Scans for the next zero byte, decodes the bytes before it, then moves past the zero. If no
    /// zero lies before m_length, strLength stays 0 and the method returns empty without moving the
    /// cursor. Matches NetSender.WriteStringNoLen.
    /// </summary>
    public string ReadStringNoLen()
    {
        int strLength = 0;
        for (int i = m_curPosi;i < m_length;i++)
        {
            if (m_data[i] == 0)
            {
                strLength = i - m_curPosi + 1;
                break;
            }
        }
        if (m_curPosi + strLength > m_length)
        {
            throw new Exception(string.Format("ReadStringNoLen message:{0} is read end:{1} length:{2} buffer:{3}", this.ID, m_curPosi, m_length, m_buffer_size));
        }
        if (strLength < 1) return string.Empty;
        string val = Encoding.UTF8.GetString(m_data, m_curPosi, strLength - 1);
        if (val == null)
        {
            return string.Empty;
        }

        m_curPosi += strLength;
        return val;
    }

    /// <summary>
    /// Reads an 8-byte identifier the same way as ReadInt64; TypeConvert.IdentToString splits such
    /// a value into its low and high 32-bit halves.
    /// </summary>
    public Int64 ReadObject()
    {
        if (m_curPosi + sizeof(long) > m_length)
        {
            throw new Exception(string.Format("ReadUInt8 message:{0} is read end:{1} length:{2} buffer:{3}", this.ID, m_curPosi, m_length, m_buffer_size));
        }
        long val = BitConverter.ToInt64(m_data, m_curPosi);
        m_curPosi += sizeof(long);
        return val;
    }

    /// <summary>
    /// Does nothing unless ID is one of the listed values. The decompressed size becomes m_length
    /// and m_data switches to m_lzbuffer, while m_curPosi is left as it is. unzipSize only grows
    /// m_lzbuffer; the real length comes from QuickLZ.decompress. Any failure, including a receiver
    /// built with lzbuffer_size 0 or another thread already inside, is logged and leaves m_data on
    /// the raw bytes.
    /// </summary>
    public void CheckDecompress(int unzipSize)
    {
        if(ID != 207 && ID != 206 && ID != 205 && ID != 204 && ID != 203 && ID != 202 && ID != 201) return;
        try
        {
            lock (m_lock)
            {
                // isInUse is static, so this check spans all receivers, not just this one.
                if (isInUse)
                {
                    throw new Exception("CheckDecompress isInUse");
                }
                isInUse = true; 
            }
            if (m_lzbuffer == null)
            {
                throw new Exception(string.Format("CheckDecompress not zip buffer:{0}", m_buffer_size));
            }
            if (m_lzbuffer_size < unzipSize)
            {
                m_lzbuffer_size = unzipSize;
                m_lzbuffer = new byte[m_lzbuffer_size];
            }

            m_length = QuickLZ.decompress(m_buffer, 0, m_lzbuffer);

            m_data = m_lzbuffer;
        }
        catch (Exception ex)
        {
            UnityEngine.Debug.LogError(string.Format("CheckDecompress ID:{0} Length:{1} Buffer Size", ID, m_length, m_buffer_size));
            UnityEngine.Debug.LogException(ex);
        }
        finally
        {
            lock (m_lock)
            {
                isInUse = false;
            }
        }
    }
}
