/*
 * Defines a protobuf message with no fields, index 35 of the S2C reflection file. It serializes to
 * zero bytes, every instance equals every other and hashes to 1, and parsing reads through the
 * input, discarding whatever tags it finds.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace RenteRen {

  public sealed class IdleMsg : pb::IMessage<IdleMsg> {
    private static readonly pb::MessageParser<IdleMsg> _parser = new pb::MessageParser<IdleMsg>(() => new IdleMsg());
    public static pb::MessageParser<IdleMsg> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      get { return global::RenteRen.S2CReflection.Descriptor.MessageTypes[35]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public IdleMsg() {
    }

    /// <summary>
    /// There is nothing to copy, so a clone is just a new empty instance.
    /// </summary>
    public IdleMsg(IdleMsg other) : this() {
    }

    public IdleMsg Clone() {
      return new IdleMsg(this);
    }

    public override bool Equals(object other) {
      return Equals(other as IdleMsg);
    }

    public bool Equals(IdleMsg other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      return true;
    }

    public override int GetHashCode() {
      int hash = 1;
      return hash;
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    /// <summary>
    /// Writes nothing, which matches the 0 that CalculateSize returns.
    /// </summary>
    public void WriteTo(pb::CodedOutputStream output) {
    }

    public int CalculateSize() {
      int size = 0;
      return size;
    }

    public void MergeFrom(IdleMsg other) {
      if (other == null) {
        return;
      }
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Every field is unknown to this type, so each one is skipped until ReadTag returns 0
            // at the end of the input.
            input.SkipLastField();
            break;
        }
      }
    }

  }
}

#endregion Designer generated code
