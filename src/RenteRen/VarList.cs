/*
 * Carries an ordered list of VarListItem messages as repeated field 1, the same layout as
 * VarDataList but with a different element type. The static codec frames each item with tag 10 and
 * a length prefix for writing and sizing. Parsing appends one item for each tag 10 it reads.
 * Merging appends the other list's items, so nothing already present is overwritten.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace RenteRen {

  public sealed class VarList : pb::IMessage<VarList> {
    private static readonly pb::MessageParser<VarList> _parser = new pb::MessageParser<VarList>(() => new VarList());
    public static pb::MessageParser<VarList> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Position 3 in the VarList descriptor's message list, where VarData is at 0 and VarDataList
      // at 1.
      get { return global::RenteRen.VarListReflection.Descriptor.MessageTypes[3]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public VarList() {
    }

    public VarList(VarList other) : this() {
      args_ = other.args_.Clone();
    }

    public VarList Clone() {
      return new VarList(this);
    }

    public const int ArgsFieldNumber = 1;
    /// <summary>
    /// Tag 10 is field 1, length-delimited, and items are parsed with VarListItem.Parser.
    /// </summary>
    private static readonly pb::FieldCodec<global::RenteRen.VarListItem> _repeated_args_codec
        = pb::FieldCodec.ForMessage(10, global::RenteRen.VarListItem.Parser);
    /// <summary>
    /// Readonly; Args exposes this instance for in-place edits.
    /// </summary>
    private readonly pbc::RepeatedField<global::RenteRen.VarListItem> args_ = new pbc::RepeatedField<global::RenteRen.VarListItem>();
    public pbc::RepeatedField<global::RenteRen.VarListItem> Args {
      get { return args_; }
    }

    public override bool Equals(object other) {
      return Equals(other as VarList);
    }

    public bool Equals(VarList other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Equal only when both lists hold equal items in the same order.
      if(!args_.Equals(other.args_)) return false;
      return true;
    }

    public override int GetHashCode() {
      int hash = 1;
      hash ^= args_.GetHashCode();
      return hash;
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    public void WriteTo(pb::CodedOutputStream output) {
      args_.WriteTo(output, _repeated_args_codec);
    }

    public int CalculateSize() {
      int size = 0;
      size += args_.CalculateSize(_repeated_args_codec);
      return size;
    }

    public void MergeFrom(VarList other) {
      if (other == null) {
        return;
      }
      // Appends; an empty list in other changes nothing.
      args_.Add(other.args_);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            input.SkipLastField();
            break;
          case 10: {
            args_.AddEntriesFrom(input, _repeated_args_codec);
            break;
          }
        }
      }
    }

  }
}

#endregion Designer generated code
