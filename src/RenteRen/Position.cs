/*
 * Carries four floats, X, Y, Z and O, as protobuf fields 1 to 4, each encoded as a fixed 32-bit
 * value. Every method treats 0F as absent: WriteTo and CalculateSize skip it, GetHashCode ignores
 * it, and MergeFrom(Position) does not copy it. So a zero in the source never clears a value in
 * the target. Equality compares bit patterns rather than using float ==, which gives different
 * results for NaN and signed zero.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace RenteRen {

  public sealed class Position : pb::IMessage<Position> {
    private static readonly pb::MessageParser<Position> _parser = new pb::MessageParser<Position>(() => new Position());
    public static pb::MessageParser<Position> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      get { return global::RenteRen.S2CReflection.Descriptor.MessageTypes[8]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public Position() {
    }

    /// <summary>
    /// A plain copy of four value fields; with no nested state, this is already a full copy.
    /// </summary>
    public Position(Position other) : this() {
      x_ = other.x_;
      y_ = other.y_;
      z_ = other.z_;
      o_ = other.o_;
    }

    public Position Clone() {
      return new Position(this);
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

    public override bool Equals(object other) {
      return Equals(other as Position);
    }

    public bool Equals(Position other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // The bitwise comparison makes two NaNs with the same bits equal, and makes 0F and -0F
      // unequal, unlike ==.
      if (!pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.Equals(X, other.X)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.Equals(Y, other.Y)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.Equals(Z, other.Z)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.Equals(O, other.O)) return false;
      return true;
    }

    public override int GetHashCode() {
      int hash = 1;
      // The bitwise hash agrees with the bitwise Equals above, so NaN values can still be found in
      // hash-based collections.
      if (X != 0F) hash ^= pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.GetHashCode(X);
      if (Y != 0F) hash ^= pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.GetHashCode(Y);
      if (Z != 0F) hash ^= pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.GetHashCode(Z);
      if (O != 0F) hash ^= pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.GetHashCode(O);
      return hash;
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    public void WriteTo(pb::CodedOutputStream output) {
      // Since -0F == 0F, a negative zero is not written and reads back as 0F.
      if (X != 0F) {
        // Tag 13 is field 1 with wire type 5, a fixed 32-bit value. Y, Z and O follow with tags
        // 21, 29 and 37, rising by eight per field number.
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
    }

    public int CalculateSize() {
      int size = 0;
      if (X != 0F) {
        // Each set float costs one tag byte plus four fixed bytes. For example, X = 1.5 and Z = 2,
        // with Y and O zero, gives 5 + 5 = 10.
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
      return size;
    }

    public void MergeFrom(Position other) {
      if (other == null) {
        return;
      }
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
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Any other tag is skipped, including one of these field numbers sent with a different
            // wire type, since its tag then differs.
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
        }
      }
    }

  }
}

#endregion Designer generated code
