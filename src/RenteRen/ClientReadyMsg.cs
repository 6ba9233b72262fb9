/*
 * A message with no fields. It encodes to zero bytes, any two instances compare equal, and every
 * instance hashes to 1, so its meaning lies only in its type. Parsing reads the stream to its end
 * and skips whatever fields it holds.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace RenteRen {

  public sealed class ClientReadyMsg : pb::IMessage<ClientReadyMsg> {
    private static readonly pb::MessageParser<ClientReadyMsg> _parser = new pb::MessageParser<ClientReadyMsg>(() => new ClientReadyMsg());
    public static pb::MessageParser<ClientReadyMsg> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      get { return global::RenteRen.C2SReflection.Descriptor.MessageTypes[4]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public ClientReadyMsg() {
    }

    /// <summary>
    /// With no fields there is nothing to copy; Clone still returns a distinct instance.
    /// </summary>
    public ClientReadyMsg(ClientReadyMsg other) : this() {
    }

    public ClientReadyMsg Clone() {
      return new ClientReadyMsg(this);
    }

    public override bool Equals(object other) {
      return Equals(other as ClientReadyMsg);
    }

    public bool Equals(ClientReadyMsg other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Any non-null instance equals any other, because there is no state that could differ.
      return true;
    }

    public override int GetHashCode() {
      int hash = 1;
      return hash;
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    public void WriteTo(pb::CodedOutputStream output) {
    }

    public int CalculateSize() {
      int size = 0;
      return size;
    }

    public void MergeFrom(ClientReadyMsg other) {
      if (other == null) {
        return;
      }
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // Every tag falls to the default case, so any field in the stream is skipped and reading
      // still runs to the end.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            input.SkipLastField();
            break;
        }
      }
    }

  }
}

#endregion Designer generated code
