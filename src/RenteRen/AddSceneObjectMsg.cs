/*
 * Describes one scene object: a 64-bit object id, a config id, an optional Position, an optional
 * MoveDest and a list of SetPropertyEntry values. For the scalar fields, zero means unset. They
 * are skipped when writing, sizing and hashing, and a zero in a merge source never overwrites a
 * value. The two sub-messages stay null until they are set, read or merged, and are then created
 * on demand.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace RenteRen {

  public sealed class AddSceneObjectMsg : pb::IMessage<AddSceneObjectMsg> {
    private static readonly pb::MessageParser<AddSceneObjectMsg> _parser = new pb::MessageParser<AddSceneObjectMsg>(() => new AddSceneObjectMsg());
    public static pb::MessageParser<AddSceneObjectMsg> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Position 10 in the S2C file's message list, which must stay in step with that file's
      // order.
      get { return global::RenteRen.S2CReflection.Descriptor.MessageTypes[10]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public AddSceneObjectMsg() {
    }

    public AddSceneObjectMsg(AddSceneObjectMsg other) : this() {
      objId_ = other.objId_;
      objCfgId_ = other.objCfgId_;
      // Sub-messages are cloned, not shared, so the copy can change without touching the source; a
      // null stays null.
      position_ = other.position_ != null ? other.position_.Clone() : null;
      dest_ = other.dest_ != null ? other.dest_.Clone() : null;
      objProps_ = other.objProps_.Clone();
    }

    public AddSceneObjectMsg Clone() {
      return new AddSceneObjectMsg(this);
    }

    public const int ObjIdFieldNumber = 1;
    private long objId_;
    public long ObjId {
      get { return objId_; }
      set {
        objId_ = value;
      }
    }

    public const int ObjCfgIdFieldNumber = 2;
    private int objCfgId_;
    public int ObjCfgId {
      get { return objCfgId_; }
      set {
        objCfgId_ = value;
      }
    }

    public const int PositionFieldNumber = 3;
    private global::RenteRen.Position position_;
    public global::RenteRen.Position Position {
      get { return position_; }
      set {
        position_ = value;
      }
    }

    public const int DestFieldNumber = 4;
    private global::RenteRen.MoveDest dest_;
    public global::RenteRen.MoveDest Dest {
      get { return dest_; }
      set {
        dest_ = value;
      }
    }

    public const int ObjPropsFieldNumber = 5;
    private static readonly pb::FieldCodec<global::RenteRen.SetPropertyEntry> _repeated_objProps_codec
        = pb::FieldCodec.ForMessage(42, global::RenteRen.SetPropertyEntry.Parser);
    private readonly pbc::RepeatedField<global::RenteRen.SetPropertyEntry> objProps_ = new pbc::RepeatedField<global::RenteRen.SetPropertyEntry>();
    public pbc::RepeatedField<global::RenteRen.SetPropertyEntry> ObjProps {
      get { return objProps_; }
    }

    public override bool Equals(object other) {
      return Equals(other as AddSceneObjectMsg);
    }

    public bool Equals(AddSceneObjectMsg other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (ObjId != other.ObjId) return false;
      if (ObjCfgId != other.ObjCfgId) return false;
      // object.Equals counts two nulls as equal and a null against a set value as unequal, and
      // only otherwise calls the sub-message's own Equals.
      if (!object.Equals(Position, other.Position)) return false;
      if (!object.Equals(Dest, other.Dest)) return false;
      if(!objProps_.Equals(other.objProps_)) return false;
      return true;
    }

    public override int GetHashCode() {
      int hash = 1;
      // Zero and null fields add nothing to the hash, so a message with nothing set and an empty
      // property list hashes from the starting value 1 and the list's hash alone.
      if (ObjId != 0L) hash ^= ObjId.GetHashCode();
      if (ObjCfgId != 0) hash ^= ObjCfgId.GetHashCode();
      if (position_ != null) hash ^= Position.GetHashCode();
      if (dest_ != null) hash ^= Dest.GetHashCode();
      hash ^= objProps_.GetHashCode();
      return hash;
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    public void WriteTo(pb::CodedOutputStream output) {
      if (ObjId != 0L) {
        // Tag 8 is field 1 as a varint. An ObjId of 0 writes nothing, and a reader then leaves the
        // default 0, so the round trip still holds.
        output.WriteRawTag(8);
        output.WriteInt64(ObjId);
      }
      if (ObjCfgId != 0) {
        output.WriteRawTag(16);
        output.WriteInt32(ObjCfgId);
      }
      if (position_ != null) {
        output.WriteRawTag(26);
        output.WriteMessage(Position);
      }
      if (dest_ != null) {
        output.WriteRawTag(34);
        output.WriteMessage(Dest);
      }
      objProps_.WriteTo(output, _repeated_objProps_codec);
    }

    public int CalculateSize() {
      int size = 0;
      if (ObjId != 0L) {
        // One tag byte is enough because field numbers below 16 fit in one byte; for example,
        // ObjId 300 costs 1 + 2 = 3 bytes.
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(ObjId);
      }
      if (ObjCfgId != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(ObjCfgId);
      }
      if (position_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Position);
      }
      if (dest_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Dest);
      }
      size += objProps_.CalculateSize(_repeated_objProps_codec);
      return size;
    }

    public void MergeFrom(AddSceneObjectMsg other) {
      if (other == null) {
        return;
      }
      // A zero in the source looks the same as unset, so it cannot clear a value already held
      // here.
      if (other.ObjId != 0L) {
        ObjId = other.ObjId;
      }
      if (other.ObjCfgId != 0) {
        ObjCfgId = other.ObjCfgId;
      }
      if (other.position_ != null) {
        // The target is created first so the merge combines the two Positions field by field
        // instead of replacing the whole object.
        if (position_ == null) {
          Position = new global::RenteRen.Position();
        }
        Position.MergeFrom(other.Position);
      }
      if (other.dest_ != null) {
        if (dest_ == null) {
          Dest = new global::RenteRen.MoveDest();
        }
        Dest.MergeFrom(other.Dest);
      }
      objProps_.Add(other.objProps_);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          // Any tag without a case, including unknown fields, is skipped so the rest of the
          // message still parses.
          default:
            input.SkipLastField();
            break;
          case 8: {
            ObjId = input.ReadInt64();
            break;
          }
          case 16: {
            ObjCfgId = input.ReadInt32();
            break;
          }
          case 26: {
            // If Position appears twice in the stream, the second read merges into the first
            // instead of replacing it.
            if (position_ == null) {
              Position = new global::RenteRen.Position();
            }
            input.ReadMessage(Position);
            break;
          }
          case 34: {
            if (dest_ == null) {
              Dest = new global::RenteRen.MoveDest();
            }
            input.ReadMessage(Dest);
            break;
          }
          case 42: {
            // Each tag-42 record appends one SetPropertyEntry.
            objProps_.AddEntriesFrom(input, _repeated_objProps_codec);
            break;
          }
        }
      }
    }

  }
}

#endregion Designer generated code
