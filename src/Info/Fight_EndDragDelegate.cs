/*
 * A drag-end callback that receives the dragged object and the object it was dropped on.
 */
using UnityEngine;

namespace Info
{
	public delegate void EndDragDelegate(GameObject dragObject, GameObject dropObject);
}
