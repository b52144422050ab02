/*
 * Drives one camera transform every LateUpdate according to the static mode s_eSTMoveType. Other
 * code switches modes by writing that field and the static targets s_fPosX, s_fPosY, s_fZoomPos,
 * s_bImprove and s_bCameraRenew. Some modes hand off on their own: ST_ZOOMOUT becomes ST_BACK, and
 * ST_BACK becomes ST_FOLLOW once centered. ST_AUTOMOVE zooms in and rolls, waits for
 * s_bCameraRenew, undoes both, and ends in ST_ABSOLUTELYSTOP at the boss zone. After the mode
 * step, a shake started by Jitter overrides the position with an offset around the spot captured
 * when the shake began. Awake must run before Jitter or any mode step, since both go through
 * s_tfSelf.
 */
using UnityEngine;
/// <summary>
/// 摄像机随着对象移动的脚本 (美化版) 
/// </summary>

public class SmoothFollow : MonoBehaviour
{
    //摄像机的几种方式
    /// <summary>
    /// 摄像机归类
    /// </summary>
    public enum eSFType
    {
        /// <summary>
        /// 跟随
        /// </summary>
        ST_FOLLOW,
        /// <summary>
        /// 自动移动
        /// </summary>
        ST_AUTOMOVE,
        /// <summary>
        /// 回去
        /// </summary>
        ST_BACK,
        /// <summary>
        /// 放大
        /// </summary>
        ST_ZOOMIN,
        /// <summary>
        /// 缩小
        /// </summary>
        ST_ZOOMOUT,
        /// <summary>
        /// 水平静止
        /// </summary>
        ST_STOPX,
        /// <summary>
        /// 垂直静止
        /// </summary>
        ST_STOPY,
        /// <summary>
        /// 静止
        /// </summary>
        ST_STOP,
        /// <summary>
        /// 绝对静止
        /// </summary>
        ST_ABSOLUTELYSTOP,
        /// <summary>
        /// 游戏结束
        /// </summary>
        ST_GAMEOVER
    };
    /// <summary>
    /// 摄像机运动玩法类型
    /// </summary>
    public static eSFType s_eSTMoveType = eSFType.ST_FOLLOW;
    public static float s_fZoomPos = 0.0f;//用户进入boss后摄像机控制位置
    public static bool s_bBossEnter = false;//清理完毕可进入boss战
    public static bool s_bCameraRenew = false;//相机是否恢复位置
    public static bool s_bImprove = false;//场景位置调整

    public static float s_fPosX = 0.0f;
    public static float s_fPosY = 0.0f;
    /// <summary>
    /// Per instance, unlike the statics. It is set once the auto-move zoom and roll have been
    /// undone; from then on the approach step is skipped and the camera is driven toward the boss
    /// zone until it arrives.
    /// </summary>
    private bool m_bMoveBack = false;//是否开启自动设置角色到镜头中央
    public static float s_fViewSize = 5.0f;//视野范围
    public static float s_fZoomScale = 5.0f;//屏幕远近
    public static bool s_bJitter = false;//摄像机抖动
    public static bool s_bJitterXOrY = true;//是X方向抖动还是Y方向抖动
    public static bool s_bJitterLeft = false;//水平方向摄像机抖动开关
    public static bool s_bJitterUp = false;//垂直方向摄像机抖动开关
    public static bool s_bFirstX = false;//第一次左右抖动
    public static bool s_bFirstY = false;//第一次上下抖动
    /// <summary>
    /// Base position captured by Jitter. While a shake runs, each frame's position is this plus the
    /// current offset.
    /// </summary>
    private static float s_fCameraX = 0.0f;
    private static float s_fCameraY = 0.0f;//摄像机位置
    private float m_fCurJitterX = 0;
    private float m_fCurJitterY = 0;//当前摄像机抖动值
    private float m_fJitterX = 0.5f;
    private float m_fJitterY = 0.5f;//摄像机抖动范围
    private int m_nJitterRateX = 20;
    private int m_nJitterRateY = 20;//摄像机抖动速率
    /// <summary>
    /// Counts completed swings. The shake ends on the frame after this leaves zero, so it never
    /// goes above 1.
    /// </summary>
    private int m_nJitterCount = 0;//摄像机抖动次数
    /// <summary>
    /// 摄像机的transform
    /// </summary>
    public static Transform s_tfSelf;
    /// <summary>
    /// 跟随跟随的角色target对象
    /// </summary>
    public Transform m_tfTarget;
    /// <summary>
    /// BOSS的target对象
    /// </summary>
    public Transform m_tfBoss;

