/*
 * Carries two strings, Account and AccountToken, as a protobuf message at index 0 of the C2S
 * reflection file. Both setters reject null, so each field always holds a string and empty means
 * unset. An empty value is left out of the output, the size and the hash, and never overwrites in
 * MergeFrom. Parsing runs the static Parser into MergeFrom(CodedInputStream), which matches tags
 * 10 and 18.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace RenteRen {

  public sealed class LoginRequestMsg : pb::IMessage<LoginRequestMsg> {
    private static readonly pb::MessageParser<LoginRequestMsg> _parser = new pb::MessageParser<LoginRequestMsg>(() => new LoginRequestMsg());
    public static pb::MessageParser<LoginRequestMsg> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      get { return global::RenteRen.C2SReflection.Descriptor.MessageTypes[0]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public LoginRequestMsg() {
    }

    public LoginRequestMsg(LoginRequestMsg other) : this() {
      account_ = other.account_;
      // Strings are immutable, so sharing them between the copy and the original is enough.
      accountToken_ = other.accountToken_;
    }

    public LoginRequestMsg Clone() {
      return new LoginRequestMsg(this);
    }

    public const int AccountFieldNumber = 1;
    private string account_ = "";
    public string Account {
      get { return account_; }
      set {
        account_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    public const int AccountTokenFieldNumber = 2;
    private string accountToken_ = "";
    public string AccountToken {
      get { return accountToken_; }
      set {
        // Throws ArgumentNullException on null. Parsing and merging both assign through this
        // property, so they take this check too.
        accountToken_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    public override bool Equals(object other) {
      return Equals(other as LoginRequestMsg);
    }

    public bool Equals(LoginRequestMsg other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // The comparison is ordinal, so any difference in case or character sequence makes the
      // messages unequal.
      if (Account != other.Account) return false;
      if (AccountToken != other.AccountToken) return false;
      return true;
    }

    public override int GetHashCode() {
      int hash = 1;
      if (Account.Length != 0) hash ^= Account.GetHashCode();
      if (AccountToken.Length != 0) hash ^= AccountToken.GetHashCode();
      return hash;
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    public void WriteTo(pb::CodedOutputStream output) {
      if (Account.Length != 0) {
        output.WriteRawTag(10);
        output.WriteString(Account);
      }
      if (AccountToken.Length != 0) {
        // Tag 18 is (field 2 << 3) | 2, a length-prefixed string.
        output.WriteRawTag(18);
        output.WriteString(AccountToken);
      }
    }

    public int CalculateSize() {
      int size = 0;
      if (Account.Length != 0) {
        // Counts 1 tag byte plus the length varint and the UTF-8 bytes; for example, a 200-byte
        // account costs 1 + 2 + 200 = 203.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Account);
      }
      if (AccountToken.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(AccountToken);
      }
      return size;
    }

    public void MergeFrom(LoginRequestMsg other) {
      if (other == null) {
        return;
      }
      if (other.Account.Length != 0) {
        Account = other.Account;
      }
      if (other.AccountToken.Length != 0) {
        // Each field is merged on its own, so a token can be replaced while the account stays the
        // same.
        AccountToken = other.AccountToken;
      }
    }

    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            input.SkipLastField();
            break;
          case 10: {
            Account = input.ReadString();
            break;
          }
          case 18: {
            AccountToken = input.ReadString();
            break;
          }
        }
      }
    }

  }
}

#endregion Designer generated code
