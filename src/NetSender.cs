/*
 * Builds one outgoing LS message: the Write methods append values to a MemoryStream through a
 * BinaryWriter, and Transfer then copies the stream into m_buffer with escaping and an end marker,
 * ready for GameSocket.Send. Once Transfer has run, m_length is nonzero and every Write throws
 * until Reset empties both. Strings are rewritten in place after BinaryWriter emits them,
 * replacing its length prefix with a trailing zero byte so NetReceiver can read them back.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;

public class NetSender
{
    public NetSender()
    {
        m_writer = new BinaryWriter(m_stream, Encoding.UTF8);
    }

    /// <summary>
    /// Null until Transfer has run.
    /// </summary>
    public byte[] GetBuffer()
    {
        if (m_length == 0)
            return null;
        return m_buffer;
    }

    public int GetBufferLength()
    {
        return m_length;
    }

    public void Reset()
    {
        m_stream.SetLength(0);
        m_length = 0;
    }

    /// <summary>
    /// Every MESSAGE_ESCAPE byte gets a MESSAGE_ESCAPE_ESCAPE after it, and the message ends with
    /// two MESSAGE_END bytes of the same value; since an escaped byte is always followed by the
    /// escape-escape, the doubled pair can only be the end. Example: body 01 EE 02 becomes 01 EE 00
    /// 02 EE EE, with m_length 6. The escaped body plus two bytes must fit in the 10240-byte
    /// m_buffer, or an index write throws.
    /// </summary>
    public void Transfer()
    {
        byte[] body = m_stream.GetBuffer();
        int length = (int)m_stream.Length;

        m_length = 0;
        for (int i = 0; i < length; i++)
        {
            byte value;
            value = body[i];
            if (value == LSNetDefine.MESSAGE_ESCAPE)
            {
                m_buffer[m_length] = value; m_length++;
                m_buffer[m_length] = LSNetDefine.MESSAGE_ESCAPE_ESCAPE; m_length++;
            }
            else
            {
                m_buffer[m_length] = value; m_length++;
            }
        }
        m_buffer[m_length] = LSNetDefine.MESSAGE_END; m_length++;
        m_buffer[m_length] = LSNetDefine.MESSAGE_END; m_length++;
    }

    public void WriteBool(bool val)
    {
        if (m_length != 0)
        {
            throw new Exception("buffer is Transfer");
        }
        if (val)
            m_writer.Write((byte)1);
        else
            m_writer.Write((byte)0);
    }

    public void WriteInt8(byte val)
    {
        if (m_length != 0)
        {
            throw new Exception("buffer is Transfer");
        }
        m_writer.Write(val);
    }

    public void WriteInt16(short val)
    {
        if (m_length != 0)
        {
            throw new Exception("buffer is Transfer");
        }
        m_writer.Write(val);
    }
    public void WriteInt32(int val)
    {
        if (m_length != 0)
        {
            throw new Exception("buffer is Transfer");
        }
        m_writer.Write(val);
    }
    public void WriteInt64(long val)
    {
        if (m_length != 0)
        {
            throw new Exception("buffer is Transfer");
        }
        m_writer.Write(val);
    }
    public void WriteUInt16(ushort val)
    {
        if (m_length != 0)
        {
            throw new Exception("buffer is Transfer");
        }
        m_writer.Write(val);
    }
    public void WriteUInt32(uint val)
    {
        if (m_length != 0)
        {
            throw new Exception("buffer is Transfer");
        }
        m_writer.Write(val);
    }
    public void WriteUInt64(ulong val)
    {
        if (m_length != 0)
        {
            throw new Exception("buffer is Transfer");
        }
        m_writer.Write(val);
    }

    public void WriteFloat(float val)
    {
        if (m_length != 0)
        {
            throw new Exception("buffer is Transfer");
        }
        m_writer.Write(val);
    }

    public void WriteDouble(double val)
    {
        if (m_length != 0)
        {
            throw new Exception("buffer is Transfer");
        }
        m_writer.Write(val);
    }

    /// <summary>
    /// BinaryWriter.Write(string) puts a 7-bit-encoded length before the UTF-8 bytes; the loop
    /// shifts the bytes left over that prefix, writes a zero after them, and trims the stream.
    /// Example: "abc" has a 1-byte prefix, so del = 1, the bytes move down one place, the zero
    /// lands where 'c' was, del becomes 0 and no trim is needed; a 200-byte string has a 2-byte
    /// prefix, so the stream is cut by one byte. Result: Int32 (count + 1), bytes, 0.
    /// </summary>
    public void WriteString(string val)
    {
        if (m_length != 0)
        {
            throw new Exception("buffer is Transfer");
        }
        int strByteCount = Encoding.UTF8.GetByteCount(val);
        m_writer.Write(strByteCount + 1);
        long start = m_stream.Position;
        m_writer.Write(val);
        byte[] data = m_stream.GetBuffer();
        long end = m_stream.Position;
        long del = end - start - strByteCount;
        for (int i = 0; i < strByteCount; ++i)
        {
            data[start + i] = data[start + i + del];
        }
        data[start + strByteCount] = 0;
        del -= 1;
        if (del > 0)
        {
            m_stream.SetLength(end - del);
        }
    }

    /// <summary>
    /// Same rewrite as WriteString without the Int32 count, so the string ends only at its zero
    /// byte.
    /// </summary>
    public void WriteStringNoLen(string val)
    {
        if (m_length != 0)
        {
            throw new Exception("buffer is Transfer");
        }
        int strByteCount = Encoding.UTF8.GetByteCount(val);
        long start = m_stream.Position;
        m_writer.Write(val);
        byte[] data = m_stream.GetBuffer();
        long end = m_stream.Position;
        long del = end - start - strByteCount;
        for (int i = 0; i < strByteCount; ++i)
        {
            data[start + i] = data[start + i + del];
        }
        data[start + strByteCount] = 0;
        del -= 1;
        if (del > 0)
        {
            m_stream.SetLength(end - del);
        }
    }

    /// <summary>
    /// Writes a one-byte type tag and then the value: 2 for byte and bool, 3 for 16-bit, 4 for
    /// 32-bit, 5 for 64-bit, 6 for float, 7 for double, 8 for string; signed and unsigned share a
    /// tag. Enums are written by their underlying type. Any other type, including enums backed by
    /// sbyte, logs an error and writes nothing; a null argument throws at GetType.
    /// </summary>
    public void WriteArg(object obj)
    {
        if (obj is int)
        {
            this.WriteInt8(4);
            this.WriteInt32((int)obj);
        }
        else if (obj is uint)
        {
            this.WriteInt8(4);
            this.WriteUInt32((uint)obj);
        }
        else if (obj is byte)
        {
            this.WriteInt8(2);
            this.WriteInt8((byte)obj);
        }
        else if (obj is bool)
        {
            this.WriteInt8(2);
            if ((bool)obj)
            {
                this.WriteInt8(1);
            }
            else
            {
                this.WriteInt8(0);
            }
        }
        else if (obj is short)
        {
            this.WriteInt8(3);
            this.WriteInt16((short)obj);
        }
        else if (obj is ushort)
        {
            this.WriteInt8(3);
            this.WriteUInt16((ushort)obj);
        }
        else if (obj is long)
        {
            this.WriteInt8(5);
            this.WriteInt64((long)obj);
        }
        else if (obj is ulong)
        {
            this.WriteInt8(5);
            this.WriteUInt64((ulong)obj);
        }
        else if (obj is float)
        {
            this.WriteInt8(6);
            this.WriteFloat((float)obj);
        }
        else if (obj is double)
        {
            this.WriteInt8(7);
            this.WriteDouble((double)obj);
        }
        else if (obj is string)
        {
            this.WriteInt8(8);
            this.WriteString((string)obj);
        }
        else
        {
            Type type = obj.GetType();
            if (type.IsEnum)
            {
                Type etype = Enum.GetUnderlyingType(type);

                if (etype == typeof(int))
                {
                    this.WriteInt8(4);
                    this.WriteInt32((int)obj);
                }
                else if (etype == typeof(uint))
                {
                    this.WriteInt8(4);
                    this.WriteUInt32((uint)obj);
                }
                else if (etype == typeof(byte))
                {
                    this.WriteInt8(2);
                    this.WriteInt8((byte)obj);
                }
                else if (etype == typeof(short))
                {
                    this.WriteInt8(3);
                    this.WriteInt16((short)obj);
                }
                else if (etype == typeof(ushort))
                {
                    this.WriteInt8(3);
                    this.WriteUInt16((ushort)obj);
                }
                else if (etype == typeof(long))
                {
                    this.WriteInt8(5);
                    this.WriteInt64((long)obj);
                }
                else if (etype == typeof(ulong))
                {
                    this.WriteInt8(5);
                    this.WriteUInt64((ulong)obj);
                }
                else
                {
                    Debug.LogError(string.Format("type:{0} value:{1} not support", obj.GetType().Name, obj));
                }
            }
            else
            {
                Debug.LogError(string.Format("type:{0} value:{1} not support", obj.GetType().Name, obj));
            }
        }
    }

    private BinaryWriter m_writer;
    private MemoryStream m_stream = new MemoryStream();

    private int m_length;
    /// <summary>
    /// Fixed 10 KiB output area reused by every Transfer.
    /// </summary>
    private byte[] m_buffer = new byte[10 * 1024];
}
