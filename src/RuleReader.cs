using System;

/// <summary>
/// Decodes tagged values from a NetReceiver; each value starts with a tag byte whose top two bits
/// pick number (0), object id (64), string (128) or event record (192).
/// </summary>
public class RuleReader
{
	private NetReceiver m_reader;

	private const int MSG_BASE_OBJ_VALUE = 64;

	private const int MSG_BASE_STR_VALUE = 128;

	private const int MSG_BASE_USE_VALUE = 192;

	public void Init(NetReceiver reader)
	{
		this.m_reader = reader;
	}

	public void Clear()
	{
		this.m_reader = null;
	}

	public bool IsEmpty()
	{
		return (this.m_reader == null) || this.m_reader.IsEnd();
	}

	/// <summary>
	/// Peeks the tag without consuming it. Tags up to 31 are number codes; above that only the top
	/// two bits matter, so a string tag of 133 still maps to VTYPE_STRING.
	/// </summary>
	public VARIANT_TYPE GetNextType()
	{
		MSG_NUMBER_TYPE mSG_NUMBER_TYPE = (MSG_NUMBER_TYPE)this.m_reader.PeekByte();
		if ((int)mSG_NUMBER_TYPE <= 31)
		{
			if (mSG_NUMBER_TYPE == MSG_NUMBER_TYPE.MSG_NUMBER_TRUE || mSG_NUMBER_TYPE == MSG_NUMBER_TYPE.MSG_NUMBER_FALSE)
			{
				return VARIANT_TYPE.VTYPE_BOOL;
			}
			if (mSG_NUMBER_TYPE >= MSG_NUMBER_TYPE.MSG_NUMBER_INT_0 && mSG_NUMBER_TYPE <= MSG_NUMBER_TYPE.MSG_NUMBER_UINT32)
			{
				return VARIANT_TYPE.VTYPE_INT;
			}
			if (mSG_NUMBER_TYPE == MSG_NUMBER_TYPE.MSG_NUMBER_INT64 || mSG_NUMBER_TYPE == MSG_NUMBER_TYPE.MSG_NUMBER_UINT64)
			{
				return VARIANT_TYPE.VTYPE_INT64;
			}
			if (mSG_NUMBER_TYPE >= MSG_NUMBER_TYPE.MSG_NUMBER_FLOAT_0 && mSG_NUMBER_TYPE <= MSG_NUMBER_TYPE.MSG_NUMBER_FLOAT)
			{
				return VARIANT_TYPE.VTYPE_FLOAT;
			}
			if (mSG_NUMBER_TYPE >= MSG_NUMBER_TYPE.MSG_NUMBER_DOUBLE_0 && mSG_NUMBER_TYPE <= MSG_NUMBER_TYPE.MSG_NUMBER_DOUBLE)
			{
				return VARIANT_TYPE.VTYPE_DOUBLE;
			}
		}
		else
		{
			// Masking with 192 keeps the top two bits; 64, 128 and 192 are the object, string and
			// record groups. A value of zero here cannot occur because such tags took the first
			// branch.
			int num = (int)mSG_NUMBER_TYPE & 192;
			if (num == MSG_BASE_OBJ_VALUE)
			{
				return VARIANT_TYPE.VTYPE_OBJECT;
			}
			if (num == MSG_BASE_STR_VALUE)
			{
				return VARIANT_TYPE.VTYPE_STRING;
			}
			if (num == MSG_BASE_USE_VALUE)
			{
				return VARIANT_TYPE.VTYPE_USERDATA;
			}
		}
		return VARIANT_TYPE.VTYPE_UNKNOWN;
	}

	/// <summary>
	/// A bool is encoded as its tag plus one extra byte, which is read and ignored so the stream
	/// stays aligned.
	/// </summary>
	public bool ReadBool()
	{
		MSG_NUMBER_TYPE mSG_NUMBER_TYPE = (MSG_NUMBER_TYPE)this.m_reader.ReadByte();
		if (mSG_NUMBER_TYPE == MSG_NUMBER_TYPE.MSG_NUMBER_TRUE)
		{
			this.m_reader.ReadByte();
			return true;
		}
		if (mSG_NUMBER_TYPE == MSG_NUMBER_TYPE.MSG_NUMBER_FALSE)
		{
			this.m_reader.ReadByte();
			return false;
		}
		throw new Exception("read not bool value: " + mSG_NUMBER_TYPE.ToString());
	}

