// Stand-in for UnityEngine enums the game names (Space, KeyCode, CameraClearFlags, PlayMode,
// RenderTextureFormat, AnimatorCullingMode, Rendering.ShadowCastingMode): Unity's values, used members only.
namespace UnityEngine
{
    public enum Space { World = 0, Self = 1 }

    public enum KeyCode { None = 0, A = 97, D = 100, S = 115, W = 119 }

    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    public enum RenderTextureFormat { ARGB32 = 0 }

    public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1, CullCompletely = 2 }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off = 0, On = 1, TwoSided = 2, ShadowsOnly = 3 }
}
