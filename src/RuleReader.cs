/*
 * Decodes a tagged binary value stream from a NetReceiver. Each value starts with a tag byte whose
 * top two bits choose a group (0 for numbers, bools and points, 64 for object ids, 128 for
 * strings, 192 for rule records); its low bits give a subtype, size or length. Init must supply
 * the receiver before any read. The typed Read methods consume one value and throw on a tag they
 * do not accept, while GetNextType only peeks. ReadVarlist flattens a run of values into a
 * QuickVarList, recursing through ReadMsgInfo and itself for the nested parameter lists inside
 * rule records.
 */
using System;

public class RuleReader
{
	/// <summary>
	/// Null until Init and again after Clear. IsEmpty tolerates that, but every Read method
	/// dereferences it directly.
	/// </summary>
	private NetReceiver m_reader;

	/// <summary>
	/// The three group values are the top two bits of a tag byte; group 0 holds numbers, bools and
	/// points.
	/// </summary>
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

	public VARIANT_TYPE GetNextType()
	{
		// The tag is peeked, not read, so the following Read call still sees it. The range tests
		// rely on the int, float and double tags each being contiguous in MSG_NUMBER_TYPE.
		MSG_NUMBER_TYPE tag = (MSG_NUMBER_TYPE)this.m_reader.PeekByte();
		if ((int)tag <= 31)
		{
			if (tag == MSG_NUMBER_TYPE.MSG_NUMBER_TRUE || tag == MSG_NUMBER_TYPE.MSG_NUMBER_FALSE)
			{
				return VARIANT_TYPE.VTYPE_BOOL;
			}
			if (tag >= MSG_NUMBER_TYPE.MSG_NUMBER_INT_0 && tag <= MSG_NUMBER_TYPE.MSG_NUMBER_UINT32)
			{
				return VARIANT_TYPE.VTYPE_INT;
			}
			if (tag == MSG_NUMBER_TYPE.MSG_NUMBER_INT64 || tag == MSG_NUMBER_TYPE.MSG_NUMBER_UINT64)
			{
				return VARIANT_TYPE.VTYPE_INT64;
			}
			if (tag >= MSG_NUMBER_TYPE.MSG_NUMBER_FLOAT_0 && tag <= MSG_NUMBER_TYPE.MSG_NUMBER_FLOAT)
			{
				return VARIANT_TYPE.VTYPE_FLOAT;
			}
			if (tag >= MSG_NUMBER_TYPE.MSG_NUMBER_DOUBLE_0 && tag <= MSG_NUMBER_TYPE.MSG_NUMBER_DOUBLE)
			{
				return VARIANT_TYPE.VTYPE_DOUBLE;
			}
		}
		else
		{
			// Tags above 31 are classified only by their top two bits, so the size or length bits
			// below them do not matter here.
			int group = (int)tag & 192;
			if (group == MSG_BASE_OBJ_VALUE)
			{
				return VARIANT_TYPE.VTYPE_OBJECT;
			}
			if (group == MSG_BASE_STR_VALUE)
			{
				return VARIANT_TYPE.VTYPE_STRING;
			}
			if (group == MSG_BASE_USE_VALUE)
			{
				return VARIANT_TYPE.VTYPE_USERDATA;
			}
		}
		return VARIANT_TYPE.VTYPE_UNKNOWN;
	}

	public bool ReadBool()
	{
		MSG_NUMBER_TYPE tag = (MSG_NUMBER_TYPE)this.m_reader.ReadByte();
		if (tag == MSG_NUMBER_TYPE.MSG_NUMBER_TRUE)
		{
			// The byte after a bool tag is consumed and discarded, so a bool read here takes two
			// bytes.
			this.m_reader.ReadByte();
			return true;
		}
		if (tag == MSG_NUMBER_TYPE.MSG_NUMBER_FALSE)
		{
			this.m_reader.ReadByte();
			return false;
		}
		throw new Exception("read not bool value: " + tag.ToString());
	}

