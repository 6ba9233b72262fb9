/*
 * Carries one role record (an index, a flag, a name, a parameter string, a deleted flag, a delete
 * time and a 64-bit id) and converts it to and from the protobuf wire format. LoginSuccessMsg
 * holds these records in its Roles list and calls WriteTo, CalculateSize and MergeFrom on each
 * one. A field left at its default (0, empty string, false or 0.0) is omitted when writing and
 * reads back as that default, so an omitted field cannot be told apart from an explicit default.
 * Fields are written in ascending field number and can be read in any order.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;
namespace RenteRen {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class RoleInfo : pb::IMessage<RoleInfo> {
        private static readonly pb::MessageParser<RoleInfo> _parser = new pb::MessageParser<RoleInfo>(() => new RoleInfo());
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static pb::MessageParser<RoleInfo> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static pbr::MessageDescriptor Descriptor {
            // Entry 0 of S2CReflection's message types. The index must match the order of that
            // list.
            get { return global::RenteRen.S2CReflection.Descriptor.MessageTypes[0]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
            get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public RoleInfo() {
        }

        /// <summary>
        /// Every field is a value type or an immutable string, so copying each one gives a fully
        /// independent copy.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public RoleInfo(RoleInfo other) : this() {
            roleIndex_ = other.roleIndex_;
            roleFlag_ = other.roleFlag_;
            roleName_ = other.roleName_;
            roleParams_ = other.roleParams_;
            deleted_ = other.deleted_;
            deleteTime_ = other.deleteTime_;
            roleGuid_ = other.roleGuid_;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public RoleInfo Clone() {
            return new RoleInfo(this);
        }

        /// <summary>Field number for the "roleIndex" field.</summary>
        public const int RoleIndexFieldNumber = 1;
        /// <summary>
        /// No range is checked here, and any int32 is stored. A negative value costs 10 bytes on
        /// the wire.
        /// </summary>
        private int roleIndex_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int RoleIndex {
            get { return roleIndex_; }
            set {
                roleIndex_ = value;
            }
        }

        /// <summary>Field number for the "roleFlag" field.</summary>
        public const int RoleFlagFieldNumber = 2;
        private int roleFlag_;
        /// <summary>
        /// os_flag, 客户端不解析
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int RoleFlag {
            get { return roleFlag_; }
            set {
                roleFlag_ = value;
            }
        }

        /// <summary>Field number for the "roleName" field.</summary>
        public const int RoleNameFieldNumber = 3;
        /// <summary>
        /// Begins as an empty string, so the Length tests in WriteTo, CalculateSize and GetHashCode
        /// never meet null. The setter throws on null.
        /// </summary>
        private string roleName_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string RoleName {
            get { return roleName_; }
            set {
                roleName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
            }
        }

        /// <summary>Field number for the "roleParams" field.</summary>
        public const int RoleParamsFieldNumber = 4;
        private string roleParams_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string RoleParams {
            get { return roleParams_; }
            set {
                roleParams_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
            }
        }

        /// <summary>Field number for the "deleted" field.</summary>
        public const int DeletedFieldNumber = 5;
        private bool deleted_;
        /// <summary>
        /// 是否被删除
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Deleted {
            get { return deleted_; }
            set {
                deleted_ = value;
            }
        }

        /// <summary>Field number for the "deleteTime" field.</summary>
        public const int DeleteTimeFieldNumber = 6;
        /// <summary>
        /// WriteTo tests this value with != 0D, so -0.0 counts as the default and is not sent,
        /// while NaN is sent.
        /// </summary>
        private double deleteTime_;
        /// <summary>
        /// 被删除的秒数
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public double DeleteTime {
            get { return deleteTime_; }
            set {
                deleteTime_ = value;
            }
        }

        /// <summary>Field number for the "roleGuid" field.</summary>
        public const int RoleGuidFieldNumber = 7;
        /// <summary>
        /// Sent as a plain varint, not zigzag, so any negative value costs 10 bytes.
        /// </summary>
        private long roleGuid_;
        /// <summary>
        /// 只是个全局guid
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public long RoleGuid {
            get { return roleGuid_; }
            set {
                roleGuid_ = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override bool Equals(object other) {
            return Equals(other as RoleInfo);
        }

        /// <summary>
        /// Compares every field. DeleteTime uses double !=, so a NaN there makes two otherwise
        /// equal instances compare unequal unless they are the same object.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Equals(RoleInfo other) {
            if (ReferenceEquals(other, null)) {
                return false;
            }
            if (ReferenceEquals(other, this)) {
                return true;
            }
            if (RoleIndex != other.RoleIndex) return false;
            if (RoleFlag != other.RoleFlag) return false;
            if (RoleName != other.RoleName) return false;
            if (RoleParams != other.RoleParams) return false;
            if (Deleted != other.Deleted) return false;
            if (DeleteTime != other.DeleteTime) return false;
            if (RoleGuid != other.RoleGuid) return false;
            return true;
        }

        /// <summary>
        /// XORs the hash of each non-default field into a start value of 1. Fields at their default
        /// add nothing, so equal records hash alike.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetHashCode() {
            int hash = 1;
            if (RoleIndex != 0) hash ^= RoleIndex.GetHashCode();
            if (RoleFlag != 0) hash ^= RoleFlag.GetHashCode();
            if (RoleName.Length != 0) hash ^= RoleName.GetHashCode();
            if (RoleParams.Length != 0) hash ^= RoleParams.GetHashCode();
            if (Deleted != false) hash ^= Deleted.GetHashCode();
            if (DeleteTime != 0D) hash ^= DeleteTime.GetHashCode();
            if (RoleGuid != 0L) hash ^= RoleGuid.GetHashCode();
            return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override string ToString() {
            return pb::JsonFormatter.ToDiagnosticString(this);
        }

        /// <summary>
        /// Each tag combines the field number with the wire type. RoleName is 3 &lt;&lt; 3 | 2 = 26
        /// (length-delimited), DeleteTime is 6 &lt;&lt; 3 | 1 = 49 (a fixed 8-byte double) and
        /// RoleGuid is 7 &lt;&lt; 3 | 0 = 56 (a varint).
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void WriteTo(pb::CodedOutputStream output) {
            if (RoleIndex != 0) {
                output.WriteRawTag(8);
                output.WriteInt32(RoleIndex);
            }
            if (RoleFlag != 0) {
                output.WriteRawTag(16);
                output.WriteInt32(RoleFlag);
            }
            if (RoleName.Length != 0) {
                output.WriteRawTag(26);
                output.WriteString(RoleName);
            }
            if (RoleParams.Length != 0) {
                output.WriteRawTag(34);
                output.WriteString(RoleParams);
            }
            if (Deleted != false) {
                output.WriteRawTag(40);
                output.WriteBool(Deleted);
            }
            if (DeleteTime != 0D) {
                output.WriteRawTag(49);
                output.WriteDouble(DeleteTime);
            }
            if (RoleGuid != 0L) {
                output.WriteRawTag(56);
                output.WriteInt64(RoleGuid);
            }
        }

        /// <summary>
        /// Must agree with WriteTo byte for byte. Each field adds a one-byte tag; the bool then
        /// adds 1, the double a fixed 8, and each string a length prefix plus its UTF-8 bytes. For
        /// example, RoleIndex = 2 and DeleteTime = 1.5 give (1 + 1) + (1 + 8) = 11 bytes.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int CalculateSize() {
            int size = 0;
            if (RoleIndex != 0) {
                size += 1 + pb::CodedOutputStream.ComputeInt32Size(RoleIndex);
            }
            if (RoleFlag != 0) {
                size += 1 + pb::CodedOutputStream.ComputeInt32Size(RoleFlag);
            }
            if (RoleName.Length != 0) {
                size += 1 + pb::CodedOutputStream.ComputeStringSize(RoleName);
            }
            if (RoleParams.Length != 0) {
                size += 1 + pb::CodedOutputStream.ComputeStringSize(RoleParams);
            }
            if (Deleted != false) {
                size += 1 + 1;
            }
            if (DeleteTime != 0D) {
                size += 1 + 8;
            }
            if (RoleGuid != 0L) {
                size += 1 + pb::CodedOutputStream.ComputeInt64Size(RoleGuid);
            }
            return size;
        }

        /// <summary>
        /// Takes only non-default values from the other role. A merge can set Deleted to true but
        /// never back to false, and it cannot clear a name to empty. A null argument is ignored.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void MergeFrom(RoleInfo other) {
            if (other == null) {
                return;
            }
            if (other.RoleIndex != 0) {
                RoleIndex = other.RoleIndex;
            }
            if (other.RoleFlag != 0) {
                RoleFlag = other.RoleFlag;
            }
            if (other.RoleName.Length != 0) {
                RoleName = other.RoleName;
            }
            if (other.RoleParams.Length != 0) {
                RoleParams = other.RoleParams;
            }
            if (other.Deleted != false) {
                Deleted = other.Deleted;
            }
            if (other.DeleteTime != 0D) {
                DeleteTime = other.DeleteTime;
            }
            if (other.RoleGuid != 0L) {
                RoleGuid = other.RoleGuid;
            }
        }

        /// <summary>
        /// Loops until ReadTag returns 0 at the end of input. If a tag repeats, the later value
        /// replaces the earlier one. Unlisted tags are skipped, so records carrying extra fields
        /// still parse.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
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
                    case 16: {
                        RoleFlag = input.ReadInt32();
                        break;
                    }
                    case 26: {
                        RoleName = input.ReadString();
                        break;
                    }
                    case 34: {
                        RoleParams = input.ReadString();
                        break;
                    }
                    case 40: {
                        Deleted = input.ReadBool();
                        break;
                    }
                    case 49: {
                        // Tag 49 marks the fixed 8-byte double encoding, which is read without a
                        // length prefix.
                        DeleteTime = input.ReadDouble();
                        break;
                    }
                    case 56: {
                        RoleGuid = input.ReadInt64();
                        break;
                    }
                }
            }
        }
    }
}
