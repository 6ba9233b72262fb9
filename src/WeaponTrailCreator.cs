/*
 * Spawns a separate WeaponTrail object each time this component is enabled and copies its
 * inspector settings onto it. The trail is not parented, and it destroys itself on its own
 * schedule.
 */
using UnityEngine;

public class WeaponTrailCreator : MonoBehaviour {
    public Color[] colors;
    public Transform weaponTransform;
    public Transform baseTransform;
    public Transform tipTransform;
	public Material material;

    public bool emit = true;
    public float emitTime = 1.0f;
    public float lifeTime = 1.0f;
    public float destroyTime = 0.2f;
    public int uStep = 4;
    public int vStep = 4;
    public bool autoDestruct = true;
    public AnimationCurve uvCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
	
	void OnEnable() {
		// A new, unparented object at the origin, which matches the world-space vertices the trail
		// builds.
		GameObject trail = new GameObject();
        WeaponTrail trailComponent = trail.AddComponent<WeaponTrail>();
        trailComponent.emit = emit;
        trailComponent.emitTime = emitTime;
        trailComponent.lifeTime = lifeTime;
        trailComponent.destroyTime = destroyTime;
        trailComponent.uStep = uStep;
		trailComponent.vStep = vStep;
        trailComponent.colors = colors;
		trailComponent.baseTransform = baseTransform;
		trailComponent.tipTransform = tipTransform;
        trailComponent.autoDestruct = autoDestruct;
		trailComponent.uvCurve = uvCurve;
		// ignoreTimeScale is not copied, so the spawned trail stays on scaled time.
		trailComponent.material = material;
	}
}