	public int ReadInt()
	{
		MSG_NUMBER_TYPE tag = (MSG_NUMBER_TYPE)this.m_reader.ReadByte();
		// The 0, 1 and -1 tags carry no payload. INT8 and INT16 are sign-extended while UINT8 and
		// UINT16 are not. UINT32 and INT64 tags throw here and need ReadInt64.
		if (tag == MSG_NUMBER_TYPE.MSG_NUMBER_INT_0)
		{
			return 0;
		}
		if (tag == MSG_NUMBER_TYPE.MSG_NUMBER_INT_1)
		{
			return 1;
		}
		if (tag == MSG_NUMBER_TYPE.MSG_NUMBER_INT__1)
		{
			return -1;
		}
		if (tag == MSG_NUMBER_TYPE.MSG_NUMBER_INT8)
		{
			return (int)this.m_reader.ReadInt8();
		}
		if (tag == MSG_NUMBER_TYPE.MSG_NUMBER_INT16)
		{
			return (int)this.m_reader.ReadInt16();
		}
		if (tag == MSG_NUMBER_TYPE.MSG_NUMBER_INT32)
		{
			return this.m_reader.ReadInt32();
		}
		if (tag == MSG_NUMBER_TYPE.MSG_NUMBER_UINT8)
		{
			return (int)this.m_reader.ReadByte();
		}
		if (tag == MSG_NUMBER_TYPE.MSG_NUMBER_UINT16)
		{
			return (int)this.m_reader.ReadUInt16();
		}
		throw new Exception("read not int value: " + tag.ToString());
	}

	public long ReadInt64()
	{
		MSG_NUMBER_TYPE tag = (MSG_NUMBER_TYPE)this.m_reader.ReadByte();
		if (tag == MSG_NUMBER_TYPE.MSG_NUMBER_INT_0)
		{
			return 0L;
		}
		if (tag == MSG_NUMBER_TYPE.MSG_NUMBER_INT_1)
		{
			return 1L;
		}
		if (tag == MSG_NUMBER_TYPE.MSG_NUMBER_INT__1)
		{
			return -1L;
		}
		if (tag == MSG_NUMBER_TYPE.MSG_NUMBER_INT8)
		{
			return (long)((int)this.m_reader.ReadInt8());
		}
		if (tag == MSG_NUMBER_TYPE.MSG_NUMBER_INT16)
		{
			return (long)((int)this.m_reader.ReadInt16());
		}
		if (tag == MSG_NUMBER_TYPE.MSG_NUMBER_INT32)
		{
			return (long)this.m_reader.ReadInt32();
		}
		if (tag == MSG_NUMBER_TYPE.MSG_NUMBER_INT64)
		{
			return this.m_reader.ReadInt64();
		}
		if (tag == MSG_NUMBER_TYPE.MSG_NUMBER_UINT8)
		{
			return (long)((int)this.m_reader.ReadByte());
		}
		if (tag == MSG_NUMBER_TYPE.MSG_NUMBER_UINT16)
		{
			return (long)((int)this.m_reader.ReadUInt16());
		}
		if (tag == MSG_NUMBER_TYPE.MSG_NUMBER_UINT32)
		{
			// Going through ulong keeps values above int.MaxValue positive: 4294967295 stays
			// 4294967295 instead of becoming -1.
			return (long)((ulong)this.m_reader.ReadUInt32());
		}
		throw new Exception("read not int64 value: " + tag.ToString());
	}

	public float ReadFloat()
	{
		// Only float tags are accepted. The 0, 1 and -1 tags need no payload, and the general tag
		// is followed by the value itself.
		MSG_NUMBER_TYPE tag = (MSG_NUMBER_TYPE)this.m_reader.ReadByte();
		if (tag == MSG_NUMBER_TYPE.MSG_NUMBER_FLOAT_0)
		{
			return 0f;
		}
		if (tag == MSG_NUMBER_TYPE.MSG_NUMBER_FLOAT_1)
		{
			return 1f;
		}
		if (tag == MSG_NUMBER_TYPE.MSG_NUMBER_FLOAT__1)
		{
			return -1f;
		}
		if (tag == MSG_NUMBER_TYPE.MSG_NUMBER_FLOAT)
		{
			return this.m_reader.ReadFloat();
		}
		throw new Exception("read not float value: " + tag.ToString());
	}

	public double ReadDouble()
	{
		// Mirrors ReadFloat for doubles; a float tag throws here.
		MSG_NUMBER_TYPE tag = (MSG_NUMBER_TYPE)this.m_reader.ReadByte();
		if (tag == MSG_NUMBER_TYPE.MSG_NUMBER_DOUBLE_0)
		{
			return 0.0;
		}
		if (tag == MSG_NUMBER_TYPE.MSG_NUMBER_DOUBLE_1)
		{
			return 1.0;
		}
		if (tag == MSG_NUMBER_TYPE.MSG_NUMBER_DOUBLE__1)
		{
			return -1.0;
		}
		if (tag == MSG_NUMBER_TYPE.MSG_NUMBER_DOUBLE)
		{
			return this.m_reader.ReadDouble();
		}
		throw new Exception("read not double value: " + tag.ToString());
	}

