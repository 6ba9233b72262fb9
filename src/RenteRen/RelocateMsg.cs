/*
 * Carries an object id (field 1) and an optional Position (field 2), and reads and writes them in
 * protobuf format. The id is a plain int64 where 0 doubles as unset, so a zero id is not written,
 * hashed or merged. The Position is a nested message where null means unset. Merging a Position
 * folds its non-zero floats into the existing one, so coordinates missing from the input keep
 * their old values.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace RenteRen {

  public sealed class RelocateMsg : pb::IMessage<RelocateMsg> {
    private static readonly pb::MessageParser<RelocateMsg> _parser = new pb::MessageParser<RelocateMsg>(() => new RelocateMsg());
    public static pb::MessageParser<RelocateMsg> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      get { return global::RenteRen.S2CReflection.Descriptor.MessageTypes[28]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public RelocateMsg() {
    }

    public RelocateMsg(RelocateMsg other) : this() {
      objId_ = other.objId_;
      // Position is cloned, so changing the copy's coordinates leaves the source unchanged.
      position_ = other.position_ != null ? other.position_.Clone() : null;
    }

    public RelocateMsg Clone() {
      return new RelocateMsg(this);
    }

    public const int ObjIdFieldNumber = 1;
    private long objId_;
    public long ObjId {
      get { return objId_; }
      set {
        objId_ = value;
      }
    }

    public const int PositionFieldNumber = 2;
    private global::RenteRen.Position position_;
    public global::RenteRen.Position Position {
      get { return position_; }
      set {
        position_ = value;
      }
    }

    public override bool Equals(object other) {
      return Equals(other as RelocateMsg);
    }

    public bool Equals(RelocateMsg other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (ObjId != other.ObjId) return false;
      // Delegates to Position.Equals, which compares floats bitwise.
      if (!object.Equals(Position, other.Position)) return false;
      return true;
    }

    public override int GetHashCode() {
      int hash = 1;
      if (ObjId != 0L) hash ^= ObjId.GetHashCode();
      if (position_ != null) hash ^= Position.GetHashCode();
      return hash;
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    public void WriteTo(pb::CodedOutputStream output) {
      if (ObjId != 0L) {
        // Tag 8 is field 1 as a varint. The int64 is written as a varint too, so a negative id
        // always takes ten bytes.
        output.WriteRawTag(8);
        output.WriteInt64(ObjId);
      }
      if (position_ != null) {
        output.WriteRawTag(18);
        output.WriteMessage(Position);
      }
    }

    public int CalculateSize() {
      int size = 0;
      if (ObjId != 0L) {
        // For example, id 300 costs 1 tag byte plus 2 varint bytes, 3 in total.
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(ObjId);
      }
      if (position_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Position);
      }
      return size;
    }

    public void MergeFrom(RelocateMsg other) {
      if (other == null) {
        return;
      }
      if (other.ObjId != 0L) {
        ObjId = other.ObjId;
      }
      if (other.position_ != null) {
        if (position_ == null) {
          // Created on demand, so a Position merged into an empty message starts from all zeros.
          Position = new global::RenteRen.Position();
        }
        Position.MergeFrom(other.Position);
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
            // A repeated field 2 merges into the Position already read, so later coordinates
            // overwrite earlier ones field by field.
            if (position_ == null) {
              Position = new global::RenteRen.Position();
            }
            input.ReadMessage(Position);
            break;
          }
        }
      }
    }

  }
}

#endregion Designer generated code
