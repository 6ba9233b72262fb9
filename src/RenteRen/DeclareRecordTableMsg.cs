/*
 * Wraps one repeated list of DeclareRecordTableEntry messages as a protobuf message that can be
 * parsed, serialized, compared, cloned and merged. The static Parser builds an empty instance and
 * fills it through MergeFrom(CodedInputStream). WriteTo and CalculateSize both use the same field
 * codec, so the bytes written match the size reported. Its descriptor is message index 5 of the
 * S2C reflection file.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace RenteRen {

  public sealed class DeclareRecordTableMsg : pb::IMessage<DeclareRecordTableMsg> {
    private static readonly pb::MessageParser<DeclareRecordTableMsg> _parser = new pb::MessageParser<DeclareRecordTableMsg>(() => new DeclareRecordTableMsg());
    public static pb::MessageParser<DeclareRecordTableMsg> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      get { return global::RenteRen.S2CReflection.Descriptor.MessageTypes[5]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public DeclareRecordTableMsg() {
    }

    public DeclareRecordTableMsg(DeclareRecordTableMsg other) : this() {
      // RepeatedField.Clone deep-clones message elements, so editing an entry of the copy leaves
      // the original untouched.
      recordTables_ = other.recordTables_.Clone();
    }

    public DeclareRecordTableMsg Clone() {
      return new DeclareRecordTableMsg(this);
    }

    public const int RecordTablesFieldNumber = 1;
    /// <summary>
    /// Tag 10 is field number 1 shifted left by 3 with wire type 2 (length-delimited): (1 &lt;&lt;
    /// 3) | 2 = 10. Each entry is written under this tag with its own length prefix.
    /// </summary>
    private static readonly pb::FieldCodec<global::RenteRen.DeclareRecordTableEntry> _repeated_recordTables_codec
        = pb::FieldCodec.ForMessage(10, global::RenteRen.DeclareRecordTableEntry.Parser);
    private readonly pbc::RepeatedField<global::RenteRen.DeclareRecordTableEntry> recordTables_ = new pbc::RepeatedField<global::RenteRen.DeclareRecordTableEntry>();
    public pbc::RepeatedField<global::RenteRen.DeclareRecordTableEntry> RecordTables {
      get { return recordTables_; }
    }

    public override bool Equals(object other) {
      return Equals(other as DeclareRecordTableMsg);
    }

    public bool Equals(DeclareRecordTableMsg other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // List equality compares the counts and then each entry in order, so the same entries in a
      // different order are unequal.
      if(!recordTables_.Equals(other.recordTables_)) return false;
      return true;
    }

    public override int GetHashCode() {
      int hash = 1;
      hash ^= recordTables_.GetHashCode();
      return hash;
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    public void WriteTo(pb::CodedOutputStream output) {
      recordTables_.WriteTo(output, _repeated_recordTables_codec);
    }

    public int CalculateSize() {
      int size = 0;
      size += recordTables_.CalculateSize(_repeated_recordTables_codec);
      return size;
    }

    public void MergeFrom(DeclareRecordTableMsg other) {
      if (other == null) {
        return;
      }
      // Appends the other message's entries after the current ones rather than replacing them.
      recordTables_.Add(other.recordTables_);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Unknown tags, including field 1 sent with a different wire type, are skipped and
            // dropped.
            input.SkipLastField();
            break;
          case 10: {
            recordTables_.AddEntriesFrom(input, _repeated_recordTables_codec);
            break;
          }
        }
      }
    }

  }
}

#endregion Designer generated code
