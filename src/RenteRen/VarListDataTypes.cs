/*
 * Names the kinds of value a VarListItem can carry, from Byte through String, as a protobuf enum
 * whose members keep their schema names through OriginalName.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace RenteRen {

  public enum VarListDataTypes {
    /// <summary>
    /// Zero is the default, so an item whose Type is Unknown leaves the field out on the wire.
    /// </summary>
    [pbr::OriginalName("Unknown")] Unknown = 0,
    [pbr::OriginalName("Byte")] Byte = 1,
    [pbr::OriginalName("Word")] Word = 2,
    [pbr::OriginalName("Dword")] Dword = 3,
    [pbr::OriginalName("Qword")] Qword = 4,
    [pbr::OriginalName("Object")] Object = 5,
    [pbr::OriginalName("Float")] Float = 6,
    [pbr::OriginalName("Double")] Double = 7,
    [pbr::OriginalName("String")] String = 8,
  }
}

#endregion Designer generated code
