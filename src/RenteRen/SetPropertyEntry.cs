/*
 * Carries one property update as an integer index (field 1) and an optional VarData value (field
 * 2). The value is a nested message where null means absent. WriteTo and CalculateSize skip it,
 * Equals treats two nulls as equal, and both merge paths create an empty VarData before merging
 * into it. When the value field appears more than once in the input, the occurrences merge into
 * one instance rather than the last replacing the others.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace RenteRen {

  public sealed class SetPropertyEntry : pb::IMessage<SetPropertyEntry> {
    private static readonly pb::MessageParser<SetPropertyEntry> _parser = new pb::MessageParser<SetPropertyEntry>(() => new SetPropertyEntry());
    public static pb::MessageParser<SetPropertyEntry> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      get { return global::RenteRen.S2CReflection.Descriptor.MessageTypes[6]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public SetPropertyEntry() {
    }

    public SetPropertyEntry(SetPropertyEntry other) : this() {
      propIndex_ = other.propIndex_;
      // Clones the nested value so the copy does not share a VarData with the source; a null value
      // stays null.
      propValue_ = other.propValue_ != null ? other.propValue_.Clone() : null;
    }

    public SetPropertyEntry Clone() {
      return new SetPropertyEntry(this);
    }

    public const int PropIndexFieldNumber = 1;
    private int propIndex_;
    public int PropIndex {
      get { return propIndex_; }
      set {
        propIndex_ = value;
      }
    }

    public const int PropValueFieldNumber = 2;
    private global::RenteRen.VarData propValue_;
    public global::RenteRen.VarData PropValue {
      get { return propValue_; }
      set {
        propValue_ = value;
      }
    }

    public override bool Equals(object other) {
      return Equals(other as SetPropertyEntry);
    }

    public bool Equals(SetPropertyEntry other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (PropIndex != other.PropIndex) return false;
      // object.Equals handles null on either side before it reaches VarData.Equals.
      if (!object.Equals(PropValue, other.PropValue)) return false;
      return true;
    }

    public override int GetHashCode() {
      int hash = 1;
      if (PropIndex != 0) hash ^= PropIndex.GetHashCode();
      // The index joins the hash only when nonzero and the value only when present, so a default
      // entry hashes to 1.
      if (propValue_ != null) hash ^= PropValue.GetHashCode();
      return hash;
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    public void WriteTo(pb::CodedOutputStream output) {
      if (PropIndex != 0) {
        output.WriteRawTag(8);
        output.WriteInt32(PropIndex);
      }
      if (propValue_ != null) {
        output.WriteRawTag(18);
        // WriteMessage writes the nested message's length, then its bytes.
        output.WriteMessage(PropValue);
      }
    }

    public int CalculateSize() {
      int size = 0;
      if (PropIndex != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(PropIndex);
      }
      if (propValue_ != null) {
        // ComputeMessageSize includes the length prefix, so with the tag byte an empty VarData
        // still costs 2 bytes.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(PropValue);
      }
      return size;
    }

    public void MergeFrom(SetPropertyEntry other) {
      if (other == null) {
        return;
      }
      if (other.PropIndex != 0) {
        PropIndex = other.PropIndex;
      }
      if (other.propValue_ != null) {
        // A null target is replaced by an empty VarData first, so that other's nonzero slots can
        // be merged into it.
        if (propValue_ == null) {
          PropValue = new global::RenteRen.VarData();
        }
        PropValue.MergeFrom(other.PropValue);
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
            PropIndex = input.ReadInt32();
            break;
          }
          case 18: {
            // Reuses an existing value, so a second field-2 occurrence merges into the first
            // instead of replacing it.
            if (propValue_ == null) {
              PropValue = new global::RenteRen.VarData();
            }
            input.ReadMessage(PropValue);
            break;
          }
        }
      }
    }

  }
}

#endregion Designer generated code
