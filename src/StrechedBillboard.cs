using UnityEngine;

// 拉长的公告板
public class StrechedBillboard : MonoBehaviour
{
	private Transform parent;
	private Transform transCache;
	// Use this for initialization
	void Start ()
	{
		parent = transform.parent;
		transCache = transform;
	}
	
	// Update is called once per frame
	void Update ()
	{
		Camera cam = Camera.main;

		if (cam == null)
			return;

		Vector3 hiX = parent.forward; // 得到高度的方向
		hiX.Normalize();

		// cross：从相机位置到目标点的射线
		Vector3 cross = transCache.position - cam.transform.position;

		Vector3 cameraX = Vector3.Cross(hiX, cross);	// 只取X轴方向
		cameraX.Normalize();

		Vector3 cameraZ = Vector3.Cross(cameraX, hiX);	// 与X轴垂直，为Z轴方向；
		cameraZ.Normalize();	// 规格化
		transCache.rotation = Quaternion.LookRotation(cameraZ, hiX);								// 生成面向于该物体的旋转
	}
}