	public DranenorPoint ReadPoint()
	{
		MSG_NUMBER_TYPE tag = (MSG_NUMBER_TYPE)this.m_reader.ReadByte();
		return this.ReadPointInner(tag);
	}

	/// <summary>
	/// The wire order is the orientation byte, then the x and z words, then y, and each part is
	/// present only if the tag names it. Components the tag does not name are left unset, and a tag
	/// naming none throws. Example: XYZO reads 1 + 2 + 2 + 2 = 7 bytes after the tag.
	/// </summary>
	private DranenorPoint ReadPointInner(MSG_NUMBER_TYPE tag)
	{
		DranenorPoint point;
		point = new DranenorPoint();
		bool readAny = false;
		if (tag == MSG_NUMBER_TYPE.MSG_NUMBER_ORIENT || tag == MSG_NUMBER_TYPE.MSG_NUMBER_XZO || tag == MSG_NUMBER_TYPE.MSG_NUMBER_XYZO)
		{
			byte rawOrient = this.m_reader.ReadByte();
			point.o = new float?(TypeConvert.BYTE_TO_FLOAT(rawOrient));
			readAny = true;
		}
		if (tag == MSG_NUMBER_TYPE.MSG_NUMBER_XZ || tag == MSG_NUMBER_TYPE.MSG_NUMBER_XZO || tag == MSG_NUMBER_TYPE.MSG_NUMBER_XYZ || tag == MSG_NUMBER_TYPE.MSG_NUMBER_XYZO)
		{
			ushort rawX = this.m_reader.ReadUInt16();
			point.x = new float?(TypeConvert.WORD_TO_FLOAT(rawX));
			ushort rawZ = this.m_reader.ReadUInt16();
			point.z = new float?(TypeConvert.WORD_TO_FLOAT(rawZ));
			readAny = true;
		}
		if (tag == MSG_NUMBER_TYPE.MSG_NUMBER_XYZ || tag == MSG_NUMBER_TYPE.MSG_NUMBER_XYZO)
		{
			ushort rawY = this.m_reader.ReadUInt16();
			point.y = new float?(TypeConvert.WORD_TO_FLOAT(rawY));
			readAny = true;
		}
		if (!readAny)
		{
			throw new Exception("ReadPoint error:" + tag.ToString());
		}
		return point;
	}

	public long ReadObject()
	{
		// Bits 2-3 give the byte size of the low part (0 none, 4 one, 8 two, 12 four), and bits
		// 0-1 give the size of the high part (0 none, 1 one, 2 two, 3 four). Example: tag 69
		// followed by bytes 16 and 2 gives low 16 and high 2, so the result is 2 * 2^32 + 16 =
		// 8589934608.
		int tag = (int)this.m_reader.ReadByte();
		int group = tag & 192;
		if (group != MSG_BASE_OBJ_VALUE)
		{
			throw new Exception("read not object value: " + tag.ToString());
		}
		int lowSize = tag & 12;
		long low = 0L;
		if (lowSize == 4)
		{
			low = (long)((ulong)this.m_reader.ReadByte());
		}
		else if (lowSize == 8)
		{
			low = (long)((ulong)this.m_reader.ReadUInt16());
		}
		else if (lowSize == 12)
		{
			low = (long)((ulong)this.m_reader.ReadUInt32());
		}
		int highSize = tag & 3;
		long high = 0L;
		if (highSize == 1)
		{
			high = (long)((ulong)this.m_reader.ReadByte());
		}
		else if (highSize == 2)
		{
			high = (long)((ulong)this.m_reader.ReadUInt16());
		}
		else if (highSize == 3)
		{
			high = (long)((ulong)this.m_reader.ReadUInt32());
		}
		return (high << 32) + low;
	}

	public string ReadString()
	{
		int tag = (int)this.m_reader.ReadByte();
		int group = tag & 192;
		if (group != MSG_BASE_STR_VALUE)
		{
			throw new Exception("read not string value: " + tag.ToString());
		}
		// One byte after the tag is skipped before the text; the string branch of ReadVarlist does
		// not skip it.
		this.m_reader.ReadByte();
		// Length 0 gives an empty string, 1 to 30 reads that many UTF-8 bytes, and 31 hands off to
		// ReadStringNoLen. Example: tag 133 reads 5 bytes.
		int length = tag & 31;
		if (length == 0)
		{
			return string.Empty;
		}
		if (length < 31)
		{
			return this.m_reader.ReadUtf8String(length);
		}
		return this.m_reader.ReadStringNoLen();
	}

