/*
 * Builds, once per process, the protobuf file descriptor shared by the VarData, VarDataList,
 * VarListItem and VarList messages and the VarListDataTypes enum. It does this from base64 bytes
 * embedded in the static constructor. Each message's static Descriptor reads its own entry from
 * here by position.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace RenteRen {

  /// <summary>Holder for reflection information generated from VarList.proto</summary>
  public static class VarListReflection {

    #region Descriptor
    /// <summary>File descriptor for VarList.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Reading this runs the static constructor first, so the descriptor is built on first use.
      get { return descriptor; }
    }
    private static pbr::FileDescriptor descriptor;

    static VarListReflection() {
      // FromBase64String throws FormatException on malformed text, which surfaces as a
      // TypeInitializationException on every later use of the class.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "Cg1WYXJMaXN0LnByb3RvEhBMU0VuZ2luZVByb3RvY29sIpoBCgdWYXJEYXRh",
            "EhcKB2ludF92YWwYASABKAVSBmludFZhbBIbCglpbnQ2NF92YWwYAiABKANS",
            "CGludDY0VmFsEhsKCWZsb2F0X3ZhbBgDIAEoAlIIZmxvYXRWYWwSHQoKZG91",
            "YmxlX3ZhbBgEIAEoAVIJZG91YmxlVmFsEh0KCnN0cmluZ192YWwYBSABKAlS",
            "CXN0cmluZ1ZhbCI8CgtWYXJEYXRhTGlzdBItCgRhcmdzGAEgAygLMhkuTFNF",
            "bmdpbmVQcm90b2NvbC5WYXJEYXRhUgRhcmdzItYBCgtWYXJMaXN0SXRlbRI2",
            "CgR0eXBlGAEgASgOMiIuTFNFbmdpbmVQcm90b2NvbC5WYXJMaXN0RGF0YVR5",
            "cGVzUgR0eXBlEhcKB2ludF92YWwYAiABKAVSBmludFZhbBIbCglpbnQ2NF92",
            "YWwYAyABKANSCGludDY0VmFsEhsKCWZsb2F0X3ZhbBgEIAEoAlIIZmxvYXRW",
            "YWwSHQoKZG91YmxlX3ZhbBgFIAEoAVIJZG91YmxlVmFsEh0KCnN0cmluZ192",
            "YWwYBiABKAlSCXN0cmluZ1ZhbCI8CgdWYXJMaXN0EjEKBGFyZ3MYASADKAsy",
            "HS5MU0VuZ2luZVByb3RvY29sLlZhckxpc3RJdGVtUgRhcmdzKngKEFZhckxp",
            "c3REYXRhVHlwZXMSCwoHVW5rbm93bhAAEggKBEJ5dGUQARIICgRXb3JkEAIS",
            "CQoFRHdvcmQQAxIJCgVRd29yZBAEEgoKBk9iamVjdBAFEgkKBUZsb2F0EAYS",
            "CgoGRG91YmxlEAcSCgoGU3RyaW5nEAhCC6oCCFJlbnRlUmVuYgZwcm90bzM="));
      // The empty array means no other file descriptors are imported. The message entries must
      // stay in this order because each message class looks itself up by index, with VarListItem
      // at MessageTypes[2]. Each name list maps that message's fields to its C# properties.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::RenteRen.VarListDataTypes), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::RenteRen.VarData), global::RenteRen.VarData.Parser, new[]{ "IntVal", "Int64Val", "FloatVal", "DoubleVal", "StringVal" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RenteRen.VarDataList), global::RenteRen.VarDataList.Parser, new[]{ "Args" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RenteRen.VarListItem), global::RenteRen.VarListItem.Parser, new[]{ "Type", "IntVal", "Int64Val", "FloatVal", "DoubleVal", "StringVal" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RenteRen.VarList), global::RenteRen.VarList.Parser, new[]{ "Args" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
