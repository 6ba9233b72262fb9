/*
 * Carries a single int64 object id as protobuf field 1 and converts it to and from wire bytes. An
 * id of 0 is treated as unset throughout: it is not written, does not change the hash, and does
 * not overwrite a target's id when merged. A message holding 0 therefore serialises to nothing.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace RenteRen {

  public sealed class RemoveSceneObjectMsg : pb::IMessage<RemoveSceneObjectMsg> {
    private static readonly pb::MessageParser<RemoveSceneObjectMsg> _parser = new pb::MessageParser<RemoveSceneObjectMsg>(() => new RemoveSceneObjectMsg());
    public static pb::MessageParser<RemoveSceneObjectMsg> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      get { return global::RenteRen.S2CReflection.Descriptor.MessageTypes[11]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public RemoveSceneObjectMsg() {
    }

    public RemoveSceneObjectMsg(RemoveSceneObjectMsg other) : this() {
      // The only state is a value type, so this copy is complete.
      objId_ = other.objId_;
    }

    public RemoveSceneObjectMsg Clone() {
      return new RemoveSceneObjectMsg(this);
    }

    public const int ObjIdFieldNumber = 1;
    private long objId_;
    public long ObjId {
      get { return objId_; }
      set {
        objId_ = value;
      }
    }

    public override bool Equals(object other) {
      return Equals(other as RemoveSceneObjectMsg);
    }

    public bool Equals(RemoveSceneObjectMsg other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (ObjId != other.ObjId) return false;
      return true;
    }

    public override int GetHashCode() {
      int hash = 1;
      // The hash starts at 1, so id 0 gives 1 and any other id gives 1 XOR the id's hash.
      if (ObjId != 0L) hash ^= ObjId.GetHashCode();
      return hash;
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    public void WriteTo(pb::CodedOutputStream output) {
      if (ObjId != 0L) {
        output.WriteRawTag(8);
        output.WriteInt64(ObjId);
      }
    }

    public int CalculateSize() {
      int size = 0;
      if (ObjId != 0L) {
        // Negative ids are encoded as ten-byte varints, while id 1 costs 1 + 1 = 2 bytes.
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(ObjId);
      }
      return size;
    }

    public void MergeFrom(RemoveSceneObjectMsg other) {
      if (other == null) {
        return;
      }
      // A zero source id cannot clear a set id; to reset it, assign ObjId directly.
      if (other.ObjId != 0L) {
        ObjId = other.ObjId;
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
            // A later field 1 in the same input replaces an earlier one.
            ObjId = input.ReadInt64();
            break;
          }
        }
      }
    }

  }
}

#endregion Designer generated code
