/*
 * Subclass of the UI Image that writes its radius and _alpha fields into the _Radius and _Alpha
 * shader properties of the material the base Image builds for rendering.
 */
using UnityEngine.UI;

public class MapImage : Image
{
	public float radius;

	public float _alpha;

	public override UnityEngine.Material GetModifiedMaterial(UnityEngine.Material baseMaterial)
	{
		UnityEngine.Material mi = base.GetModifiedMaterial(baseMaterial);

		mi.SetFloat("_Radius", radius);
		mi.SetFloat("_Alpha", _alpha);

		return mi;
	}

	public override UnityEngine.Color color
	{
		get
		{
			return base.color;
		}
		set
		{
			base.color = value;
			GetModifiedMaterial(this.material);
		}
	}
}