	public int ReadInt()
	{
		MSG_NUMBER_TYPE mSG_NUMBER_TYPE = (MSG_NUMBER_TYPE)this.m_reader.ReadByte();
		if (mSG_NUMBER_TYPE == MSG_NUMBER_TYPE.MSG_NUMBER_INT_0)
		{
			return 0;
		}
		if (mSG_NUMBER_TYPE == MSG_NUMBER_TYPE.MSG_NUMBER_INT_1)
		{
			return 1;
		}
		if (mSG_NUMBER_TYPE == MSG_NUMBER_TYPE.MSG_NUMBER_INT__1)
		{
			return -1;
		}
		if (mSG_NUMBER_TYPE == MSG_NUMBER_TYPE.MSG_NUMBER_INT8)
		{
			return (int)this.m_reader.ReadInt8();
		}
		if (mSG_NUMBER_TYPE == MSG_NUMBER_TYPE.MSG_NUMBER_INT16)
		{
			return (int)this.m_reader.ReadInt16();
		}
		if (mSG_NUMBER_TYPE == MSG_NUMBER_TYPE.MSG_NUMBER_INT32)
		{
			return this.m_reader.ReadInt32();
		}
		// UINT32 is not accepted here because it may exceed int range; ReadInt64 handles it.
		if (mSG_NUMBER_TYPE == MSG_NUMBER_TYPE.MSG_NUMBER_UINT8)
		{
			return (int)this.m_reader.ReadByte();
		}
		if (mSG_NUMBER_TYPE == MSG_NUMBER_TYPE.MSG_NUMBER_UINT16)
		{
			return (int)this.m_reader.ReadUInt16();
		}
		throw new Exception("read not int value: " + mSG_NUMBER_TYPE.ToString());
	}

	public long ReadInt64()
	{
		MSG_NUMBER_TYPE mSG_NUMBER_TYPE = (MSG_NUMBER_TYPE)this.m_reader.ReadByte();
		if (mSG_NUMBER_TYPE == MSG_NUMBER_TYPE.MSG_NUMBER_INT_0)
		{
			return 0L;
		}
		if (mSG_NUMBER_TYPE == MSG_NUMBER_TYPE.MSG_NUMBER_INT_1)
		{
			return 1L;
		}
		if (mSG_NUMBER_TYPE == MSG_NUMBER_TYPE.MSG_NUMBER_INT__1)
		{
			return -1L;
		}
		if (mSG_NUMBER_TYPE == MSG_NUMBER_TYPE.MSG_NUMBER_INT8)
		{
			return (long)((int)this.m_reader.ReadInt8());
		}
		if (mSG_NUMBER_TYPE == MSG_NUMBER_TYPE.MSG_NUMBER_INT16)
		{
			return (long)((int)this.m_reader.ReadInt16());
		}
		if (mSG_NUMBER_TYPE == MSG_NUMBER_TYPE.MSG_NUMBER_INT32)
		{
			return (long)this.m_reader.ReadInt32();
		}
		if (mSG_NUMBER_TYPE == MSG_NUMBER_TYPE.MSG_NUMBER_INT64)
		{
			return this.m_reader.ReadInt64();
		}
		if (mSG_NUMBER_TYPE == MSG_NUMBER_TYPE.MSG_NUMBER_UINT8)
		{
			return (long)((int)this.m_reader.ReadByte());
		}
		if (mSG_NUMBER_TYPE == MSG_NUMBER_TYPE.MSG_NUMBER_UINT16)
		{
			return (long)((int)this.m_reader.ReadUInt16());
		}
		if (mSG_NUMBER_TYPE == MSG_NUMBER_TYPE.MSG_NUMBER_UINT32)
		{
			return (long)((ulong)this.m_reader.ReadUInt32());
		}
		throw new Exception("read not int64 value: " + mSG_NUMBER_TYPE.ToString());
	}

	public float ReadFloat()
	{
		MSG_NUMBER_TYPE mSG_NUMBER_TYPE = (MSG_NUMBER_TYPE)this.m_reader.ReadByte();
		if (mSG_NUMBER_TYPE == MSG_NUMBER_TYPE.MSG_NUMBER_FLOAT_0)
		{
			return 0f;
		}
		if (mSG_NUMBER_TYPE == MSG_NUMBER_TYPE.MSG_NUMBER_FLOAT_1)
		{
			return 1f;
		}
		if (mSG_NUMBER_TYPE == MSG_NUMBER_TYPE.MSG_NUMBER_FLOAT__1)
		{
			return -1f;
		}
		if (mSG_NUMBER_TYPE == MSG_NUMBER_TYPE.MSG_NUMBER_FLOAT)
		{
			return this.m_reader.ReadFloat();
		}
		throw new Exception("read not float value: " + mSG_NUMBER_TYPE.ToString());
	}

