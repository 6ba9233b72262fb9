/*
 * Wraps one string, Token, as a protobuf message at index 37 of the S2C reflection file. The token
 * uses field number 2, so it travels under tag 18, and nothing is defined for field 1. Empty
 * counts as unset in writing, sizing, hashing and merging, and the setter keeps the value
 * non-null.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace RenteRen {

  public sealed class LoginStringMsg : pb::IMessage<LoginStringMsg> {
    private static readonly pb::MessageParser<LoginStringMsg> _parser = new pb::MessageParser<LoginStringMsg>(() => new LoginStringMsg());
    public static pb::MessageParser<LoginStringMsg> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      get { return global::RenteRen.S2CReflection.Descriptor.MessageTypes[37]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public LoginStringMsg() {
    }

    public LoginStringMsg(LoginStringMsg other) : this() {
      token_ = other.token_;
    }

    public LoginStringMsg Clone() {
      return new LoginStringMsg(this);
    }

    /// <summary>
    /// The field number sets the tag, (2 &lt;&lt; 3) | 2 = 18, so changing it makes earlier encoded
    /// data unreadable as this field.
    /// </summary>
    public const int TokenFieldNumber = 2;
    private string token_ = "";
    public string Token {
      get { return token_; }
      set {
        token_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    public override bool Equals(object other) {
      return Equals(other as LoginStringMsg);
    }

    public bool Equals(LoginStringMsg other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Token != other.Token) return false;
      return true;
    }

    public override int GetHashCode() {
      int hash = 1;
      if (Token.Length != 0) hash ^= Token.GetHashCode();
      return hash;
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    public void WriteTo(pb::CodedOutputStream output) {
      if (Token.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(Token);
      }
    }

    public int CalculateSize() {
      int size = 0;
      if (Token.Length != 0) {
        // For example, a 10-character ASCII token costs 1 tag byte + 1 length byte + 10 = 12.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Token);
      }
      return size;
    }

    public void MergeFrom(LoginStringMsg other) {
      if (other == null) {
        return;
      }
      // An empty token in other leaves the current token unchanged.
      if (other.Token.Length != 0) {
        Token = other.Token;
      }
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            input.SkipLastField();
            // Anything other than tag 18, including data under field 1, is skipped and lost.
            break;
          case 18: {
            Token = input.ReadString();
            break;
          }
        }
      }
    }

  }
}

#endregion Designer generated code
