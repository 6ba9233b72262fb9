/*
 * Builds, once per process, the protobuf file descriptor that describes the MotionMode enum. The
 * static constructor decodes the embedded base64 descriptor bytes and passes them, with no
 * dependency files, to FromGeneratedCode. That call registers MotionMode as the only CLR enum
 * type, with no message types.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace RenteRen {

  /// <summary>Holder for reflection information generated from MotionMode.proto</summary>
  public static class MotionModeReflection {

    #region Descriptor
    /// <summary>File descriptor for MotionMode.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    private static pbr::FileDescriptor descriptor;

    static MotionModeReflection() {
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChBNb3Rpb25Nb2RlLnByb3RvEhBMU0VuZ2luZVByb3RvY29sKi4KCk1vdGlv",
            "bk1vZGUSCAoEU1RPUBAAEggKBE1PVkUQARIMCghSRUxPQ0FURRAEQguqAghS",
            "ZW50ZVJlbmIGcHJvdG8z"));
      // The Descriptor getter relies on this assignment. The static constructor runs before any
      // static member is first used, so the getter never reads null.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::RenteRen.MotionMode), }, null, null));
    }
    #endregion

  }
}

#endregion Designer generated code
