/*
 * Holds one object id and an optional MoveDest, and converts them to and from the protobuf wire
 * format. WriteTo and CalculateSize skip the same defaults: an id of 0 and a null Dest. So the
 * size reported always matches the bytes written, which a parent needs when it length-prefixes
 * this message. Both MergeFrom overloads overwrite the id only with non-zero input. They merge
 * Dest into an existing instance rather than replacing it, so repeated merges accumulate.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace RenteRen {

  public sealed class MoveMsg : pb::IMessage<MoveMsg> {
    private static readonly pb::MessageParser<MoveMsg> _parser = new pb::MessageParser<MoveMsg>(() => new MoveMsg());
    public static pb::MessageParser<MoveMsg> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Looked up by index in S2CReflection's message list, so the index has to follow that list's
      // order.
      get { return global::RenteRen.S2CReflection.Descriptor.MessageTypes[29]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public MoveMsg() {
    }

    public MoveMsg(MoveMsg other) : this() {
      objId_ = other.objId_;
      // Dest is cloned, not shared, so later edits to either message's Dest leave the other
      // untouched.
      dest_ = other.dest_ != null ? other.dest_.Clone() : null;
    }

    public MoveMsg Clone() {
      return new MoveMsg(this);
    }

    public const int ObjIdFieldNumber = 1;
    private long objId_;
    public long ObjId {
      get { return objId_; }
      set {
        objId_ = value;
      }
    }

    public const int DestFieldNumber = 2;
    private global::RenteRen.MoveDest dest_;
    public global::RenteRen.MoveDest Dest {
      get { return dest_; }
      set {
        dest_ = value;
      }
    }

    public override bool Equals(object other) {
      return Equals(other as MoveMsg);
    }

    public bool Equals(MoveMsg other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (ObjId != other.ObjId) return false;
      // object.Equals treats two null Dests as equal and otherwise defers to MoveDest.Equals.
      if (!object.Equals(Dest, other.Dest)) return false;
      return true;
    }

    public override int GetHashCode() {
      int hash = 1;
      // Default values add nothing, so a message with id 0 and no Dest hashes to 1.
      if (ObjId != 0L) hash ^= ObjId.GetHashCode();
      if (dest_ != null) hash ^= Dest.GetHashCode();
      return hash;
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    public void WriteTo(pb::CodedOutputStream output) {
      if (ObjId != 0L) {
        // Tag 8 is field 1 shifted left three bits, with varint wire type 0. An id of 0 is never
        // sent, so readers see it as unset.
        output.WriteRawTag(8);
        output.WriteInt64(ObjId);
      }
      if (dest_ != null) {
        output.WriteRawTag(18);
        output.WriteMessage(Dest);
      }
    }

    public int CalculateSize() {
      int size = 0;
      if (ObjId != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(ObjId);
      }
      if (dest_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Dest);
      }
      return size;
    }

    public void MergeFrom(MoveMsg other) {
      if (other == null) {
        return;
      }
      if (other.ObjId != 0L) {
        ObjId = other.ObjId;
      }
      if (other.dest_ != null) {
        if (dest_ == null) {
          Dest = new global::RenteRen.MoveDest();
        }
        Dest.MergeFrom(other.Dest);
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
            ObjId = input.ReadInt64();
            break;
          }
          case 18: {
            // A second occurrence of field 2 in the same input merges into the Dest already read
            // instead of replacing it.
            if (dest_ == null) {
              Dest = new global::RenteRen.MoveDest();
            }
            input.ReadMessage(Dest);
            break;
          }
        }
      }
    }

  }
}

#endregion Designer generated code
