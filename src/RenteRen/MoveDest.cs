/*
 * Describes a movement target as a protobuf message with seven floats, X, Y, Z, O, MoveSpeed,
 * RotateSpeed and JumpSpeed, plus a MotionMode. Floats go on the wire as fixed 4-byte values and
 * Mode goes as a varint. WriteTo, CalculateSize, GetHashCode and MergeFrom all skip a field that
 * equals its default, 0F or MotionMode.Stop. Equality compares floats by their bits rather than
 * with ==. Parsing runs the static Parser into MergeFrom(CodedInputStream), and the descriptor is
 * index 9 of the S2C reflection file.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace RenteRen {

  public sealed class MoveDest : pb::IMessage<MoveDest> {
    private static readonly pb::MessageParser<MoveDest> _parser = new pb::MessageParser<MoveDest>(() => new MoveDest());
    public static pb::MessageParser<MoveDest> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      get { return global::RenteRen.S2CReflection.Descriptor.MessageTypes[9]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public MoveDest() {
    }

    /// <summary>
    /// Every field is a value type, so the copy shares nothing with the original.
    /// </summary>
    public MoveDest(MoveDest other) : this() {
      x_ = other.x_;
      y_ = other.y_;
      z_ = other.z_;
      o_ = other.o_;
      moveSpeed_ = other.moveSpeed_;
      rotateSpeed_ = other.rotateSpeed_;
      jumpSpeed_ = other.jumpSpeed_;
      mode_ = other.mode_;
    }

    public MoveDest Clone() {
      return new MoveDest(this);
    }

    public const int XFieldNumber = 1;
    private float x_;
    public float X {
      get { return x_; }
      set {
        x_ = value;
      }
    }

    public const int YFieldNumber = 2;
    private float y_;
    public float Y {
      get { return y_; }
      set {
        y_ = value;
      }
    }

    public const int ZFieldNumber = 3;
    private float z_;
    public float Z {
      get { return z_; }
      set {
        z_ = value;
      }
    }

    public const int OFieldNumber = 4;
    private float o_;
    public float O {
      get { return o_; }
      set {
        o_ = value;
      }
    }

    public const int MoveSpeedFieldNumber = 5;
    private float moveSpeed_;
    public float MoveSpeed {
      get { return moveSpeed_; }
      set {
        moveSpeed_ = value;
      }
    }

    public const int RotateSpeedFieldNumber = 6;
    private float rotateSpeed_;
    public float RotateSpeed {
      get { return rotateSpeed_; }
      set {
        rotateSpeed_ = value;
      }
    }

    public const int JumpSpeedFieldNumber = 7;
    private float jumpSpeed_;
    public float JumpSpeed {
      get { return jumpSpeed_; }
      set {
        jumpSpeed_ = value;
      }
    }

    public const int ModeFieldNumber = 8;
    /// <summary>
    /// Stop is the default and is never written, so a parsed message with no mode field reads back
    /// as Stop.
    /// </summary>
    private global::RenteRen.MotionMode mode_ = global::RenteRen.MotionMode.Stop;
    public global::RenteRen.MotionMode Mode {
      get { return mode_; }
      set {
        mode_ = value;
      }
    }

    public override bool Equals(object other) {
      return Equals(other as MoveDest);
    }

    public bool Equals(MoveDest other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Bitwise comparison makes NaN equal to a NaN with the same bits and makes 0.0 unequal to
      // -0.0, unlike the float == operator.
      if (!pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.Equals(X, other.X)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.Equals(Y, other.Y)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.Equals(Z, other.Z)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.Equals(O, other.O)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.Equals(MoveSpeed, other.MoveSpeed)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.Equals(RotateSpeed, other.RotateSpeed)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.Equals(JumpSpeed, other.JumpSpeed)) return false;
      if (Mode != other.Mode) return false;
      return true;
    }

    public override int GetHashCode() {
      int hash = 1;
      // The hash uses the same bitwise comparer as Equals, so the two stay consistent for NaN and
      // for signed zero.
      if (X != 0F) hash ^= pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.GetHashCode(X);
      if (Y != 0F) hash ^= pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.GetHashCode(Y);
      if (Z != 0F) hash ^= pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.GetHashCode(Z);
      if (O != 0F) hash ^= pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.GetHashCode(O);
      if (MoveSpeed != 0F) hash ^= pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.GetHashCode(MoveSpeed);
      if (RotateSpeed != 0F) hash ^= pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.GetHashCode(RotateSpeed);
      if (JumpSpeed != 0F) hash ^= pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.GetHashCode(JumpSpeed);
      if (Mode != global::RenteRen.MotionMode.Stop) hash ^= Mode.GetHashCode();
      return hash;
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    public void WriteTo(pb::CodedOutputStream output) {
      // -0.0 compares equal to 0F, so it is not written and reads back as +0.0. NaN is not equal
      // to 0F, so it is written.
      if (X != 0F) {
        // Tags 13 to 61 step by 8 because each is (field << 3) | 5 for fixed32, so field 1 gives
        // 13 and field 7 gives 61.
        output.WriteRawTag(13);
        output.WriteFloat(X);
      }
      if (Y != 0F) {
        output.WriteRawTag(21);
        output.WriteFloat(Y);
      }
      if (Z != 0F) {
        output.WriteRawTag(29);
        output.WriteFloat(Z);
      }
      if (O != 0F) {
        output.WriteRawTag(37);
        output.WriteFloat(O);
      }
      if (MoveSpeed != 0F) {
        output.WriteRawTag(45);
        output.WriteFloat(MoveSpeed);
      }
      if (RotateSpeed != 0F) {
        output.WriteRawTag(53);
        output.WriteFloat(RotateSpeed);
      }
      if (JumpSpeed != 0F) {
        output.WriteRawTag(61);
        output.WriteFloat(JumpSpeed);
      }
      if (Mode != global::RenteRen.MotionMode.Stop) {
        // Tag 64 is (8 << 3) | 0, a varint that holds the enum's int value.
        output.WriteRawTag(64);
        output.WriteEnum((int) Mode);
      }
    }

    public int CalculateSize() {
      int size = 0;
      if (X != 0F) {
        // A float always costs 1 tag byte plus 4 fixed bytes, whatever its value, so all seven
        // floats set give 35 bytes before Mode.
        size += 1 + 4;
      }
      if (Y != 0F) {
        size += 1 + 4;
      }
      if (Z != 0F) {
        size += 1 + 4;
      }
      if (O != 0F) {
        size += 1 + 4;
      }
      if (MoveSpeed != 0F) {
        size += 1 + 4;
      }
      if (RotateSpeed != 0F) {
        size += 1 + 4;
      }
      if (JumpSpeed != 0F) {
        size += 1 + 4;
      }
      if (Mode != global::RenteRen.MotionMode.Stop) {
        // Enum values are sized as int32 varints, so a negative value takes 10 bytes.
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Mode);
      }
      return size;
    }

    public void MergeFrom(MoveDest other) {
      if (other == null) {
        return;
      }
      // Only non-zero values overwrite, so merging cannot move a coordinate or speed back to 0.
      if (other.X != 0F) {
        X = other.X;
      }
      if (other.Y != 0F) {
        Y = other.Y;
      }
      if (other.Z != 0F) {
        Z = other.Z;
      }
      if (other.O != 0F) {
        O = other.O;
      }
      if (other.MoveSpeed != 0F) {
        MoveSpeed = other.MoveSpeed;
      }
      if (other.RotateSpeed != 0F) {
        RotateSpeed = other.RotateSpeed;
      }
      if (other.JumpSpeed != 0F) {
        JumpSpeed = other.JumpSpeed;
      }
      // A Stop mode in other never replaces the current mode.
      if (other.Mode != global::RenteRen.MotionMode.Stop) {
        Mode = other.Mode;
      }
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Unknown fields are skipped, and so are known field numbers sent with a different
            // wire type.
            input.SkipLastField();
            break;
          case 13: {
            X = input.ReadFloat();
            break;
          }
          case 21: {
            Y = input.ReadFloat();
            break;
          }
          case 29: {
            Z = input.ReadFloat();
            break;
          }
          case 37: {
            O = input.ReadFloat();
            break;
          }
          case 45: {
            MoveSpeed = input.ReadFloat();
            break;
          }
          case 53: {
            RotateSpeed = input.ReadFloat();
            break;
          }
          case 61: {
            JumpSpeed = input.ReadFloat();
            break;
          }
          case 64: {
            // The int that is read is cast without a range check, so a number that MotionMode does
            // not name is kept as it is.
            Mode = (global::RenteRen.MotionMode) input.ReadEnum();
            break;
          }
        }
      }
    }

  }
}

#endregion Designer generated code
