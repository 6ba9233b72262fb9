// Stand-in for UnityEngine.UI.GridLayoutGroup (engine stand-in): nothing is laid out.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class GridLayoutGroup : UIBehaviour
    {
    }
}
