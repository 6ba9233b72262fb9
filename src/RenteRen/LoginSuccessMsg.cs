/*
 * Holds one login-success message in protobuf form, with a free flag, a points value, six date and
 * time parts and a list of RoleInfo entries, and converts it to and from the protobuf wire format.
 * Writing goes through CalculateSize to size the buffer and then WriteTo, which emits each
 * non-default field in field-number order. Reading goes through the static Parser, which builds an
 * empty instance and feeds it to MergeFrom(CodedInputStream). Scalars equal to their default are
 * never written, so a reader cannot tell an explicit zero or false from an unset field. Each
 * RoleInfo in Roles is written, sized and read by its own WriteTo, CalculateSize and MergeFrom.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
namespace RenteRen {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class LoginSuccessMsg : pb::IMessage<LoginSuccessMsg> {
        /// <summary>
        /// Shared by every Parser call. The factory returns a fresh empty instance each time, so
        /// parsed messages never share state.
        /// </summary>
        private static readonly pb::MessageParser<LoginSuccessMsg> _parser = new pb::MessageParser<LoginSuccessMsg>(() => new LoginSuccessMsg());
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static pb::MessageParser<LoginSuccessMsg> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static pbr::MessageDescriptor Descriptor {
            // Resolves the schema by position, as entry 1 of the message types in S2CReflection's
            // descriptor, so it depends on the order of that list.
            get { return global::RenteRen.S2CReflection.Descriptor.MessageTypes[1]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
            // Routes the interface member to the static descriptor, so reflection and the JSON
            // formatter see the same schema.
            get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public LoginSuccessMsg() {
        }

        /// <summary>
        /// Copies each scalar field directly and clones the role list, so adding or removing roles
        /// on the copy leaves the source's list unchanged.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public LoginSuccessMsg(LoginSuccessMsg other) : this() {
            isFree_ = other.isFree_;
            points_ = other.points_;
            year_ = other.year_;
            month_ = other.month_;
            day_ = other.day_;
            hour_ = other.hour_;
            minute_ = other.minute_;
            second_ = other.second_;
            // Cloning a RepeatedField of messages also clones each RoleInfo, so editing a role in
            // the copy does not reach the source.
            roles_ = other.roles_.Clone();
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public LoginSuccessMsg Clone() {
            return new LoginSuccessMsg(this);
        }

        /// <summary>Field number for the "isFree" field.</summary>
        public const int IsFreeFieldNumber = 1;
        private bool isFree_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool IsFree {
            get { return isFree_; }
            set {
                isFree_ = value;
            }
        }

        /// <summary>Field number for the "points" field.</summary>
        public const int PointsFieldNumber = 2;
        /// <summary>
        /// Points and the six date and time fields are plain int32 values with no range check.
        /// Negative values are accepted, and each one costs 10 bytes as a varint on the wire.
        /// </summary>
        private int points_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Points {
            get { return points_; }
            set {
                points_ = value;
            }
        }

        /// <summary>Field number for the "year" field.</summary>
        public const int YearFieldNumber = 3;
        /// <summary>
        /// Year through Second are stored as separate integers, and nothing checks that they form a
        /// valid date. For example, Month = 13 is kept and sent as is.
        /// </summary>
        private int year_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Year {
            get { return year_; }
            set {
                year_ = value;
            }
        }

        /// <summary>Field number for the "month" field.</summary>
        public const int MonthFieldNumber = 4;
        private int month_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Month {
            get { return month_; }
            set {
                month_ = value;
            }
        }

        /// <summary>Field number for the "day" field.</summary>
        public const int DayFieldNumber = 5;
        private int day_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Day {
            get { return day_; }
            set {
                day_ = value;
            }
        }

        /// <summary>Field number for the "hour" field.</summary>
        public const int HourFieldNumber = 6;
        private int hour_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Hour {
            get { return hour_; }
            set {
                hour_ = value;
            }
        }

        /// <summary>Field number for the "minute" field.</summary>
        public const int MinuteFieldNumber = 7;
        private int minute_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Minute {
            get { return minute_; }
            set {
                minute_ = value;
            }
        }

        /// <summary>Field number for the "second" field.</summary>
        public const int SecondFieldNumber = 8;
        private int second_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Second {
            get { return second_; }
            set {
                second_ = value;
            }
        }

        /// <summary>Field number for the "roles" field.</summary>
        public const int RolesFieldNumber = 9;
        /// <summary>
        /// Tag 74 is field 9 with wire type 2 (9 &lt;&lt; 3 | 2 = 74), so each role is written as
        /// its own length-delimited record, one per list element.
        /// </summary>
        private static readonly pb::FieldCodec<global::RenteRen.RoleInfo> _repeated_roles_codec
            = pb::FieldCodec.ForMessage(74, global::RenteRen.RoleInfo.Parser);
        /// <summary>
        /// This field is readonly and created once, so Roles is never null. Callers change the
        /// list's contents instead of replacing it.
        /// </summary>
        private readonly pbc::RepeatedField<global::RenteRen.RoleInfo> roles_ = new pbc::RepeatedField<global::RenteRen.RoleInfo>();
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public pbc::RepeatedField<global::RenteRen.RoleInfo> Roles {
            get { return roles_; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override bool Equals(object other) {
            // A null argument, or one that is not a LoginSuccessMsg, becomes null through 'as',
            // and the typed overload then returns false.
            return Equals(other as LoginSuccessMsg);
        }

        /// <summary>
        /// Compares field by field, roles included. The lists are equal only if they have the same
        /// count and equal RoleInfo entries in the same order.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Equals(LoginSuccessMsg other) {
            if (ReferenceEquals(other, null)) {
                return false;
            }
            if (ReferenceEquals(other, this)) {
                return true;
            }
            if (IsFree != other.IsFree) return false;
            if (Points != other.Points) return false;
            if (Year != other.Year) return false;
            if (Month != other.Month) return false;
            if (Day != other.Day) return false;
            if (Hour != other.Hour) return false;
            if (Minute != other.Minute) return false;
            if (Second != other.Second) return false;
            if(!roles_.Equals(other.roles_)) return false;
            return true;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetHashCode() {
            // Starts at 1 and XORs in the hash of each non-default scalar, then the list's hash.
            // Fields left at default add nothing, and equal messages yield the same value.
            int hash = 1;
            if (IsFree != false) hash ^= IsFree.GetHashCode();
            if (Points != 0) hash ^= Points.GetHashCode();
            if (Year != 0) hash ^= Year.GetHashCode();
            if (Month != 0) hash ^= Month.GetHashCode();
            if (Day != 0) hash ^= Day.GetHashCode();
            if (Hour != 0) hash ^= Hour.GetHashCode();
            if (Minute != 0) hash ^= Minute.GetHashCode();
            if (Second != 0) hash ^= Second.GetHashCode();
            hash ^= roles_.GetHashCode();
            return hash;
        }

        /// <summary>
        /// Renders the message as JSON for logs and debugging. Fields at their defaults are left
        /// out of that text.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override string ToString() {
            return pb::JsonFormatter.ToDiagnosticString(this);
        }

        /// <summary>
        /// Emits fields in ascending field number, each as a one-byte tag followed by the value.
        /// The tag is the field number shifted left three bits plus wire type 0, so Year gets 3
        /// &lt;&lt; 3 = 24. Fields at default are skipped, and the role list writes one tag-74
        /// record per entry.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void WriteTo(pb::CodedOutputStream output) {
            if (IsFree != false) {
                output.WriteRawTag(8);
                output.WriteBool(IsFree);
            }
            if (Points != 0) {
                output.WriteRawTag(16);
                output.WriteInt32(Points);
            }
            if (Year != 0) {
                output.WriteRawTag(24);
                output.WriteInt32(Year);
            }
            if (Month != 0) {
                output.WriteRawTag(32);
                output.WriteInt32(Month);
            }
            if (Day != 0) {
                output.WriteRawTag(40);
                output.WriteInt32(Day);
            }
            if (Hour != 0) {
                output.WriteRawTag(48);
                output.WriteInt32(Hour);
            }
            if (Minute != 0) {
                output.WriteRawTag(56);
                output.WriteInt32(Minute);
            }
            if (Second != 0) {
                output.WriteRawTag(64);
                output.WriteInt32(Second);
            }
            roles_.WriteTo(output, _repeated_roles_codec);
        }

        /// <summary>
        /// Must stay in step with WriteTo. Each present field costs one tag byte plus the varint
        /// length of its value. For example, IsFree = true and Points = 300 give (1 + 1) + (1 + 2)
        /// = 5 bytes before the roles.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int CalculateSize() {
            int size = 0;
            if (IsFree != false) {
                size += 1 + 1;
            }
            if (Points != 0) {
                size += 1 + pb::CodedOutputStream.ComputeInt32Size(Points);
            }
            if (Year != 0) {
                size += 1 + pb::CodedOutputStream.ComputeInt32Size(Year);
            }
            if (Month != 0) {
                size += 1 + pb::CodedOutputStream.ComputeInt32Size(Month);
            }
            if (Day != 0) {
                size += 1 + pb::CodedOutputStream.ComputeInt32Size(Day);
            }
            if (Hour != 0) {
                size += 1 + pb::CodedOutputStream.ComputeInt32Size(Hour);
            }
            if (Minute != 0) {
                size += 1 + pb::CodedOutputStream.ComputeInt32Size(Minute);
            }
            if (Second != 0) {
                size += 1 + pb::CodedOutputStream.ComputeInt32Size(Second);
            }
            size += roles_.CalculateSize(_repeated_roles_codec);
            return size;
        }

        /// <summary>
        /// Overwrites a scalar only when the other message holds a non-default value, so a merge
        /// cannot clear a field back to 0 or false. Roles from the other message are appended after
        /// the existing ones, not matched or replaced. A null argument is ignored.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void MergeFrom(LoginSuccessMsg other) {
            if (other == null) {
                return;
            }
            if (other.IsFree != false) {
                IsFree = other.IsFree;
            }
            if (other.Points != 0) {
                Points = other.Points;
            }
            if (other.Year != 0) {
                Year = other.Year;
            }
            if (other.Month != 0) {
                Month = other.Month;
            }
            if (other.Day != 0) {
                Day = other.Day;
            }
            if (other.Hour != 0) {
                Hour = other.Hour;
            }
            if (other.Minute != 0) {
                Minute = other.Minute;
            }
            if (other.Second != 0) {
                Second = other.Second;
            }
            roles_.Add(other.roles_);
        }

        /// <summary>
        /// Reads tags until ReadTag returns 0 at the end of input. If a scalar tag appears twice,
        /// the later value wins, while each tag-74 record adds one more RoleInfo. Unlisted tags are
        /// skipped with SkipLastField rather than failing, and this includes a known field number
        /// that arrives with an unexpected wire type.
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
                        IsFree = input.ReadBool();
                        break;
                    }
                    case 16: {
                        Points = input.ReadInt32();
                        break;
                    }
                    case 24: {
                        Year = input.ReadInt32();
                        break;
                    }
                    case 32: {
                        Month = input.ReadInt32();
                        break;
                    }
                    case 40: {
                        Day = input.ReadInt32();
                        break;
                    }
                    case 48: {
                        Hour = input.ReadInt32();
                        break;
                    }
                    case 56: {
                        Minute = input.ReadInt32();
                        break;
                    }
                    case 64: {
                        Second = input.ReadInt32();
                        break;
                    }
                    case 74: {
                        // Parses one length-delimited RoleInfo with RoleInfo.Parser and appends it
                        // to roles_.
                        roles_.AddEntriesFrom(input, _repeated_roles_codec);
                        break;
                    }
                }
            }
        }
    }
}
