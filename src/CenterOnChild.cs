/*
 * Scrolls this transform's children upward in steps and recycles them. Each public CenterOn call
 * moves the container by the given speed. Once 120 units have built up, the first child moves to
 * the end of the sibling order and drops 1200 units, and onChildCenterFinished then receives the
 * new first child. Start records every child's starting local position. The ScrollView rectangle,
 * converted to world space, supplies the centre passed to the private CenterOn.
 */
using UnityEngine;

public class CenterOnChild : MonoBehaviour
{
	public enum Movement
	{
		Horizontal,
		Vertical
	}

	public RectTransform ScrollView;

	private GameObject m_centeredObject;

	private Vector3[] m_startPositions;

	private float m_scrolledDistance;

	/// <summary>
	/// WorldCorners reuses this array on every call, so the next read overwrites the array it
	/// returned before.
	/// </summary>
	private Vector3[] m_corners = new Vector3[4];

	public CenterOnChild.Movement movement;

	public OnChildCenterHandler onChildCenterFinished;

	public GameObject centeredObject
	{
		get
		{
			return this.m_centeredObject;
		}
	}

	private void Start()
	{
		int childCount = base.transform.childCount;
		this.m_startPositions = new Vector3[childCount];
		for (int i = 0; i < childCount; i++)
		{
			Transform child = base.transform.GetChild(i);
			this.m_startPositions[i] = child.localPosition;
		}
	}

	public void Recenter()
	{
	}

	private void CenterOn(Transform target, Vector3 panelCenter, float speed)
	{
		if (target != null && this.ScrollView != null)
		{
			float y = base.transform.localPosition.y + speed;
			base.transform.localPosition = new Vector3(base.transform.localPosition.x, y, 0f);
			this.m_scrolledDistance += speed;
			// The total is reset to zero rather than reduced by 120, so any overshoot is dropped:
			// at speed 50 the totals go 50, 100, 150 and then restart at 0.
			if (this.m_scrolledDistance >= 120f)
			{
				this.m_scrolledDistance = 0f;
				Transform child = base.transform.GetChild(0);
				child.SetAsLastSibling();
				child.localPosition = new Vector3(0f, child.localPosition.y - 1200f, 0f);
				if (this.onChildCenterFinished != null)
				{
					this.onChildCenterFinished(base.transform.GetChild(0).gameObject);
				}
			}
		}
		else
		{
			this.m_centeredObject = null;
		}
	}

	public void CenterOn(Transform target, float speed)
	{
		if (this.ScrollView != null)
		{
			Vector3[] worldCorners = this.WorldCorners;
			Vector3 panelCenter = (worldCorners[2] + worldCorners[0]) * 0.5f;
			this.CenterOn(target, panelCenter, speed);
		}
	}

	private Vector3[] WorldCorners
	{
		get
		{
			// Corners are built around the origin in the order bottom-left, top-left, top-right,
			// bottom-right. They are then shifted by the anchored position and mapped through this
			// object's transform rather than the ScrollView's, so indices 0 and 2 are opposite
			// corners.
			Vector2 sizeDelta = this.ScrollView.sizeDelta;
			float left = -0.5f * sizeDelta.x;
			float bottom = -0.5f * sizeDelta.y;
			float right = left + sizeDelta.x;
			float top = bottom + sizeDelta.y;
			Vector3[] localCorners = new Vector3[]
			{
				new Vector3(left, bottom),
				new Vector3(left, top),
				new Vector3(right, top),
				new Vector3(right, bottom)
			};
			Vector3 anchoredPosition3D = this.ScrollView.anchoredPosition3D;
			localCorners[0] += anchoredPosition3D;
			localCorners[1] += anchoredPosition3D;
			localCorners[2] += anchoredPosition3D;
			localCorners[3] += anchoredPosition3D;
			this.m_corners[0] = base.transform.TransformPoint(localCorners[0]);
			this.m_corners[1] = base.transform.TransformPoint(localCorners[1]);
			this.m_corners[2] = base.transform.TransformPoint(localCorners[2]);
			this.m_corners[3] = base.transform.TransformPoint(localCorners[3]);
			return this.m_corners;
		}
	}
}
