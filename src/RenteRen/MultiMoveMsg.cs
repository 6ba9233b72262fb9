/*
 * Wraps a list of MoveMsg entries as repeated field 1, so several moves travel in one message.
 * WriteTo, CalculateSize and the stream MergeFrom share one static codec, which pairs tag 10 with
 * MoveMsg.Parser, so all three encode and decode each element the same way. The list is created
 * once and never reassigned, and callers change it through MoveMsgs rather than through a setter.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace RenteRen {

  public sealed class MultiMoveMsg : pb::IMessage<MultiMoveMsg> {
    private static readonly pb::MessageParser<MultiMoveMsg> _parser = new pb::MessageParser<MultiMoveMsg>(() => new MultiMoveMsg());
    public static pb::MessageParser<MultiMoveMsg> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      get { return global::RenteRen.S2CReflection.Descriptor.MessageTypes[30]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public MultiMoveMsg() {
    }

    public MultiMoveMsg(MultiMoveMsg other) : this() {
      moveMsgs_ = other.moveMsgs_.Clone();
    }

    public MultiMoveMsg Clone() {
      return new MultiMoveMsg(this);
    }

    public const int MoveMsgsFieldNumber = 1;
    /// <summary>
    /// Tag 10 is field 1 with the length-delimited wire type, so each MoveMsg is written as its own
    /// tag, length and body.
    /// </summary>
    private static readonly pb::FieldCodec<global::RenteRen.MoveMsg> _repeated_moveMsgs_codec
        = pb::FieldCodec.ForMessage(10, global::RenteRen.MoveMsg.Parser);
    private readonly pbc::RepeatedField<global::RenteRen.MoveMsg> moveMsgs_ = new pbc::RepeatedField<global::RenteRen.MoveMsg>();
    public pbc::RepeatedField<global::RenteRen.MoveMsg> MoveMsgs {
      get { return moveMsgs_; }
    }

    public override bool Equals(object other) {
      return Equals(other as MultiMoveMsg);
    }

    public bool Equals(MultiMoveMsg other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // RepeatedField equality compares counts and then each element in order, so the same moves
      // in another order are unequal.
      if(!moveMsgs_.Equals(other.moveMsgs_)) return false;
      return true;
    }

    public override int GetHashCode() {
      int hash = 1;
      hash ^= moveMsgs_.GetHashCode();
      return hash;
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    public void WriteTo(pb::CodedOutputStream output) {
      moveMsgs_.WriteTo(output, _repeated_moveMsgs_codec);
    }

    public int CalculateSize() {
      int size = 0;
      size += moveMsgs_.CalculateSize(_repeated_moveMsgs_codec);
      return size;
    }

    public void MergeFrom(MultiMoveMsg other) {
      if (other == null) {
        return;
      }
      // Appends rather than merges: merging a message holding two moves into one holding three
      // leaves five.
      moveMsgs_.Add(other.moveMsgs_);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Unknown fields are skipped and not kept anywhere, so writing the message out again
            // drops them.
            input.SkipLastField();
            break;
          case 10: {
            moveMsgs_.AddEntriesFrom(input, _repeated_moveMsgs_codec);
            break;
          }
        }
      }
    }

  }
}

#endregion Designer generated code
