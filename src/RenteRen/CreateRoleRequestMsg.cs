/*
 * Carries a role slot index (int, field 1), a role name (string, field 2) and optional VarList
 * arguments (field 3). Zero, the empty string and null act as unset. Unset fields are left out of
 * the encoding, the size and the hash, and a merge never uses them to overwrite a value. The name
 * setter refuses null, and the VarList is created on demand when parsing or merging. Parsing
 * assigns fields in the order their tags arrive.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace RenteRen {

  public sealed class CreateRoleRequestMsg : pb::IMessage<CreateRoleRequestMsg> {
    private static readonly pb::MessageParser<CreateRoleRequestMsg> _parser = new pb::MessageParser<CreateRoleRequestMsg>(() => new CreateRoleRequestMsg());
    public static pb::MessageParser<CreateRoleRequestMsg> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      get { return global::RenteRen.C2SReflection.Descriptor.MessageTypes[1]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public CreateRoleRequestMsg() {
    }

    public CreateRoleRequestMsg(CreateRoleRequestMsg other) : this() {
      // The int and the string are copied directly, since strings are immutable. The VarList is
      // cloned so the copy owns its own.
      roleIndex_ = other.roleIndex_;
      roleName_ = other.roleName_;
      customArgs_ = other.customArgs_ != null ? other.customArgs_.Clone() : null;
    }

    public CreateRoleRequestMsg Clone() {
      return new CreateRoleRequestMsg(this);
    }

    public const int RoleIndexFieldNumber = 1;
    private int roleIndex_;
    public int RoleIndex {
      get { return roleIndex_; }
      set {
        roleIndex_ = value;
      }
    }

    public const int RoleNameFieldNumber = 2;
    private string roleName_ = "";
    public string RoleName {
      get { return roleName_; }
      set {
        // Throws ArgumentNullException on null, which keeps roleName_ non-null for the Length
        // checks below.
        roleName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    public const int CustomArgsFieldNumber = 3;
    private global::RenteRen.VarList customArgs_;
    public global::RenteRen.VarList CustomArgs {
      get { return customArgs_; }
      set {
        customArgs_ = value;
      }
    }

    public override bool Equals(object other) {
      return Equals(other as CreateRoleRequestMsg);
    }

    public bool Equals(CreateRoleRequestMsg other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (RoleIndex != other.RoleIndex) return false;
      if (RoleName != other.RoleName) return false;
      if (!object.Equals(CustomArgs, other.CustomArgs)) return false;
      return true;
    }

    public override int GetHashCode() {
      int hash = 1;
      // Skipping defaults means a message with every field unset hashes to 1.
      if (RoleIndex != 0) hash ^= RoleIndex.GetHashCode();
      if (RoleName.Length != 0) hash ^= RoleName.GetHashCode();
      if (customArgs_ != null) hash ^= CustomArgs.GetHashCode();
      return hash;
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    public void WriteTo(pb::CodedOutputStream output) {
      if (RoleIndex != 0) {
        // Tag 8 is field 1 as a varint. A RoleIndex of 0 writes nothing and parses back as 0.
        output.WriteRawTag(8);
        output.WriteInt32(RoleIndex);
      }
      if (RoleName.Length != 0) {
        // Tag 18 is field 2 with wire type 2 (2 << 3 | 2).
        output.WriteRawTag(18);
        output.WriteString(RoleName);
      }
      if (customArgs_ != null) {
        output.WriteRawTag(26);
        output.WriteMessage(CustomArgs);
      }
    }

    public int CalculateSize() {
      int size = 0;
      if (RoleIndex != 0) {
        // RoleIndex 5 costs 1 + 1 bytes. A negative RoleIndex costs 1 + 10, because int32 varints
        // are sign-extended to 64 bits.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(RoleIndex);
      }
      if (RoleName.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(RoleName);
      }
      if (customArgs_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(CustomArgs);
      }
      return size;
    }

    public void MergeFrom(CreateRoleRequestMsg other) {
      if (other == null) {
        return;
      }
      // A zero RoleIndex in the source cannot reset a nonzero one here.
      if (other.RoleIndex != 0) {
        RoleIndex = other.RoleIndex;
      }
      if (other.RoleName.Length != 0) {
        RoleName = other.RoleName;
      }
      if (other.customArgs_ != null) {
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
          case 8: {
            RoleIndex = input.ReadInt32();
            break;
          }
          case 18: {
            RoleName = input.ReadString();
            break;
          }
          case 26: {
            // Repeated occurrences of field 3 merge into a single VarList.
            if (customArgs_ == null) {
              CustomArgs = new global::RenteRen.VarList();
            }
            input.ReadMessage(CustomArgs);
            break;
          }
        }
      }
    }

  }
}

#endregion Designer generated code
