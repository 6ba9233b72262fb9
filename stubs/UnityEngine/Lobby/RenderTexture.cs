// Stand-in for UnityEngine.RenderTexture (engine stand-in): a texture's stored settings; nothing is
// rendered into it.
namespace UnityEngine
{
    public class RenderTexture : Texture
    {
        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        public bool useMipMap { get; set; }
        public int anisoLevel { get; set; }
        public int antiAliasing { get; set; } = 1;

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
            this.format = format;
        }
    }
}
