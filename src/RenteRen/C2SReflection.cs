/*
 * Builds, once, the reflection descriptor for the client-to-server messages and links each message
 * class to its parser and property names. The static constructor decodes the embedded descriptor
 * bytes and resolves them against the VarList descriptor they depend on. The message classes reach
 * the result through their Descriptor properties, by index.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace RenteRen {

  /// <summary>Holder for reflection information generated from C2S.proto</summary>
  public static class C2SReflection {

    #region Descriptor
    /// <summary>File descriptor for C2S.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Reading this runs the static constructor first, so the descriptor exists before any
      // message class asks for its entry.
      get { return descriptor; }
    }
    /// <summary>
    /// Set only by the static constructor and never reassigned afterward.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    static C2SReflection() {
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CglDMlMucHJvdG8SEExTRW5naW5lUHJvdG9jb2waDVZhckxpc3QucHJvdG8i",
            "OQoPTG9naW5SZXF1ZXN0TXNnEg8KB2FjY291bnQYASABKAkSFQoNYWNjb3Vu",
            "dF90b2tlbhgCIAEoCSJtChRDcmVhdGVSb2xlUmVxdWVzdE1zZxISCgpyb2xl",
            "X2luZGV4GAEgASgFEhEKCXJvbGVfbmFtZRgCIAEoCRIuCgtjdXN0b21fYXJn",
            "cxgDIAEoCzIZLkxTRW5naW5lUHJvdG9jb2wuVmFyTGlzdCIkChRDaG9vc2VS",
            "b2xlUmVxdWVzdE1zZxIMCgRuYW1lGAEgASgJIiQKFERlbGV0ZVJvbGVSZXF1",
            "ZXN0TXNnEgwKBG5hbWUYASABKAkiEAoOQ2xpZW50UmVhZHlNc2ciQQoPQ2xp",
            "ZW50Q3VzdG9tTXNnEi4KC2N1c3RvbV9hcmdzGAEgASgLMhkuTFNFbmdpbmVQ",
            "cm90b2NvbC5WYXJMaXN0QguqAghSZW50ZVJlbmIGcHJvdG8z"));
      // Entries follow the file's message order, and the classes' MessageTypes indices depend on
      // that order: CreateRoleRequestMsg is 1, ChooseRoleRequestMsg 2, ClientReadyMsg 4 and
      // ClientCustomMsg 5. Each names array must match that class's property names. ClientReadyMsg
      // passes null because it has no properties.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::RenteRen.VarListReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::RenteRen.LoginRequestMsg), global::RenteRen.LoginRequestMsg.Parser, new[]{ "Account", "AccountToken" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RenteRen.CreateRoleRequestMsg), global::RenteRen.CreateRoleRequestMsg.Parser, new[]{ "RoleIndex", "RoleName", "CustomArgs" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RenteRen.ChooseRoleRequestMsg), global::RenteRen.ChooseRoleRequestMsg.Parser, new[]{ "Name" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RenteRen.DeleteRoleRequestMsg), global::RenteRen.DeleteRoleRequestMsg.Parser, new[]{ "Name" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RenteRen.ClientReadyMsg), global::RenteRen.ClientReadyMsg.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::RenteRen.ClientCustomMsg), global::RenteRen.ClientCustomMsg.Parser, new[]{ "CustomArgs" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
