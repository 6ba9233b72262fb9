#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace RenteRen {
#region Messages
  /// <summary>
  /// Removal notice carrying two int32 fields, a view id (field 1) and an object index (field 2);
  /// zero in either means absent on the wire.
  /// </summary>
  public sealed class ViewRemoveMsg : pb::IMessage<ViewRemoveMsg> {
    /// <summary>
    /// One static parser per class; its factory lambda builds an empty instance, which the parser
    /// then fills through MergeFrom.
    /// </summary>
    private static readonly pb::MessageParser<ViewRemoveMsg> _parser = new pb::MessageParser<ViewRemoveMsg>(() => new ViewRemoveMsg());
    public static pb::MessageParser<ViewRemoveMsg> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Looks up position 19 in the S2CReflection descriptor's message list; the position ties
      // this class to its schema entry.
      get { return global::RenteRen.S2CReflection.Descriptor.MessageTypes[19]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public ViewRemoveMsg() {
    }

    /// <summary>
    /// Both fields are ints, so copying them gives a fully independent copy.
    /// </summary>
    public ViewRemoveMsg(ViewRemoveMsg other) : this() {
      viewId_ = other.viewId_;
      objIndex_ = other.objIndex_;
    }

    public ViewRemoveMsg Clone() {
      return new ViewRemoveMsg(this);
    }

    /// <summary>
    /// The wire tag is the field number shifted left by three, OR the wire type: field 1 as a
    /// varint gives (1 &lt;&lt; 3) | 0 = 8, the value WriteTo and MergeFrom use.
    /// </summary>
    public const int ViewIdFieldNumber = 1;
    private int viewId_;
    public int ViewId {
      get { return viewId_; }
      set {
        viewId_ = value;
      }
    }

    public const int ObjIndexFieldNumber = 2;
    private int objIndex_;
    public int ObjIndex {
      get { return objIndex_; }
      set {
        objIndex_ = value;
      }
    }

    /// <summary>
    /// The as-cast turns any object of another type into null, which the typed overload then
    /// rejects.
    /// </summary>
    public override bool Equals(object other) {
      return Equals(other as ViewRemoveMsg);
    }

    public bool Equals(ViewRemoveMsg other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (ViewId != other.ViewId) return false;
      if (ObjIndex != other.ObjIndex) return false;
      return true;
    }

    public override int GetHashCode() {
      // Hashing starts at 1 and XORs in only non-zero fields, so an unset field and one set to
      // zero hash alike, matching Equals, which also cannot tell them apart. XOR means equal
      // fields cancel: ViewId 5 and ObjIndex 5 give 1 ^ 5 ^ 5 = 1.
      int hash = 1;
      if (ViewId != 0) hash ^= ViewId.GetHashCode();
      if (ObjIndex != 0) hash ^= ObjIndex.GetHashCode();
      return hash;
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    /// <summary>
    /// Zero-valued fields are skipped, so a message with both ids at zero serializes to zero bytes;
    /// the tags 8 and 16 must match the cases in MergeFrom(CodedInputStream).
    /// </summary>
    public void WriteTo(pb::CodedOutputStream output) {
      if (ViewId != 0) {
        output.WriteRawTag(8);
        output.WriteInt32(ViewId);
      }
      if (ObjIndex != 0) {
        output.WriteRawTag(16);
        output.WriteInt32(ObjIndex);
      }
    }

    /// <summary>
    /// Each present field costs one tag byte plus its varint length, for example ViewId 300 needs 1
    /// + 2 = 3 bytes; a negative int32 is sign-extended and always takes 10 value bytes.
    /// </summary>
    public int CalculateSize() {
      int size = 0;
      if (ViewId != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(ViewId);
      }
      if (ObjIndex != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(ObjIndex);
      }
      return size;
    }

    /// <summary>
    /// Only non-zero values overwrite, so merging a message whose field is 0 can never reset a
    /// field here back to 0.
    /// </summary>
    public void MergeFrom(ViewRemoveMsg other) {
      if (other == null) {
        return;
      }
      if (other.ViewId != 0) {
        ViewId = other.ViewId;
      }
      if (other.ObjIndex != 0) {
        ObjIndex = other.ObjIndex;
      }
    }

    /// <summary>
    /// ReadTag returns 0 at the end of the input, ending the loop. Unknown tags are skipped rather
    /// than rejected, and a field seen twice keeps its last value.
    /// </summary>
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            input.SkipLastField();
            break;
          case 8: {
            ViewId = input.ReadInt32();
            break;
          }
          case 16: {
            ObjIndex = input.ReadInt32();
            break;
          }
        }
      }
    }
  }

  /// <summary>
  /// Change notice with three int32 fields: view id, old object index and new object index,
  /// numbered 1 to 3.
  /// </summary>
  public sealed class ViewChangeMsg : pb::IMessage<ViewChangeMsg> {
    private static readonly pb::MessageParser<ViewChangeMsg> _parser = new pb::MessageParser<ViewChangeMsg>(() => new ViewChangeMsg());
    public static pb::MessageParser<ViewChangeMsg> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Position 20 in the S2CReflection message-type list.
      get { return global::RenteRen.S2CReflection.Descriptor.MessageTypes[20]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public ViewChangeMsg() {
    }

    /// <summary>
    /// All three fields are value types, so a field-by-field copy is complete.
    /// </summary>
    public ViewChangeMsg(ViewChangeMsg other) : this() {
      viewId_ = other.viewId_;
      oldObjIndex_ = other.oldObjIndex_;
      newObjIndex_ = other.newObjIndex_;
    }

    public ViewChangeMsg Clone() {
      return new ViewChangeMsg(this);
    }

    public const int ViewIdFieldNumber = 1;
    private int viewId_;
    public int ViewId {
      get { return viewId_; }
      set {
        viewId_ = value;
      }
    }

    public const int OldObjIndexFieldNumber = 2;
    private int oldObjIndex_;
    public int OldObjIndex {
      get { return oldObjIndex_; }
      set {
        oldObjIndex_ = value;
      }
    }

    /// <summary>
    /// Field 3 as a varint gives the tag (3 &lt;&lt; 3) | 0 = 24.
    /// </summary>
    public const int NewObjIndexFieldNumber = 3;
    private int newObjIndex_;
    public int NewObjIndex {
      get { return newObjIndex_; }
      set {
        newObjIndex_ = value;
      }
    }

    public override bool Equals(object other) {
      return Equals(other as ViewChangeMsg);
    }

    public bool Equals(ViewChangeMsg other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (ViewId != other.ViewId) return false;
      if (OldObjIndex != other.OldObjIndex) return false;
      if (NewObjIndex != other.NewObjIndex) return false;
      return true;
    }

    /// <summary>
    /// Same XOR scheme as the other classes: start at 1 and mix in only non-zero fields, keeping
    /// hashes consistent with Equals.
    /// </summary>
    public override int GetHashCode() {
      int hash = 1;
      if (ViewId != 0) hash ^= ViewId.GetHashCode();
      if (OldObjIndex != 0) hash ^= OldObjIndex.GetHashCode();
      if (NewObjIndex != 0) hash ^= NewObjIndex.GetHashCode();
      return hash;
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    /// <summary>
    /// Fields are written in field-number order, with zeros left out; each tag must agree with the
    /// matching case in MergeFrom(CodedInputStream).
    /// </summary>
    public void WriteTo(pb::CodedOutputStream output) {
      if (ViewId != 0) {
        output.WriteRawTag(8);
        output.WriteInt32(ViewId);
      }
      if (OldObjIndex != 0) {
        output.WriteRawTag(16);
        output.WriteInt32(OldObjIndex);
      }
      if (NewObjIndex != 0) {
        output.WriteRawTag(24);
        output.WriteInt32(NewObjIndex);
      }
    }

    public int CalculateSize() {
      int size = 0;
      if (ViewId != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(ViewId);
      }
      if (OldObjIndex != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(OldObjIndex);
      }
      if (NewObjIndex != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(NewObjIndex);
      }
      return size;
    }

    /// <summary>
    /// Non-zero fields of the other message overwrite these; zero fields leave current values
    /// untouched.
    /// </summary>
    public void MergeFrom(ViewChangeMsg other) {
      if (other == null) {
        return;
      }
      if (other.ViewId != 0) {
        ViewId = other.ViewId;
      }
      if (other.OldObjIndex != 0) {
        OldObjIndex = other.OldObjIndex;
      }
      if (other.NewObjIndex != 0) {
        NewObjIndex = other.NewObjIndex;
      }
    }

    /// <summary>
    /// Tags 8, 16 and 24 map to fields 1 to 3; anything else is skipped so that newer senders stay
    /// readable.
    /// </summary>
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            input.SkipLastField();
            break;
          case 8: {
            ViewId = input.ReadInt32();
            break;
          }
          case 16: {
            OldObjIndex = input.ReadInt32();
            break;
          }
          case 24: {
            NewObjIndex = input.ReadInt32();
            break;
          }
        }
      }
    }
  }

  /// <summary>
  /// Addresses one record: an ObjectIDTypes enum (field 1), a 64-bit object id (field 2) and a
  /// record index (field 3). The row messages below embed it.
  /// </summary>
  public sealed class RecordOpTarget : pb::IMessage<RecordOpTarget> {
    private static readonly pb::MessageParser<RecordOpTarget> _parser = new pb::MessageParser<RecordOpTarget>(() => new RecordOpTarget());
    public static pb::MessageParser<RecordOpTarget> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Position 21 in the S2CReflection message-type list.
      get { return global::RenteRen.S2CReflection.Descriptor.MessageTypes[21]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public RecordOpTarget() {
    }

    public RecordOpTarget(RecordOpTarget other) : this() {
      objIdType_ = other.objIdType_;
      objId_ = other.objId_;
      recordIndex_ = other.recordIndex_;
    }

    public RecordOpTarget Clone() {
      return new RecordOpTarget(this);
    }

    public const int ObjIdTypeFieldNumber = 1;
    /// <summary>
    /// An unset enum reads as the member with numeric value 0, which is also the value WriteTo
    /// leaves out.
    /// </summary>
    private global::RenteRen.ObjectIDTypes objIdType_;
    public global::RenteRen.ObjectIDTypes ObjIdType {
      get { return objIdType_; }
      set {
        objIdType_ = value;
      }
    }

    public const int ObjIdFieldNumber = 2;
    private long objId_;
    public long ObjId {
      get { return objId_; }
      set {
        objId_ = value;
      }
    }

    public const int RecordIndexFieldNumber = 3;
    private int recordIndex_;
    public int RecordIndex {
      get { return recordIndex_; }
      set {
        recordIndex_ = value;
      }
    }

    public override bool Equals(object other) {
      return Equals(other as RecordOpTarget);
    }

    public bool Equals(RecordOpTarget other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (ObjIdType != other.ObjIdType) return false;
      if (ObjId != other.ObjId) return false;
      if (RecordIndex != other.RecordIndex) return false;
      return true;
    }

    public override int GetHashCode() {
      int hash = 1;
      // Comparing the enum to the literal 0 works without a cast because C# lets 0 convert to any
      // enum type.
      if (ObjIdType != 0) hash ^= ObjIdType.GetHashCode();
      if (ObjId != 0L) hash ^= ObjId.GetHashCode();
      if (RecordIndex != 0) hash ^= RecordIndex.GetHashCode();
      return hash;
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    public void WriteTo(pb::CodedOutputStream output) {
      if (ObjIdType != 0) {
        output.WriteRawTag(8);
        // The enum goes on the wire as its int value, a varint like an int32.
        output.WriteEnum((int) ObjIdType);
      }
      if (ObjId != 0L) {
        output.WriteRawTag(16);
        output.WriteInt64(ObjId);
      }
      if (RecordIndex != 0) {
        output.WriteRawTag(24);
        output.WriteInt32(RecordIndex);
      }
    }

    public int CalculateSize() {
      int size = 0;
      if (ObjIdType != 0) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) ObjIdType);
      }
      if (ObjId != 0L) {
        // ComputeInt64Size gives the varint length of the 64-bit id, from 1 byte for small values
        // up to 10 for large or negative ones.
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(ObjId);
      }
      if (RecordIndex != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(RecordIndex);
      }
      return size;
    }

    public void MergeFrom(RecordOpTarget other) {
      if (other == null) {
        return;
      }
      // As in the other classes, values equal to the default, here enum 0 and 0L, are treated as
      // absent and do not overwrite.
      if (other.ObjIdType != 0) {
        ObjIdType = other.ObjIdType;
      }
      if (other.ObjId != 0L) {
        ObjId = other.ObjId;
      }
      if (other.RecordIndex != 0) {
        RecordIndex = other.RecordIndex;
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
            // The raw int is cast straight into the enum field, so a number with no named member
            // is kept as it is rather than rejected.
            objIdType_ = (global::RenteRen.ObjectIDTypes) input.ReadEnum();
            break;
          }
          case 16: {
            ObjId = input.ReadInt64();
            break;
          }
          case 24: {
            RecordIndex = input.ReadInt32();
            break;
          }
        }
      }
    }
  }

  /// <summary>
  /// Row-addition notice: a nested RecordOpTarget (field 1), a row and a row count (fields 2 and 3,
  /// int32) and a nested VarDataList payload (field 4).
  /// </summary>
  public sealed class RecordAddRowMsg : pb::IMessage<RecordAddRowMsg> {
    private static readonly pb::MessageParser<RecordAddRowMsg> _parser = new pb::MessageParser<RecordAddRowMsg>(() => new RecordAddRowMsg());
    public static pb::MessageParser<RecordAddRowMsg> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      get { return global::RenteRen.S2CReflection.Descriptor.MessageTypes[22]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public RecordAddRowMsg() {
    }

    public RecordAddRowMsg(RecordAddRowMsg other) : this() {
      // Nested messages are deep-copied through Clone so the copy shares no mutable objects; a
      // null reference stays null.
      Record = other.record_ != null ? other.Record.Clone() : null;
      row_ = other.row_;
      rowCount_ = other.rowCount_;
      Data = other.data_ != null ? other.Data.Clone() : null;
    }

    public RecordAddRowMsg Clone() {
      return new RecordAddRowMsg(this);
    }

    public const int RecordFieldNumber = 1;
    /// <summary>
    /// A null reference marks the nested target as absent: WriteTo, CalculateSize and GetHashCode
    /// all test for it.
    /// </summary>
    private global::RenteRen.RecordOpTarget record_;
    public global::RenteRen.RecordOpTarget Record {
      get { return record_; }
      set {
        record_ = value;
      }
    }

    public const int RowFieldNumber = 2;
    private int row_;
    public int Row {
      get { return row_; }
      set {
        row_ = value;
      }
    }

    public const int RowCountFieldNumber = 3;
    private int rowCount_;
    public int RowCount {
      get { return rowCount_; }
      set {
        rowCount_ = value;
      }
    }

    public const int DataFieldNumber = 4;
    private global::RenteRen.VarDataList data_;
    public global::RenteRen.VarDataList Data {
      get { return data_; }
      set {
        data_ = value;
      }
    }

    public override bool Equals(object other) {
      return Equals(other as RecordAddRowMsg);
    }

    public bool Equals(RecordAddRowMsg other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // object.Equals treats two nulls as equal and a single null as unequal, otherwise it calls
      // the nested message's Equals.
      if (!object.Equals(Record, other.Record)) return false;
      if (Row != other.Row) return false;
      if (RowCount != other.RowCount) return false;
      if (!object.Equals(Data, other.Data)) return false;
      return true;
    }

    public override int GetHashCode() {
      int hash = 1;
      // The nested message's own hash is mixed in only when the reference is set.
      if (record_ != null) hash ^= Record.GetHashCode();
      if (Row != 0) hash ^= Row.GetHashCode();
      if (RowCount != 0) hash ^= RowCount.GetHashCode();
      if (data_ != null) hash ^= Data.GetHashCode();
      return hash;
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    /// <summary>
    /// Nested messages use wire type 2: field 1 gives tag (1 &lt;&lt; 3) | 2 = 10 and field 4 gives
    /// (4 &lt;&lt; 3) | 2 = 34; WriteMessage writes a length prefix and then the body.
    /// </summary>
    public void WriteTo(pb::CodedOutputStream output) {
      if (record_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(Record);
      }
      if (Row != 0) {
        output.WriteRawTag(16);
        output.WriteInt32(Row);
      }
      if (RowCount != 0) {
        output.WriteRawTag(24);
        output.WriteInt32(RowCount);
      }
      if (data_ != null) {
        output.WriteRawTag(34);
        output.WriteMessage(Data);
      }
    }

    public int CalculateSize() {
      int size = 0;
      if (record_ != null) {
        // ComputeMessageSize counts the length prefix too, so a 5-byte nested target costs 1 tag
        // byte + 1 length byte + 5 = 7.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Record);
      }
      if (Row != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Row);
      }
      if (RowCount != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(RowCount);
      }
      if (data_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Data);
      }
      return size;
    }

    public void MergeFrom(RecordAddRowMsg other) {
      if (other == null) {
        return;
      }
      // Nested messages are merged field by field rather than replaced; an empty instance is
      // created first when this side has none.
      if (other.record_ != null) {
        if (record_ == null) {
          record_ = new global::RenteRen.RecordOpTarget();
        }
        Record.MergeFrom(other.Record);
      }
      if (other.Row != 0) {
        Row = other.Row;
      }
      if (other.RowCount != 0) {
        RowCount = other.RowCount;
      }
      if (other.data_ != null) {
        if (data_ == null) {
          data_ = new global::RenteRen.VarDataList();
        }
        Data.MergeFrom(other.Data);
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
            // ReadMessage fills the existing instance, so if field 1 appears twice the two
            // occurrences are merged rather than the second one replacing the first.
            if (record_ == null) {
              record_ = new global::RenteRen.RecordOpTarget();
            }
            input.ReadMessage(record_);
            break;
          }
          case 16: {
            Row = input.ReadInt32();
            break;
          }
          case 24: {
            RowCount = input.ReadInt32();
            break;
          }
          // Payload for field 4, built lazily and filled in place the same way as the target.
          case 34: {
            if (data_ == null) {
              data_ = new global::RenteRen.VarDataList();
            }
            input.ReadMessage(data_);
            break;
          }
        }
      }
    }
  }

  /// <summary>
  /// Row-removal notice: the nested RecordOpTarget (field 1) and the int32 row to remove (field 2).
  /// </summary>
  public sealed class RecordRemoveRowMsg : pb::IMessage<RecordRemoveRowMsg> {
    private static readonly pb::MessageParser<RecordRemoveRowMsg> _parser = new pb::MessageParser<RecordRemoveRowMsg>(() => new RecordRemoveRowMsg());
    public static pb::MessageParser<RecordRemoveRowMsg> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Position 23 in the S2CReflection message-type list.
      get { return global::RenteRen.S2CReflection.Descriptor.MessageTypes[23]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public RecordRemoveRowMsg() {
    }

    public RecordRemoveRowMsg(RecordRemoveRowMsg other) : this() {
      // Deep-copies the nested target; the row is a plain int copy.
      Record = other.record_ != null ? other.Record.Clone() : null;
      row_ = other.row_;
    }

    public RecordRemoveRowMsg Clone() {
      return new RecordRemoveRowMsg(this);
    }

    public const int RecordFieldNumber = 1;
    private global::RenteRen.RecordOpTarget record_;
    public global::RenteRen.RecordOpTarget Record {
      get { return record_; }
      set {
        record_ = value;
      }
    }

    public const int RowFieldNumber = 2;
    private int row_;
    public int Row {
      get { return row_; }
      set {
        row_ = value;
      }
    }

    public override bool Equals(object other) {
      return Equals(other as RecordRemoveRowMsg);
    }

    public bool Equals(RecordRemoveRowMsg other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (!object.Equals(Record, other.Record)) return false;
      if (Row != other.Row) return false;
      return true;
    }

    /// <summary>
    /// The nested target contributes only when present, and the row only when non-zero.
    /// </summary>
    public override int GetHashCode() {
      int hash = 1;
      if (record_ != null) hash ^= Record.GetHashCode();
      if (Row != 0) hash ^= Row.GetHashCode();
      return hash;
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    /// <summary>
    /// Tag 10 marks the length-delimited target and tag 16 the varint row; row 0 is not written.
    /// </summary>
    public void WriteTo(pb::CodedOutputStream output) {
      if (record_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(Record);
      }
      if (Row != 0) {
        output.WriteRawTag(16);
        output.WriteInt32(Row);
      }
    }

    public int CalculateSize() {
      int size = 0;
      if (record_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Record);
      }
      if (Row != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Row);
      }
      return size;
    }

    /// <summary>
    /// Merges into an existing target, creating one if needed, so fields the other message leaves
    /// unset keep their current values.
    /// </summary>
    public void MergeFrom(RecordRemoveRowMsg other) {
      if (other == null) {
        return;
      }
      if (other.record_ != null) {
        if (record_ == null) {
          record_ = new global::RenteRen.RecordOpTarget();
        }
        Record.MergeFrom(other.Record);
      }
      if (other.Row != 0) {
        Row = other.Row;
      }
    }

    /// <summary>
    /// Case 10 reads the nested target in place and case 16 the row; every other tag is skipped.
    /// </summary>
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            input.SkipLastField();
            break;
          case 10: {
            if (record_ == null) {
              record_ = new global::RenteRen.RecordOpTarget();
            }
            input.ReadMessage(record_);
            break;
          }
          case 16: {
            Row = input.ReadInt32();
            break;
          }
        }
      }
    }
  }

  #endregion

}

#endregion Designer generated code
