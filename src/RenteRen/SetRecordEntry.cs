/*
 * Describes one cell change as a row, a column and an optional VarData value, stored as fields 1,
 * 2 and 3. Row and column are 32-bit integers written only when nonzero, so after a round trip a
 * row or column of 0 cannot be told apart from an unset one. The nested value follows the
 * null-means-absent rule on every path. Copying clones it, writing skips it when it is null, and
 * both merges build an empty VarData before merging into it.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace RenteRen {

  public sealed class SetRecordEntry : pb::IMessage<SetRecordEntry> {
    private static readonly pb::MessageParser<SetRecordEntry> _parser = new pb::MessageParser<SetRecordEntry>(() => new SetRecordEntry());
    public static pb::MessageParser<SetRecordEntry> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      get { return global::RenteRen.S2CReflection.Descriptor.MessageTypes[24]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public SetRecordEntry() {
    }

    public SetRecordEntry(SetRecordEntry other) : this() {
      row_ = other.row_;
      column_ = other.column_;
      // The nested value is cloned, so neither instance shares a VarData with the other.
      propValue_ = other.propValue_ != null ? other.propValue_.Clone() : null;
    }

    public SetRecordEntry Clone() {
      return new SetRecordEntry(this);
    }

    public const int RowFieldNumber = 1;
    private int row_;
    public int Row {
      get { return row_; }
      set {
        row_ = value;
      }
    }

    public const int ColumnFieldNumber = 2;
    private int column_;
    public int Column {
      get { return column_; }
      set {
        column_ = value;
      }
    }

    public const int PropValueFieldNumber = 3;
    private global::RenteRen.VarData propValue_;
    public global::RenteRen.VarData PropValue {
      get { return propValue_; }
      set {
        propValue_ = value;
      }
    }

    public override bool Equals(object other) {
      return Equals(other as SetRecordEntry);
    }

    public bool Equals(SetRecordEntry other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Row != other.Row) return false;
      if (Column != other.Column) return false;
      if (!object.Equals(PropValue, other.PropValue)) return false;
      return true;
    }

    public override int GetHashCode() {
      int hash = 1;
      if (Row != 0) hash ^= Row.GetHashCode();
      // Row and Column are XORed in separately, so swapping them gives the same hash: row 2 with
      // column 3 and row 3 with column 2 both yield 1 ^ 2 ^ 3 = 0.
      if (Column != 0) hash ^= Column.GetHashCode();
      if (propValue_ != null) hash ^= PropValue.GetHashCode();
      return hash;
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    public void WriteTo(pb::CodedOutputStream output) {
      if (Row != 0) {
        output.WriteRawTag(8);
        output.WriteInt32(Row);
      }
      if (Column != 0) {
        // Tag 16 is field 2 as a varint (2 << 3 | 0).
        output.WriteRawTag(16);
        output.WriteInt32(Column);
      }
      if (propValue_ != null) {
        // Tag 26 is field 3, length-delimited (3 << 3 | 2), followed by the encoded VarData.
        output.WriteRawTag(26);
        output.WriteMessage(PropValue);
      }
    }

    public int CalculateSize() {
      int size = 0;
      if (Row != 0) {
        // Row 5 costs one tag byte plus one varint byte, 2 in all; a negative row costs 11.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Row);
      }
      if (Column != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Column);
      }
      if (propValue_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(PropValue);
      }
      return size;
    }

    public void MergeFrom(SetRecordEntry other) {
      if (other == null) {
        return;
      }
      // Each scalar is copied only when it is nonzero in other, so a merge cannot clear a row or
      // column back to 0.
      if (other.Row != 0) {
        Row = other.Row;
      }
      if (other.Column != 0) {
        Column = other.Column;
      }
      if (other.propValue_ != null) {
        if (propValue_ == null) {
          PropValue = new global::RenteRen.VarData();
        }
        PropValue.MergeFrom(other.PropValue);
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
            Row = input.ReadInt32();
            break;
          }
          case 16: {
            Column = input.ReadInt32();
            break;
          }
          case 26: {
            // Later field-3 occurrences merge into the existing value rather than replacing it.
            if (propValue_ == null) {
              PropValue = new global::RenteRen.VarData();
            }
            input.ReadMessage(PropValue);
            break;
          }
        }
      }
    }

  }
}

#endregion Designer generated code
