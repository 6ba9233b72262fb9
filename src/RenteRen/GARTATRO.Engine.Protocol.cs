#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace RenteRen {

  /// <summary>
  ///对象类型分类
  /// </summary>
  public enum ObjectIDTypes {
    /// <summary>
    /// Zero is the proto3 default, so an unset or missing type field reads as SceneObject.
    /// </summary>
    [pbr::OriginalName("SceneObject")] SceneObject = 0,
    /// <summary>
    /// These numbers go on the wire; renumbering one breaks decoding unless client and engine
    /// change together.
    /// </summary>
    [pbr::OriginalName("ViewObject")] ViewObject = 1,
    [pbr::OriginalName("Scene")] Scene = 2,
    /// <summary>
    ///视图
    /// </summary>
    [pbr::OriginalName("View")] View = 3,
  }

  /// <summary>
  ///动作模式，有移动和停止二种状态
  /// </summary>
  public enum MotionMode {
    /// <summary>
    ///停止
    /// </summary>
    [pbr::OriginalName("STOP")] Stop = 0,
    /// <summary>
    ///移动
    /// </summary>
    [pbr::OriginalName("MOVE")] Move = 1,
    /// <summary>
    ///位移
    /// </summary>
    [pbr::OriginalName("RELOCATE")] Relocate = 4,
  }

}

#endregion Designer generated code
