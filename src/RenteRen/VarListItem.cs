/*
 * Holds one protobuf message with a Type and separate int, long, float, double and string fields,
 * and converts it to and from the wire format. WriteTo emits each field that differs from its
 * default, and CalculateSize must count exactly the bytes WriteTo writes.
 * MergeFrom(CodedInputStream) reads the same tags back, and Parser builds an empty item and merges
 * input into it. Equality, hashing and the copy constructor walk the same six fields.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace RenteRen {

  public sealed class VarListItem : pb::IMessage<VarListItem> {
    private static readonly pb::MessageParser<VarListItem> _parser = new pb::MessageParser<VarListItem>(() => new VarListItem());
    public static pb::MessageParser<VarListItem> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Index 2 picks the third message type, which matches the third entry VarListReflection
      // registers.
      get { return global::RenteRen.VarListReflection.Descriptor.MessageTypes[2]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public VarListItem() {
    }

    /// <summary>
    /// Copies every field; the string is shared, which is harmless because strings are immutable.
    /// </summary>
    public VarListItem(VarListItem other) : this() {
      type_ = other.type_;
      intVal_ = other.intVal_;
      int64Val_ = other.int64Val_;
      floatVal_ = other.floatVal_;
      doubleVal_ = other.doubleVal_;
      stringVal_ = other.stringVal_;
    }

    public VarListItem Clone() {
      return new VarListItem(this);
    }

    public const int TypeFieldNumber = 1;
    private global::RenteRen.VarListDataTypes type_ = global::RenteRen.VarListDataTypes.Unknown;
    public global::RenteRen.VarListDataTypes Type {
      get { return type_; }
      set {
        type_ = value;
      }
    }

    public const int IntValFieldNumber = 2;
    private int intVal_;
    public int IntVal {
      get { return intVal_; }
      set {
        intVal_ = value;
      }
    }

    public const int Int64ValFieldNumber = 3;
    private long int64Val_;
    public long Int64Val {
      get { return int64Val_; }
      set {
        int64Val_ = value;
      }
    }

    public const int FloatValFieldNumber = 4;
    private float floatVal_;
    public float FloatVal {
      get { return floatVal_; }
      set {
        floatVal_ = value;
      }
    }

    public const int DoubleValFieldNumber = 5;
    private double doubleVal_;
    public double DoubleVal {
      get { return doubleVal_; }
      set {
        doubleVal_ = value;
      }
    }

    public const int StringValFieldNumber = 6;
    private string stringVal_ = "";
    public string StringVal {
      get { return stringVal_; }
      set {
        // Null is rejected with an exception, so StringVal is never null and the Length checks
        // elsewhere cannot throw.
        stringVal_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    public override bool Equals(object other) {
      return Equals(other as VarListItem);
    }

    public bool Equals(VarListItem other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Type != other.Type) return false;
      if (IntVal != other.IntVal) return false;
      if (Int64Val != other.Int64Val) return false;
      // Floats are compared by their bits, so two NaNs with the same bits are equal and 0 differs
      // from -0.
      if (!pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.Equals(FloatVal, other.FloatVal)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(DoubleVal, other.DoubleVal)) return false;
      if (StringVal != other.StringVal) return false;
      return true;
    }

    public override int GetHashCode() {
      // Default fields are skipped, so an item with every field at its default hashes to 1.
      int hash = 1;
      if (Type != global::RenteRen.VarListDataTypes.Unknown) hash ^= Type.GetHashCode();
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
      // Each tag is the field number shifted left three bits plus the wire type: Type is 1<<3|0 =
      // 8, FloatVal is 4<<3|5 = 37 (fixed 32-bit), DoubleVal is 5<<3|1 = 41 (fixed 64-bit) and
      // StringVal is 6<<3|2 = 50 (length-prefixed).
      if (Type != global::RenteRen.VarListDataTypes.Unknown) {
        output.WriteRawTag(8);
        output.WriteEnum((int) Type);
      }
      if (IntVal != 0) {
        output.WriteRawTag(16);
        output.WriteInt32(IntVal);
      }
      if (Int64Val != 0L) {
        output.WriteRawTag(24);
        output.WriteInt64(Int64Val);
      }
      if (FloatVal != 0F) {
        output.WriteRawTag(37);
        output.WriteFloat(FloatVal);
      }
      if (DoubleVal != 0D) {
        output.WriteRawTag(41);
        output.WriteDouble(DoubleVal);
      }
      if (StringVal.Length != 0) {
        output.WriteRawTag(50);
        output.WriteString(StringVal);
      }
    }

    public int CalculateSize() {
      int size = 0;
      if (Type != global::RenteRen.VarListDataTypes.Unknown) {
        // Every tag here fits in one byte, hence the leading 1.
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Type);
      }
      if (IntVal != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(IntVal);
      }
      if (Int64Val != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(Int64Val);
      }
      if (FloatVal != 0F) {
        // Fixed width: a float always takes 4 bytes after its tag, and a double takes 8.
        size += 1 + 4;
      }
      if (DoubleVal != 0D) {
        size += 1 + 8;
      }
      if (StringVal.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(StringVal);
      }
      return size;
    }

    public void MergeFrom(VarListItem other) {
      // Only non-default values overwrite, so merging can never set a field back to zero or empty;
      // for example, merging an item with IntVal 0 into one with IntVal 5 leaves IntVal at 5.
      if (other == null) {
        return;
      }
      if (other.Type != global::RenteRen.VarListDataTypes.Unknown) {
        Type = other.Type;
      }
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
      // ReadTag returns 0 at the end of input, which ends the loop; a field seen twice keeps its
      // last value.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Unknown tags are skipped rather than failing, including a known field number that
            // arrives with another wire type, since that gives a different tag.
            input.SkipLastField();
            break;
          case 8: {
            // The cast accepts numbers outside the named members and keeps them as they are.
            Type = (global::RenteRen.VarListDataTypes) input.ReadEnum();
            break;
          }
          case 16: {
            IntVal = input.ReadInt32();
            break;
          }
          case 24: {
            Int64Val = input.ReadInt64();
            break;
          }
          case 37: {
            FloatVal = input.ReadFloat();
            break;
          }
          case 41: {
            DoubleVal = input.ReadDouble();
            break;
          }
          case 50: {
            StringVal = input.ReadString();
            break;
          }
        }
      }
    }

  }
}

#endregion Designer generated code
