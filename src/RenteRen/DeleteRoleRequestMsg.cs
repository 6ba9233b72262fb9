/*
 * Carries one string, Name, as a protobuf message that parses from and serializes to wire format,
 * with value equality and merge support. An empty Name is treated as unset: WriteTo, CalculateSize
 * and the hash leave it out, and it never overwrites during MergeFrom. Its descriptor is index 3
 * in the C2S reflection file.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace RenteRen {

  public sealed class DeleteRoleRequestMsg : pb::IMessage<DeleteRoleRequestMsg> {
    private static readonly pb::MessageParser<DeleteRoleRequestMsg> _parser = new pb::MessageParser<DeleteRoleRequestMsg>(() => new DeleteRoleRequestMsg());
    public static pb::MessageParser<DeleteRoleRequestMsg> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      get { return global::RenteRen.C2SReflection.Descriptor.MessageTypes[3]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public DeleteRoleRequestMsg() {
    }

    public DeleteRoleRequestMsg(DeleteRoleRequestMsg other) : this() {
      name_ = other.name_;
    }

    public DeleteRoleRequestMsg Clone() {
      return new DeleteRoleRequestMsg(this);
    }

    public const int NameFieldNumber = 1;
    private string name_ = "";
    public string Name {
      get { return name_; }
      set {
        // CheckNotNull throws ArgumentNullException on null, so Name is never null and the Length
        // checks below cannot fail on it.
        name_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    public override bool Equals(object other) {
      return Equals(other as DeleteRoleRequestMsg);
    }

    public bool Equals(DeleteRoleRequestMsg other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Name != other.Name) return false;
      return true;
    }

    public override int GetHashCode() {
      int hash = 1;
      if (Name.Length != 0) hash ^= Name.GetHashCode();
      return hash;
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    public void WriteTo(pb::CodedOutputStream output) {
      if (Name.Length != 0) {
        // Tag 10 is (field 1 << 3) | wire type 2, which marks a length-prefixed string.
        output.WriteRawTag(10);
        output.WriteString(Name);
      }
    }

    public int CalculateSize() {
      int size = 0;
      if (Name.Length != 0) {
        // One byte for the tag plus the length varint and the UTF-8 bytes; for example, "abc"
        // gives 1 + (1 + 3) = 5.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Name);
      }
      return size;
    }

    public void MergeFrom(DeleteRoleRequestMsg other) {
      if (other == null) {
        return;
      }
      // A non-empty Name replaces the current one and an empty one leaves it as it is, so merging
      // can never clear Name.
      if (other.Name.Length != 0) {
        Name = other.Name;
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
            Name = input.ReadString();
            break;
          }
        }
      }
    }

  }
}

#endregion Designer generated code
