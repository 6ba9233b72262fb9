/*
 * Holds a long object id, an int scene config id and a repeated list of SetPropertyEntry messages
 * as a protobuf message. Zero scalars count as unset, so WriteTo, CalculateSize, GetHashCode and
 * MergeFrom skip them, while the list always goes through one shared codec. Parsing fills the
 * fields through MergeFrom(CodedInputStream), which matches the tags WriteTo emits: 8, 16 and 26.
 * Its descriptor is index 7 of the S2C reflection file.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace RenteRen {

  public sealed class EnterSceneMsg : pb::IMessage<EnterSceneMsg> {
    private static readonly pb::MessageParser<EnterSceneMsg> _parser = new pb::MessageParser<EnterSceneMsg>(() => new EnterSceneMsg());
    public static pb::MessageParser<EnterSceneMsg> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      get { return global::RenteRen.S2CReflection.Descriptor.MessageTypes[7]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public EnterSceneMsg() {
    }

    public EnterSceneMsg(EnterSceneMsg other) : this() {
      objId_ = other.objId_;
      sceneCfgId_ = other.sceneCfgId_;
      // Scalars are copied by value, and the property list is cloned so the copy owns its own
      // entries.
      objProps_ = other.objProps_.Clone();
    }

    public EnterSceneMsg Clone() {
      return new EnterSceneMsg(this);
    }

    public const int ObjIdFieldNumber = 1;
    private long objId_;
    public long ObjId {
      get { return objId_; }
      set {
        objId_ = value;
      }
    }

    public const int SceneCfgIdFieldNumber = 2;
    private int sceneCfgId_;
    public int SceneCfgId {
      get { return sceneCfgId_; }
      set {
        sceneCfgId_ = value;
      }
    }

    public const int ObjPropsFieldNumber = 3;
    private static readonly pb::FieldCodec<global::RenteRen.SetPropertyEntry> _repeated_objProps_codec
        = pb::FieldCodec.ForMessage(26, global::RenteRen.SetPropertyEntry.Parser);
    private readonly pbc::RepeatedField<global::RenteRen.SetPropertyEntry> objProps_ = new pbc::RepeatedField<global::RenteRen.SetPropertyEntry>();
    public pbc::RepeatedField<global::RenteRen.SetPropertyEntry> ObjProps {
      get { return objProps_; }
    }

    public override bool Equals(object other) {
      return Equals(other as EnterSceneMsg);
    }

    public bool Equals(EnterSceneMsg other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (ObjId != other.ObjId) return false;
      if (SceneCfgId != other.SceneCfgId) return false;
      // The property entries must match one for one, in the same order.
      if(!objProps_.Equals(other.objProps_)) return false;
      return true;
    }

    public override int GetHashCode() {
      int hash = 1;
      if (ObjId != 0L) hash ^= ObjId.GetHashCode();
      if (SceneCfgId != 0) hash ^= SceneCfgId.GetHashCode();
      hash ^= objProps_.GetHashCode();
      return hash;
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    public void WriteTo(pb::CodedOutputStream output) {
      if (ObjId != 0L) {
        // Tag 8 is (field 1 << 3) | 0, a varint.
        output.WriteRawTag(8);
        output.WriteInt64(ObjId);
      }
      if (SceneCfgId != 0) {
        output.WriteRawTag(16);
        output.WriteInt32(SceneCfgId);
      }
      objProps_.WriteTo(output, _repeated_objProps_codec);
    }

    public int CalculateSize() {
      int size = 0;
      if (ObjId != 0L) {
        // An Int64 varint takes 1 to 10 bytes. For example, an ObjId of 300 costs 1 tag byte + 2 =
        // 3, and any negative value takes the full 10.
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(ObjId);
      }
      if (SceneCfgId != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(SceneCfgId);
      }
      size += objProps_.CalculateSize(_repeated_objProps_codec);
      return size;
    }

    public void MergeFrom(EnterSceneMsg other) {
      if (other == null) {
        return;
      }
      if (other.ObjId != 0L) {
        ObjId = other.ObjId;
      }
      if (other.SceneCfgId != 0) {
        SceneCfgId = other.SceneCfgId;
      }
      // Scalars are overwritten only by non-zero values, while property entries are appended, not
      // replaced.
      objProps_.Add(other.objProps_);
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
          case 16: {
            SceneCfgId = input.ReadInt32();
            break;
          }
          case 26: {
            // Appends this entry and any directly following entries with tag 26. Repeated ObjId or
            // SceneCfgId tags overwrite instead, which leaves the last value read.
            objProps_.AddEntriesFrom(input, _repeated_objProps_codec);
            break;
          }
        }
      }
    }

  }
}

#endregion Designer generated code
