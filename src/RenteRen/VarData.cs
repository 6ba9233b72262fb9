/*
 * Holds one variant value in five typed slots (int, long, float, double and string) as fields 1 to
 * 5. Nothing marks which slot is in use, and every slot is independent. Any slot equal to its
 * default (0 or an empty string) is skipped on write, left out of the hash and ignored by
 * MergeFrom. Float and double use fixed-width encodings and bitwise equality, while the two
 * integer slots use varints.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace RenteRen {

  public sealed class VarData : pb::IMessage<VarData> {
    private static readonly pb::MessageParser<VarData> _parser = new pb::MessageParser<VarData>(() => new VarData());
    public static pb::MessageParser<VarData> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      get { return global::RenteRen.VarListReflection.Descriptor.MessageTypes[0]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public VarData() {
    }

    public VarData(VarData other) : this() {
      intVal_ = other.intVal_;
      int64Val_ = other.int64Val_;
      floatVal_ = other.floatVal_;
      doubleVal_ = other.doubleVal_;
      // Strings are immutable, so copying the reference is enough to keep the copy independent.
      stringVal_ = other.stringVal_;
    }

    public VarData Clone() {
      return new VarData(this);
    }

    public const int IntValFieldNumber = 1;
    private int intVal_;
    public int IntVal {
      get { return intVal_; }
      set {
        intVal_ = value;
      }
    }

    public const int Int64ValFieldNumber = 2;
    private long int64Val_;
    public long Int64Val {
      get { return int64Val_; }
      set {
        int64Val_ = value;
      }
    }

    public const int FloatValFieldNumber = 3;
    private float floatVal_;
    public float FloatVal {
      get { return floatVal_; }
      set {
        floatVal_ = value;
      }
    }

    public const int DoubleValFieldNumber = 4;
    private double doubleVal_;
    public double DoubleVal {
      get { return doubleVal_; }
      set {
        doubleVal_ = value;
      }
    }

    public const int StringValFieldNumber = 5;
    /// <summary>
    /// Starts as an empty string, and the setter rejects null, so the Length checks below never
    /// meet a null.
    /// </summary>
    private string stringVal_ = "";
    public string StringVal {
      get { return stringVal_; }
      set {
        // CheckNotNull throws ArgumentNullException for null and otherwise returns the value
        // unchanged.
        stringVal_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    public override bool Equals(object other) {
      return Equals(other as VarData);
    }

    public bool Equals(VarData other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (IntVal != other.IntVal) return false;
      if (Int64Val != other.Int64Val) return false;
      // Bitwise comparison makes a NaN equal to an identical NaN and treats 0.0 and -0.0 as
      // different.
      if (!pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.Equals(FloatVal, other.FloatVal)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(DoubleVal, other.DoubleVal)) return false;
      if (StringVal != other.StringVal) return false;
      return true;
    }

    public override int GetHashCode() {
      int hash = 1;
      if (IntVal != 0) hash ^= IntVal.GetHashCode();
      if (Int64Val != 0L) hash ^= Int64Val.GetHashCode();
      if (FloatVal != 0F) hash ^= pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.GetHashCode(FloatVal);
      if (DoubleVal != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(DoubleVal);
      if (StringVal.Length != 0) hash ^= StringVal.GetHashCode();
      return hash;
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    public void WriteTo(pb::CodedOutputStream output) {
      if (IntVal != 0) {
        output.WriteRawTag(8);
        output.WriteInt32(IntVal);
      }
      if (Int64Val != 0L) {
        output.WriteRawTag(16);
        output.WriteInt64(Int64Val);
      }
      // The != test treats -0.0 as zero, so -0.0 is not written and reads back as +0.0, while NaN
      // is written.
      if (FloatVal != 0F) {
        // Tag 29 is field 3 with fixed32 wire type (3 << 3 | 5), followed by 4 bytes.
        output.WriteRawTag(29);
        output.WriteFloat(FloatVal);
      }
      if (DoubleVal != 0D) {
        // Tag 33 is field 4 with fixed64 wire type (4 << 3 | 1), followed by 8 bytes.
        output.WriteRawTag(33);
        output.WriteDouble(DoubleVal);
      }
      if (StringVal.Length != 0) {
        // Tag 42 is field 5, length-delimited (5 << 3 | 2), holding the UTF-8 bytes.
        output.WriteRawTag(42);
        output.WriteString(StringVal);
      }
    }

    public int CalculateSize() {
      int size = 0;
      if (IntVal != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(IntVal);
      }
      if (Int64Val != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(Int64Val);
      }
      if (FloatVal != 0F) {
        // Fixed widths: one tag byte plus 4 for a float here, and plus 8 for a double below.
        size += 1 + 4;
      }
      if (DoubleVal != 0D) {
        size += 1 + 8;
      }
      if (StringVal.Length != 0) {
        // ComputeStringSize counts the length prefix and the UTF-8 bytes, so "abc" costs 1 + 1 + 3
        // = 5 with the tag.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(StringVal);
      }
      return size;
    }

    public void MergeFrom(VarData other) {
      if (other == null) {
        return;
      }
      // Each slot is taken only when it is nonzero in other, so merging several VarData keeps the
      // last nonzero value in each slot.
      if (other.IntVal != 0) {
        IntVal = other.IntVal;
      }
      if (other.Int64Val != 0L) {
        Int64Val = other.Int64Val;
      }
      if (other.FloatVal != 0F) {
        FloatVal = other.FloatVal;
      }
      if (other.DoubleVal != 0D) {
        DoubleVal = other.DoubleVal;
      }
      if (other.StringVal.Length != 0) {
        StringVal = other.StringVal;
      }
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            input.SkipLastField();
            break;
          case 8: {
            IntVal = input.ReadInt32();
            break;
          }
          case 16: {
            Int64Val = input.ReadInt64();
            break;
          }
          case 29: {
            FloatVal = input.ReadFloat();
            break;
          }
          case 33: {
            DoubleVal = input.ReadDouble();
            break;
          }
          case 42: {
            StringVal = input.ReadString();
            break;
          }
        }
      }
    }

  }
}

#endregion Designer generated code