    void Awake()
    {
        // Static so that Jitter, a static method, can reach the camera. With several instances,
        // the last one to wake owns it.
        s_tfSelf = transform;
    }

    void LateUpdate()
    {
        switch (s_eSTMoveType)
        {
            // Snaps exactly to the target, one unit above it, keeping the camera's own z.
            case eSFType.ST_FOLLOW:
                {
                    //随着游戏对象而动的
                    s_tfSelf.position = new Vector3(m_tfTarget.position.x, m_tfTarget.position.y + 1, s_tfSelf.position.z);
                    s_tfSelf.LookAt(m_tfTarget);
                    // Resetting the local rotation after LookAt leaves the camera unrolled, which
                    // also clears the 30-degree roll the auto-move stage adds.
                    s_tfSelf.localEulerAngles = Vector3.zero;
                }
                break;
            case eSFType.ST_AUTOMOVE:
                {
                    // Approach step: runs only while the boss is still to the right. Once the
                    // camera reaches or passes the boss's x, control falls through to the zoom
                    // stages.
                    if(!m_bMoveBack)
                    {
                        if(m_tfBoss.position.x > s_tfSelf.position.x)
                        {
                            // Casting to Vector2 drops z before normalizing, so the camera moves
                            // at a steady 8 units per second in the plane whatever the distance.
                            // It moves along its local axes, since Translate defaults to self
                            // space.
                            s_tfSelf.Translate(((Vector2)(new Vector3(
                                m_tfBoss.position.x,
                                m_tfBoss.position.y + 1,
                                m_tfBoss.position.z) - s_tfSelf.position)).normalized
                                * Time.deltaTime * 8);
                            // Leaves the switch, not LateUpdate, so the shake code below still
                            // runs this frame.
                            break;
                        }
                    }
                    // Zoom-in stage, which runs until other code sets s_bCameraRenew; the undo
                    // stage follows.
                    if(!s_bCameraRenew)
                    {
                        if(s_tfSelf.camera.orthographicSize > 2.5f)
                        {
                            // At 4 per second from the default size 5, the floor of 2.5 is reached
                            // in 0.625 s. That is the same time the 48-degree-per-second roll
                            // needs to reach 30, so both finish together.
                            s_tfSelf.camera.orthographicSize -= 4 * Time.deltaTime;
                            if(s_tfSelf.camera.orthographicSize < 2.5f)
                                s_tfSelf.camera.orthographicSize = 2.5f;
                        }
                        // localEulerAngles reads back in the 0 to 360 range, so starting from 0
                        // this climbs, and the clamp pins it at exactly 30.
                        if(s_tfSelf.localEulerAngles.z < 30f)
                        {
                            s_tfSelf.localEulerAngles += new Vector3(0f, 0f, 48f) * Time.deltaTime;
                            if(s_tfSelf.localEulerAngles.z > 30f)
                            {
                                s_tfSelf.localEulerAngles = new Vector3(0f, 0f, 30f);
                            }
                        }

                        Vector3 vecAngle = s_tfSelf.localEulerAngles;
                        // The tolerances accept the exact values the clamps write. This fires on
                        // the first frame both targets are reached and keeps firing while they
                        // hold.
                        if((s_tfSelf.camera.orthographicSize >= 2.4999f && s_tfSelf.camera.orthographicSize <= 2.5001f)
                            && (vecAngle.z >= 29.9999f && vecAngle.z <= 30.0001f))
                        {
                            s_bBossEnter = true;
                        }
                    }
                    else
                    {
                        // Undo stage: grows back to s_fZoomScale at the same 4 per second and
                        // rolls back at 48 degrees per second.
                        if(s_tfSelf.camera.orthographicSize < s_fZoomScale)
                        {
                            s_tfSelf.camera.orthographicSize += 4 * Time.deltaTime;
                            if(s_tfSelf.camera.orthographicSize > s_fZoomScale)
                                s_tfSelf.camera.orthographicSize = s_fZoomScale;
                        }
                        if(s_tfSelf.localEulerAngles.z > 0f)
                        {
                            s_tfSelf.localEulerAngles -= new Vector3(0f, 0f, 48f) * Time.deltaTime;
                            Vector3 vecZAngle = s_tfSelf.localEulerAngles;
                            // Rolling past zero reads back near 360, which is above 30, so the
                            // overshoot is caught and snapped to 0. E.g. 1 - 48 * 0.05 = -1.4
                            // reads back as 358.6.
                            if(vecZAngle.z < 0f || vecZAngle.z > 30f)
                            {
                                s_tfSelf.localEulerAngles = new Vector3(0f, 0f, 0f);
                            }
                        }

                        Vector3 vecAngle = s_tfSelf.localEulerAngles;
                        // The z test also accepts values just under 360, the wrapped form of zero.
                        if((s_tfSelf.camera.orthographicSize >= s_fZoomScale - 0.0001f && s_tfSelf.camera.orthographicSize <= s_fZoomScale + 0.0001f)
                            && (vecAngle.z >= 359.9999f || vecAngle.z <= 0.0001f))
                        {
                            m_bMoveBack = true;
                        }

                        if(m_bMoveBack)
                        {
                            // Speed is proportional to the remaining gap, so each frame closes the
                            // fraction 8 * deltaTime of it. At 60 fps that is about 13 percent per
                            // frame, an eased approach that slows near the target.
                            s_tfSelf.Translate((Vector3.right * (BossPoint.s_tfBossZone.position.x - s_tfSelf.position.x) +
                                Vector3.up * (BossPoint.s_tfBossZone.position.y - s_tfSelf.position.y))
                                * Time.deltaTime * 8);
                            // Only a 0.0001 box ends the move; the proportional step shrinks the
                            // gap each frame until the camera lands inside it.
                            if(s_tfSelf.position.x > BossPoint.s_tfBossZone.position.x - 0.0001f &&
                                s_tfSelf.position.x < BossPoint.s_tfBossZone.position.x + 0.0001f &&
                                s_tfSelf.position.y > BossPoint.s_tfBossZone.position.y - 0.0001f &&
                                s_tfSelf.position.y < BossPoint.s_tfBossZone.position.y + 0.0001f)
                            {
                                // Clearing both flags lets a later auto-move start again from the
                                // approach step.
                                s_bCameraRenew = false;
                                m_bMoveBack = false;
                                s_eSTMoveType = eSFType.ST_ABSOLUTELYSTOP;
                            }
                        }
                    }
                }
                break;
            case eSFType.ST_BACK:
                {
                    // Set only when x was already within tolerance at the start of this frame, so
                    // the switch to follow needs both axes settled together.
                    bool bXOver = false;
                    //随着游戏对象而动的
                    if(Mathf.Abs(s_tfSelf.position.x - m_tfTarget.position.x) > 0.005f)
                    {
                        float fDistanceX = Mathf.Abs(m_tfTarget.position.x - s_tfSelf.position.x);
                        // Capping the distance at 5 caps the speed at 75 units per second. Below
                        // one unit the factor drops from 15 to 10. E.g. a gap of 3 moves at 45
                        // units per second, 0.75 per frame at 60 fps; a gap of 0.5 moves at 5,
                        // about 0.08 per frame.
                        if(fDistanceX > 5)
                            fDistanceX = 5;
                        if(m_tfTarget.position.x > s_tfSelf.position.x)
                        {
                            if(fDistanceX < 1)
                                s_tfSelf.Translate(Vector3.right * Time.deltaTime * fDistanceX * 10);
                            else
                                s_tfSelf.Translate(Vector3.right * Time.deltaTime * fDistanceX * 15);
                        }
                        else if(m_tfTarget.position.x < s_tfSelf.position.x)
                        {
                            if(fDistanceX < 1)
                                s_tfSelf.Translate(Vector3.left * Time.deltaTime * fDistanceX * 10);
                            else
                                s_tfSelf.Translate(Vector3.left * Time.deltaTime * fDistanceX * 15);
                        }
                    }
                    else
                    {
                        bXOver = true;
                    }

                    // The vertical goal is one unit above the target, matching follow mode.
                    if(Mathf.Abs(s_tfSelf.position.y - (m_tfTarget.position.y + 1)) > 0.005f)
                    {
                        float fDistanceY = Mathf.Abs(m_tfTarget.position.y + 1 - s_tfSelf.position.y);
                        if(fDistanceY > 5)
                            fDistanceY = 5;
                        if(m_tfTarget.position.y + 1 > s_tfSelf.position.y)
                        {
                            if(fDistanceY < 1)
                                s_tfSelf.Translate(Vector3.up * Time.deltaTime * fDistanceY * 10);
                            else
                                s_tfSelf.Translate(Vector3.up * Time.deltaTime * fDistanceY * 15);
                        }
                        else if(m_tfTarget.position.y + 1 < s_tfSelf.position.y)
                        {
                            if(fDistanceY < 1)
                                s_tfSelf.Translate(Vector3.down * Time.deltaTime * fDistanceY * 10);
                            else
                                s_tfSelf.Translate(Vector3.down * Time.deltaTime * fDistanceY * 15);
                        }
                    }
                    else
                    {
                        // Handing off to follow removes the last sub-0.005 gap, since follow snaps
                        // exactly.
                        if(bXOver)
                            s_eSTMoveType = eSFType.ST_FOLLOW;
                    }
                }
                break;
            case eSFType.ST_ZOOMIN:
                {
                    // Same speed rule as the back mode, but toward the fixed x s_fZoomPos rather
                    // than the target. This mode never switches away on its own.
                    if(Mathf.Abs(s_tfSelf.position.x - s_fZoomPos) > 0.005f)
                    {
                        float fDistanceX = Mathf.Abs(s_fZoomPos - s_tfSelf.position.x);
                        if(fDistanceX > 5)
                            fDistanceX = 5;
                        if(s_fZoomPos > s_tfSelf.position.x)
                        {
                            if(fDistanceX < 1)
                                s_tfSelf.Translate(Vector3.right * Time.deltaTime * fDistanceX * 10);
                            else
                                s_tfSelf.Translate(Vector3.right * Time.deltaTime * fDistanceX * 15);
                        }
                        else if(s_fZoomPos < s_tfSelf.position.x)
                        {
                            if(fDistanceX < 1)
                                s_tfSelf.Translate(Vector3.right * Time.deltaTime * -fDistanceX * 10);
                            else
                                s_tfSelf.Translate(Vector3.right * Time.deltaTime * -fDistanceX * 15);
                        }
                    }

                    // Grows toward s_fZoomScale at 4 per second; a camera that is already larger
                    // is left as it is.
                    if(s_tfSelf.camera.orthographicSize < s_fZoomScale)
                    {
                        s_tfSelf.camera.orthographicSize += 4 * Time.deltaTime;
                        if(s_tfSelf.camera.orthographicSize > s_fZoomScale)
                            s_tfSelf.camera.orthographicSize = s_fZoomScale;
                    }

                    // The height offset uses the final zoom, not the current size, so it jumps at
                    // once. E.g. s_fZoomScale 7.5 over s_fViewSize 5 puts the camera 1.5 above the
                    // target. At the defaults, 5 over 5, the ratio is 1 and the else branch gives
                    // the usual 1.
                    if(s_fZoomScale / s_fViewSize > 1f)
                    {
                        s_tfSelf.position = new Vector3(s_tfSelf.position.x, m_tfTarget.position.y + s_fZoomScale /
                            s_fViewSize, s_tfSelf.position.z);
                    }
                    else
                    {
                        s_tfSelf.position = new Vector3(s_tfSelf.position.x, m_tfTarget.position.y + 1, s_tfSelf.position.z);
                    }
                }
                break;
            case eSFType.ST_ZOOMOUT:
                {
                    // Recentering on the target happens only while shrinking. Once the size is
                    // down to s_fViewSize at the start of a frame, the back mode takes over the
                    // rest of the chase.
                    if(s_tfSelf.camera.orthographicSize > s_fViewSize)
                    {
                        s_tfSelf.camera.orthographicSize -= 4 * Time.deltaTime;
                        if(s_tfSelf.camera.orthographicSize < s_fViewSize)
                            s_tfSelf.camera.orthographicSize = s_fViewSize;

                        //随着游戏对象而动的
                        if(Mathf.Abs(s_tfSelf.position.x - m_tfTarget.position.x) > 0.005f)
                        {
                            float fDistanceX = Mathf.Abs(m_tfTarget.position.x - s_tfSelf.position.x);
                            if(fDistanceX > 5)
                                fDistanceX = 5;
                            if(m_tfTarget.position.x > s_tfSelf.position.x)
                            {
                                if(fDistanceX < 1)
                                    s_tfSelf.Translate(Vector3.right * Time.deltaTime * fDistanceX * 10);
                                else
                                    s_tfSelf.Translate(Vector3.right * Time.deltaTime * fDistanceX * 15);
                            }
                            else if(m_tfTarget.position.x < s_tfSelf.position.x)
                            {
                                if(fDistanceX < 1)
                                    s_tfSelf.Translate(Vector3.left * Time.deltaTime * fDistanceX * 10);
                                else
                                    s_tfSelf.Translate(Vector3.left * Time.deltaTime * fDistanceX * 15);
                            }
                        }

                        if(Mathf.Abs(s_tfSelf.position.y - (m_tfTarget.position.y + 1)) > 0.005f)
                        {
                            float fDistanceY = Mathf.Abs(m_tfTarget.position.y + 1 - s_tfSelf.position.y);
                            if(fDistanceY > 5)
                                fDistanceY = 5;
                            if(m_tfTarget.position.y + 1 > s_tfSelf.position.y)
                            {
                                if(fDistanceY < 1)
                                    s_tfSelf.Translate(Vector3.up * Time.deltaTime * fDistanceY * 10);
                                else
                                    s_tfSelf.Translate(Vector3.up * Time.deltaTime * fDistanceY * 15);
                            }
                            else if(m_tfTarget.position.y + 1 < s_tfSelf.position.y)
                            {
                                if(fDistanceY < 1)
                                    s_tfSelf.Translate(Vector3.down * Time.deltaTime * fDistanceY * 10);
                                else
                                    s_tfSelf.Translate(Vector3.down * Time.deltaTime * fDistanceY * 15);
                            }
                        }
                    }
                    else
                    {
                        s_eSTMoveType = eSFType.ST_BACK;
                    }
                }
                break;
            case eSFType.ST_STOPX:
                {
                    // Optional nudge of x toward s_fPosX: 8 units per second while the gap is over
                    // 0.3, then 1.5 until it is within 0.01, where x snaps and s_bImprove clears.
                    // E.g. a gap of 1 takes about 0.7/8 = 0.09 s plus 0.29/1.5 = 0.19 s. Without
                    // s_bImprove, x stays put.
                    if(s_bImprove)
                    {
                        if(s_fPosX - s_tfSelf.position.x > 0.3f)
                        {
                            s_tfSelf.Translate(Vector3.right * Time.deltaTime * 8);
                        }
                        else if(s_tfSelf.position.x - s_fPosX > 0.3f)
                        {
                            s_tfSelf.Translate(Vector3.left * Time.deltaTime * 8);
                        }
                        else if(s_fPosX - s_tfSelf.position.x > 0.01f)
                        {
                            s_tfSelf.Translate(Vector3.right * Time.deltaTime * 1.5f);
                        }
                        else if(s_tfSelf.position.x - s_fPosX > 0.01f)
                        {
                            s_tfSelf.Translate(Vector3.left * Time.deltaTime * 1.5f);
                        }
                        else
                        {
                            s_tfSelf.position = new Vector3(s_fPosX, s_tfSelf.position.y, s_tfSelf.position.z);
                            s_bImprove = false;
                        }
                    }

                    // y keeps chasing the target, one unit above it, with the back mode's speed
                    // rule.
                    if(Mathf.Abs(s_tfSelf.position.y - (m_tfTarget.position.y + 1)) > 0.005f)
                    {
                        float fDistanceY = Mathf.Abs(m_tfTarget.position.y + 1 - s_tfSelf.position.y);
                        if(fDistanceY > 5)
                            fDistanceY = 5;
                        if(m_tfTarget.position.y + 1 > s_tfSelf.position.y)
                        {
                            if(fDistanceY < 1)
                                s_tfSelf.Translate(Vector3.up * Time.deltaTime * fDistanceY * 10);
                            else
                                s_tfSelf.Translate(Vector3.up * Time.deltaTime * fDistanceY * 15);
                        }
                        else if(m_tfTarget.position.y + 1 < s_tfSelf.position.y)
                        {
                            if(fDistanceY < 1)
                                s_tfSelf.Translate(Vector3.down * Time.deltaTime * fDistanceY * 10);
                            else
                                s_tfSelf.Translate(Vector3.down * Time.deltaTime * fDistanceY * 15);
                        }
                    }
                }
                break;
            case eSFType.ST_STOPY:
                {
                    // Mirror of the horizontal stop: y is nudged toward s_fPosY with the same two
                    // speeds, while x chases the target.
                    if(s_bImprove)
                    {
                        if(s_fPosY - s_tfSelf.position.y > 0.3f)
                        {
                            s_tfSelf.Translate(Vector3.up * Time.deltaTime * 8);
                        }
                        else if(s_tfSelf.position.y - s_fPosY > 0.3f)
                        {
                            s_tfSelf.Translate(Vector3.down * Time.deltaTime * 8);
                        }
                        else if(s_fPosY - s_tfSelf.position.y > 0.01f)
                        {
                            s_tfSelf.Translate(Vector3.up * Time.deltaTime * 1.5f);
                        }
                        else if(s_tfSelf.position.y - s_fPosY > 0.01f)
                        {
                            s_tfSelf.Translate(Vector3.down * Time.deltaTime * 1.5f);
                        }
                        else
                        {
                            s_tfSelf.position = new Vector3(s_tfSelf.position.x, s_fPosY, s_tfSelf.position.z);
                            s_bImprove = false;
                        }
                    }

                    if(Mathf.Abs(s_tfSelf.position.x - m_tfTarget.position.x) > 0.005f)
                    {
                        float fDistanceX = Mathf.Abs(m_tfTarget.position.x - s_tfSelf.position.x);
                        if(fDistanceX > 5)
                            fDistanceX = 5;
                        if(m_tfTarget.position.x > s_tfSelf.position.x)
                        {
                            if(fDistanceX < 1)
                                s_tfSelf.Translate(Vector3.right * Time.deltaTime * fDistanceX * 10);
                            else
                                s_tfSelf.Translate(Vector3.right * Time.deltaTime * fDistanceX * 15);
                        }
                        else if(m_tfTarget.position.x < s_tfSelf.position.x)
                        {
                            if(fDistanceX < 1)
                                s_tfSelf.Translate(Vector3.left * Time.deltaTime * fDistanceX * 10);
                            else
                                s_tfSelf.Translate(Vector3.left * Time.deltaTime * fDistanceX * 15);
                        }
                    }
                }
                break;
            case eSFType.ST_STOP:
                {
                    // Both axes are nudged toward s_fPosX and s_fPosY, and the target is not
                    // followed at all.
                    if(s_bImprove)
                    {
                        // bXPending becomes false once x has snapped; s_bImprove clears only when
                        // both axes have snapped in the same frame.
                        bool bXPending = true;
                        if(s_fPosX - s_tfSelf.position.x > 0.3f)
                        {
                            s_tfSelf.Translate(Vector3.right * Time.deltaTime * 8);
                        }
                        else if(s_tfSelf.position.x - s_fPosX > 0.3f)
                        {
                            s_tfSelf.Translate(Vector3.left * Time.deltaTime * 8);
                        }
                        else if(s_fPosX - s_tfSelf.position.x > 0.01f)
                        {
                            s_tfSelf.Translate(Vector3.right * Time.deltaTime * 1.5f);
                        }
                        else if(s_tfSelf.position.x - s_fPosX > 0.01f)
                        {
                            s_tfSelf.Translate(Vector3.left * Time.deltaTime * 1.5f);
                        }
                        else
                        {
                            s_tfSelf.position = new Vector3(s_fPosX, s_tfSelf.position.y, s_tfSelf.position.z);
                            bXPending = false;
                        }

                        if(s_fPosY - s_tfSelf.position.y > 0.3f)
                        {
                            s_tfSelf.Translate(Vector3.up * Time.deltaTime * 8);
                        }
                        else if(s_tfSelf.position.y - s_fPosY > 0.3f)
                        {
                            s_tfSelf.Translate(Vector3.down * Time.deltaTime * 8);
                        }
                        else if(s_fPosY - s_tfSelf.position.y > 0.01f)
                        {
                            s_tfSelf.Translate(Vector3.up * Time.deltaTime * 1.5f);
                        }
                        else if(s_tfSelf.position.y - s_fPosY > 0.01f)
                        {
                            s_tfSelf.Translate(Vector3.down * Time.deltaTime * 1.5f);
                        }
                        else
                        {
                            s_tfSelf.position = new Vector3(s_tfSelf.position.x, s_fPosY, s_tfSelf.position.z);
                            if(!bXPending)
                                s_bImprove = false;
                        }
                    }
                }
                break;
            case eSFType.ST_ABSOLUTELYSTOP:
                {
                    // Pins x and y to the boss zone each frame. If no zone is set, the camera
                    // stays where it was.
                    if(BossPoint.s_tfBossZone != null)
                    {
                        s_tfSelf.position = new Vector3(BossPoint.s_tfBossZone.position.x, BossPoint.s_tfBossZone.position.y, s_tfSelf.position.z);
                        s_tfSelf.LookAt(BossPoint.s_tfBossZone);
                    }
                }
                break;
            // No movement: the camera holds its last position, though a running shake still
            // applies below.
            case eSFType.ST_GAMEOVER:
                {
                    
                }
                break;
        }

        // Runs after the mode step in the same frame, so the shaken position is the one rendered.
        // Each swing moves the offset at 20 units per second to plus or minus 0.5, taking 0.025 s
        // from the centre and 0.05 s across.
        if(s_bJitter)
        {
            // Ending frame: the offset is dropped and the captured base position restored.
            // Returning skips the offset write at the bottom.
            if(m_nJitterCount > 0)
            {
                m_nJitterCount = 0;
                m_fCurJitterX = 0;
                m_fCurJitterY = 0;
                s_bJitter = false;
                s_tfSelf.position = new Vector3(s_fCameraX, s_fCameraY, s_tfSelf.position.z);
                return;
            }

            // Trace with Jitter(true, true): the offset runs from 0 to -0.5 and flips direction
            // without counting, because s_bFirstX is set. It then runs to +0.5 and counts when
            // flipping back, so the shake goes left, right, then centre. With bDir false the other
            // branch counts, giving right, left, centre.
            if(s_bJitterXOrY)
            {
                if(s_bJitterLeft)
                {
                    if(m_fCurJitterX > -m_fJitterX)
                    {
                        m_fCurJitterX -= m_nJitterRateX * Time.deltaTime;
                        if(m_fCurJitterX < -m_fJitterX)
                            m_fCurJitterX = -m_fJitterX;
                    }
                    else
                    {
                        // The frame that flips direction leaves the offset where it is.
                        s_bJitterLeft = false;
                        if(!s_bFirstX)
                            m_nJitterCount++;
                    }
                }
                else
                {
                    if(m_fCurJitterX < m_fJitterX)
                    {
                        m_fCurJitterX += m_nJitterRateX * Time.deltaTime;
                        if(m_fCurJitterX > m_fJitterX)
                            m_fCurJitterX = m_fJitterX;
                    }
                    else
                    {
                        s_bJitterLeft = true;
                        if(s_bFirstX)
                            m_nJitterCount++;
                    }
                }
            }
            else
            {
                // Vertical swings mirror the horizontal ones, with up as positive: bDir true goes
                // up, then down, then back to the centre.
                if(s_bJitterUp)
                {
                    if(m_fCurJitterY < m_fJitterY)
                    {
                        m_fCurJitterY += m_nJitterRateY * Time.deltaTime;
                        if(m_fCurJitterY > m_fJitterY)
                            m_fCurJitterY = m_fJitterY;
                    }
                    else
                    {
                        s_bJitterUp = false;
                        if(!s_bFirstY)
                            m_nJitterCount++;
                    }
                }
                else
                {
                    if(m_fCurJitterY > -m_fJitterY)
                    {
                        m_fCurJitterY -= m_nJitterRateY * Time.deltaTime;
                        if(m_fCurJitterY < -m_fJitterY)
                            m_fCurJitterY = -m_fJitterY;
                    }
                    else
                    {
                        s_bJitterUp = true;
                        if(s_bFirstY)
                            m_nJitterCount++;
                    }
                }
            }
            // The base is fixed when Jitter is called, so any mode movement made this frame is
            // overwritten.
            s_tfSelf.position = new Vector3(s_fCameraX + m_fCurJitterX, s_fCameraY + m_fCurJitterY, s_tfSelf.position.z);
        }
    }
    /// <summary>
    /// 摄像机抖动
    /// </summary>
    /// <param name="bXOrY">true:X方向</param>
    /// <param name="bDir">true:左/上</param>
    public static void Jitter(bool bXOrY, bool bDir)
    {
        // A call while a shake is running is ignored, keeping that shake's base and direction.
        if(s_bJitter == false)
        {
            // Reads s_tfSelf, so this must come after some SmoothFollow's Awake.
            s_fCameraX = s_tfSelf.position.x;
            s_fCameraY = s_tfSelf.position.y;
            s_bJitter = true;
            s_bJitterXOrY = bXOrY;
            if(bXOrY == true)
            {
                s_bJitterLeft = bDir;
                s_bFirstX = bDir;
            }
            else
            {
                s_bJitterUp = bDir;
                s_bFirstY = bDir;
            }
        }
    }
}
