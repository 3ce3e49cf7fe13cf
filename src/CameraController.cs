/*
 * Rotates a first-person camera from mouse drags in the Windows editor and from up to two touches
 * on other platforms. Pixel deltas become yaw and pitch, which are clamped around a centre yaw,
 * starEulerY. LateUpdate reads input each frame and passes the deltas to updateRotate, which
 * reloads the sensitivity from GameData before every step. startLerpRotate puts LateUpdate into a
 * timed slerp back to a level view that blocks input until it ends. The shake methods play legacy
 * animation clips on cameraHolder, and shake needs Start to have cached its clip state first.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public float walkSpeed;
    public float rotateSensitivity_X;
    public float rotateSensitivity_Y;

    /// <summary>
    /// Largest yaw or pitch change, in degrees, that one pixel-based updateRotate call can apply,
    /// so a long jump between frames can't spin the camera.
    /// </summary>
    private const float maxDeltaAngle = 10;
    /// <summary>
    /// Frame-time cap of about one fifteenth of a second; only editor walking uses the capped
    /// value.
    /// </summary>
    public const float MAX_DELTA_TIME = 0.06666667f;

    /// <summary>
    /// updateRotate clamps pitch to the range from minus angleUpClamp to plus angleDownClamp
    /// degrees.
    /// </summary>
    public float angleUpClamp = 60;
    public float angleDownClamp = 60;

    /// <summary>
    /// Yaw limits in degrees relative to starEulerY; with these defaults and starEulerY at 180, yaw
    /// stays between 90 and 270.
    /// </summary>
    public float angleLeftClamp = -90;
    public float angleRightClamp = 90;

    public float lerpRotateTime = 1.0f;
    private Vector3 targetPos = new Vector3(0, 2.5f, 0);
    public Vector3[] angleHorizontalClampList_1 = new Vector3[]{
        new Vector3(0,-45,45),
        new Vector3(90,-45,45),
        new Vector3(180,-45,45),
        new Vector3(270,-45,45)
    };

    public Vector3[] angleHorizontalClampList_3 = new Vector3[]{
        new Vector3(0,-135,135),
        new Vector3(90,-135,135),
        new Vector3(180,-135,135),
        new Vector3(270,-135,135)
    };

    private Vector3[] angleHorizontalClampList_2 = new Vector3[]{
        new Vector3(0,-45,135),new Vector3(0,-135,45),
        new Vector3(90,-45,135),new Vector3(90,-135,45),
        new Vector3(180,-45,135),new Vector3(180,-135,45),
        new Vector3(270,-45,135),new Vector3(270,-135,45)
    };

    public Transform cameraHolder;
    public AnimationCurve curve;
    public AnimationCurve curveLerpRotate;
    public bool isLerpRotate = false;
    /// <summary>
    /// Centre of the yaw clamp window, and the yaw that startLerpRotate turns back to.
    /// </summary>
    public float starEulerY = 180;

    Quaternion targetLerpRotation;

    Quaternion startLerpRotation;

    #region touch
    /// <summary>
    /// Last position and tracking flag for each touch fingerId; ids outside 0 to 9 are skipped.
    /// </summary>
    Vector2[] preTouchPosList = new Vector2[10];
    bool[] isTouchUseFlags = new bool[10];

    Vector2 preTouchPos;

    /// <summary>
    /// Seconds elapsed in the current lerp rotation, reset by startLerpRotate.
    /// </summary>
    float lerpTimeFlag = 0f;

    bool hasTouch = false;
    #endregion

    #region sensitivity
    /// <summary>
    /// Chooses whether drag deltas are divided by dpi or by the screen size, and which sensitivity
    /// range setSensitivity uses.
    /// </summary>
    static bool useInchSensitivity = true;

    /// <summary>
    /// In screen-relative mode these are degrees per full-screen drag, and setSensitivity lerps
    /// between them.
    /// </summary>
    static Vector2 minSensitivity = new Vector2(180, 90);
    static Vector2 maxSensitivity = new Vector2(360, 180);
    static Vector2 minSensitivityInch = new Vector2(30, 7.5f);
    static Vector2 maxSensitivityInch = new Vector2(90, 22.5f);
    /// <summary>
    /// Pixels per unit of finger movement in dpi mode; at 20, a 40 pixel drag becomes 2 units.
    /// </summary>
    float dpi = 20;

    /// <summary>
    /// Applies one drag delta given in pixels. Example in dpi mode with factor 0.5: sensitivity X
    /// is 60, so a 40 pixel horizontal drag gives 2 units, or 120 degrees, which the maxDeltaAngle
    /// clamp cuts to 10.
    /// </summary>
    void updateRotate(Vector2 deltaPos)
    {
        setSensitivity(GameData.sensitivityValue);
        Vector2 fingerDelta;
        if (useInchSensitivity)
        {
            fingerDelta = new Vector2(deltaPos.x / dpi, deltaPos.y / dpi);
        }
        else
        {
            fingerDelta = new Vector2(deltaPos.x / Screen.width, deltaPos.y / Screen.height);
        }
        float angleX = transform.eulerAngles.x;
        float angleY = transform.eulerAngles.y;

        // An upward drag gives negative pitch and tilts the camera up; horizontal movement drives
        // yaw.
        float deltaX = -fingerDelta.y * rotateSensitivity_Y;
        float deltaY = fingerDelta.x * rotateSensitivity_X;

        deltaX = Mathf.Clamp(deltaX, -maxDeltaAngle, +maxDeltaAngle);
        deltaY = Mathf.Clamp(deltaY, -maxDeltaAngle, +maxDeltaAngle);

        angleX += deltaX;
        angleY += deltaY;

        // eulerAngles reports pitch from 0 to 360, so values of 270 or more become negative before
        // the clamp; for example 350 becomes -10.
        if (angleX >= 270)
        {
            angleX -= 360;
        }

        angleX = Mathf.Clamp(angleX, -angleUpClamp, +angleDownClamp);
        // These two steps move yaw into a window around starEulerY so it can be compared with the
        // limits. Example with starEulerY 270: a yaw of 10 becomes 370, which is 100 degrees right
        // of centre, and the clamp sets it to 360.
        if (starEulerY > 180)
        {
            angleY += 360;
        }

        if (angleY > 180 + starEulerY)
        {
            angleY -= 360;
        }

        if (angleY < angleLeftClamp + starEulerY)
        {
            angleY = angleLeftClamp + starEulerY;
        }
        else if (angleY > angleRightClamp + starEulerY)
        {
            angleY = angleRightClamp + starEulerY;
        }
        transform.eulerAngles = new Vector3(angleX, angleY, this.transform.eulerAngles.z);
    }

    #endregion

    /// <summary>
    /// Caches the camera_shake state that shake uses, so shake must not be called before Start has
    /// run.
    /// </summary>
    void Start ()
    {
        animGunShake = cameraHolder.animation["camera_shake"];
    }

    void LateUpdate()
    {
        // Nothing runs while time is nearly stopped or while the frame time is almost zero.
        if (Time.timeScale < 0.1f)
            return;

        float deltaTime = Time.deltaTime;
        if (deltaTime < 1.0E-4f)
            return;
        {
            // Input is ignored during a lerp rotation. The curve maps elapsed time over
            // lerpRotateTime to the slerp fraction, and the frame that passes lerpRotateTime still
            // applies one last slerp after clearing the flag.
            if (isLerpRotate)
            {
                lerpTimeFlag += deltaTime;

                if (lerpTimeFlag > lerpRotateTime)
                {
                    isLerpRotate = false;
                }
                transform.rotation = Quaternion.Slerp(startLerpRotation, targetLerpRotation, curveLerpRotate.Evaluate(lerpTimeFlag / lerpRotateTime));
                return;
            }
            if (deltaTime > MAX_DELTA_TIME)
                deltaTime = MAX_DELTA_TIME;

            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                // The press frame only records the start point, so the first held frame measures
                // its delta from that point.
                if (Input.GetMouseButtonDown(0))
                {
                    preTouchPos = Input.mousePosition;
                }
                else if (Input.GetMouseButton(0))
                {
                    // While GameData.bDesc is set, DoDesc is called with Slide on every frame the
                    // drag continues.
                    if (GameData.bDesc)
                    {
                        GameData.DoDesc("Slide");
                    }
                    // do camera transform
                    Vector3 moveDelta = Vector3.forward * Input.GetAxis("Vertical");
                    moveDelta += Vector3.right * Input.GetAxis("Horizontal");
                    // Axis input becomes camera-relative movement, scaled by walkSpeed and the
                    // capped frame time.
                    transform.position += transform.rotation * moveDelta * walkSpeed * deltaTime;

                    // do camera rotation
                    Vector2 tpos = Input.mousePosition;
                    Vector2 delpos = tpos - preTouchPos;
                    preTouchPos = tpos;

                    updateRotate(delpos);
                }
            }
            else
            {
                if (Input.touchCount > 0)
                {
                    int maxCount = 0;
                    // Each touch applies its own delta, so two fingers dragging together both
                    // rotate the camera in the same frame.
                    for (int i = 0; i < Input.touchCount; ++i)
                    {
                        Touch touch = Input.GetTouch(i);
                        if (touch.fingerId >= preTouchPosList.Length || touch.fingerId < 0)
                        {
                            continue;
                        }

                        if (touch.phase == TouchPhase.Began)
                        {
                            preTouchPosList[touch.fingerId] = touch.position;
                            isTouchUseFlags[touch.fingerId] = true;
                        }
                        else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                        {
                            // A lifting finger applies its last movement before its slot is
                            // released.
                            if (isTouchUseFlags[touch.fingerId])
                            {
                                isTouchUseFlags[touch.fingerId] = false;

                                Vector2 curPos = touch.position;
                                updateRotate(curPos - preTouchPosList[touch.fingerId]);
                                preTouchPosList[touch.fingerId] = curPos;
                            }
                        }
                        else
                        {
                            if (isTouchUseFlags[touch.fingerId])
                            {
                                if (GameData.bDesc)
                                {
                                    GameData.DoDesc("Slide");
                                }
                                Vector2 curPos = touch.position;
                                updateRotate(curPos - preTouchPosList[touch.fingerId]);
                                preTouchPosList[touch.fingerId] = curPos;
                            }
                            else
                            {
                                // A moving or stationary touch whose start was missed begins
                                // tracking here instead of rotating, so its first delta isn't
                                // measured from an old position.
                                preTouchPosList[touch.fingerId] = touch.position;
                                isTouchUseFlags[touch.fingerId] = true;
                                
                            }

                        }
                        // Only touches with valid ids are counted, and the loop stops after two of
                        // them.
                        ++maxCount;
                        if (maxCount >= 2)
                            break;
                    }
                }
            }
        }
    }

    public bool isPosCanHitWhenClampAngle(Vector3 pos)
    {
        //	原始的找前后左右上下各紧靠多少度，由于做了角度修正（左右为中心左右不相等），所以不能通过该方法来判断上下左右
        return true;
    }

    public void onShoot()
    {
        
    }

    public void simulateBacklash()
    {

    }

    /// <summary>
    /// Rewinds the cached clip to time zero at full weight, so repeated calls restart the shake.
    /// </summary>
    public void shake()
    {
        animGunShake.enabled = true;
        animGunShake.weight = 1;
        animGunShake.time = 0;
    }

    AnimationState animGunShake;

    public void shakeDamaged()
    {
        // The damaged shake is not restarted if it is already playing, so repeated hits don't cut
        // it short.
        if (!cameraHolder.animation.IsPlaying("camera_shake_damaged"))
        {
            cameraHolder.animation.Play("camera_shake_damaged");
        }
    }

    public void shakeExplode(bool isLittle)
    {
        if (isLittle)
        {
            cameraHolder.animation.Play("camera_shake_explode_little");
        }
        else
        {

            cameraHolder.animation.Play("camera_shake_explode");
        }
    }

    public void carDieShake()
    {
        cameraHolder.animation.Play("camera_car_die");
    }

    public void rocketEmitShake()
    {
        cameraHolder.animation.Play("camera_shake_rocket_emit");
    }

    /// <summary>
    /// Saves the current rotation and targets a level view at starEulerY with no pitch or roll;
    /// LateUpdate then runs the slerp over lerpTime seconds.
    /// </summary>
    public void startLerpRotate(float lerpTime)
    {
        lerpRotateTime = lerpTime;
        isLerpRotate = true;
        startLerpRotation = transform.rotation;
        targetLerpRotation = Quaternion.Euler(new Vector3(0, starEulerY, 0));

        lerpTimeFlag = 0;
    }

    /// <summary>
    /// Joystick variant: it scales by deltaTime instead of pixels, has no maxDeltaAngle cap and
    /// doesn't reload sensitivity. Example: joyPos.x 1 with sensitivity X 60 and deltaTime 0.02
    /// turns yaw by 1.2 degrees.
    /// </summary>
    public void updateRotate(Vector2 joyPos, float deltaTime)
    {
        float angleX = transform.eulerAngles.x;
        float angleY = transform.eulerAngles.y;

        float deltaX = -joyPos.y * rotateSensitivity_Y * deltaTime;
        float deltaY = joyPos.x * rotateSensitivity_X * deltaTime;

        angleX += deltaX;
        angleY += deltaY;
        if (angleX >= 270)
        {
            angleX -= 360;
        }
        angleX = Mathf.Clamp(angleX, -angleUpClamp, +angleDownClamp);

        if (starEulerY > 180)
        {
            angleY += 360;
        }
        if (angleY > 180 + starEulerY)
        {
            angleY -= 360;
        }

        if (angleY < angleLeftClamp + starEulerY)
        {
            angleY = angleLeftClamp + starEulerY;
        }
        else if (angleY > angleRightClamp + starEulerY)
        {
            angleY = angleRightClamp + starEulerY;
        }

        transform.eulerAngles = new Vector3(angleX, angleY, this.transform.eulerAngles.z);
    }

    /// <summary>
    /// Vector2.Lerp clamps factor to the range 0 to 1, so in dpi mode factor 0 gives 30 and 7.5
    /// degrees per unit, and factor 1 gives 90 and 22.5.
    /// </summary>
    public void setSensitivity(float factor)
    {
        Vector2 sensitivity;
        if (useInchSensitivity)
        {
            sensitivity = Vector2.Lerp(minSensitivityInch, maxSensitivityInch, factor);
        }
        else
        {
            sensitivity = Vector2.Lerp(minSensitivity, maxSensitivity, factor);
        }

        rotateSensitivity_X = sensitivity.x;
        rotateSensitivity_Y = sensitivity.y;
    }
}
