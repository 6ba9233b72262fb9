/*
 * Five protobuf messages carry object and view updates. SetObjectPropertyMsg pairs an
 * ObjectIDTypes value with one SetObjectPropEntry. The four others each hold an int view ID; three
 * of them add a list of SetPropertyEntry items, and two of those also add further ints. In each
 * class a static MessageParser makes an empty instance and fills it through
 * MergeFrom(CodedInputStream). WriteTo emits non-default fields in field-number order, and
 * CalculateSize sums the same bytes so a buffer can be sized first. Descriptors are picked by
 * position from S2CReflection.Descriptor, so that list's order must match these classes.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace RenteRen {

  /// <summary>
  /// 设置属性
  /// </summary>
  public sealed class SetObjectPropertyMsg : pb::IMessage<SetObjectPropertyMsg> {
    /// <summary>
    /// Shared parser for this message; its factory creates a blank instance that the library fills
    /// from bytes via MergeFrom(CodedInputStream), so decoding always starts from all-default
    /// fields.
    /// </summary>
    private static readonly pb::MessageParser<SetObjectPropertyMsg> _parser = new pb::MessageParser<SetObjectPropertyMsg>(() => new SetObjectPropertyMsg());
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<SetObjectPropertyMsg> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Looks up this message's descriptor at position 14 of
      // S2CReflection.Descriptor.MessageTypes; if that list were reordered this would return
      // another message's descriptor, which reflection and ToString depend on.
      get { return global::RenteRen.S2CReflection.Descriptor.MessageTypes[14]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public SetObjectPropertyMsg() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public SetObjectPropertyMsg(SetObjectPropertyMsg other) : this() {
      objIdType_ = other.objIdType_;
      // SetPropInfo is copied through its own Clone call, and only when present; a null entry
      // stays null instead of becoming an empty one, so the copy keeps the field absent for
      // WriteTo, CalculateSize and Equals.
      SetPropInfo = other.setPropInfo_ != null ? other.SetPropInfo.Clone() : null;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public SetObjectPropertyMsg Clone() {
      return new SetObjectPropertyMsg(this);
    }

    /// <summary>Field number for the "objIdType" field.</summary>
    public const int ObjIdTypeFieldNumber = 1;
    /// <summary>
    /// Zero is the default and counts as unset: WriteTo and CalculateSize skip it, and
    /// MergeFrom(other) does not copy it.
    /// </summary>
    private global::RenteRen.ObjectIDTypes objIdType_ = 0;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::RenteRen.ObjectIDTypes ObjIdType {
      get { return objIdType_; }
      set {
        objIdType_ = value;
      }
    }

    /// <summary>Field number for the "setPropInfo" field.</summary>
    public const int SetPropInfoFieldNumber = 2;
    /// <summary>
    /// Null means the field is absent; WriteTo, CalculateSize and GetHashCode test for null, and
    /// both MergeFrom overloads create an empty SetObjectPropEntry before merging into it.
    /// </summary>
    private global::RenteRen.SetObjectPropEntry setPropInfo_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::RenteRen.SetObjectPropEntry SetPropInfo {
      get { return setPropInfo_; }
      set {
        setPropInfo_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      // A null argument or an object of another type becomes null through the 'as' cast, which the
      // typed overload answers with false.
      return Equals(other as SetObjectPropertyMsg);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(SetObjectPropertyMsg other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (ObjIdType != other.ObjIdType) return false;
      // object.Equals treats two null entries as equal and a null against a non-null entry as
      // unequal, and otherwise defers to the entry's own Equals.
      if (!object.Equals(SetPropInfo, other.SetPropInfo)) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      // Starts from 1 and XORs in the hash of each non-default field, so messages that Equals
      // calls equal give the same hash; a message with both fields unset hashes to 1.
      int hash = 1;
      if (ObjIdType != 0) hash ^= ObjIdType.GetHashCode();
      if (setPropInfo_ != null) hash ^= SetPropInfo.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      if (ObjIdType != 0) {
        // Tag 8 is field 1 with varint wire type under the protobuf rule (field number << 3) |
        // wire type: (1 << 3) | 0 = 8.
        output.WriteRawTag(8);
        output.WriteEnum((int) ObjIdType);
      }
      if (setPropInfo_ != null) {
        // Tag 18 is field 2 with length-delimited wire type: (2 << 3) | 2 = 18; WriteMessage
        // writes the entry's length before its bytes.
        output.WriteRawTag(18);
        output.WriteMessage(SetPropInfo);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (ObjIdType != 0) {
        // One byte for tag 8 plus the varint size of the enum's int value; for a value of 3 that
        // is 1 + 1 = 2 bytes.
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) ObjIdType);
      }
      if (setPropInfo_ != null) {
        // One byte for tag 18 plus the entry's size with its length prefix; an entry of 5 bytes
        // adds 1 + (1 + 5) = 7.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(SetPropInfo);
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(SetObjectPropertyMsg other) {
      if (other == null) {
        return;
      }
      // A zero in other cannot clear a value here, so this instance keeps its own ObjIdType when
      // other's is zero.
      if (other.ObjIdType != 0) {
        ObjIdType = other.ObjIdType;
      }
      if (other.setPropInfo_ != null) {
        // The nested entry is merged into the existing one instead of replacing it, so fields only
        // this instance has set can survive; an empty entry is created first when there is none.
        if (setPropInfo_ == null) {
          SetPropInfo = new global::RenteRen.SetObjectPropEntry();
        }
        SetPropInfo.MergeFrom(other.SetPropInfo);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // ReadTag returns 0 at the end of the input or of the current length limit, which ends the
      // loop; the message has no end marker of its own.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Unknown tags are skipped and their data dropped, since the class keeps no store of
            // unknown fields, so writing the message out again loses them.
            input.SkipLastField();
            break;
          case 8: {
            // The cast accepts any int, including values not declared in ObjectIDTypes; a later
            // occurrence of tag 8 overwrites an earlier one.
            objIdType_ = (global::RenteRen.ObjectIDTypes) input.ReadEnum();
            break;
          }
          case 18: {
            // If tag 18 appears more than once, each occurrence merges into the same entry rather
            // than replacing it, as protobuf requires for a repeated singular message field.
            if (setPropInfo_ == null) {
              SetPropInfo = new global::RenteRen.SetObjectPropEntry();
            }
            input.ReadMessage(SetPropInfo);
            break;
          }
        }
      }
    }
  }

  /// <summary>
  /// 创建视野内的单位
  /// </summary>
  public sealed class CreateViewMsg : pb::IMessage<CreateViewMsg> {
    private static readonly pb::MessageParser<CreateViewMsg> _parser = new pb::MessageParser<CreateViewMsg>(() => new CreateViewMsg());
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<CreateViewMsg> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Position 15 in the S2CReflection message list; it must stay in step with that list.
      get { return global::RenteRen.S2CReflection.Descriptor.MessageTypes[15]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public CreateViewMsg() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public CreateViewMsg(CreateViewMsg other) : this() {
      viewId_ = other.viewId_;
      capacity_ = other.capacity_;
      objCfgId_ = other.objCfgId_;
      // The list is copied through RepeatedField.Clone, so the copy gets its own list object and
      // adding or removing items on one message does not change the other's list.
      objProps_ = other.objProps_.Clone();
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public CreateViewMsg Clone() {
      return new CreateViewMsg(this);
    }

    /// <summary>Field number for the "viewId" field.</summary>
    public const int ViewIdFieldNumber = 1;
    private int viewId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int ViewId {
      get { return viewId_; }
      set {
        viewId_ = value;
      }
    }

    /// <summary>Field number for the "capacity" field.</summary>
    public const int CapacityFieldNumber = 2;
    private int capacity_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int Capacity {
      get { return capacity_; }
      set {
        capacity_ = value;
      }
    }

    /// <summary>Field number for the "objCfgId" field.</summary>
    public const int ObjCfgIdFieldNumber = 3;
    private int objCfgId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int ObjCfgId {
      get { return objCfgId_; }
      set {
        objCfgId_ = value;
      }
    }

    /// <summary>Field number for the "objProps" field.</summary>
    public const int ObjPropsFieldNumber = 4;
    /// <summary>
    /// Codec for the list elements, bound to tag 34 = (4 &lt;&lt; 3) | 2, field 4 length-delimited;
    /// each element is written as its own tagged, length-prefixed record.
    /// </summary>
    private static readonly pb::FieldCodec<global::RenteRen.SetPropertyEntry> _repeated_objProps_codec
        = pb::FieldCodec.ForMessage(34, global::RenteRen.SetPropertyEntry.Parser);
    /// <summary>
    /// Readonly and never null, hence no setter: callers change the list in place through ObjProps,
    /// and an empty list means the field is absent on the wire.
    /// </summary>
    private readonly pbc::RepeatedField<global::RenteRen.SetPropertyEntry> objProps_ = new pbc::RepeatedField<global::RenteRen.SetPropertyEntry>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pbc::RepeatedField<global::RenteRen.SetPropertyEntry> ObjProps {
      get { return objProps_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as CreateViewMsg);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(CreateViewMsg other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (ViewId != other.ViewId) return false;
      if (Capacity != other.Capacity) return false;
      if (ObjCfgId != other.ObjCfgId) return false;
      // RepeatedField.Equals compares elements by position, so the same entries in another order
      // make the messages unequal.
      if(!objProps_.Equals(other.objProps_)) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      int hash = 1;
      if (ViewId != 0) hash ^= ViewId.GetHashCode();
      if (Capacity != 0) hash ^= Capacity.GetHashCode();
      if (ObjCfgId != 0) hash ^= ObjCfgId.GetHashCode();
      // The list's hash is mixed in even when the list is empty; equal lists give equal hashes,
      // which keeps the hash in step with Equals.
      hash ^= objProps_.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      // Fields are written in number order 1, 2, 3, 4; each int is skipped at zero, so a ViewId of
      // 0 is not sent and a reader sees the default 0 again.
      if (ViewId != 0) {
        output.WriteRawTag(8);
        output.WriteInt32(ViewId);
      }
      if (Capacity != 0) {
        output.WriteRawTag(16);
        output.WriteInt32(Capacity);
      }
      if (ObjCfgId != 0) {
        output.WriteRawTag(24);
        output.WriteInt32(ObjCfgId);
      }
      // Writes one tag-34 record per element and nothing for an empty list.
      objProps_.WriteTo(output, _repeated_objProps_codec);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (ViewId != 0) {
        // Tag byte plus varint size: ViewId 5 costs 1 + 1 = 2 bytes, 300 costs 1 + 2 = 3, and any
        // negative value costs 1 + 10 = 11 because int32 varints are sign-extended to 64 bits.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(ViewId);
      }
      if (Capacity != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Capacity);
      }
      if (ObjCfgId != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(ObjCfgId);
      }
      // Adds, per element, one tag byte plus the length prefix and the entry's size; an empty list
      // adds 0.
      size += objProps_.CalculateSize(_repeated_objProps_codec);
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(CreateViewMsg other) {
      if (other == null) {
        return;
      }
      // Nonzero values in other overwrite these; with ViewId 7 here and 0 in other, ViewId stays
      // 7, so this merge cannot reset a field to zero.
      if (other.ViewId != 0) {
        ViewId = other.ViewId;
      }
      if (other.Capacity != 0) {
        Capacity = other.Capacity;
      }
      if (other.ObjCfgId != 0) {
        ObjCfgId = other.ObjCfgId;
      }
      // Entries from other are appended after the existing ones without replacing or
      // de-duplicating any, so merging the same message twice doubles the list.
      objProps_.Add(other.objProps_);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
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
            Capacity = input.ReadInt32();
            break;
          }
          case 24: {
            ObjCfgId = input.ReadInt32();
            break;
          }
          case 34: {
            // Each tag-34 record adds one parsed SetPropertyEntry, so elements arrive in wire
            // order and repeated records keep accumulating.
            objProps_.AddEntriesFrom(input, _repeated_objProps_codec);
            break;
          }
        }
      }
    }
  }

  /// <summary>
  /// 删除视野内单位
  /// </summary>
  public sealed class DeleteViewMsg : pb::IMessage<DeleteViewMsg> {
    private static readonly pb::MessageParser<DeleteViewMsg> _parser = new pb::MessageParser<DeleteViewMsg>(() => new DeleteViewMsg());
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<DeleteViewMsg> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Position 16 in the S2CReflection message list.
      get { return global::RenteRen.S2CReflection.Descriptor.MessageTypes[16]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public DeleteViewMsg() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public DeleteViewMsg(DeleteViewMsg other) : this() {
      viewId_ = other.viewId_;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public DeleteViewMsg Clone() {
      return new DeleteViewMsg(this);
    }

    /// <summary>Field number for the "viewId" field.</summary>
    public const int ViewIdFieldNumber = 1;
    private int viewId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int ViewId {
      get { return viewId_; }
      set {
        viewId_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as DeleteViewMsg);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(DeleteViewMsg other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (ViewId != other.ViewId) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      int hash = 1;
      // With ViewId 0 the hash is 1, the same as for a freshly constructed instance, which Equals
      // also treats as equal.
      if (ViewId != 0) hash ^= ViewId.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      // A ViewId of 0 writes nothing, so such a message serializes to zero bytes and CalculateSize
      // returns 0.
      if (ViewId != 0) {
        output.WriteRawTag(8);
        output.WriteInt32(ViewId);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (ViewId != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(ViewId);
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(DeleteViewMsg other) {
      if (other == null) {
        return;
      }
      // Because zero is not copied, merging a message whose ViewId is 0 leaves this one unchanged.
      if (other.ViewId != 0) {
        ViewId = other.ViewId;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            input.SkipLastField();
            break;
          case 8: {
            // If tag 8 appears several times the last value wins; any other tag is skipped by the
            // default case.
            ViewId = input.ReadInt32();
            break;
          }
        }
      }
    }
  }

  /// <summary>
  /// 批量修改视野内属性
  /// </summary>
  public sealed class SetViewProperyMsg : pb::IMessage<SetViewProperyMsg> {
    private static readonly pb::MessageParser<SetViewProperyMsg> _parser = new pb::MessageParser<SetViewProperyMsg>(() => new SetViewProperyMsg());
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<SetViewProperyMsg> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Position 17 in the S2CReflection message list.
      get { return global::RenteRen.S2CReflection.Descriptor.MessageTypes[17]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public SetViewProperyMsg() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public SetViewProperyMsg(SetViewProperyMsg other) : this() {
      viewId_ = other.viewId_;
      objProps_ = other.objProps_.Clone();
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public SetViewProperyMsg Clone() {
      return new SetViewProperyMsg(this);
    }

    /// <summary>Field number for the "viewId" field.</summary>
    public const int ViewIdFieldNumber = 1;
    private int viewId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int ViewId {
      get { return viewId_; }
      set {
        viewId_ = value;
      }
    }

    /// <summary>Field number for the "objProps" field.</summary>
    public const int ObjPropsFieldNumber = 2;
    /// <summary>
    /// Here the list is field 2, so its tag is (2 &lt;&lt; 3) | 2 = 18, not the 34 used where the
    /// list is field 4; this codec tag and the case label in MergeFrom(CodedInputStream) must
    /// agree.
    /// </summary>
    private static readonly pb::FieldCodec<global::RenteRen.SetPropertyEntry> _repeated_objProps_codec
        = pb::FieldCodec.ForMessage(18, global::RenteRen.SetPropertyEntry.Parser);
    private readonly pbc::RepeatedField<global::RenteRen.SetPropertyEntry> objProps_ = new pbc::RepeatedField<global::RenteRen.SetPropertyEntry>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pbc::RepeatedField<global::RenteRen.SetPropertyEntry> ObjProps {
      get { return objProps_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as SetViewProperyMsg);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(SetViewProperyMsg other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (ViewId != other.ViewId) return false;
      if(!objProps_.Equals(other.objProps_)) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      int hash = 1;
      if (ViewId != 0) hash ^= ViewId.GetHashCode();
      hash ^= objProps_.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      if (ViewId != 0) {
        output.WriteRawTag(8);
        output.WriteInt32(ViewId);
      }
      // ViewId first, then one tag-18 record per entry; an empty list with ViewId 0 yields no
      // bytes.
      objProps_.WriteTo(output, _repeated_objProps_codec);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (ViewId != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(ViewId);
      }
      // With ViewId 2 and two entries of 4 bytes each, the total is (1 + 1) + 2 × (1 + 1 + 4) = 14
      // bytes.
      size += objProps_.CalculateSize(_repeated_objProps_codec);
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(SetViewProperyMsg other) {
      if (other == null) {
        return;
      }
      if (other.ViewId != 0) {
        ViewId = other.ViewId;
      }
      // Appends other's entries after this list's; ViewId is taken from other only when nonzero.
      objProps_.Add(other.objProps_);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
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
          case 18: {
            // Tag 18 here reads one list element, whereas in SetObjectPropertyMsg the same tag
            // fills a single nested entry; what a tag means depends on the message being parsed.
            objProps_.AddEntriesFrom(input, _repeated_objProps_codec);
            break;
          }
        }
      }
    }
  }

  /// <summary>
  /// 单位进入视野
  /// </summary>
  public sealed class ViewAddMsg : pb::IMessage<ViewAddMsg> {
    private static readonly pb::MessageParser<ViewAddMsg> _parser = new pb::MessageParser<ViewAddMsg>(() => new ViewAddMsg());
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<ViewAddMsg> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Position 18 in the S2CReflection message list.
      get { return global::RenteRen.S2CReflection.Descriptor.MessageTypes[18]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ViewAddMsg() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ViewAddMsg(ViewAddMsg other) : this() {
      viewId_ = other.viewId_;
      objIndex_ = other.objIndex_;
      configId_ = other.configId_;
      objProps_ = other.objProps_.Clone();
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ViewAddMsg Clone() {
      return new ViewAddMsg(this);
    }

    /// <summary>Field number for the "viewId" field.</summary>
    public const int ViewIdFieldNumber = 1;
    private int viewId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int ViewId {
      get { return viewId_; }
      set {
        viewId_ = value;
      }
    }

    /// <summary>Field number for the "objIndex" field.</summary>
    public const int ObjIndexFieldNumber = 2;
    private int objIndex_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int ObjIndex {
      get { return objIndex_; }
      set {
        objIndex_ = value;
      }
    }

    /// <summary>Field number for the "configId" field.</summary>
    public const int ConfigIdFieldNumber = 3;
    private int configId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int ConfigId {
      get { return configId_; }
      set {
        configId_ = value;
      }
    }

    /// <summary>Field number for the "objProps" field.</summary>
    public const int ObjPropsFieldNumber = 4;
    /// <summary>
    /// Same tag 34 as in CreateViewMsg because the list is field 4 here too.
    /// </summary>
    private static readonly pb::FieldCodec<global::RenteRen.SetPropertyEntry> _repeated_objProps_codec
        = pb::FieldCodec.ForMessage(34, global::RenteRen.SetPropertyEntry.Parser);
    private readonly pbc::RepeatedField<global::RenteRen.SetPropertyEntry> objProps_ = new pbc::RepeatedField<global::RenteRen.SetPropertyEntry>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pbc::RepeatedField<global::RenteRen.SetPropertyEntry> ObjProps {
      get { return objProps_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as ViewAddMsg);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(ViewAddMsg other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (ViewId != other.ViewId) return false;
      if (ObjIndex != other.ObjIndex) return false;
      if (ConfigId != other.ConfigId) return false;
      // All four fields must match, with the list compared element by element in order.
      if(!objProps_.Equals(other.objProps_)) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      int hash = 1;
      if (ViewId != 0) hash ^= ViewId.GetHashCode();
      if (ObjIndex != 0) hash ^= ObjIndex.GetHashCode();
      if (ConfigId != 0) hash ^= ConfigId.GetHashCode();
      hash ^= objProps_.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      // Fields 1, 2 and 3 use tags 8, 16 and 24, each (n << 3) | 0 for a varint; zero values are
      // left out.
      if (ViewId != 0) {
        output.WriteRawTag(8);
        output.WriteInt32(ViewId);
      }
      if (ObjIndex != 0) {
        output.WriteRawTag(16);
        output.WriteInt32(ObjIndex);
      }
      if (ConfigId != 0) {
        output.WriteRawTag(24);
        output.WriteInt32(ConfigId);
      }
      objProps_.WriteTo(output, _repeated_objProps_codec);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (ViewId != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(ViewId);
      }
      // An ObjIndex of -1 would cost 11 bytes here, since negative int32 values are written as
      // ten-byte varints.
      if (ObjIndex != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(ObjIndex);
      }
      if (ConfigId != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(ConfigId);
      }
      size += objProps_.CalculateSize(_repeated_objProps_codec);
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(ViewAddMsg other) {
      if (other == null) {
        return;
      }
      // Each scalar from other wins only when nonzero; with ConfigId 9 here and 4 in other, the
      // result is 4, while a 0 in other would keep 9.
      if (other.ViewId != 0) {
        ViewId = other.ViewId;
      }
      if (other.ObjIndex != 0) {
        ObjIndex = other.ObjIndex;
      }
      if (other.ConfigId != 0) {
        ConfigId = other.ConfigId;
      }
      // The merged list is this list followed by other's entries.
      objProps_.Add(other.objProps_);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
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
          case 24: {
            ConfigId = input.ReadInt32();
            break;
          }
          case 34: {
            // Each tag-34 record appends one entry; entries are not matched against or merged with
            // existing ones.
            objProps_.AddEntriesFrom(input, _repeated_objProps_codec);
            break;
          }
        }
      }
    }
  }
}

#endregion Designer generated code
