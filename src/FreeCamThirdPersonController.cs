/*
 * Moves a target entity from input taken relative to the camera, and lets the touch axes orbit the
 * camera around it, with zoom. Update reads input and sends move or stop commands. It also updates
 * the wanted pitch, yaw and distance, and eases smoothed copies toward them. LateUpdate builds the
 * camera's position and rotation from the smoothed values only. SetControlTarget must run before
 * Update does anything, and it seeds the yaw from the entity's rotation.
 */
using UnityEngine;
using InControl;
public class FreeCamThirdPersonController : MonoBehaviour{

    public float minDistance = 2.5f;
    public float maxDistance = 20f;
    public float zoomDampSpeed = 3f;
    public float rotateDampSpeed = 10f;
    public float zoomSpeed = 4f;
    public float rotateSpeed = 20000.0f;
    public float lookAtHeight = 2.0f;

    public float minXRotation = 0;
    public float maxXRotation = 80;
    

    private float distance = 5;
    private float yRotation;
    private float xRotation = 45;

    private float realDistance = 5;
    private float realYRotation;
    private float realXRotation;

    private float rotateSpeedAspect = 1f;
    private BaseEntity  entity;
    private Camera mainCamera;
    private bool  lastFrameMove;

    void Start(){
        // Screen height over width scales the vertical orbit speed, so on a 1920×1080 landscape
        // screen pitch turns at 0.5625 of the yaw rate.
        rotateSpeedAspect = (float)Screen.height / (float)Screen.width;
    }

    public void SetControlTarget(BaseEntity  entity,Camera camera)
    {
        this.entity = entity;
        mainCamera = camera;
        // Yaw starts from the inverse of the entity's rotation, read as a y Euler angle between 0
        // and 360.
        yRotation = Quaternion.Inverse(entity.Rotation).eulerAngles.y ;
    }

    void Update(){
        if (entity == null || mainCamera == null) return;

        Vector3 move = Vector3.zero;
        move += Vector3.right* InputManager.GetAxis(InputManager.horizontalAxisName);
        move += Vector3.forward * InputManager.GetAxis(InputManager.verticalAxisName);

        if (move == Vector3.zero)
        {
            if (lastFrameMove) {
                entity.StopMove();
            }
            lastFrameMove = false;
        }
        else
        {
            Transform camTransform = mainCamera.transform;
            Vector3 forward = camTransform.forward * move.z + camTransform.right * move.x;
            // The move target is one unit ahead along the camera-relative direction, and true is
            // always passed as the second argument.
            entity.MoveTo(entity.Position + forward.normalized, true);
            

            lastFrameMove = true;
        }

        xRotation = Mathf.Clamp(xRotation - InputManager.GetAxis(InputManager.touchYAxisName) * rotateSpeed * rotateSpeedAspect * Time.deltaTime, minXRotation, maxXRotation);
        yRotation -= InputManager.GetAxis(InputManager.touchXAxisName) * rotateSpeed * Time.deltaTime;

        // Wraps yaw back into 0 to 360 in a single step, e.g. -10 becomes 350 and 365 becomes 5.
        if (yRotation < 0)
        {
            yRotation += 360;
        }
        else if(yRotation >= 360)
        {
            yRotation -= 360;
        }

        // LerpAngle takes the short way round, so easing from 350 to 5 passes through 360 rather
        // than sweeping back across 180.
        realXRotation = Mathf.LerpAngle(realXRotation, xRotation, Time.deltaTime * rotateDampSpeed);
        realYRotation = Mathf.LerpAngle(realYRotation, yRotation, Time.deltaTime * rotateDampSpeed);

        distance = Mathf.Clamp(distance - InputManager.GetAxis(InputManager.zoomAxisName) * zoomSpeed, minDistance, maxDistance);
        realDistance = Mathf.Lerp(realDistance, distance, Time.deltaTime * zoomDampSpeed);
    }


    void LateUpdate()
    {   
        float z0 = Mathf.Cos(realXRotation * Mathf.Deg2Rad) * realDistance;
        float x1 = Mathf.Cos(realYRotation * Mathf.Deg2Rad) * z0;
        float z1 = Mathf.Sin(realYRotation * Mathf.Deg2Rad) * z0;
        float y1 = Mathf.Sin(realXRotation * Mathf.Deg2Rad) * realDistance;


        Vector3 offset = new Vector3(x1, y1, z1);
        Quaternion rot = Quaternion.LookRotation(-offset + Vector3.up * lookAtHeight);
        Vector3 pos = entity.Position + offset;

        if (Vector3.Distance(mainCamera.transform.position, pos) > rotateDampSpeed)
        {
            mainCamera.transform.position = pos;
        }
        else
        {
            mainCamera.transform.position = pos; 
        }
        mainCamera.transform.rotation = rot;
    }

}
