/*
 * Holds one 32-bit error code as a protocol buffer message and converts it to and from the wire
 * format. CalculateSize and WriteTo follow the same rule, so a buffer sized by one fits what the
 * other writes. A code of 0 is never written and reads back as 0.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace RenteRen {

  public sealed class ServerErrorCodeMsg : pb::IMessage<ServerErrorCodeMsg> {
    /// <summary>
    /// Shared parser whose factory makes an empty message for each parse, which
    /// MergeFrom(CodedInputStream) then fills.
    /// </summary>
    private static readonly pb::MessageParser<ServerErrorCodeMsg> _parser = new pb::MessageParser<ServerErrorCodeMsg>(() => new ServerErrorCodeMsg());
    public static pb::MessageParser<ServerErrorCodeMsg> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Looks up this type by its position in the S2C descriptor's message list.
      get { return global::RenteRen.S2CReflection.Descriptor.MessageTypes[34]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public ServerErrorCodeMsg() {
    }

    public ServerErrorCodeMsg(ServerErrorCodeMsg other) : this() {
      errorCode_ = other.errorCode_;
    }

    public ServerErrorCodeMsg Clone() {
      return new ServerErrorCodeMsg(this);
    }

    public const int ErrorCodeFieldNumber = 1;
    private int errorCode_;
    public int ErrorCode {
      get { return errorCode_; }
      set {
        errorCode_ = value;
      }
    }

    public override bool Equals(object other) {
      return Equals(other as ServerErrorCodeMsg);
    }

    public bool Equals(ServerErrorCodeMsg other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (ErrorCode != other.ErrorCode) return false;
      return true;
    }

    public override int GetHashCode() {
      int hash = 1;
      // Starts at 1 and XORs in the code only when it is nonzero, so a default message hashes to
      // 1; a code of 5 gives 1 ^ 5 = 4.
      if (ErrorCode != 0) hash ^= ErrorCode.GetHashCode();
      return hash;
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    public void WriteTo(pb::CodedOutputStream output) {
      if (ErrorCode != 0) {
        // Tag 8 is field 1 with varint wire type (1 << 3 | 0).
        output.WriteRawTag(8);
        output.WriteInt32(ErrorCode);
      }
    }

    public int CalculateSize() {
      int size = 0;
      if (ErrorCode != 0) {
        // One tag byte plus the varint: a code of 300 needs 2 varint bytes, so 3 in all, and a
        // negative code needs 10.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(ErrorCode);
      }
      return size;
    }

    public void MergeFrom(ServerErrorCodeMsg other) {
      if (other == null) {
        return;
      }
      if (other.ErrorCode != 0) {
        ErrorCode = other.ErrorCode;
      }
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // ReadTag returns 0 at the end of input, and SkipLastField passes over any tag not handled
      // here.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            input.SkipLastField();
            break;
          case 8: {
            ErrorCode = input.ReadInt32();
            break;
          }
        }
      }
    }

  }
}

#endregion Designer generated code
