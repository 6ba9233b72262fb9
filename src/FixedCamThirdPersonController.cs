/*
 * Drives a target entity from the horizontal and vertical input axes, taken relative to the
 * camera's facing, and holds the camera at a fixed pitch and yaw around the entity's aim point.
 * Update turns input into move or stop commands and eases the zoom distance. LateUpdate then
 * positions and orients the camera from that eased distance. SetControlTarget must be called
 * first, because Update does nothing until both the entity and the camera are set.
 */
using UnityEngine;
using InControl;
public class FixedCamThirdPersonController : MonoBehaviour{

    public float minDistance = 45f;
    public float maxDistance = 45f;
    public float zoomDampSpeed = 3f;
    public float zoomSpeed = 4f;
    public float lookAtHeight = 0;
    public float yRotation = 270;
    public float xRotation = 60;


    private float distance = 27f;
    private float realDistance = 27f;
    private BaseEntity  entity;
    private Camera mainCamera;
    /// <summary>
    /// Lets Update send StopMove only once, on the first idle frame after movement.
    /// </summary>
    private bool movedLastFrame;

    void Start(){
    }
    public void SetControlTarget(BaseEntity entity,Camera camera)
    {
        this.entity = entity;
        mainCamera = camera;
        camera.useOcclusionCulling = false;
    }

    void Update(){
        if (entity == null || mainCamera == null) return;

        Vector3 move = Vector3.zero;
        move += Vector3.right* InputManager.GetAxis(InputManager.horizontalAxisName);
        move += Vector3.forward * InputManager.GetAxis(InputManager.verticalAxisName);

        if (move == Vector3.zero)
        {
            if (movedLastFrame)
            {
                entity.StopMove();
            }

            movedLastFrame = false;
        }
        else
        {
            Transform camTransform = mainCamera.transform;
            Vector3 forward = camTransform.forward * move.z + camTransform.right * move.x;
            // The target is half a MoveSpeed ahead along the camera-relative direction, and
            // normalizing keeps diagonal input from reaching farther.
            entity.MoveTo(entity.Position + forward.normalized * entity.MoveSpeed * 0.5f, !JoyStickDirectionCtr.isLockDirection);


            movedLastFrame = true;
        }

        // With the default min and max both 45, the clamp pins distance at 45 whatever the zoom
        // input, so realDistance eases from 27 toward 45.
        distance = Mathf.Clamp(distance - InputManager.GetAxis(InputManager.zoomAxisName) * zoomSpeed, minDistance, maxDistance);
        realDistance = Mathf.Lerp(realDistance, distance, Time.deltaTime * zoomDampSpeed);
    }


    void LateUpdate()
    {   
        // With xRotation 60, the height is sin 60 × distance and the horizontal radius is cos 60 ×
        // distance, split between x and z by yRotation.
        float z0 = Mathf.Cos(xRotation * Mathf.Deg2Rad) * realDistance;
        float x1 = Mathf.Cos(yRotation * Mathf.Deg2Rad) * z0;
        float z1 = Mathf.Sin(yRotation * Mathf.Deg2Rad) * z0;
        float y1 = Mathf.Sin(xRotation * Mathf.Deg2Rad) * realDistance;


        Vector3 offset = new Vector3(x1, y1, z1);
        Quaternion rot = Quaternion.LookRotation(-offset + Vector3.up * lookAtHeight);
        Vector3 pos = entity.CameraAimPosition  + offset;
        mainCamera.transform.position = pos;
        mainCamera.transform.rotation = rot;
    }

}
