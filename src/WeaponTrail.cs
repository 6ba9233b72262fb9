/*
 * Draws a fading ribbon mesh between two moving transforms, the base and tip of a weapon. Each
 * LateUpdate samples both positions, adds points (smoothed along a spline when uStep is above 1),
 * ages and drops expired points, then rebuilds the mesh from the remaining points. Start must run
 * first, because it creates the mesh and adds the renderer components. After emitTime runs out,
 * emission stops and the remaining points are shortened to fit destroyTime. The object then
 * destroys itself when its points run out or destroyTimer reaches zero.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class WeaponTrail : MonoBehaviour {
    /// <summary>
    /// One sample of the blade edge, with the seconds left before it is removed.
    /// </summary>
    private class Point {
        public float lifeTime;
        public Vector3 basePosition;
        public Vector3 tipPosition;
    }

	public bool emit = true;
    public float emitTime = 1.0f;
    public float lifeTime = 1.0f;
    public float destroyTime = 0.2f;
    /// <summary>
    /// Number of points added per frame along the spline; Start raises values below 1 to 1.
    /// </summary>
    public int uStep = 4;
    /// <summary>
    /// Number of quads across the blade between base and tip.
    /// </summary>
    public int vStep = 4;
    public bool autoDestruct = true;
    public Color[] colors;
    public AnimationCurve uvCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));

    public Transform baseTransform;
    public Transform tipTransform;
    public Material material;
    [HideInInspector]
    public bool ignoreTimeScale = false;
    float DeltaTime { get { return ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime; } }

    private Mesh trailMesh;
    /// <summary>
    /// Recent raw samples fed to the spline, capped at five entries by AddPoint.
    /// </summary>
    private Queue<Vector3> lastBasePosition = new Queue<Vector3>();
    private Queue<Vector3> lastTipPosition = new Queue<Vector3>();
    private List<Point> points = new List<Point>();
    /// <summary>
    /// Reused scratch list so that points is not modified while it is being enumerated.
    /// </summary>
    private List<Point> removePoints = new List<Point>();

    private float emitTimer;
    private float destroyTimer;

    void Start() {
        if (baseTransform == null || tipTransform == null) {
            Debug.LogWarning("Cant Find baseTransform and tipTransform while weapon trail start.");
            Destroy(gameObject);
            return;
        }
        emitTimer = emitTime;
        destroyTimer = destroyTime;
        uStep = Mathf.Max(1,uStep);
		vStep = Mathf.Max(1,vStep);
		trailMesh = new Mesh();
		trailMesh.name = "mesh";
		// The mesh vertices are world positions, so this object is expected to keep an identity
		// transform.
		gameObject.AddComponent(typeof(MeshFilter));
        gameObject.GetComponent<MeshFilter>().mesh = trailMesh;
		gameObject.AddComponent(typeof(MeshRenderer));
		gameObject.GetComponent<Renderer>().material = material;
    }

    void OnDestroy() {
        if (trailMesh != null) {
            Destroy(trailMesh);
        }
    }

    void LateUpdate() {
		if (baseTransform == null || tipTransform == null) {
			DestroyImmediate(gameObject);
            return;
        }
        if (emit) {
			// With emitTime at 0 the timer never counts down, so emission never stops on its own.
			if (emitTimer > 0) {
				emitTimer -= DeltaTime;
				if (emitTimer < 0) {
					emit = false;
                    AdjustPointLifeTime();
				}
			}
		}
        
		if (!emit) {
			destroyTimer -= DeltaTime;
			// Without autoDestruct the object stays alive and keeps sampling with
			// destroyTimer-based lifetimes.
			if (points.Count == 0 || destroyTimer <= 0) {
				if (autoDestruct) {
					DestroyImmediate(gameObject);
					return;
				}
			}
		}
        
		AddPoint();
		RemovePoints();
		BuildMesh();
	}

    void AddPoint() {
        var basePosition = baseTransform.position;
        var tipPosition = tipTransform.position;
        lastBasePosition.Enqueue(basePosition);
		lastTipPosition.Enqueue(tipPosition);
		if (lastBasePosition.Count >= 2) {
            if (uStep <= 1) {
                AddNewPoint(basePosition, tipPosition);
            }
            else {
                // The spline is fitted through the whole history, so each frame yields a fresh
                // curve ending at the current sample.
                var newBasePositions = Interpolate.NewCatmullRom(lastBasePosition.ToArray(), uStep - 1, false, 0.6f).ToList();
                var newTipPositions = Interpolate.NewCatmullRom(lastTipPosition.ToArray(), uStep - 1, false, 0.6f).ToList();
                // The previous frame's last uStep points are moved onto the new curve, since its
                // end shifts once a further sample exists.
                if (lastBasePosition.Count > 2 && points.Count >= uStep) {
                    for (var s = uStep; s >= 1; s--) {
                        var point = points[points.Count - s];
                        // For s = uStep..1 this reads the uStep entries just before the final
                        // uStep; the final ones become new points below.
                        point.basePosition = newBasePositions[newBasePositions.Count - uStep - s];
                        point.tipPosition = newTipPositions[newTipPositions.Count - uStep - s];
                    }
                }
                for (var s = uStep; s >= 1; s--) {
                    AddNewPoint(newBasePositions[newBasePositions.Count - s], newTipPositions[newTipPositions.Count - s]);
                }
            }
        }
        else {
            AddNewPoint(basePosition, tipPosition);
        }
        
        if (lastBasePosition.Count > 5) {
            lastBasePosition.Dequeue();
            lastTipPosition.Dequeue();
        }
	}
    void AddNewPoint(Vector3 basePosition, Vector3 tipPosition) {
        Point point = new Point();
        point.basePosition = basePosition;
        point.tipPosition = tipPosition;
        // Points added after emission stops live only as long as the remaining destroy time.
        point.lifeTime = emit ? lifeTime : destroyTimer;
        points.Add(point);
    }

	void RemovePoints() {
		removePoints.Clear();
		foreach (var point in points) {
			point.lifeTime -= DeltaTime;
			if (point.lifeTime <= 0) {
				removePoints.Add(point);
			}
		}
		foreach (var point in removePoints) {
			points.Remove(point);
		}
		if (points.Count == 0 && trailMesh != null) {
			trailMesh.Clear();
		}
	}

    void AdjustPointLifeTime() {
        foreach (var point in points) {
            // Scales each lifetime by (1 - destroyTimer/lifeTime): with lifeTime 1 and destroyTime
            // 0.2, a point with 0.5 left drops to 0.4.
            point.lifeTime -= destroyTimer * point.lifeTime / lifeTime;
        }
    }

	void BuildMesh() {
		if (trailMesh == null) { return; }
		var points = this.points;
		if (points.Count <= 1) { return; }
        
		var vertices = new Vector3[points.Count * (vStep + 1)];
		var uv = new Vector2[points.Count * (vStep + 1)];
		var colors = new Color[points.Count * (vStep + 1)];
		var triangles = new int[(points.Count - 1) * vStep * 6];
        
		for (var i = 0; i < points.Count; i++) {
			var point = points[i];
			// 0 for a fresh point, rising to 1 as it expires.
			var colorRatio = 1 - point.lifeTime / lifeTime;
			var color = Color.Lerp(Color.white, Color.clear, colorRatio);
            if (this.colors != null && this.colors.Length > 0) {
				// Maps age onto the gradient: with 3 colors and ratio 0.75 the value is 1.5, so
				// the lerp runs halfway between colors[1] and colors[2].
				var colorLerpValue = colorRatio * (this.colors.Length - 1);
				var lowerIndex = Mathf.Floor(colorLerpValue);
				var upperIndex = Mathf.Clamp(Mathf.Ceil(colorLerpValue), 1, this.colors.Length - 1);
				var lerpValue = Mathf.InverseLerp(lowerIndex, upperIndex, colorLerpValue);
                
				if (lowerIndex >= this.colors.Length) { lowerIndex = this.colors.Length - 1; }
				if (lowerIndex < 0) { lowerIndex = 0; }
				if (upperIndex >= this.colors.Length) { upperIndex = this.colors.Length - 1; }
				if (upperIndex < 0) { upperIndex = 0; }
                
				color = Color.Lerp(this.colors[(int)lowerIndex], this.colors[(int)upperIndex], lerpValue);
			}
            
			var step = (point.tipPosition - point.basePosition) / vStep;
			// With the default linear curve this reduces to i/count, so the oldest point (index 0)
			// gets u = 0.
			var pointUV = 1 - uvCurve.Evaluate(1 - (float)i / points.Count);
			for (var j = 0; j < vStep; j++) {
				// Each point owns a row of vStep+1 vertices starting at i*(vStep+1); the inner
				// loop rewrites shared vertices with the same values.
				vertices[i * (vStep + 1) + j] = point.basePosition + j * step;
				vertices[i * (vStep + 1) + j + 1] = point.basePosition + (j + 1) * step;
                
				colors[i * (vStep + 1) + j] = color;
				colors[i * (vStep + 1) + j + 1] = color;
                
				uv[i * (vStep + 1) + j] = new Vector2(pointUV, (float)j / vStep);
				uv[i * (vStep + 1) + j + 1] = new Vector2(pointUV, (float)(j + 1) / vStep);
                
				if (i > 0) {
					// Two triangles join vertices j and j+1 of row i-1 to the same vertices of row
					// i; with vStep 4, segment i uses indices from (i-1)*24.
					triangles[(i - 1) * vStep * 6 + j * 6 + 0] = (i - 1) * (vStep + 1) + (j + 1);
					triangles[(i - 1) * vStep * 6 + j * 6 + 1] = (i - 1) * (vStep + 1) + (j + 0);
					triangles[(i - 1) * vStep * 6 + j * 6 + 2] = i * (vStep + 1) + (j + 0);
                    
					triangles[(i - 1) * vStep * 6 + j * 6 + 3] = (i - 1) * (vStep + 1) + (j + 1);
					triangles[(i - 1) * vStep * 6 + j * 6 + 4] = i * (vStep + 1) + (j + 0);
					triangles[(i - 1) * vStep * 6 + j * 6 + 5] = i * (vStep + 1) + (j + 1);
				}
			}
		}
        
		// Clear comes before assigning vertices, so the old triangle indices are never checked
		// against a shorter vertex array.
		trailMesh.Clear();
		trailMesh.vertices = vertices;
		trailMesh.colors = colors;
		trailMesh.uv = uv;
		trailMesh.triangles = triangles;
		trailMesh.RecalculateBounds();
	}
}