	public double ReadDouble()
	{
		MSG_NUMBER_TYPE mSG_NUMBER_TYPE = (MSG_NUMBER_TYPE)this.m_reader.ReadByte();
		if (mSG_NUMBER_TYPE == MSG_NUMBER_TYPE.MSG_NUMBER_DOUBLE_0)
		{
			return 0.0;
		}
		if (mSG_NUMBER_TYPE == MSG_NUMBER_TYPE.MSG_NUMBER_DOUBLE_1)
		{
			return 1.0;
		}
		if (mSG_NUMBER_TYPE == MSG_NUMBER_TYPE.MSG_NUMBER_DOUBLE__1)
		{
			return -1.0;
		}
		if (mSG_NUMBER_TYPE == MSG_NUMBER_TYPE.MSG_NUMBER_DOUBLE)
		{
			return this.m_reader.ReadDouble();
		}
		throw new Exception("read not double value: " + mSG_NUMBER_TYPE.ToString());
	}

	public DranenorPoint ReadPoint()
	{
		MSG_NUMBER_TYPE test = (MSG_NUMBER_TYPE)this.m_reader.ReadByte();
		return this.ReadPointInner(test);
	}

	/// <summary>
	/// ORIENT adds one byte for o, XZ adds two words for x then z, and XYZ adds a third word for y.
	/// The order o, x, z, y must match the sender. A tag with none of these throws.
	/// </summary>
	private DranenorPoint ReadPointInner(MSG_NUMBER_TYPE test)
	{
		DranenorPoint dranenorPoint;
		dranenorPoint = new DranenorPoint();
		bool flag = false;
		if (test == MSG_NUMBER_TYPE.MSG_NUMBER_ORIENT || test == MSG_NUMBER_TYPE.MSG_NUMBER_XZO || test == MSG_NUMBER_TYPE.MSG_NUMBER_XYZO)
		{
			byte n_byte = this.m_reader.ReadByte();
			dranenorPoint.o = new float?(TypeConvert.BYTE_TO_FLOAT(n_byte));
			flag = true;
		}
		if (test == MSG_NUMBER_TYPE.MSG_NUMBER_XZ || test == MSG_NUMBER_TYPE.MSG_NUMBER_XZO || test == MSG_NUMBER_TYPE.MSG_NUMBER_XYZ || test == MSG_NUMBER_TYPE.MSG_NUMBER_XYZO)
		{
			ushort n_word = this.m_reader.ReadUInt16();
			dranenorPoint.x = new float?(TypeConvert.WORD_TO_FLOAT(n_word));
			ushort n_word2 = this.m_reader.ReadUInt16();
			dranenorPoint.z = new float?(TypeConvert.WORD_TO_FLOAT(n_word2));
			flag = true;
		}
		if (test == MSG_NUMBER_TYPE.MSG_NUMBER_XYZ || test == MSG_NUMBER_TYPE.MSG_NUMBER_XYZO)
		{
			ushort n_word3 = this.m_reader.ReadUInt16();
			dranenorPoint.y = new float?(TypeConvert.WORD_TO_FLOAT(n_word3));
			flag = true;
		}
		if (!flag)
		{
			throw new Exception("ReadPoint error:" + test.ToString());
		}
		return dranenorPoint;
	}

	/// <summary>
	/// Object ids carry their own byte widths in the tag: bits 2-3 size the low part (1, 2 or 4
	/// bytes) and bits 0-1 size the high part. A width of zero leaves that part 0 here, unlike
	/// ReadVarlist, which throws.
	/// </summary>
	public long ReadObject()
	{
		int num = (int)this.m_reader.ReadByte();
		int num2 = num & 192;
		if (num2 != MSG_BASE_OBJ_VALUE)
		{
			throw new Exception("read not object value: " + num.ToString());
		}
		int num3 = num & 12;
		long num4 = 0L;
		if (num3 == 4)
		{
			num4 = (long)((ulong)this.m_reader.ReadByte());
		}
		else if (num3 == 8)
		{
			num4 = (long)((ulong)this.m_reader.ReadUInt16());
		}
		else if (num3 == 12)
		{
			num4 = (long)((ulong)this.m_reader.ReadUInt32());
		}
		int num5 = num & 3;
		long num6 = 0L;
		if (num5 == 1)
		{
			num6 = (long)((ulong)this.m_reader.ReadByte());
		}
		else if (num5 == 2)
		{
			num6 = (long)((ulong)this.m_reader.ReadUInt16());
		}
		else if (num5 == 3)
		{
			num6 = (long)((ulong)this.m_reader.ReadUInt32());
		}
		// Low part in the lower 32 bits, high part above: tag 0x49 with bytes 0x05 then 0x02 gives
		// (2 << 32) + 5 = 8589934597.
		return (num6 << 32) + num4;
	}

