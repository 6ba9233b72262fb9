/*
 * Wraps a list of SetObjectPropertyMsg messages under field 1 so that several property updates
 * travel as one message. The static codec drives every list operation. WriteTo emits each element
 * with tag 10 and a length prefix, CalculateSize sums those same bytes, and parsing appends one
 * element for each tag 10 it finds. Merging from another instance appends that instance's elements
 * rather than replacing the list, so merging the same source twice duplicates them.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace RenteRen {

  public sealed class SetMultiObjectPropMsg : pb::IMessage<SetMultiObjectPropMsg> {
    private static readonly pb::MessageParser<SetMultiObjectPropMsg> _parser = new pb::MessageParser<SetMultiObjectPropMsg>(() => new SetMultiObjectPropMsg());
    public static pb::MessageParser<SetMultiObjectPropMsg> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      get { return global::RenteRen.S2CReflection.Descriptor.MessageTypes[31]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public SetMultiObjectPropMsg() {
    }

    public SetMultiObjectPropMsg(SetMultiObjectPropMsg other) : this() {
      // Clones the list rather than sharing it, so adding to one instance leaves the other
      // unchanged.
      setPropMsgs_ = other.setPropMsgs_.Clone();
    }

    public SetMultiObjectPropMsg Clone() {
      return new SetMultiObjectPropMsg(this);
    }

    public const int SetPropMsgsFieldNumber = 1;
    private static readonly pb::FieldCodec<global::RenteRen.SetObjectPropertyMsg> _repeated_setPropMsgs_codec
        = pb::FieldCodec.ForMessage(10, global::RenteRen.SetObjectPropertyMsg.Parser);
    /// <summary>
    /// Readonly and never null; callers change the contents through SetPropMsgs instead of
    /// replacing the list.
    /// </summary>
    private readonly pbc::RepeatedField<global::RenteRen.SetObjectPropertyMsg> setPropMsgs_ = new pbc::RepeatedField<global::RenteRen.SetObjectPropertyMsg>();
    public pbc::RepeatedField<global::RenteRen.SetObjectPropertyMsg> SetPropMsgs {
      get { return setPropMsgs_; }
    }

    public override bool Equals(object other) {
      return Equals(other as SetMultiObjectPropMsg);
    }

    public bool Equals(SetMultiObjectPropMsg other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Lists compare element by element in order, so the same entries in a different order are
      // unequal.
      if(!setPropMsgs_.Equals(other.setPropMsgs_)) return false;
      return true;
    }

    public override int GetHashCode() {
      int hash = 1;
      hash ^= setPropMsgs_.GetHashCode();
      return hash;
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    public void WriteTo(pb::CodedOutputStream output) {
      setPropMsgs_.WriteTo(output, _repeated_setPropMsgs_codec);
    }

    public int CalculateSize() {
      int size = 0;
      size += setPropMsgs_.CalculateSize(_repeated_setPropMsgs_codec);
      return size;
    }

    public void MergeFrom(SetMultiObjectPropMsg other) {
      if (other == null) {
        return;
      }
      // Appends after the existing elements; an empty list in other leaves this one unchanged.
      setPropMsgs_.Add(other.setPropMsgs_);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            input.SkipLastField();
            break;
          case 10: {
            setPropMsgs_.AddEntriesFrom(input, _repeated_setPropMsgs_codec);
            break;
          }
        }
      }
    }

  }
}

#endregion Designer generated code
