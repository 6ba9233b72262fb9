/*
 * Batches RemoveSceneObjectMsg entries as repeated field 1, each of which carries one object id.
 * The list reference is read-only and always present, so callers add or remove entries through
 * RemoveObjMsgs. Writing, sizing and stream reading all go through one static codec for tag 10.
 * That keeps the bytes written and the size reported in agreement.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace RenteRen {

  public sealed class RemoveMultiSceneObjectMsg : pb::IMessage<RemoveMultiSceneObjectMsg> {
    private static readonly pb::MessageParser<RemoveMultiSceneObjectMsg> _parser = new pb::MessageParser<RemoveMultiSceneObjectMsg>(() => new RemoveMultiSceneObjectMsg());
    public static pb::MessageParser<RemoveMultiSceneObjectMsg> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      get { return global::RenteRen.S2CReflection.Descriptor.MessageTypes[33]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public RemoveMultiSceneObjectMsg() {
    }

    public RemoveMultiSceneObjectMsg(RemoveMultiSceneObjectMsg other) : this() {
      // The new instance gets its own list, so adding to the copy does not change the source's
      // list.
      removeObjMsgs_ = other.removeObjMsgs_.Clone();
    }

    public RemoveMultiSceneObjectMsg Clone() {
      return new RemoveMultiSceneObjectMsg(this);
    }

    public const int RemoveObjMsgsFieldNumber = 1;
    /// <summary>
    /// Uses RemoveSceneObjectMsg.Parser to build each element from its length-delimited bytes.
    /// </summary>
    private static readonly pb::FieldCodec<global::RenteRen.RemoveSceneObjectMsg> _repeated_removeObjMsgs_codec
        = pb::FieldCodec.ForMessage(10, global::RenteRen.RemoveSceneObjectMsg.Parser);
    private readonly pbc::RepeatedField<global::RenteRen.RemoveSceneObjectMsg> removeObjMsgs_ = new pbc::RepeatedField<global::RenteRen.RemoveSceneObjectMsg>();
    public pbc::RepeatedField<global::RenteRen.RemoveSceneObjectMsg> RemoveObjMsgs {
      get { return removeObjMsgs_; }
    }

    public override bool Equals(object other) {
      return Equals(other as RemoveMultiSceneObjectMsg);
    }

    public bool Equals(RemoveMultiSceneObjectMsg other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if(!removeObjMsgs_.Equals(other.removeObjMsgs_)) return false;
      return true;
    }

    public override int GetHashCode() {
      int hash = 1;
      // An empty list still contributes its hash, so the result depends only on the entries and
      // their order.
      hash ^= removeObjMsgs_.GetHashCode();
      return hash;
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    public void WriteTo(pb::CodedOutputStream output) {
      removeObjMsgs_.WriteTo(output, _repeated_removeObjMsgs_codec);
    }

    public int CalculateSize() {
      int size = 0;
      // Each entry costs a tag, a length and a body. For example, an entry with id 5 has a 2-byte
      // body, so it costs 1 + 1 + 2 = 4.
      size += removeObjMsgs_.CalculateSize(_repeated_removeObjMsgs_codec);
      return size;
    }

    public void MergeFrom(RemoveMultiSceneObjectMsg other) {
      if (other == null) {
        return;
      }
      // Appends the other list's entries, and duplicate ids are kept rather than collapsed.
      removeObjMsgs_.Add(other.removeObjMsgs_);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            input.SkipLastField();
            break;
          case 10: {
            // Each tag-10 occurrence adds entries, so entries spread across several places in the
            // input are all kept, in order.
            removeObjMsgs_.AddEntriesFrom(input, _repeated_removeObjMsgs_codec);
            break;
          }
        }
      }
    }

  }
}

#endregion Designer generated code
