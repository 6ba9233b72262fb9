using UnityEngine;
using UnityEngine.UI;

public class MapFogControl : MonoBehaviour {

	public MapImage MapFogImage;
	private float imageHeight;
    private const float halfTexture = 0.5f/*一半像素*/;
// Use this for initialization
	void Start () {
		MapFogImage = gameObject.GetComponent<MapImage>();
        MapFogImage.radius = 1;
		MapFogImage._alpha = 0.4f;
		MapFogImage.GetModifiedMaterial (MapFogImage.material);
		imageHeight = gameObject.GetComponent<RectTransform>().rect.height;
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void SetRadius(float mapRadius)
	{
		//圆的半径与图片的高度比值
        float ratio/*比率*/ = halfTexture / ( imageHeight / 2);
		//当前半径对应的纹理中半径的大小
        //确定可见区域半径
		float radius =  mapRadius * ratio;

        if (radius >= 1)
		{
			MapFogImage.radius = 1;
		}
		else	
		{
            MapFogImage.radius = radius;
		}
        //根据当前材质重新生成修改后的材质
		MapFogImage.GetModifiedMaterial (MapFogImage.material);
	}

    /// <summary>
    /// 根据local pos设置位置
    /// </summary>
    /// <param name="position"></param>
	public void SetPosition(Vector3 position)
	{
		transform.localPosition = position;
    }
}
