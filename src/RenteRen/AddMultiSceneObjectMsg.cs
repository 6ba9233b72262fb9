/*
 * Carries any number of AddSceneObjectMsg entries in one repeated field (field 1), and encodes
 * each entry as its own length-delimited sub-message. The static parser creates empty instances,
 * and MergeFrom(CodedInputStream) fills them. WriteTo and CalculateSize use the same codec, so the
 * size reported matches the bytes written. Its descriptor is looked up by position in the S2C
 * reflection data.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace RenteRen {

  public sealed class AddMultiSceneObjectMsg : pb::IMessage<AddMultiSceneObjectMsg> {
    private static readonly pb::MessageParser<AddMultiSceneObjectMsg> _parser = new pb::MessageParser<AddMultiSceneObjectMsg>(() => new AddMultiSceneObjectMsg());
    public static pb::MessageParser<AddMultiSceneObjectMsg> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Index 32 is this message's position in the S2C file's message list. If that list's order
      // changes, this index has to follow, or reflection will describe a different message.
      get { return global::RenteRen.S2CReflection.Descriptor.MessageTypes[32]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public AddMultiSceneObjectMsg() {
    }

    public AddMultiSceneObjectMsg(AddMultiSceneObjectMsg other) : this() {
      // The clone gets its own list, and each entry in it is cloned as well, so editing the copy's
      // entries leaves the source untouched.
      addObjMsgs_ = other.addObjMsgs_.Clone();
    }

    public AddMultiSceneObjectMsg Clone() {
      return new AddMultiSceneObjectMsg(this);
    }

    public const int AddObjMsgsFieldNumber = 1;
    private static readonly pb::FieldCodec<global::RenteRen.AddSceneObjectMsg> _repeated_addObjMsgs_codec
        = pb::FieldCodec.ForMessage(10, global::RenteRen.AddSceneObjectMsg.Parser);
    private readonly pbc::RepeatedField<global::RenteRen.AddSceneObjectMsg> addObjMsgs_ = new pbc::RepeatedField<global::RenteRen.AddSceneObjectMsg>();
    public pbc::RepeatedField<global::RenteRen.AddSceneObjectMsg> AddObjMsgs {
      get { return addObjMsgs_; }
    }

    public override bool Equals(object other) {
      return Equals(other as AddMultiSceneObjectMsg);
    }

    public bool Equals(AddMultiSceneObjectMsg other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if(!addObjMsgs_.Equals(other.addObjMsgs_)) return false;
      return true;
    }

    public override int GetHashCode() {
      int hash = 1;
      hash ^= addObjMsgs_.GetHashCode();
      return hash;
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    public void WriteTo(pb::CodedOutputStream output) {
      addObjMsgs_.WriteTo(output, _repeated_addObjMsgs_codec);
    }

    public int CalculateSize() {
      int size = 0;
      size += addObjMsgs_.CalculateSize(_repeated_addObjMsgs_codec);
      return size;
    }

    public void MergeFrom(AddMultiSceneObjectMsg other) {
      if (other == null) {
        return;
      }
      // Appends the other message's entries instead of replacing them, so merging a list of 3 into
      // a list of 3 gives 6.
      addObjMsgs_.Add(other.addObjMsgs_);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            input.SkipLastField();
            break;
          case 10: {
            // Each tag-10 record appends entries, so repeated occurrences accumulate in stream
            // order.
            addObjMsgs_.AddEntriesFrom(input, _repeated_addObjMsgs_codec);
            break;
          }
        }
      }
    }

  }
}

#endregion Designer generated code
