/*
 * Holds a list of SetPropertyEntry updates as field 1 with no object id attached, unlike
 * SetObjectPropEntry, which pairs the same entry type with an id. All encoding work goes to the
 * list and its static codec. WriteTo writes each entry with tag 10, CalculateSize sums the same
 * bytes, and parsing appends one entry for each tag 10. Merging appends, so the entries of both
 * instances are kept in order.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace RenteRen {

  public sealed class SetScenePropertyMsg : pb::IMessage<SetScenePropertyMsg> {
    private static readonly pb::MessageParser<SetScenePropertyMsg> _parser = new pb::MessageParser<SetScenePropertyMsg>(() => new SetScenePropertyMsg());
    public static pb::MessageParser<SetScenePropertyMsg> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      get { return global::RenteRen.S2CReflection.Descriptor.MessageTypes[12]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public SetScenePropertyMsg() {
    }

    public SetScenePropertyMsg(SetScenePropertyMsg other) : this() {
      objProps_ = other.objProps_.Clone();
    }

    public SetScenePropertyMsg Clone() {
      return new SetScenePropertyMsg(this);
    }

    public const int ObjPropsFieldNumber = 1;
    private static readonly pb::FieldCodec<global::RenteRen.SetPropertyEntry> _repeated_objProps_codec
        = pb::FieldCodec.ForMessage(10, global::RenteRen.SetPropertyEntry.Parser);
    /// <summary>
    /// The list is created once and never replaced; ObjProps exposes it for in-place edits.
    /// </summary>
    private readonly pbc::RepeatedField<global::RenteRen.SetPropertyEntry> objProps_ = new pbc::RepeatedField<global::RenteRen.SetPropertyEntry>();
    public pbc::RepeatedField<global::RenteRen.SetPropertyEntry> ObjProps {
      get { return objProps_; }
    }

    public override bool Equals(object other) {
      return Equals(other as SetScenePropertyMsg);
    }

    public bool Equals(SetScenePropertyMsg other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if(!objProps_.Equals(other.objProps_)) return false;
      return true;
    }

    public override int GetHashCode() {
      int hash = 1;
      hash ^= objProps_.GetHashCode();
      return hash;
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    public void WriteTo(pb::CodedOutputStream output) {
      objProps_.WriteTo(output, _repeated_objProps_codec);
    }

    public int CalculateSize() {
      int size = 0;
      // An empty list adds 0 bytes; each entry adds one tag byte, a length varint and its own
      // encoded size.
      size += objProps_.CalculateSize(_repeated_objProps_codec);
      return size;
    }

    public void MergeFrom(SetScenePropertyMsg other) {
      if (other == null) {
        return;
      }
      // Appends other's entries after the existing ones, keeping duplicates.
      objProps_.Add(other.objProps_);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            input.SkipLastField();
            break;
          case 10: {
            objProps_.AddEntriesFrom(input, _repeated_objProps_codec);
            break;
          }
        }
      }
    }

  }
}

#endregion Designer generated code
