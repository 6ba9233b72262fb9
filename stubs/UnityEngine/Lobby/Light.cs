// Stand-in for UnityEngine.Light (engine stand-in): the light's stored colour; nothing is lit.
namespace UnityEngine
{
    public class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }
}
