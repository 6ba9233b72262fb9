// Stand-in for UnityEngine.Shader (engine stand-in): a shader is just its name.
namespace UnityEngine
{
    public class Shader : Object
    {
        private Shader() { }

        public static Shader Find(string name) { return new Shader { name = name }; }
    }
}
