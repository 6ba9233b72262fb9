/*
 * Sets the attached camera's field of view once at start. It is widened in proportion to how much
 * narrower the screen is than the design aspect, and otherwise reset to the value read in Awake.
 */
using UnityEngine;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class CamerafieldOfView : MonoBehaviour
{
	private Camera uicamera;

	public float designWidth = 1920f;

	public float designHeight = 1080f;

	private float beginScale;

	private void Awake()
	{
		this.uicamera = base.transform.GetComponent<Camera>();
		this.beginScale = this.uicamera.fieldOfView;
	}

	private void Start()
	{
		float designAspect = this.designWidth / this.designHeight;
		float screenAspect = (float)Screen.width / (float)Screen.height;
		if (screenAspect < designAspect)
		{
			// Example: a 4:3 screen against a 16:9 design gives 1 - 1.333/1.778 = 0.25, so a
			// starting 60 becomes 75.
			float widenFactor = 1f - screenAspect / designAspect;
			this.uicamera.fieldOfView += this.beginScale * widenFactor;
		}
		else
		{
			this.uicamera.fieldOfView = this.beginScale;
		}
	}

	private void Update()
	{
	}
}
