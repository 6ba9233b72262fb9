// Stand-in for UnityEngine.EventSystems.PointerEventData.enterEventCamera (engine stand-in): the
// camera of the object the pointer entered, as the driver sets it (none by default).
namespace UnityEngine.EventSystems
{
    public partial class PointerEventData
    {
        public Camera enterEventCamera { get; set; }
    }
}