	public string ReadString()
	{
		int num = (int)this.m_reader.ReadByte();
		int num2 = num & 192;
		if (num2 != MSG_BASE_STR_VALUE)
		{
			throw new Exception("read not string value: " + num.ToString());
		}
		// One byte after the tag is skipped before the text.
		this.m_reader.ReadByte();
		// The low five bits give the UTF-8 byte length; 31 means the length does not fit and the
		// string is read without a length prefix.
		int num3 = num & 31;
		if (num3 == 0)
		{
			return string.Empty;
		}
		if (num3 < 31)
		{
			return this.m_reader.ReadUtf8String(num3);
		}
		return this.m_reader.ReadStringNoLen();
	}

	/// <summary>
	/// Appends every decoded value to varlist in stream order. Bit 32 of each tag marks that
	/// another value follows; a tag without it ends this list, so nested calls stop at their own
	/// last item rather than at the end of the buffer.
	/// </summary>
	public bool ReadVarlist(QuickVarList varlist)
	{
		while (this.m_reader.Position < this.m_reader.Length)
		{
			int num = (int)this.m_reader.ReadByte();
			int num2 = num & 192;
			bool flag = (num & 32) > 0;
			int num3 = num & 31;
			if (num2 == 0)
			{
				MSG_NUMBER_TYPE mSG_NUMBER_TYPE = (MSG_NUMBER_TYPE)num3;
				switch (mSG_NUMBER_TYPE)
				{
				case MSG_NUMBER_TYPE.MSG_NUMBER_TRUE:
					varlist.WriteBool(true);
					break;
				case MSG_NUMBER_TYPE.MSG_NUMBER_FALSE:
					varlist.WriteBool(false);
					break;
				case MSG_NUMBER_TYPE.MSG_NUMBER_INT_0:
					varlist.WriteInt32(0);
					break;
				case MSG_NUMBER_TYPE.MSG_NUMBER_INT_1:
					varlist.WriteInt32(1);
					break;
				case MSG_NUMBER_TYPE.MSG_NUMBER_INT__1:
					varlist.WriteInt32(-1);
					break;
				case MSG_NUMBER_TYPE.MSG_NUMBER_INT8:
					varlist.WriteInt32((int)this.m_reader.ReadInt8());
					break;
				case MSG_NUMBER_TYPE.MSG_NUMBER_INT16:
					varlist.WriteInt32((int)this.m_reader.ReadInt16());
					break;
				case MSG_NUMBER_TYPE.MSG_NUMBER_INT32:
					varlist.WriteInt32(this.m_reader.ReadInt32());
					break;
				case MSG_NUMBER_TYPE.MSG_NUMBER_UINT8:
					varlist.WriteInt32((int)this.m_reader.ReadByte());
					break;
				case MSG_NUMBER_TYPE.MSG_NUMBER_UINT16:
					varlist.WriteInt32((int)this.m_reader.ReadUInt16());
					break;
				case MSG_NUMBER_TYPE.MSG_NUMBER_UINT32:
					varlist.WriteInt64((long)((ulong)this.m_reader.ReadUInt32()));
					break;
				case MSG_NUMBER_TYPE.MSG_NUMBER_INT64:
					varlist.WriteInt64(this.m_reader.ReadInt64());
					break;
				case MSG_NUMBER_TYPE.MSG_NUMBER_FLOAT_0:
					varlist.WriteFloat(0f);
					break;
				case MSG_NUMBER_TYPE.MSG_NUMBER_FLOAT_1:
					varlist.WriteFloat(1f);
					break;
				case MSG_NUMBER_TYPE.MSG_NUMBER_FLOAT__1:
					varlist.WriteFloat(-1f);
					break;
				case MSG_NUMBER_TYPE.MSG_NUMBER_FLOAT:
					varlist.WriteFloat(this.m_reader.ReadFloat());
					break;
				case MSG_NUMBER_TYPE.MSG_NUMBER_DOUBLE_0:
					varlist.WriteDouble(0.0);
					break;
				case MSG_NUMBER_TYPE.MSG_NUMBER_DOUBLE_1:
					varlist.WriteDouble(1.0);
					break;
				case MSG_NUMBER_TYPE.MSG_NUMBER_DOUBLE__1:
					varlist.WriteDouble(-1.0);
					break;
				case MSG_NUMBER_TYPE.MSG_NUMBER_DOUBLE:
					varlist.WriteDouble(this.m_reader.ReadDouble());
					break;
				case MSG_NUMBER_TYPE.MSG_NUMBER_ORIENT:
				case MSG_NUMBER_TYPE.MSG_NUMBER_XZ:
				case MSG_NUMBER_TYPE.MSG_NUMBER_XYZ:
				case MSG_NUMBER_TYPE.MSG_NUMBER_XZO:
				case MSG_NUMBER_TYPE.MSG_NUMBER_XYZO:
					varlist.WriteObject(this.ReadPointInner(mSG_NUMBER_TYPE));
					break;
				default:
					throw new Exception("read unkown type: " + mSG_NUMBER_TYPE.ToString());
				}
			}
			else if (num2 == MSG_BASE_OBJ_VALUE)
			{
				// Unlike ReadObject, a zero width for either part is rejected here.
				int num4 = num3 & 12;
				long num5 = 0L;
				if (num4 == 4)
				{
					num5 = (long)((ulong)this.m_reader.ReadByte());
				}
				else if (num4 == 8)
				{
					num5 = (long)((ulong)this.m_reader.ReadUInt16());
				}
				else
				{
					if (num4 != 12)
					{
						throw new Exception("read object ident type error");
					}
					num5 = (long)((ulong)this.m_reader.ReadUInt32());
				}
				int num6 = num3 & 3;
				long num7 = 0L;
				if (num6 == 1)
				{
					num7 = (long)((ulong)this.m_reader.ReadByte());
				}
				else if (num6 == 2)
				{
					num7 = (long)((ulong)this.m_reader.ReadUInt16());
				}
				else
				{
					if (num6 != 3)
					{
						throw new Exception("read object serial type error");
					}
					num7 = (long)((ulong)this.m_reader.ReadUInt32());
				}
				varlist.WriteInt64((num7 << 32) + num5);
			}
			else if (num2 == MSG_BASE_STR_VALUE)
			{
				if (num3 == 0)
				{
					varlist.WriteString(string.Empty);
				}
				else if (num3 < 31)
				{
					varlist.WriteString(this.m_reader.ReadUtf8String(num3));
				}
				else
				{
					varlist.WriteString(this.m_reader.ReadStringNoLen());
				}
			}
			else if (num2 == MSG_BASE_USE_VALUE)
			{
				if (num3 == 0)
				{
					goto next;
				}
				if (num3 == 31)
				{
					num3 = (int)this.ReadUInt16Direct();
				}
				// End offset of the record; optional trailing sections are read only while the
				// position is below it.
				int num8 = this.m_reader.Position + num3;
				long value2 = this.ReadObject();
				int value3 = this.ReadInt();
				varlist.WriteInt64(value2);
				varlist.WriteInt32(value3);
				// Flag byte: bit 128 selects detailed target entries, bit 64 a list of 16-bit ids,
				// bit 32 a nested value list, and the low four bits a count of message entries.
				byte b = this.ReadUInt8Direct();
				bool b2 = (b & 128) > 0;
				bool b3 = (b & 64) > 0;
				bool b4 = (b & 32) > 0;
				int num9 = b & 15;
				varlist.WriteBool(b2);
				varlist.WriteBool(b3);
				varlist.WriteBool(b4);
				varlist.WriteInt32(num9);
				if (b4)
				{
					this.ReadVarlist(varlist);
					// A null object closes each nested list so readers of varlist can find where
					// it ends.
					varlist.WriteObject(null);
				}
				if (num9 > 0)
				{
					this.ReadMsgInfo(varlist, num9);
				}
				// Records may stop after the fixed header; the id list and targets are present
				// only if bytes remain.
				if (this.m_reader.Position >= num8)
				{
					goto next;
				}
				if (b3)
				{
					int num10 = (int)this.ReadUInt8Direct();
					varlist.WriteInt32(num10);
					for (int i = 0; i < num10; i++)
					{
						varlist.WriteInt32((int)this.ReadUInt16Direct());
					}
				}
				// Without the detail flag the rest of the record is a plain run of object ids.
				if (!b2)
				{
					while (this.m_reader.Position < num8)
					{
						varlist.WriteInt64(this.ReadObject());
					}
					goto next;
				}
				// Each detailed target: an id, then a flag byte whose low three bits select how
				// the damage number is encoded; codes outside the known set mark it as absent and
				// no number is read.
				while (this.m_reader.Position < num8)
				{
					long value6 = this.ReadObject();
					varlist.WriteInt64(value6);
					byte b5 = this.ReadUInt8Direct();
					bool value7 = (b5 & 128) > 0;
					bool value8 = (b5 & 64) > 0;
					bool value9 = (b5 & 32) > 0;
					bool value10 = (b5 & 16) > 0;
					bool value11 = (b5 & 8) > 0;
					int num11 = 0;
					bool flag2 = true;
					int b6 = b5 & 7;
					switch ((MSG_DAMAGE_TYPE)b6)
					{
					case MSG_DAMAGE_TYPE.MSG_DAMAGE_0:
						num11 = 0;
						break;
					case MSG_DAMAGE_TYPE.MSG_DAMAGE_1:
						num11 = 1;
						break;
					case MSG_DAMAGE_TYPE.MSG_DAMAGE_INT8:
						num11 = (int)this.ReadInt8Direct();
						break;
					case MSG_DAMAGE_TYPE.MSG_DAMAGE_INT16:
						num11 = (int)this.ReadInt16Direct();
						break;
					case MSG_DAMAGE_TYPE.MSG_DAMAGE_INT32:
						num11 = this.ReadInt32Direct();
						break;
					case MSG_DAMAGE_TYPE.MSG_DAMAGE_UINT8:
						num11 = (int)this.ReadUInt8Direct();
						break;
					case MSG_DAMAGE_TYPE.MSG_DAMAGE_UINT16:
						num11 = (int)this.ReadUInt16Direct();
						break;
					default:
						flag2 = false;
						break;
					}
					// The output order here (bit 8, has-damage, bit 16, then the three damage
					// flags and number only when present) is part of the list layout consumers
					// expect.
					varlist.WriteBool(value11);
					varlist.WriteBool(flag2);
					varlist.WriteBool(value10);
					if (flag2)
					{
						varlist.WriteBool(value7);
						varlist.WriteBool(value8);
						varlist.WriteBool(value9);
						varlist.WriteInt32(num11);
					}
					if (value10)
					{
						int num12 = (int)this.ReadUInt8Direct();
						varlist.WriteInt32(num12);
						this.ReadMsgInfo(varlist, num12);
					}
				}
			}
			// The rule-record branch ends here too, so a nested list stops after its last value.
			next:
			if (!flag)
			{
				return true;
			}
		}
		return true;
	}