	public bool ReadVarlist(QuickVarList varlist)
	{
		// Values are appended in stream order. The loop also stops at a tag whose bit 32 is clear,
		// so that bit marks that another value follows.
		while (this.m_reader.Position < this.m_reader.Length)
		{
			int tag = (int)this.m_reader.ReadByte();
			int group = tag & 192;
			bool hasNext = (tag & 32) > 0;
			int code = tag & 31;
			if (group == 0)
			{
				MSG_NUMBER_TYPE numberType = (MSG_NUMBER_TYPE)code;
				switch (numberType)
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
					// Stored as Int64 because a UINT32 can exceed int.MaxValue.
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
				// Points are stored as DranenorPoint objects. The point code is passed on because
				// the tag byte has already been consumed.
				case MSG_NUMBER_TYPE.MSG_NUMBER_ORIENT:
				case MSG_NUMBER_TYPE.MSG_NUMBER_XZ:
				case MSG_NUMBER_TYPE.MSG_NUMBER_XYZ:
				case MSG_NUMBER_TYPE.MSG_NUMBER_XZO:
				case MSG_NUMBER_TYPE.MSG_NUMBER_XYZO:
					varlist.WriteObject(this.ReadPointInner(numberType));
					break;
				default:
					throw new Exception("read unkown type: " + numberType.ToString());
				}
			}
			else if (group == MSG_BASE_OBJ_VALUE)
			{
				// Same layout as ReadObject, except that both halves must be present: a size field
				// of 0 throws here instead of meaning zero.
				int lowSize = code & 12;
				long low = 0L;
				if (lowSize == 4)
				{
					low = (long)((ulong)this.m_reader.ReadByte());
				}
				else if (lowSize == 8)
				{
					low = (long)((ulong)this.m_reader.ReadUInt16());
				}
				else
				{
					if (lowSize != 12)
					{
						throw new Exception("read object ident type error");
					}
					low = (long)((ulong)this.m_reader.ReadUInt32());
				}
				int highSize = code & 3;
				long high = 0L;
				if (highSize == 1)
				{
					high = (long)((ulong)this.m_reader.ReadByte());
				}
				else if (highSize == 2)
				{
					high = (long)((ulong)this.m_reader.ReadUInt16());
				}
				else
				{
					if (highSize != 3)
					{
						throw new Exception("read object serial type error");
					}
					high = (long)((ulong)this.m_reader.ReadUInt32());
				}
				varlist.WriteInt64((high << 32) + low);
			}
			else if (group == MSG_BASE_STR_VALUE)
			{
				if (code == 0)
				{
					varlist.WriteString(string.Empty);
				}
				else if (code < 31)
				{
					varlist.WriteString(this.m_reader.ReadUtf8String(code));
				}
				else
				{
					varlist.WriteString(this.m_reader.ReadStringNoLen());
				}
			}
			else if (group == MSG_BASE_USE_VALUE)
			{
				// Code 0 is an empty record that reads nothing further. Code 31 means the real
				// byte length follows as a raw UInt16.
				if (code == 0)
				{
					goto next;
				}
				if (code == 31)
				{
					code = (int)this.ReadUInt16Direct();
				}
				// The end is measured from just after the length field. Example: tag 200 has group
				// 192, no continue bit and code 8, so the record is the next 8 bytes.
				int recordEnd = this.m_reader.Position + code;
				long host = this.ReadObject();
				int ruleId = this.ReadInt();
				varlist.WriteInt64(host);
				varlist.WriteInt32(ruleId);
				// Flag bits: 128 means a target list with per-target flags, 64 means execute ids
				// follow, 32 means a custom parameter list follows, and the low four bits count
				// host info entries (0-15).
				byte flags = this.ReadUInt8Direct();
				bool isSndList = (flags & 128) > 0;
				bool withExecuteID = (flags & 64) > 0;
				bool isCustomParam = (flags & 32) > 0;
				int hostSize = flags & 15;
				varlist.WriteBool(isSndList);
				varlist.WriteBool(withExecuteID);
				varlist.WriteBool(isCustomParam);
				varlist.WriteInt32(hostSize);
				// Each nested list is followed by a null entry that marks its end in the flat
				// varlist.
				if (isCustomParam)
				{
					this.ReadVarlist(varlist);
					varlist.WriteObject(null);
				}
				if (hostSize > 0)
				{
					this.ReadMsgInfo(varlist, hostSize);
				}
				// Everything after the host info is optional: once the record's bytes are used up,
				// no execute ids or targets are read.
				if (this.m_reader.Position >= recordEnd)
				{
					goto next;
				}
				if (withExecuteID)
				{
					// A raw count byte is followed by that many raw UInt16 ids.
					int executeIdCount = (int)this.ReadUInt8Direct();
					varlist.WriteInt32(executeIdCount);
					for (int i = 0; i < executeIdCount; i++)
					{
						varlist.WriteInt32((int)this.ReadUInt16Direct());
					}
				}
				// Without the target-list flag, the rest of the record is a plain run of object
				// ids.
				if (!isSndList)
				{
					while (this.m_reader.Position < recordEnd)
					{
						varlist.WriteInt64(this.ReadObject());
					}
					goto next;
				}
				while (this.m_reader.Position < recordEnd)
				{
					long target = this.ReadObject();
					varlist.WriteInt64(target);
					// Target flag bits: 128 isValid, 64 isPar, 32 isCir, 16 means host info
					// follows, 8 fromTo. The low three bits choose how damage is encoded, and
					// codes outside the listed cases mean no damage value is read.
					byte targetFlags = this.ReadUInt8Direct();
					bool isValid = (targetFlags & 128) > 0;
					bool isPar = (targetFlags & 64) > 0;
					bool isCir = (targetFlags & 32) > 0;
					bool sndHost = (targetFlags & 16) > 0;
					bool fromTo = (targetFlags & 8) > 0;
					int damage = 0;
					bool sndHurt = true;
					int damageType = targetFlags & 7;
					switch ((MSG_DAMAGE_TYPE)damageType)
					{
					case MSG_DAMAGE_TYPE.MSG_DAMAGE_0:
						damage = 0;
						break;
					case MSG_DAMAGE_TYPE.MSG_DAMAGE_1:
						damage = 1;
						break;
					case MSG_DAMAGE_TYPE.MSG_DAMAGE_INT8:
						damage = (int)this.ReadInt8Direct();
						break;
					case MSG_DAMAGE_TYPE.MSG_DAMAGE_INT16:
						damage = (int)this.ReadInt16Direct();
						break;
					case MSG_DAMAGE_TYPE.MSG_DAMAGE_INT32:
						damage = this.ReadInt32Direct();
						break;
					case MSG_DAMAGE_TYPE.MSG_DAMAGE_UINT8:
						damage = (int)this.ReadUInt8Direct();
						break;
					case MSG_DAMAGE_TYPE.MSG_DAMAGE_UINT16:
						damage = (int)this.ReadUInt16Direct();
						break;
					default:
						sndHurt = false;
						break;
					}
					// Fields are written in a fixed order that consumers must mirror: fromTo,
					// sndHurt, sndHost, then the four damage fields only when sndHurt, then host
					// info only when sndHost.
					varlist.WriteBool(fromTo);
					varlist.WriteBool(sndHurt);
					varlist.WriteBool(sndHost);
					if (sndHurt)
					{
						varlist.WriteBool(isValid);
						varlist.WriteBool(isPar);
						varlist.WriteBool(isCir);
						varlist.WriteInt32(damage);
					}
					if (sndHost)
					{
						int targetHostSize = (int)this.ReadUInt8Direct();
						varlist.WriteInt32(targetHostSize);
						this.ReadMsgInfo(varlist, targetHostSize);
					}
				}
			}
			// The rule-record branch ends here too, so a nested list stops after its last value.
			next:
			if (!hasNext)
			{
				return true;
			}
		}
		// Running out of bytes also returns true, so the return value never signals an error;
		// failures surface only as exceptions.
		return true;
	}

	public void ReadMsgInfo(QuickVarList varlist, int count)
	{
		// One flag byte precedes the entries, and bit i says whether entry i carries a nested
		// list. Example: flags 5 with count 3 gives nested lists on entries 0 and 2 only.
		byte customFlags = this.ReadUInt8Direct();
		for (int i = 0; i < count; i++)
		{
			bool isCustom = ((long)customFlags & (1L << i)) != 0L;
			varlist.WriteBool(isCustom);
			// The id is a raw UInt16, not a tagged value.
			varlist.WriteInt32((int)this.m_reader.ReadUInt16());
			if (isCustom)
			{
				this.ReadVarlist(varlist);
				varlist.WriteObject(null);
			}
		}
	}

	/// <summary>
	/// The Direct readers take raw values with no tag byte, for fields whose type the surrounding
	/// layout already fixes, such as the rule-record fields in ReadVarlist.
	/// </summary>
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
