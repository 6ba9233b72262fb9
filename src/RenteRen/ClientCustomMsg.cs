/*
 * Wraps one optional VarList, CustomArgs, as field 1; it stays null until it is set, parsed or
 * merged. Writing, sizing and hashing skip it while it is null, so an empty message encodes to
 * zero bytes and hashes to 1. Merging and parsing create the VarList when it is first needed and
 * then merge into it.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace RenteRen {

  public sealed class ClientCustomMsg : pb::IMessage<ClientCustomMsg> {
    private static readonly pb::MessageParser<ClientCustomMsg> _parser = new pb::MessageParser<ClientCustomMsg>(() => new ClientCustomMsg());
    public static pb::MessageParser<ClientCustomMsg> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      get { return global::RenteRen.C2SReflection.Descriptor.MessageTypes[5]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public ClientCustomMsg() {
    }

    public ClientCustomMsg(ClientCustomMsg other) : this() {
      // The VarList is deep-copied, so the clone and the source never share it.
      customArgs_ = other.customArgs_ != null ? other.customArgs_.Clone() : null;
    }

    public ClientCustomMsg Clone() {
      return new ClientCustomMsg(this);
    }

    public const int CustomArgsFieldNumber = 1;
    private global::RenteRen.VarList customArgs_;
    public global::RenteRen.VarList CustomArgs {
      get { return customArgs_; }
      set {
        customArgs_ = value;
      }
    }

    public override bool Equals(object other) {
      return Equals(other as ClientCustomMsg);
    }

    public bool Equals(ClientCustomMsg other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Two messages whose CustomArgs are both null compare equal.
      if (!object.Equals(CustomArgs, other.CustomArgs)) return false;
      return true;
    }

    public override int GetHashCode() {
      int hash = 1;
      if (customArgs_ != null) hash ^= CustomArgs.GetHashCode();
      return hash;
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    public void WriteTo(pb::CodedOutputStream output) {
      if (customArgs_ != null) {
        output.WriteRawTag(10);
        // WriteMessage writes a length prefix and then the VarList's bytes, which is what 1 +
        // ComputeMessageSize in CalculateSize accounts for.
        output.WriteMessage(CustomArgs);
      }
    }

    public int CalculateSize() {
      int size = 0;
      if (customArgs_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(CustomArgs);
      }
      return size;
    }

    public void MergeFrom(ClientCustomMsg other) {
      if (other == null) {
        return;
      }
      if (other.customArgs_ != null) {
        // Creating an empty VarList first lets the merge combine fields from other with the
        // existing ones instead of replacing the whole list.
        if (customArgs_ == null) {
          CustomArgs = new global::RenteRen.VarList();
        }
        CustomArgs.MergeFrom(other.CustomArgs);
      }
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            input.SkipLastField();
            break;
          case 10: {
            if (customArgs_ == null) {
              CustomArgs = new global::RenteRen.VarList();
            }
            // A second occurrence of field 1 merges into the VarList already read.
            input.ReadMessage(CustomArgs);
            break;
          }
        }
      }
    }

  }
}

#endregion Designer generated code
