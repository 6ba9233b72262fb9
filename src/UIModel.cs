/*
 * Shows a model inside a UI RawImage by having a camera render it into a RenderTexture. Awake
 * builds the texture and the observer bundle info. A Change* call then asks ClientModelManager for
 * a ClientModel. Update keeps calling OnEnable until that model reports isDone, and at that point
 * RenderToTexture points the observer's camera and light at the texture and the image. The camera,
 * light and transform properties store their values and push them onto the camera, entity or
 * object when those exist. For net objects, a client copy of the real object is kept in sync
 * through a property-change callback.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;
using System;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class UIModel : MonoBehaviour, IDragHandler
{
    /// <summary>
    /// Awake lowercases this into the observer bundle path, so "zhanshi_003" becomes
    /// "ui/prefab/zhanshi_003.bundle"; assetName is used unchanged.
    /// </summary>
    public string bundleName = "zhanshi_003";
    public string assetName = "zhanshi_003";
    /// <summary>
    /// Gates only the automatic spin in LateUpdate; dragging still rotates when this is false.
    /// </summary>
    public bool IsSwitch;
    /// <summary>
    /// Scales rotation of obj in degrees: in LateUpdate at 60 fps, 1/60 * 0.5 * 500 ≈ 4.17 degrees
    /// per frame; on drag, 100 px * 0.5 = 50 degrees.
    /// </summary>
    public float rotationspeed = 0.5f;
    /// <summary>
    /// Scales the entity's Orient value: at 60 fps, 1/60 * 0.01 * 500 ≈ 0.083 per frame; on drag,
    /// 100 px * 0.01 = 1.
    /// </summary>
    public float speed = 0.01f;
    /// <summary>
    /// Together with color, this is handed to EnablePerObjectLighting. RenderToTexture overwrites
    /// both from the observer's Light when it has one.
    /// </summary>
    private Vector3 dir = Vector3.down;
    private Color color = Color.red;
    public Vector3 farVector3 = new Vector3(0, 0, 0);
    /// <summary>
    /// Passed to SetOrient with true by Reset; the automatic spin and dragging pass false.
    /// </summary>
    public Vector3 orientVector3 = Vector3.back;
    /// <summary>
    /// Called once the RawImage starts showing the texture.
    /// </summary>
    public UIModelComplete onFinish;
    
    // 模型界面操作参数
    private float orthographicSize = 1.3f;            // 镜头正交大小
    /// <summary>
    /// The stored camera and model values below are kept so they can be set before the camera or
    /// model exists; they are applied once it appears.
    /// </summary>
    private Vector3 m_cameraPos = Vector3.zero;       // 摄像机坐标
    private Vector3 m_cameraRotation = Vector3.zero;  // 摄像机方向向量值
    private Vector3 m_objPos = Vector3.zero;          // 模型坐标
    private Vector3 m_objScale = Vector3.one;         // 模型缩放
    /// <summary>
    /// This flag and rotateObj gate both the automatic spin and drag rotation, for the entity and
    /// the object respectively.
    /// </summary>
    public bool rotateEntity = true;
    public bool rotateObj = true;
    /// <summary>
    /// 对象返回
    /// </summary>
    /// <returns> object.</returns>
    public GameObject GetObj()
    {
        return obj;
    }

    /// <summary>
    /// 销毁静态列表中的RenderTetxure
    /// </summary>
    public static void DestroyAllRenderTextures()
    {
        // Destroys every texture that any instance registered in Awake, whether or not that
        // instance still uses it. Clearing the list afterwards keeps the next call from destroying
        // them again.
        foreach (RenderTexture texture in m_renderTextures)
        {
            Destroy(texture);
        }

        m_renderTextures.Clear();
    }

    /// <summary>
    /// Static, so it is shared by all instances.
    /// </summary>
    private static List<RenderTexture> m_renderTextures = new List<RenderTexture>();
    private GameObject observer;
    private GameObject obj;
    private BaseEntity entity;
    /// <summary>
    /// netobject is the client copy that drives the displayed model. realNetObject is the source
    /// whose property changes are listened to.
    /// </summary>
    private NetObject netobject;
    private NetObject realNetObject;
    private Camera m_camera;
    private RenderTexture renderTexture;
    private RawImage rawImage;
    private Transform cacheTransform;
    /// <summary>
    /// Multiplies only the per-frame spin; drag deltas are applied without it.
    /// </summary>
    private const float SpinSpeed = 500f;
    private Vector2 sizedelta;
    private ClientModel m_clientModel;
    /// <summary>
    /// Set true once rendering has started, which stops Update from polling again.
    /// </summary>
    public bool isDone;
    /// <summary>
    /// Captured in LoadedAsset so Reset can move the entity back.
    /// </summary>
    public Vector3 entityposition;
    public BaseEntity modelEntity
    {
        get { return entity; }
    }
    private ClientModelAssetBundleInfo observerAssetBundleinfo;
    private ClientModelAssetBundleInfo normalAssetBundleinfo;
    private void Awake()
    {
        cacheTransform = transform;
        rawImage = GetComponent<RawImage>();
        // The texture resolution is taken from the image's sizeDelta; a 512x512 rect gives a
        // 512x512 texture with a 24-bit depth buffer. The image stays hidden until RenderToTexture
        // assigns the texture.
        sizedelta = rawImage.rectTransform.sizeDelta;
        rawImage.enabled = false;
        string path = string.Format("ui/prefab/{0}.bundle", bundleName.ToLower());
        observerAssetBundleinfo = new ClientModelAssetBundleInfo();
        observerAssetBundleinfo.bundlePath = path;
        observerAssetBundleinfo.assetName = assetName;

        renderTexture = new RenderTexture((int)sizedelta.x, (int)sizedelta.y, 24, RenderTextureFormat.ARGB32);
        renderTexture.useMipMap = false;
        renderTexture.anisoLevel = 0;
        renderTexture.antiAliasing = 4;
        renderTexture.anisoLevel = 1;

        // 添加到静态列表，便于统一销毁
        m_renderTextures.Add(renderTexture);
    }

    /// <summary>
    /// Polls OnEnable every frame until the ClientModel is ready. Unity also calls OnEnable itself
    /// when the component is enabled.
    /// </summary>
    void Update()
    {
        if (isDone)
        {
            return;
        }

        OnEnable();
    }

    private void OnEnable()
    {
        // Does nothing until a Change* call has set m_clientModel. isDone is set before the
        // coroutine starts, so the coroutine is started only once.
        if (m_clientModel != null && m_clientModel.isDone)
        {
            isDone = true;
            StartCoroutine(RenderToTexture());
        }
    }
    private void LateUpdate()
    {
        if (!IsSwitch)
        {
            return;
        }
        // The entity turns through its Orient value, while obj is rotated about world Y, so each
        // follows its own speed.
        if (entity != null && rotateEntity)
        {
            float orient = entity.Orient;
            orient += Time.deltaTime * speed * SpinSpeed;
            entity.SetOrient(orient, false);
        }

        if (obj != null && rotateObj)
        {
            obj.transform.Rotate(0f, Time.deltaTime * rotationspeed * SpinSpeed, 0f, Space.World);
        }
    }

    /// <summary>
    /// Reads the observer, entity and object from m_clientModel, so a Change* call must have set
    /// it. The stored objPos, cameraRotation and objScale are applied to the new object here.
    /// </summary>
    public void LoadedAsset()
    {
        observer = m_clientModel.observerGameObject;
        entity = m_clientModel.entity;
        if (entity != null)
        {
            entity.EnablePerObjectLighting(dir, color);
 
            entityposition = entity.Position;
        }

        obj = m_clientModel.normalGameObject;
        if (obj != null)
        {
            obj.transform.localPosition = m_objPos;
            // The cameraRotation angles are composed onto the object's current rotation rather
            // than replacing it.
            obj.transform.localRotation = Quaternion.Euler(m_cameraRotation) * obj.transform.localRotation;    // hack
            obj.transform.localScale = m_objScale;
        }
    }

    /// <summary>
    /// Forwards only to the client copy. "Dead" is never forwarded, and nothing is forwarded while
    /// the entity's GameObject is inactive in the hierarchy.
    /// </summary>
    public void SetProperty(string key, object val)
    {
        if (netobject != null)
        {
            if (key == "Dead")
            {
                return;
            }
            if (entity != null && !entity.gameObject.activeInHierarchy)
            {
                return;
            }
            netobject.SetProperty(key, val);
        }
    }

    /// <summary>
    /// Puts the entity back at the position captured in LoadedAsset, with orientVector3 as its
    /// orientation. Puts obj back at objPos; its rotation is left as it is.
    /// </summary>
    public void Reset()
    {
        if (entity != null)
        {
            entity.SetPosition(entityposition);
            entity.SetOrient(orientVector3, true);
        }

        if (obj != null)
        {
            obj.transform.localPosition = m_objPos;
        }
    }

    public float cameraOrthographicSize
    {
        get { return orthographicSize; }
        set 
        {
            orthographicSize = value;
            if (m_camera != null)
            {
                m_camera.orthographicSize = orthographicSize;
            }
        }
    }

    public Vector3 cameraPos
    {
        get { return m_cameraPos; }
        set 
        {
            m_cameraPos = value;
            if (m_camera != null)
            {
                // Moves the camera's parent rather than the camera, matching what RenderToTexture
                // does.
                m_camera.transform.parent.localPosition = m_cameraPos;
            }
        }
    }

    public Vector3 objScale
    {
        get { return m_objScale; }
        set
        {
            m_objScale = value;
            if (obj != null)
            {
                obj.transform.localScale = m_objScale;
            }   
        }
    }

    public Vector3 objPos
    {
        get { return m_objPos; }
        set
        {
            m_objPos = value;
            if (obj != null)
            {
                obj.transform.localPosition = m_objPos;
            }
        }
    }

    public Vector3 cameraRotation
    {
        get { return m_cameraRotation; }
        set
        {
            m_cameraRotation = value;
            if (obj != null)
            {
                // Each assignment composes again, so setting (0,30,0) twice leaves the object
                // turned 60 degrees from where it started.
                obj.transform.localRotation = Quaternion.Euler(m_cameraRotation) * obj.transform.localRotation;    // hack
            }
        }
    }

    /// <summary>
    /// This setter and lightColor each reapply both direction and color to the entity.
    /// </summary>
    public Vector3 lightDir
    {
        get { return dir; }
        set
        {
            dir = value;
            if (entity != null)
            {
                entity.EnablePerObjectLighting(dir, color);
            }
        }
    }

    public Color lightColor
    {
        get { return color; }
        set
        {
            color = value;
            if (entity != null)
            {
                entity.EnablePerObjectLighting(dir, color);
            }
        }
    }

    /// <summary>
    /// Finds the camera and light under the observer and copies the light into lightColor and
    /// lightDir. Sends the camera into renderTexture with the stored size and position, waits a
    /// frame, then shows the texture and calls onFinish.
    /// </summary>
    IEnumerator RenderToTexture()
    {
        if (observer != null)
        {
	        m_camera = observer.GetComponentInChildren<Camera>();
	        m_camera.useOcclusionCulling = false;
	        Light sceneLight = observer.GetComponentInChildren<Light>();
	        if (sceneLight != null)
	        {
	            lightColor = sceneLight.color;
	            // Negating forward gives the direction from the model toward the light, and
	            // assigning it through the property reapplies lighting.
	            lightDir = -sceneLight.transform.forward;
	        }
	
	        if (m_camera != null)
	        {
	            m_camera.targetTexture = renderTexture;
	            m_camera.orthographicSize = orthographicSize;
                m_camera.transform.parent.localPosition = m_cameraPos;
	        }
	
	        // Waiting one frame gives the camera a frame to render into the texture before the
	        // image shows it.
	        yield return null;
	
	        if (rawImage != null)
	        {
	            rawImage.texture = renderTexture;
	            rawImage.enabled = true;
	            // onFinish fires only when both observer and rawImage exist.
	            if (onFinish != null)
	            {
	                onFinish();
	            }
	        }
        }
    }

    /// <summary>
    /// Stops listening to the previous real object and then listens to the new one. With a null
    /// argument the old one is unregistered, but the field keeps it.
    /// </summary>
    private void ValidateNetObj(NetObject newnetobject)
    {
        if (realNetObject != null)
        {
            realNetObject.UnregisterPropertyChange(OnNetObjectPropChangeCallback);
        }
        if (newnetobject != null)
        {
            realNetObject = newnetobject;
            realNetObject.RegisterPropertyChange(OnNetObjectPropChangeCallback);
        }
    }

    private void OnDestroy()
    {
        if (realNetObject != null)
        {
            realNetObject.UnregisterPropertyChange(OnNetObjectPropChangeCallback);
            realNetObject = null;
        }
    }

    /// <summary>
    /// Mirrors each change onto the client copy. A change to MountFacadeState or PetMovement is
    /// then overwritten with 0 or false, so the preview never takes on mount or arena state.
    /// </summary>
    private void OnNetObjectPropChangeCallback(NetObject netObj, string propName, object oldVal, object newVal)
    {
        SetProperty(propName, newVal);
        if (propName == "MountFacadeState")
        {
            SetProperty(propName, 0);
        }

        if (propName == "PetMovement")
        {
            SetProperty(propName, false);
        }
    }

    /// <summary>
    /// Builds a fresh client object with the real object's ConfigID and copies its properties,
    /// records and record changes, then empties buffer_rec. When skilllist is given it replaces
    /// ShortcutRec with one row at index 0.
    /// </summary>
    private void CloneRealNetObject(NetObject realnetobj,List<object> skilllist = null)
    {
        //真实对象监听，切换模型时断开
        ValidateNetObj(realnetobj);
        netobject = NetObjectManager.CreateClientObject(realnetobj.ConfigID);
        NetObject.CopyProperties(netobject, realnetobj);
        NetObject.CopyRecords(netobject, realnetobj);
        NetObject.CopyRecordsChange(netobject, realnetobj);
        netobject.ClearRecord("buffer_rec");
        if (skilllist != null)
        {
            netobject.ClearRecord("ShortcutRec");
            netobject.AddRecordRow("ShortcutRec", 0, skilllist);
        }
        //此刻必须处于非坐骑状态
        netobject.SetProperty("MountFacadeState", 0);

        //不能保持竞技状态
        netobject.SetProperty("PetMovement", false);
    }

    /// <summary>
    /// Skips rebuilding when a copy exists and the new object has the same ConfigID as the current
    /// real one. Because of this, a different object with the same config is not rebound unless
    /// reload is true.
    /// </summary>
    public void ChangeNetObjModel(NetObject netobj, bool reload = false)
    {
        if (netobject != null && realNetObject != null && netobj.ConfigID == realNetObject.ConfigID && !reload)
        {
            return;
        }
        CloneRealNetObject(netobj);

        m_clientModel = ClientModelManager.GetClientModel(cacheTransform,observerAssetBundleinfo, netobject, normalAssetBundleinfo, reload);
    }

    /// <summary>
    /// In the same-config case the existing copy is kept and only ShortcutRec is refreshed from
    /// skillList.
    /// </summary>
    public void ChangeNetObjShowSkillModel(NetObject netobj, List<object> skillList, bool reload = false)
    {
        if (netobject != null && realNetObject != null && netobj.ConfigID == realNetObject.ConfigID && !reload)
        {
            if (skillList != null)
            {
                netobject.ClearRecord("ShortcutRec");
                netobject.AddRecordRow("ShortcutRec", 0, skillList);
            }
            return;
        }
        CloneRealNetObject(netobj, skillList);

        m_clientModel = ClientModelManager.GetClientModel(cacheTransform,observerAssetBundleinfo, netobject, normalAssetBundleinfo, reload);
    }

    /// <summary>
    /// Passes the current netobject, which may still be null, together with the new normal bundle;
    /// reload is always false here.
    /// </summary>
    public void ChangeObjectModel(string _assetName, string _bundlePath)
    {
        normalAssetBundleinfo = new ClientModelAssetBundleInfo();
        normalAssetBundleinfo.bundlePath = _bundlePath;
        normalAssetBundleinfo.assetName = _assetName;

        m_clientModel = ClientModelManager.GetClientModel(cacheTransform, observerAssetBundleinfo,netobject, normalAssetBundleinfo,false);
    }

    # region IDragHandler implementation

    /// <summary>
    /// Drag deltas are applied without Time.deltaTime or SpinSpeed, so rotation follows how far the
    /// pointer moves, not time.
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
        if (entity != null && rotateEntity)
        {
            float orient = entity.Orient;
            orient += eventData.delta.x * speed;
            entity.SetOrient(orient, false);
        }

        if (obj != null && rotateObj)
        {
            obj.transform.Rotate(0f, eventData.delta.x * rotationspeed, 0f, Space.World);
        }
    }

    # endregion
}

/// <summary>
/// The callback type of onFinish.
/// </summary>
public delegate void UIModelComplete();
