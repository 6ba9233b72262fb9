/*
 * Declares a record table: a name (field 1), a column count (field 2) and the list of column data
 * types (field 3). The type list is written packed under tag 26, and it can be read in either
 * packed or one-value-per-tag form. Columns and the length of ColTypes are stored, compared and
 * merged independently of each other.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace RenteRen {

  public sealed class DeclareRecordTableEntry : pb::IMessage<DeclareRecordTableEntry> {
    private static readonly pb::MessageParser<DeclareRecordTableEntry> _parser = new pb::MessageParser<DeclareRecordTableEntry>(() => new DeclareRecordTableEntry());
    public static pb::MessageParser<DeclareRecordTableEntry> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Index 4 in the S2C file's message list.
      get { return global::RenteRen.S2CReflection.Descriptor.MessageTypes[4]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public DeclareRecordTableEntry() {
    }

    public DeclareRecordTableEntry(DeclareRecordTableEntry other) : this() {
      recordName_ = other.recordName_;
      columns_ = other.columns_;
      // The enum list is cloned, so the copy can grow or shrink without touching the source.
      colTypes_ = other.colTypes_.Clone();
    }

    public DeclareRecordTableEntry Clone() {
      return new DeclareRecordTableEntry(this);
    }

    public const int RecordNameFieldNumber = 1;
    private string recordName_ = "";
    public string RecordName {
      get { return recordName_; }
      set {
        recordName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    public const int ColumnsFieldNumber = 2;
    private int columns_;
    public int Columns {
      get { return columns_; }
      set {
        columns_ = value;
      }
    }

    public const int ColTypesFieldNumber = 3;
    private static readonly pb::FieldCodec<global::RenteRen.VarListDataTypes> _repeated_colTypes_codec
        = pb::FieldCodec.ForEnum(26, x => (int) x, x => (global::RenteRen.VarListDataTypes) x);
    private readonly pbc::RepeatedField<global::RenteRen.VarListDataTypes> colTypes_ = new pbc::RepeatedField<global::RenteRen.VarListDataTypes>();
    public pbc::RepeatedField<global::RenteRen.VarListDataTypes> ColTypes {
      get { return colTypes_; }
    }

    public override bool Equals(object other) {
      return Equals(other as DeclareRecordTableEntry);
    }

    public bool Equals(DeclareRecordTableEntry other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (RecordName != other.RecordName) return false;
      if (Columns != other.Columns) return false;
      // Lists are compared element by element in order, so the same types in a different order are
      // unequal.
      if(!colTypes_.Equals(other.colTypes_)) return false;
      return true;
    }

    public override int GetHashCode() {
      int hash = 1;
      if (RecordName.Length != 0) hash ^= RecordName.GetHashCode();
      if (Columns != 0) hash ^= Columns.GetHashCode();
      hash ^= colTypes_.GetHashCode();
      return hash;
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    public void WriteTo(pb::CodedOutputStream output) {
      if (RecordName.Length != 0) {
        output.WriteRawTag(10);
        output.WriteString(RecordName);
      }
      if (Columns != 0) {
        output.WriteRawTag(16);
        output.WriteInt32(Columns);
      }
      // An empty list writes nothing at all, not even a tag.
      colTypes_.WriteTo(output, _repeated_colTypes_codec);
    }

    public int CalculateSize() {
      int size = 0;
      if (RecordName.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(RecordName);
      }
      if (Columns != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Columns);
      }
      // A packed list costs one tag byte, a length prefix and each value's varint. For example,
      // three enum values below 128 give 1 + 1 + 3 = 5 bytes; an empty list adds 0.
      size += colTypes_.CalculateSize(_repeated_colTypes_codec);
      return size;
    }

    public void MergeFrom(DeclareRecordTableEntry other) {
      if (other == null) {
        return;
      }
      if (other.RecordName.Length != 0) {
        RecordName = other.RecordName;
      }
      if (other.Columns != 0) {
        Columns = other.Columns;
      }
      // Appends the other message's types to these. Merging two two-column declarations leaves
      // four entries, while Columns takes the other message's value if it is nonzero.
      colTypes_.Add(other.colTypes_);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            input.SkipLastField();
            break;
          case 10: {
            RecordName = input.ReadString();
            break;
          }
          case 16: {
            Columns = input.ReadInt32();
            break;
          }
          // Tag 26 is the packed form and tag 24 (field 3, varint) the one-value-per-tag form.
          // AddEntriesFrom reads either one, so both encodings decode to the same list.
          case 26:
          case 24: {
            colTypes_.AddEntriesFrom(input, _repeated_colTypes_codec);
            break;
          }
        }
      }
    }

  }
}

#endregion Designer generated code
