/*
 * Holds a single optional RecordOpTarget as field 1 and moves it to and from the protobuf wire
 * format. A null Record means the field is absent: nothing is written, the size is 0 and the hash
 * stays 1. Both merge paths create a RecordOpTarget only when none exists and then merge into it.
 * An existing target therefore keeps any fields the incoming one leaves unset.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace RenteRen {

  public sealed class RecordClearMsg : pb::IMessage<RecordClearMsg> {
    private static readonly pb::MessageParser<RecordClearMsg> _parser = new pb::MessageParser<RecordClearMsg>(() => new RecordClearMsg());
    public static pb::MessageParser<RecordClearMsg> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      get { return global::RenteRen.S2CReflection.Descriptor.MessageTypes[26]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public RecordClearMsg() {
    }

    public RecordClearMsg(RecordClearMsg other) : this() {
      // The target is cloned so that the copy and the source can be changed independently.
      record_ = other.record_ != null ? other.record_.Clone() : null;
    }

    public RecordClearMsg Clone() {
      return new RecordClearMsg(this);
    }

    public const int RecordFieldNumber = 1;
    private global::RenteRen.RecordOpTarget record_;
    public global::RenteRen.RecordOpTarget Record {
      get { return record_; }
      set {
        record_ = value;
      }
    }

    public override bool Equals(object other) {
      return Equals(other as RecordClearMsg);
    }

    public bool Equals(RecordClearMsg other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Two messages with no Record are equal, while one null and one set are not.
      if (!object.Equals(Record, other.Record)) return false;
      return true;
    }

    public override int GetHashCode() {
      int hash = 1;
      if (record_ != null) hash ^= Record.GetHashCode();
      return hash;
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    public void WriteTo(pb::CodedOutputStream output) {
      if (record_ != null) {
        // Tag 10 is field 1 as a length-delimited value. WriteMessage writes the nested size
        // first, and that size must match CalculateSize.
        output.WriteRawTag(10);
        output.WriteMessage(Record);
      }
    }

    public int CalculateSize() {
      int size = 0;
      if (record_ != null) {
        // Counts one tag byte, the length prefix and the body. For example, a 3-byte target gives
        // 1 + 1 + 3 = 5.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Record);
      }
      return size;
    }

    public void MergeFrom(RecordClearMsg other) {
      if (other == null) {
        return;
      }
      if (other.record_ != null) {
        if (record_ == null) {
          Record = new global::RenteRen.RecordOpTarget();
        }
        Record.MergeFrom(other.Record);
      }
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
            // ReadMessage reads the length prefix and merges only that many bytes into Record, so
            // a repeated field 1 accumulates into one target.
            input.ReadMessage(Record);
            break;
          }
        }
      }
    }

  }
}

#endregion Designer generated code
