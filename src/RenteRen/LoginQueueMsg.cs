/*
 * Carries three int fields, QueueType, CurrPos and PriorCount, as a protobuf message with field
 * numbers 1 to 3. Each is a plain varint that WriteTo, CalculateSize, GetHashCode and MergeFrom
 * all skip when it is zero, so zero cannot be told apart from absent on the wire. Parsing goes
 * through the static Parser into MergeFrom(CodedInputStream), which reads the tags WriteTo emits.
 * Its descriptor is index 36 of the S2C reflection file.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace RenteRen {

  public sealed class LoginQueueMsg : pb::IMessage<LoginQueueMsg> {
    private static readonly pb::MessageParser<LoginQueueMsg> _parser = new pb::MessageParser<LoginQueueMsg>(() => new LoginQueueMsg());
    public static pb::MessageParser<LoginQueueMsg> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      get { return global::RenteRen.S2CReflection.Descriptor.MessageTypes[36]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public LoginQueueMsg() {
    }

    /// <summary>
    /// All three fields are ints, so the copy is fully independent of the original.
    /// </summary>
    public LoginQueueMsg(LoginQueueMsg other) : this() {
      queueType_ = other.queueType_;
      currPos_ = other.currPos_;
      priorCount_ = other.priorCount_;
    }

    public LoginQueueMsg Clone() {
      return new LoginQueueMsg(this);
    }

    public const int QueueTypeFieldNumber = 1;
    private int queueType_;
    public int QueueType {
      get { return queueType_; }
      set {
        queueType_ = value;
      }
    }

    public const int CurrPosFieldNumber = 2;
    private int currPos_;
    public int CurrPos {
      get { return currPos_; }
      set {
        currPos_ = value;
      }
    }

    public const int PriorCountFieldNumber = 3;
    private int priorCount_;
    public int PriorCount {
      get { return priorCount_; }
      set {
        priorCount_ = value;
      }
    }

    public override bool Equals(object other) {
      return Equals(other as LoginQueueMsg);
    }

    public bool Equals(LoginQueueMsg other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (QueueType != other.QueueType) return false;
      if (CurrPos != other.CurrPos) return false;
      if (PriorCount != other.PriorCount) return false;
      return true;
    }

    public override int GetHashCode() {
      int hash = 1;
      // Starting from 1, each non-zero field XORs in its own value, since an int hashes to itself.
      // For example, QueueType 2, CurrPos 5 and PriorCount 0 give 1 ^ 2 ^ 5 = 6. Equal values in
      // two fields cancel each other out, and equal messages still hash alike.
      if (QueueType != 0) hash ^= QueueType.GetHashCode();
      if (CurrPos != 0) hash ^= CurrPos.GetHashCode();
      if (PriorCount != 0) hash ^= PriorCount.GetHashCode();
      return hash;
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    public void WriteTo(pb::CodedOutputStream output) {
      if (QueueType != 0) {
        // Tags 8, 16 and 24 are field numbers 1, 2 and 3 shifted left by 3 with wire type 0
        // (varint).
        output.WriteRawTag(8);
        output.WriteInt32(QueueType);
      }
      if (CurrPos != 0) {
        output.WriteRawTag(16);
        output.WriteInt32(CurrPos);
      }
      if (PriorCount != 0) {
        output.WriteRawTag(24);
        output.WriteInt32(PriorCount);
      }
    }

    public int CalculateSize() {
      int size = 0;
      if (QueueType != 0) {
        // ComputeInt32Size gives 1 byte for 0 to 127, 2 bytes for 128 to 16383, and 10 bytes for
        // any negative value, which is sign-extended to 64 bits.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(QueueType);
      }
      if (CurrPos != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(CurrPos);
      }
      if (PriorCount != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(PriorCount);
      }
      return size;
    }

    public void MergeFrom(LoginQueueMsg other) {
      if (other == null) {
        return;
      }
      if (other.QueueType != 0) {
        QueueType = other.QueueType;
      }
      // Only non-zero values overwrite, so a merged-in zero never resets a value that is already
      // set.
      if (other.CurrPos != 0) {
        CurrPos = other.CurrPos;
      }
      if (other.PriorCount != 0) {
        PriorCount = other.PriorCount;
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
            QueueType = input.ReadInt32();
            break;
          }
          case 16: {
            CurrPos = input.ReadInt32();
            break;
          }
          case 24: {
            PriorCount = input.ReadInt32();
            break;
          }
        }
      }
    }

  }
}

#endregion Designer generated code