	/// <summary>
	/// One byte holds a presence bit per entry, so count is meaningful only up to 8. Each entry
	/// writes its bit and a 16-bit value, then a nested list closed by null when the bit is set.
	/// </summary>
	public void ReadMsgInfo(QuickVarList varlist, int count)
	{
		byte b = this.ReadUInt8Direct();
		for (int i = 0; i < count; i++)
		{
			bool value = ((long)b & (1L << i)) != 0L;
			varlist.WriteBool(value);
			varlist.WriteInt32((int)this.m_reader.ReadUInt16());
			if (value)
			{
				this.ReadVarlist(varlist);
				varlist.WriteObject(null);
			}
		}
	}

	public sbyte ReadInt8Direct()
	{
		return this.m_reader.ReadInt8();
	}

	public byte ReadUInt8Direct()
	{
		return this.m_reader.ReadByte();
	}

	public short ReadInt16Direct()
	{
		return this.m_reader.ReadInt16();
	}

	public ushort ReadUInt16Direct()
	{
		return this.m_reader.ReadUInt16();
	}

	public int ReadInt32Direct()
	{
		return this.m_reader.ReadInt32();
	}

	public uint ReadUInt32Direct()
	{
		return this.m_reader.ReadUInt32();
	}

	public long ReadInt64Direct()
	{
		return this.m_reader.ReadInt64();
	}

	public ulong ReadUInt64Direct()
	{
		return this.m_reader.ReadUInt64();
	}

	public float ReadFloatDirect()
	{
		return this.m_reader.ReadFloat();
	}

	public double ReadDoubleDirect()
	{
		return this.m_reader.ReadDouble();
	}
}
