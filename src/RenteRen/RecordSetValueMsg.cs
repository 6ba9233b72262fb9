/*
 * Pairs an optional RecordOpTarget (field 1) with a list of SetRecordEntry values (field 2), and
 * converts them to and from protobuf bytes. The target follows singular-message rules: null means
 * absent, and merging folds into any existing instance. The entry list follows repeated rules: it
 * is never null and both merge paths only append to it. Writing, sizing and reading the list share
 * one static codec, so the three stay in step.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace RenteRen {

  public sealed class RecordSetValueMsg : pb::IMessage<RecordSetValueMsg> {
    private static readonly pb::MessageParser<RecordSetValueMsg> _parser = new pb::MessageParser<RecordSetValueMsg>(() => new RecordSetValueMsg());
    public static pb::MessageParser<RecordSetValueMsg> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      get { return global::RenteRen.S2CReflection.Descriptor.MessageTypes[25]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public RecordSetValueMsg() {
    }

    public RecordSetValueMsg(RecordSetValueMsg other) : this() {
      record_ = other.record_ != null ? other.record_.Clone() : null;
      // Unlike Record, data_ needs no null check, because the readonly list is always created with
      // the instance.
      data_ = other.data_.Clone();
    }

    public RecordSetValueMsg Clone() {
      return new RecordSetValueMsg(this);
    }

    public const int RecordFieldNumber = 1;
    private global::RenteRen.RecordOpTarget record_;
    public global::RenteRen.RecordOpTarget Record {
      get { return record_; }
      set {
        record_ = value;
      }
    }

    public const int DataFieldNumber = 2;
    private static readonly pb::FieldCodec<global::RenteRen.SetRecordEntry> _repeated_data_codec
        = pb::FieldCodec.ForMessage(18, global::RenteRen.SetRecordEntry.Parser);
    private readonly pbc::RepeatedField<global::RenteRen.SetRecordEntry> data_ = new pbc::RepeatedField<global::RenteRen.SetRecordEntry>();
    public pbc::RepeatedField<global::RenteRen.SetRecordEntry> Data {
      get { return data_; }
    }

    public override bool Equals(object other) {
      return Equals(other as RecordSetValueMsg);
    }

    public bool Equals(RecordSetValueMsg other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (!object.Equals(Record, other.Record)) return false;
      // Entries must match in count and order, and an empty list equals another empty list.
      if(!data_.Equals(other.data_)) return false;
      return true;
    }

    public override int GetHashCode() {
      int hash = 1;
      if (record_ != null) hash ^= Record.GetHashCode();
      // The list's hash is mixed in even when the list is empty, unlike Record, which is skipped
      // when null.
      hash ^= data_.GetHashCode();
      return hash;
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    public void WriteTo(pb::CodedOutputStream output) {
      if (record_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(Record);
      }
      // An empty list writes no bytes, so a message with no target and no entries serialises to
      // zero bytes.
      data_.WriteTo(output, _repeated_data_codec);
    }

    public int CalculateSize() {
      int size = 0;
      if (record_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Record);
      }
      size += data_.CalculateSize(_repeated_data_codec);
      return size;
    }

    public void MergeFrom(RecordSetValueMsg other) {
      if (other == null) {
        return;
      }
      if (other.record_ != null) {
        if (record_ == null) {
          Record = new global::RenteRen.RecordOpTarget();
        }
        Record.MergeFrom(other.Record);
      }
      // Entries are appended after the existing ones: two entries merged into three gives five, in
      // that order.
      data_.Add(other.data_);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            input.SkipLastField();
            break;
          case 10: {
            if (record_ == null) {
              Record = new global::RenteRen.RecordOpTarget();
            }
            input.ReadMessage(Record);
            break;
          }
          case 18: {
            data_.AddEntriesFrom(input, _repeated_data_codec);
            break;
          }
        }
      }
    }

  }
}

#endregion Designer generated code
