/*
 * Rotates the attached camera by mouse drag: OnGUI stores the press position and turns rotation
 * on, then each LateUpdate turns the mouse offset since the press into clamped pitch and yaw.
 * These are added to the rotation saved at the last release, and the camera eases toward the
 * result. On release the current rotation becomes the new base, so each drag continues from where
 * the last one stopped.
 */
using UnityEngine;
//这个脚本是用于控制角色相机旋转

public class MainCameraControl : MonoBehaviour
{
    private Camera _camera;

    //设置视角移动速率
    public float offsetSpeed_x = 0.25f;
    public float offsetSpeed_y = 0.25f;
    public float smoothSpeed = 3;


    //设置最大的视角上下旋转角度
    public float maxUpRotation = 15;
    public float maxDownRotation = -10;

    //设置最大的视角左右旋转角度
    public float maxLeftRotation = -30;
    public float maxRightRotation = 30;


    //这俩个是鼠标的移动量
    private float y_offset;
    private float x_offset;


    private float xAngle = 0f;
    private float yAngle = 0f;


    private Vector3 first_Position = Vector3.zero;
    private Vector3 second_Position = Vector3.zero;

    private Quaternion cur_Rotate;
    private bool canRotate=false;
    private void Awake()
    {
        _camera = GetComponent<Camera>();
    }


    // Start is called before the first frame update
    void Start()
    {
        cur_Rotate = transform.rotation;

    }

    // Update is called once per frame
    void LateUpdate()
    {
        ChangeCameraRotate();

    }


    void ChangeCameraRotate()
    {
        if (canRotate == true)
        {
            // Offsets are measured from the press point, not from the previous frame, so holding
            // still keeps the same target angle.
            x_offset =Input.mousePosition.x - first_Position.x;
            y_offset =Input.mousePosition.y - first_Position.y;

            // Clamping happens before negation, so dragging up 40 px gives 40*0.25=10, within
            // [-10,15], and a pitch of -10.
            xAngle = -Mathf.Clamp(y_offset* offsetSpeed_y,maxDownRotation,maxUpRotation) ;
            yAngle = Mathf.Clamp(x_offset * offsetSpeed_x,maxLeftRotation,maxRightRotation);
            // The Lerp factor deltaTime*smoothSpeed moves the camera only part of the way each
            // frame, giving a smoothed approach to the target.
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(cur_Rotate.eulerAngles + new Vector3(xAngle,yAngle, 0)), Time.deltaTime*smoothSpeed);
            // Roll is forced to zero after interpolation.
            transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, 0);
        }
    }

    /// <summary>
    /// Applies the offsets directly, with no clamping and no smoothing.
    /// </summary>
    void ChangeCameraRotate_Two()
    {
        if (canRotate == true)
        {
            x_offset = Input.mousePosition.x - first_Position.x;
            y_offset = Input.mousePosition.y - first_Position.y;

            xAngle = -y_offset * offsetSpeed_y;
            yAngle = x_offset * offsetSpeed_x;

            transform.eulerAngles = cur_Rotate.eulerAngles + new Vector3(xAngle, yAngle, 0);
  
        }
    }

   

    private void OnGUI()
    {
        Event currentEvent = Event.current;
        switch (currentEvent.type)
        {
            case EventType.MouseDown:
                xAngle = 0f;
                yAngle = 0f;
                first_Position = Input.mousePosition;
                canRotate = true;
                break;

            case EventType.MouseUp:
                xAngle = 0f;
                yAngle = 0f;
                // Saving the reached rotation makes it the base for the next drag.
                cur_Rotate = transform.rotation;
                second_Position = Input.mousePosition;
                canRotate = false;
                break;
        }
    }
}
