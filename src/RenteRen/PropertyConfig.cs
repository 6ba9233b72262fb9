/*
 * Defines two protobuf messages for declaring a property table. DeclarePropertyEntry pairs a name
 * with a VarListDataTypes type, and DeclareProperyTableMsg carries an ordered list of such
 * entries. The table writes each entry as a field-1 length-delimited record and reads it back
 * through DeclarePropertyEntry.Parser, so the entry's own WriteTo, CalculateSize and MergeFrom run
 * nested inside the table's. An empty name or a type value of 0 counts as unset and is left off
 * the wire.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbd = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace RenteRen {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class DeclarePropertyEntry : pb::IMessage<DeclarePropertyEntry> {
        private static readonly pb::MessageParser<DeclarePropertyEntry> _parser = new pb::MessageParser<DeclarePropertyEntry>(() => new DeclarePropertyEntry());
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static pb::MessageParser<DeclarePropertyEntry> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static pbd::MessageDescriptor Descriptor {
            // Entry 2 of S2CReflection's message types. The index ties this class to the order of
            // that list.
            get { return global::RenteRen.S2CReflection.Descriptor.MessageTypes[2]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        pbd::MessageDescriptor pb::IMessage.Descriptor {
            get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public DeclarePropertyEntry() {
        }

        /// <summary>
        /// Strings are immutable and the enum is a value, so copying both fields gives a fully
        /// independent copy.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public DeclarePropertyEntry(DeclarePropertyEntry other) : this() {
            propName_ = other.propName_;
            propType_ = other.propType_;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public DeclarePropertyEntry Clone() {
            return new DeclarePropertyEntry(this);
        }

        /// <summary>Field number for the "propName" field.</summary>
        public const int PropNameFieldNumber = 1;
        /// <summary>
        /// Starts as an empty string rather than null, so the Length checks in the other members
        /// never meet null.
        /// </summary>
        private string propName_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string PropName {
            get { return propName_; }
            set {
                // Throws on null. Assigning an empty string is the way to clear the name.
                propName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
            }
        }

        /// <summary>Field number for the "propType" field.</summary>
        public const int PropTypeFieldNumber = 2;
        /// <summary>
        /// 0 is the default enum value, and WriteTo does not write it.
        /// </summary>
        private global::RenteRen.VarListDataTypes propType_ = 0;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::RenteRen.VarListDataTypes PropType {
            get { return propType_; }
            set {
                propType_ = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override bool Equals(object other) {
            return Equals(other as DeclarePropertyEntry);
        }

        /// <summary>
        /// Compares the name by ordinal string contents and the type by its numeric value.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Equals(DeclarePropertyEntry other) {
            if (ReferenceEquals(other, null)) {
                return false;
            }
            if (ReferenceEquals(other, this)) {
                return true;
            }
            if (PropName != other.PropName) return false;
            if (PropType != other.PropType) return false;
            return true;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetHashCode() {
            int hash = 1;
            if (PropName.Length != 0) hash ^= PropName.GetHashCode();
            if (PropType != 0) hash ^= PropType.GetHashCode();
            return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override string ToString() {
            return pb::JsonFormatter.ToDiagnosticString(this);
        }

        /// <summary>
        /// Tag 10 is field 1 with wire type 2 (a length-delimited string), and tag 16 is field 2 as
        /// a varint. The enum is written as its int value, so a number with no declared name still
        /// goes out intact.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void WriteTo(pb::CodedOutputStream output) {
            if (PropName.Length != 0) {
                output.WriteRawTag(10);
                output.WriteString(PropName);
            }
            if (PropType != 0) {
                output.WriteRawTag(16);
                output.WriteEnum((int) PropType);
            }
        }

        /// <summary>
        /// Each present field costs a one-byte tag plus its encoded length. For a name "hp", that
        /// is 1 + (1 length byte + 2 UTF-8 bytes) = 4 bytes.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int CalculateSize() {
            int size = 0;
            if (PropName.Length != 0) {
                size += 1 + pb::CodedOutputStream.ComputeStringSize(PropName);
            }
            if (PropType != 0) {
                size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) PropType);
            }
            return size;
        }

        /// <summary>
        /// Copies the name only if it is non-empty and the type only if it is non-zero, so a merge
        /// never resets either field.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void MergeFrom(DeclarePropertyEntry other) {
            if (other == null) {
                return;
            }
            if (other.PropName.Length != 0) {
                PropName = other.PropName;
            }
            if (other.PropType != 0) {
                PropType = other.PropType;
            }
        }

        /// <summary>
        /// Reads until the end of input, keeping the last value seen for each field and skipping
        /// unlisted tags. The enum is cast straight from the int that was read, so numbers with no
        /// named VarListDataTypes member are kept rather than rejected.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void MergeFrom(pb::CodedInputStream input) {
            uint tag;
            while ((tag = input.ReadTag()) != 0) {
                switch(tag) {
                    default:
                        input.SkipLastField();
                        break;
                    case 10: {
                        PropName = input.ReadString();
                        break;
                    }
                    case 16: {
                        propType_ = (global::RenteRen.VarListDataTypes) input.ReadEnum();
                        break;
                    }
                }
            }
        }
    }
}

namespace RenteRen {
    /// <summary>
    /// Wraps a list of DeclarePropertyEntry records. The message has no other fields, so its
    /// equality, hash and size all come from that list alone.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class DeclareProperyTableMsg : pb::IMessage<DeclareProperyTableMsg> {
        private static readonly pb::MessageParser<DeclareProperyTableMsg> _parser = new pb::MessageParser<DeclareProperyTableMsg>(() => new DeclareProperyTableMsg());
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static pb::MessageParser<DeclareProperyTableMsg> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static pbd::MessageDescriptor Descriptor {
            // Entry 3 of S2CReflection's message types. The index ties this class to the order of
            // that list.
            get { return global::RenteRen.S2CReflection.Descriptor.MessageTypes[3]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        pbd::MessageDescriptor pb::IMessage.Descriptor {
            get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public DeclareProperyTableMsg() {
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public DeclareProperyTableMsg(DeclareProperyTableMsg other) : this() {
            // Cloning the list also clones each entry, so the copy can be edited without touching
            // the source.
            propTable_ = other.propTable_.Clone();
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public DeclareProperyTableMsg Clone() {
            return new DeclareProperyTableMsg(this);
        }

        /// <summary>Field number for the "propTable" field.</summary>
        public const int PropTableFieldNumber = 1;
        /// <summary>
        /// Tag 10 is field 1 with wire type 2, so each entry becomes its own length-delimited
        /// record on the wire.
        /// </summary>
        private static readonly pb::FieldCodec<global::RenteRen.DeclarePropertyEntry> _repeated_propTable_codec
            = pb::FieldCodec.ForMessage(10, global::RenteRen.DeclarePropertyEntry.Parser);
        /// <summary>
        /// Readonly and created once, so PropTable is never null. Callers fill the existing list
        /// rather than replace it.
        /// </summary>
        private readonly pbc::RepeatedField<global::RenteRen.DeclarePropertyEntry> propTable_ = new pbc::RepeatedField<global::RenteRen.DeclarePropertyEntry>();
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public pbc::RepeatedField<global::RenteRen.DeclarePropertyEntry> PropTable {
            get { return propTable_; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override bool Equals(object other) {
            return Equals(other as DeclareProperyTableMsg);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Equals(DeclareProperyTableMsg other) {
            if (ReferenceEquals(other, null)) {
                return false;
            }
            if (ReferenceEquals(other, this)) {
                return true;
            }
            // Equal only if both lists hold equal entries in the same order. The same entries in
            // another order compare unequal.
            if(!propTable_.Equals(other.propTable_)) return false;
            return true;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetHashCode() {
            int hash = 1;
            hash ^= propTable_.GetHashCode();
            return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override string ToString() {
            return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void WriteTo(pb::CodedOutputStream output) {
            // An empty list writes nothing, so an empty table serializes to zero bytes.
            propTable_.WriteTo(output, _repeated_propTable_codec);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int CalculateSize() {
            int size = 0;
            // Each entry counts one tag byte, a varint length prefix and the entry's own
            // CalculateSize.
            size += propTable_.CalculateSize(_repeated_propTable_codec);
            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void MergeFrom(DeclareProperyTableMsg other) {
            if (other == null) {
                return;
            }
            // Appends the other table's entries after this one's. Entries with the same name are
            // all kept, not combined.
            propTable_.Add(other.propTable_);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void MergeFrom(pb::CodedInputStream input) {
            uint tag;
            while ((tag = input.ReadTag()) != 0) {
                switch(tag) {
                    default:
                        input.SkipLastField();
                        break;
                    case 10: {
                        // Each tag-10 record parses into one new entry, which is appended, so
                        // entries come back in wire order.
                        propTable_.AddEntriesFrom(input, _repeated_propTable_codec);
                        break;
                    }
                }
            }
        }
    }
}
