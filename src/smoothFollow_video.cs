/*
 * Drives a camera through a cycle of states kept in the state field. videoBegin moves it from idle
 * to following a transform, keeping the offset measured on the first following frame. videoOver,
 * for that same transform, starts damping orthographic size toward 17 and position and angles
 * toward targetOver. Within 0.01 units the camera switches to over. waitOver restores the size and
 * position saved in Start after 8 seconds, then returns to idle 3 seconds later.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class smoothFollow_video : SingletonMonoBehavior<smoothFollow_video>
{

    // The target we are following
    public cameraState state; //摄像机状态
    public Transform target; //镜头
    public Transform targetOver;//视角结束时的状态
    public float smoothTimeFollow = 0.3F; //调节平滑的时间    
    public float smoothTime = 0.3F; //调节平滑的时间
    public float smoothTimeR = 0.3F; //调节平滑的时间
    /// <summary>
    /// True means the next move frame measures a new offset from the target.
    /// </summary>
    bool beginDO = true;
    /// <summary>
    /// Damping velocities that persist between frames. velocity is shared by the follow and
    /// moveOver phases, so the camera's speed carries over when the phase changes.
    /// </summary>
    private Vector3 velocity = Vector3.zero;
    private Vector3 velocityR = Vector3.zero;
    float offsetX;
    float offsetY;
    float offsetZ;
    float velocityField;
    Vector3 euler;
    float cameraSize;
    Vector3 cameraPos;
    Transform buddyT;
    void Start()
    {
        // These starting values are what waitOver later puts back.
        euler = targetOver.eulerAngles;
        cameraSize = GetComponent<Camera>().orthographicSize;
        cameraPos = transform.position;
    }
    void LateUpdate()
    {
        switch (state)
        {
            case cameraState.move:
                if (beginDO)
                {
                    offsetX = transform.position.x - target.position.x;
                    offsetY = transform.position.y - target.position.y;
                    offsetZ = transform.position.z - target.position.z;
                    beginDO = false;
                }
                if (target)
                {
                    // With the camera at (0,10,-10) and the target at (2,0,0), the offset is
                    // (-2,10,-10); when the target moves to (5,0,0), the camera damps toward
                    // (3,10,-10).
                    Vector3 targetPos = new Vector3(target.position.x + offsetX, target.position.y + offsetY, target.position.z + offsetZ);
                    transform.position = Vector3.SmoothDamp(transform.position, targetPos, ref velocity, smoothTimeFollow);
                }
                break;
            case cameraState.moveOver:
                // Size, position and angles each damp on their own, so reaching the position
                // threshold does not mean size or rotation has finished.
                GetComponent<Camera>().orthographicSize = Mathf.SmoothDamp(GetComponent<Camera>().orthographicSize, 17f, ref velocityField, smoothTime);
                transform.position = Vector3.SmoothDamp(transform.position, targetOver.position, ref velocity, smoothTime);
                euler = Vector3.SmoothDamp(euler, targetOver.eulerAngles, ref velocityR, smoothTimeR);
                transform.eulerAngles = euler;
                // The over state falls to the default branch, so from then on LateUpdate leaves
                // the camera alone.
                if (Vector3.Distance(transform.position, targetOver.position) < 0.01)
                {
                    state = cameraState.over;
                }
                break;
            default:
                // In idle and over, the camera is not moved here.
                return;
        }

    }
    public void videoBegin(Transform b)
    {
        if (state == cameraState.idle)
        {
            buddyT = b;
            target = b;
            // Each replay keeps its own offset from its target.
            beginDO = true;
            state = cameraState.move; //开启摄像机跟随
        }
    }
    /// <summary>
    /// Acts only for the transform given to videoBegin and only while following. waitOver clears
    /// buddyT, so a repeat call is ignored.
    /// </summary>
    public void videoOver(Transform bDown)
    {
        if (buddyT == bDown)
            if (state == cameraState.move)
            {
                state = cameraState.moveOver;
                StartCoroutine(waitOver());
            }
    }
    IEnumerator waitOver()
    {
        buddyT = null;
        // videoBegin is refused for the whole 11 seconds, because the state is not idle until the
        // end.
        yield return new WaitForSeconds(8);
        transform.position = cameraPos;
        this.GetComponent<Camera>().orthographicSize = cameraSize;
        yield return new WaitForSeconds(3f);
        state = cameraState.idle;
    }
}
