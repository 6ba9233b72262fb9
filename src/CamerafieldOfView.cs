using UnityEngine;
using XLua;

/// <summary>
/// Widens the perspective field of view on screens narrower than the design aspect so content is
/// not cropped sideways.
/// </summary>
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
		float num = this.designWidth / this.designHeight;
		float num2 = (float)Screen.width / (float)Screen.height;
		if (num2 < num)
		{
			// Example: design 16:9 (1.778) on a 4:3 screen (1.333) gives 1 - 0.75 = 0.25, so a 60
			// degree view becomes 75.
			float num3 = 1f - num2 / num;
			this.uicamera.fieldOfView += this.beginScale * num3;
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
