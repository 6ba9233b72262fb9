/*
 * Decodes an embedded base64 protobuf schema once and binds it to the RenteRen enum and message
 * classes. The result is exposed through the read-only Descriptor property. The static constructor
 * joins the string pieces into bytes. It passes those bytes, the VarList and MotionMode
 * descriptors, and a type map to FileDescriptor.FromGeneratedCode. The only shared state is the
 * static descriptor field, which that constructor writes once. Callers need no setup, because the
 * first read of Descriptor runs the constructor, and the constructor initializes the two
 * dependency classes before building.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace RenteRen {

  /// <summary>Holder for reflection information generated from S2C.proto</summary>
  public static class S2CReflection {
    #region Descriptor
    /// <summary>File descriptor for S2C.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Returns the field with no check or lazy logic. The runtime finishes the static constructor
      // before this getter can run, so a normal read never sees null. If that constructor throws,
      // for example on malformed base64 or mismatched dependencies, the first read surfaces a
      // TypeInitializationException. Every later access to the class then throws the same way,
      // because the runtime does not retry type initialization.
      get { return descriptor; }
    }
    /// <summary>
    /// Backing store for Descriptor, assigned once at the end of the static constructor. It is not
    /// marked readonly, but nothing in this class writes it anywhere else. It therefore holds one
    /// shared instance for the life of the application domain, and every reader of Descriptor gets
    /// that same object.
    /// </summary>
    static pbr::FileDescriptor descriptor;
    /// <summary>
    /// Explicit static constructor, which the runtime runs once under its own lock just before the
    /// first access to any static member. Concurrent first readers of Descriptor therefore wait for
    /// a single build instead of racing. Because the constructor is explicit, initialization is not
    /// moved earlier, so the decoding cost is paid only when the descriptor is first needed. The
    /// steps run in a fixed order: decode the bytes, resolve the dependency descriptors, then build
    /// and store the result.
    /// </summary>
    static S2CReflection() {
      // string.Concat joins the pieces into one base64 text, which is decoded into the bytes of a
      // serialized FileDescriptorProto. The split points between pieces carry no meaning, but each
      // piece must stay in its place and unchanged. A single altered character either makes
      // FromBase64String throw FormatException or produces a schema that no longer lines up with
      // the type map below. Any schema change therefore means replacing this whole string and the
      // type map together, keeping both in the same message order.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CglTMkMucHJvdG8SEExTRW5naW5lUHJvdG9jb2waDVZhckxpc3QucHJvdG8a",
            "EE1vdGlvbk1vZGUucHJvdG8ikgEKCFJvbGVJbmZvEhIKCnJvbGVfaW5kZXgY",
            "ASABKAUSEQoJcm9sZV9mbGFnGAIgASgFEhEKCXJvbGVfbmFtZRgDIAEoCRIT",
            "Cgtyb2xlX3BhcmFtcxgEIAEoCRIPCgdkZWxldGVkGAUgASgIEhMKC2RlbGV0",
            "ZV90aW1lGAYgASgBEhEKCXJvbGVfZ3VpZBgHIAEoAyK1AQoPTG9naW5TdWNj",
            "ZXNzTXNnEg8KB2lzX2ZyZWUYASABKAgSDgoGcG9pbnRzGAIgASgFEgwKBHll",
            "YXIYAyABKAUSDQoFbW9udGgYBCABKAUSCwoDZGF5GAUgASgFEgwKBGhvdXIY",
            "BiABKAUSDgoGbWludXRlGAcgASgFEg4KBnNlY29uZBgIIAEoBRIpCgVyb2xl",
            "cxgJIAMoCzIaLkxTRW5naW5lUHJvdG9jb2wuUm9sZUluZm8iYAoURGVjbGFy",
            "ZVByb3BlcnR5RW50cnkSEQoJcHJvcF9uYW1lGAEgASgJEjUKCXByb3BfdHlw",
            "ZRgCIAEoDjIiLkxTRW5naW5lUHJvdG9jb2wuVmFyTGlzdERhdGFUeXBlcyJU",
            "ChZEZWNsYXJlUHJvcGVyeVRhYmxlTXNnEjoKCnByb3BfdGFibGUYASADKAsy",
            "Ji5MU0VuZ2luZVByb3RvY29sLkRlY2xhcmVQcm9wZXJ0eUVudHJ5InYKF0Rl",
            "Y2xhcmVSZWNvcmRUYWJsZUVudHJ5EhMKC3JlY29yZF9uYW1lGAEgASgJEg8K",
            "B2NvbHVtbnMYAiABKAUSNQoJY29sX3R5cGVzGAMgAygOMiIuTFNFbmdpbmVQ",
            "cm90b2NvbC5WYXJMaXN0RGF0YVR5cGVzIlkKFURlY2xhcmVSZWNvcmRUYWJs",
            "ZU1zZxJACg1yZWNvcmRfdGFibGVzGAEgAygLMikuTFNFbmdpbmVQcm90b2Nv",
            "bC5EZWNsYXJlUmVjb3JkVGFibGVFbnRyeSJVChBTZXRQcm9wZXJ0eUVudHJ5",
            "EhIKCnByb3BfaW5kZXgYASABKAUSLQoKcHJvcF92YWx1ZRgCIAEoCzIZLkxT",
            "RW5naW5lUHJvdG9jb2wuVmFyRGF0YSJsCg1FbnRlclNjZW5lTXNnEg4KBm9i",
            "al9pZBgBIAEoAxIUCgxzY2VuZV9jZmdfaWQYAiABKAUSNQoJb2JqX3Byb3Bz",
            "GAMgAygLMiIuTFNFbmdpbmVQcm90b2NvbC5TZXRQcm9wZXJ0eUVudHJ5IjYK",
            "CFBvc2l0aW9uEgkKAXgYASABKAISCQoBeRgCIAEoAhIJCgF6GAMgASgCEgkK",
            "AW8YBCABKAIioAEKCE1vdmVEZXN0EgkKAXgYASABKAISCQoBeRgCIAEoAhIJ",
            "CgF6GAMgASgCEgkKAW8YBCABKAISEgoKbW92ZV9zcGVlZBgFIAEoAhIUCgxy",
            "b3RhdGVfc3BlZWQYBiABKAISEgoKanVtcF9zcGVlZBgHIAEoAhIqCgRtb2Rl",
            "GAggASgOMhwuTFNFbmdpbmVQcm90b2NvbC5Nb3Rpb25Nb2RlIsYBChFBZGRT",
            "Y2VuZU9iamVjdE1zZxIOCgZvYmpfaWQYASABKAMSEgoKb2JqX2NmZ19pZBgC",
            "IAEoBRIsCghQb3NpdGlvbhgDIAEoCzIaLkxTRW5naW5lUHJvdG9jb2wuUG9z",
            "aXRpb24SKAoEZGVzdBgEIAEoCzIaLkxTRW5naW5lUHJvdG9jb2wuTW92ZURl",
            "c3QSNQoJb2JqX3Byb3BzGAUgAygLMiIuTFNFbmdpbmVQcm90b2NvbC5TZXRQ",
            "cm9wZXJ0eUVudHJ5IiYKFFJlbW92ZVNjZW5lT2JqZWN0TXNnEg4KBm9ial9p",
            "ZBgBIAEoAyJMChNTZXRTY2VuZVByb3BlcnR5TXNnEjUKCW9ial9wcm9wcxgB",
            "IAMoCzIiLkxTRW5naW5lUHJvdG9jb2wuU2V0UHJvcGVydHlFbnRyeSJbChJT",
            "ZXRPYmplY3RQcm9wRW50cnkSDgoGb2JqX2lkGAEgASgDEjUKCW9ial9wcm9w",
            "cxgCIAMoCzIiLkxTRW5naW5lUHJvdG9jb2wuU2V0UHJvcGVydHlFbnRyeSKJ",
            "AQoUU2V0T2JqZWN0UHJvcGVydHlNc2cSNAoLb2JqX2lkX3R5cGUYASABKA4y",
            "Hy5MU0VuZ2luZVByb3RvY29sLk9iamVjdElEVHlwZXMSOwoNc2V0X3Byb3Bf",
            "aW5mbxgCIAEoCzIkLkxTRW5naW5lUHJvdG9jb2wuU2V0T2JqZWN0UHJvcEVu",
            "dHJ5In0KDUNyZWF0ZVZpZXdNc2cSDwoHdmlld19pZBgBIAEoBRIQCghjYXBh",
            "Y2l0eRgCIAEoBRISCgpvYmpfY2ZnX2lkGAMgASgFEjUKCW9ial9wcm9wcxgE",
            "IAMoCzIiLkxTRW5naW5lUHJvdG9jb2wuU2V0UHJvcGVydHlFbnRyeSIgCg1E",
            "ZWxldGVWaWV3TXNnEg8KB3ZpZXdfaWQYASABKAUiWwoRU2V0Vmlld1Byb3Bl",
            "cnlNc2cSDwoHdmlld19pZBgBIAEoBRI1CglvYmpfcHJvcHMYAiADKAsyIi5M",
            "U0VuZ2luZVByb3RvY29sLlNldFByb3BlcnR5RW50cnkiegoKVmlld0FkZE1z",
            "ZxIPCgd2aWV3X2lkGAEgASgFEhEKCW9ial9pbmRleBgCIAEoBRIRCgljb25m",
            "aWdfaWQYAyABKAUSNQoJb2JqX3Byb3BzGAQgAygLMiIuTFNFbmdpbmVQcm90",
            "b2NvbC5TZXRQcm9wZXJ0eUVudHJ5IjMKDVZpZXdSZW1vdmVNc2cSDwoHdmll",
            "d19pZBgBIAEoBRIRCglvYmpfaW5kZXgYAiABKAUiTgoNVmlld0NoYW5nZU1z",
            "ZxIPCgd2aWV3X2lkGAEgASgFEhUKDW9sZF9vYmpfaW5kZXgYAiABKAUSFQoN",
            "bmV3X29ial9pbmRleBgDIAEoBSJsCg5SZWNvcmRPcFRhcmdldBI0CgtvYmpf",
            "aWRfdHlwZRgBIAEoDjIfLkxTRW5naW5lUHJvdG9jb2wuT2JqZWN0SURUeXBl",
            "cxIOCgZvYmpfaWQYAiABKAMSFAoMcmVjb3JkX2luZGV4GAMgASgFIpABCg9S",
            "ZWNvcmRBZGRSb3dNc2cSMAoGcmVjb3JkGAEgASgLMiAuTFNFbmdpbmVQcm90",
            "b2NvbC5SZWNvcmRPcFRhcmdldBILCgNyb3cYAiABKAUSEQoJcm93X2NvdW50",
            "GAMgASgFEisKBGRhdGEYBCABKAsyHS5MU0VuZ2luZVByb3RvY29sLlZhckRh",
            "dGFMaXN0IlMKElJlY29yZFJlbW92ZVJvd01zZxIwCgZyZWNvcmQYASABKAsy",
            "IC5MU0VuZ2luZVByb3RvY29sLlJlY29yZE9wVGFyZ2V0EgsKA3JvdxgCIAEo",
            "BSJcCg5TZXRSZWNvcmRFbnRyeRILCgNyb3cYASABKAUSDgoGY29sdW1uGAIg",
            "ASgFEi0KCnByb3BfdmFsdWUYAyABKAsyGS5MU0VuZ2luZVByb3RvY29sLlZh",
            "ckRhdGEidQoRUmVjb3JkU2V0VmFsdWVNc2cSMAoGcmVjb3JkGAEgASgLMiAu",
            "TFNFbmdpbmVQcm90b2NvbC5SZWNvcmRPcFRhcmdldBIuCgRkYXRhGAIgAygL",
            "MiAuTFNFbmdpbmVQcm90b2NvbC5TZXRSZWNvcmRFbnRyeSJCCg5SZWNvcmRD",
            "bGVhck1zZxIwCgZyZWNvcmQYASABKAsyIC5MU0VuZ2luZVByb3RvY29sLlJl",
            "Y29yZE9wVGFyZ2V0IkEKD1NlcnZlckN1c3RvbU1zZxIuCgtjdXN0b21fYXJn",
            "cxgBIAEoCzIZLkxTRW5naW5lUHJvdG9jb2wuVmFyTGlzdCJLCgtSZWxvY2F0",
            "ZU1zZxIOCgZvYmpfaWQYASABKAMSLAoIcG9zaXRpb24YAiABKAsyGi5MU0Vu",
            "Z2luZVByb3RvY29sLlBvc2l0aW9uIkMKB01vdmVNc2cSDgoGb2JqX2lkGAEg",
            "ASgDEigKBGRlc3QYAiABKAsyGi5MU0VuZ2luZVByb3RvY29sLk1vdmVEZXN0",
            "IjwKDE11bHRpTW92ZU1zZxIsCgltb3ZlX21zZ3MYASADKAsyGS5MU0VuZ2lu",
            "ZVByb3RvY29sLk1vdmVNc2ciVgoVU2V0TXVsdGlPYmplY3RQcm9wTXNnEj0K",
            "DXNldF9wcm9wX21zZ3MYASADKAsyJi5MU0VuZ2luZVByb3RvY29sLlNldE9i",
            "amVjdFByb3BlcnR5TXNnIlMKFkFkZE11bHRpU2NlbmVPYmplY3RNc2cSOQoM",
            "YWRkX29ial9tc2dzGAEgAygLMiMuTFNFbmdpbmVQcm90b2NvbC5BZGRTY2Vu",
            "ZU9iamVjdE1zZyJcChlSZW1vdmVNdWx0aVNjZW5lT2JqZWN0TXNnEj8KD3Jl",
            "bW92ZV9vYmpfbXNncxgBIAMoCzImLkxTRW5naW5lUHJvdG9jb2wuUmVtb3Zl",
            "U2NlbmVPYmplY3RNc2ciKAoSU2VydmVyRXJyb3JDb2RlTXNnEhIKCmVycm9y",
            "X2NvZGUYASABKAUiCQoHSWRsZU1zZyJKCg1Mb2dpblF1ZXVlTXNnEhIKCnF1",
            "ZXVlX3R5cGUYASABKAUSEAoIY3Vycl9wb3MYAiABKAUSEwoLcHJpb3JfY291",
            "bnQYAyABKAUiHwoOTG9naW5TdHJpbmdNc2cSDQoFdG9rZW4YAiABKAkqRQoN",
            "T2JqZWN0SURUeXBlcxIPCgtTY2VuZU9iamVjdBAAEg4KClZpZXdPYmplY3QQ",
            "ARIJCgVTY2VuZRACEggKBFZpZXcQA2IGcHJvdG8z"));
      // Builds the descriptor from the bytes, the dependency descriptors and the type map. Reading
      // VarListReflection.Descriptor and MotionModeReflection.Descriptor here forces those classes
      // to initialize first, and the library expects this array to match the imports recorded in
      // the bytes. The map lists the single top-level enum, ObjectIDTypes, then one entry per
      // message in the order the bytes declare them. Each property-name array lines up by position
      // with its message's fields; for example, Position maps X, Y, Z and O to its four fields in
      // turn. The trailing nulls mean no oneofs, nested enums or nested messages, and IdleMsg also
      // passes null names.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::RenteRen.VarListReflection.Descriptor, global::RenteRen.MotionModeReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::RenteRen.ObjectIDTypes), }, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::RenteRen.RoleInfo), global::RenteRen.RoleInfo.Parser, new[]{ "RoleIndex", "RoleFlag", "RoleName", "RoleParams", "Deleted", "DeleteTime", "RoleGuid" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RenteRen.LoginSuccessMsg), global::RenteRen.LoginSuccessMsg.Parser, new[]{ "IsFree", "Points", "Year", "Month", "Day", "Hour", "Minute", "Second", "Roles" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RenteRen.DeclarePropertyEntry), global::RenteRen.DeclarePropertyEntry.Parser, new[]{ "PropName", "PropType" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RenteRen.DeclareProperyTableMsg), global::RenteRen.DeclareProperyTableMsg.Parser, new[]{ "PropTable" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RenteRen.DeclareRecordTableEntry), global::RenteRen.DeclareRecordTableEntry.Parser, new[]{ "RecordName", "Columns", "ColTypes" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RenteRen.DeclareRecordTableMsg), global::RenteRen.DeclareRecordTableMsg.Parser, new[]{ "RecordTables" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RenteRen.SetPropertyEntry), global::RenteRen.SetPropertyEntry.Parser, new[]{ "PropIndex", "PropValue" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RenteRen.EnterSceneMsg), global::RenteRen.EnterSceneMsg.Parser, new[]{ "ObjId", "SceneCfgId", "ObjProps" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RenteRen.Position), global::RenteRen.Position.Parser, new[]{ "X", "Y", "Z", "O" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RenteRen.MoveDest), global::RenteRen.MoveDest.Parser, new[]{ "X", "Y", "Z", "O", "MoveSpeed", "RotateSpeed", "JumpSpeed", "Mode" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RenteRen.AddSceneObjectMsg), global::RenteRen.AddSceneObjectMsg.Parser, new[]{ "ObjId", "ObjCfgId", "Position", "Dest", "ObjProps" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RenteRen.RemoveSceneObjectMsg), global::RenteRen.RemoveSceneObjectMsg.Parser, new[]{ "ObjId" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RenteRen.SetScenePropertyMsg), global::RenteRen.SetScenePropertyMsg.Parser, new[]{ "ObjProps" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RenteRen.SetObjectPropEntry), global::RenteRen.SetObjectPropEntry.Parser, new[]{ "ObjId", "ObjProps" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RenteRen.SetObjectPropertyMsg), global::RenteRen.SetObjectPropertyMsg.Parser, new[]{ "ObjIdType", "SetPropInfo" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RenteRen.CreateViewMsg), global::RenteRen.CreateViewMsg.Parser, new[]{ "ViewId", "Capacity", "ObjCfgId", "ObjProps" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RenteRen.DeleteViewMsg), global::RenteRen.DeleteViewMsg.Parser, new[]{ "ViewId" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RenteRen.SetViewProperyMsg), global::RenteRen.SetViewProperyMsg.Parser, new[]{ "ViewId", "ObjProps" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RenteRen.ViewAddMsg), global::RenteRen.ViewAddMsg.Parser, new[]{ "ViewId", "ObjIndex", "ConfigId", "ObjProps" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RenteRen.ViewRemoveMsg), global::RenteRen.ViewRemoveMsg.Parser, new[]{ "ViewId", "ObjIndex" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RenteRen.ViewChangeMsg), global::RenteRen.ViewChangeMsg.Parser, new[]{ "ViewId", "OldObjIndex", "NewObjIndex" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RenteRen.RecordOpTarget), global::RenteRen.RecordOpTarget.Parser, new[]{ "ObjIdType", "ObjId", "RecordIndex" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RenteRen.RecordAddRowMsg), global::RenteRen.RecordAddRowMsg.Parser, new[]{ "Record", "Row", "RowCount", "Data" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RenteRen.RecordRemoveRowMsg), global::RenteRen.RecordRemoveRowMsg.Parser, new[]{ "Record", "Row" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RenteRen.SetRecordEntry), global::RenteRen.SetRecordEntry.Parser, new[]{ "Row", "Column", "PropValue" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RenteRen.RecordSetValueMsg), global::RenteRen.RecordSetValueMsg.Parser, new[]{ "Record", "Data" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RenteRen.RecordClearMsg), global::RenteRen.RecordClearMsg.Parser, new[]{ "Record" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RenteRen.ServerCustomMsg), global::RenteRen.ServerCustomMsg.Parser, new[]{ "CustomArgs" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RenteRen.RelocateMsg), global::RenteRen.RelocateMsg.Parser, new[]{ "ObjId", "Position" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RenteRen.MoveMsg), global::RenteRen.MoveMsg.Parser, new[]{ "ObjId", "Dest" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RenteRen.MultiMoveMsg), global::RenteRen.MultiMoveMsg.Parser, new[]{ "MoveMsgs" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RenteRen.SetMultiObjectPropMsg), global::RenteRen.SetMultiObjectPropMsg.Parser, new[]{ "SetPropMsgs" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RenteRen.AddMultiSceneObjectMsg), global::RenteRen.AddMultiSceneObjectMsg.Parser, new[]{ "AddObjMsgs" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RenteRen.RemoveMultiSceneObjectMsg), global::RenteRen.RemoveMultiSceneObjectMsg.Parser, new[]{ "RemoveObjMsgs" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RenteRen.ServerErrorCodeMsg), global::RenteRen.ServerErrorCodeMsg.Parser, new[]{ "ErrorCode" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RenteRen.IdleMsg), global::RenteRen.IdleMsg.Parser, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RenteRen.LoginQueueMsg), global::RenteRen.LoginQueueMsg.Parser, new[]{ "QueueType", "CurrPos", "PriorCount" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RenteRen.LoginStringMsg), global::RenteRen.LoginStringMsg.Parser, new[]{ "Token" }, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
