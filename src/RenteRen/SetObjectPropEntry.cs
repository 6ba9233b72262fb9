/*
 * Pairs a 64-bit object id with a list of SetPropertyEntry updates, encoded as field 1 (a varint)
 * and field 2 (a repeated message). WriteTo emits the id only when it is nonzero, then each
 * property entry with tag 18, and CalculateSize follows the same order and rule. Merging from
 * another instance takes its id when nonzero and appends its entries. Parsing works the same way
 * as tags arrive, so if the id appears twice in the input, the last value wins.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace RenteRen {

  public sealed class SetObjectPropEntry : pb::IMessage<SetObjectPropEntry> {
    private static readonly pb::MessageParser<SetObjectPropEntry> _parser = new pb::MessageParser<SetObjectPropEntry>(() => new SetObjectPropEntry());
    public static pb::MessageParser<SetObjectPropEntry> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      get { return global::RenteRen.S2CReflection.Descriptor.MessageTypes[13]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public SetObjectPropEntry() {
    }

    public SetObjectPropEntry(SetObjectPropEntry other) : this() {
      objId_ = other.objId_;
      // The list is cloned rather than shared, so later edits to either instance's entries stay
      // separate.
      objProps_ = other.objProps_.Clone();
    }

    public SetObjectPropEntry Clone() {
      return new SetObjectPropEntry(this);
    }

    public const int ObjIdFieldNumber = 1;
    private long objId_;
    public long ObjId {
      get { return objId_; }
      set {
        objId_ = value;
      }
    }

    public const int ObjPropsFieldNumber = 2;
    private static readonly pb::FieldCodec<global::RenteRen.SetPropertyEntry> _repeated_objProps_codec
        = pb::FieldCodec.ForMessage(18, global::RenteRen.SetPropertyEntry.Parser);
    private readonly pbc::RepeatedField<global::RenteRen.SetPropertyEntry> objProps_ = new pbc::RepeatedField<global::RenteRen.SetPropertyEntry>();
    public pbc::RepeatedField<global::RenteRen.SetPropertyEntry> ObjProps {
      get { return objProps_; }
    }

    public override bool Equals(object other) {
      return Equals(other as SetObjectPropEntry);
    }

    public bool Equals(SetObjectPropEntry other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (ObjId != other.ObjId) return false;
      if(!objProps_.Equals(other.objProps_)) return false;
      return true;
    }

    public override int GetHashCode() {
      int hash = 1;
      // An id of 0 is left out of the hash, matching its absence from the wire form; the list's
      // hash is always mixed in.
      if (ObjId != 0L) hash ^= ObjId.GetHashCode();
      hash ^= objProps_.GetHashCode();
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
      objProps_.WriteTo(output, _repeated_objProps_codec);
    }

    public int CalculateSize() {
      int size = 0;
      if (ObjId != 0L) {
        // An id of 1 fits in one varint byte, giving 2 bytes with the tag; ids above 127 need
        // more, and negative ids take 10 varint bytes.
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(ObjId);
      }
      size += objProps_.CalculateSize(_repeated_objProps_codec);
      return size;
    }

    public void MergeFrom(SetObjectPropEntry other) {
      if (other == null) {
        return;
      }
      // Zero counts as unset, so a merge cannot reset a nonzero id back to 0.
      if (other.ObjId != 0L) {
        ObjId = other.ObjId;
      }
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
          case 18: {
            objProps_.AddEntriesFrom(input, _repeated_objProps_codec);
            break;
          }
        }
      }
    }

  }
}

#endregion Designer generated code
