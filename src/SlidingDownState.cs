/*
 * Moves a customer down a slide, into the water and away, as one state of the customer's state
 * machine. OnEnter chooses the slide path from the map and queueIndex and points every waypoint
 * event at ArrivePathPoint. That handler acts on the waypoint's position from the end of the path:
 * a restart at point 0, then the fall, the drop into the water, and at the end a SlideDownOver
 * message. Between those points, and again every 0.1 seconds from OnUpdate, speed is blended from
 * slide speed to max slide speed by how low the customer has dropped. An UpgradeSlide event swaps
 * in a new path while keeping the same fraction of progress, and every speed is multiplied by
 * CustomerMgr.SlideSpeedAdd.
 */
using DG.Tweening;
using Fsm;
using Framework;
using SWS;
using System.Collections;
using UnityEngine;

public class SlidingDownState : FsmState<Customer>
{
    private splineMove move;
    private PathManager path;
    private Ifsm<Customer> fsm;
    /// <summary>
    /// Set after the first arrival at point 0 restarts the move, so later arrivals at point 0 are
    /// handled as ordinary points.
    /// </summary>
    private bool reStart;
    private Coroutine coSpeedUp;
    /// <summary>
    /// Time since the last call to ChangeSpeed, which limits that call to about ten times a second.
    /// </summary>
    private float timer;
    private float speedUp = 2f;
    /// <summary>
    /// Height used to normalise the customer's y in the speed blend; OnEnter sets it to 20.
    /// </summary>
    private float slideDownHeight;
    private int mapId;

    protected internal override void OnEnter(Ifsm<Customer> fsm)
    {
        this.fsm = fsm;
        mapId = fsm.Owner.mapId;
        timer = 0;
        move = fsm.Owner.move;
        Singleton<DataMgr>.Instance.GetDatasFromScene(mapId);
        // Path name example: map 1 with queueIndex 3 gives "1Slide1_3", and any other map gives
        // "0Slide1_3".
        path = WaypointManager.Paths[Utility.Text.Format("{0}Slide{1}_{2}", mapId == 1 ? 1 : 0, 1, fsm.Owner.queueIndex)];
        move.speed = SingletonMonoBehavior<CustomerMgr>.Instance.GetSlideSpeed(fsm.Owner.mapId) * CustomerMgr.SlideSpeedAdd;
        move.moveToPath = false;
        move.events.Clear();
        // -1 means no waypoint has been reached yet; OnSetView checks for this value to show the
        // shadow.
        move.currentPoint = -1;
        move.SetPath(path);
        move.waypointRotation = splineMove.RotationType.all;
        for (int i = 0; i < move.events.Count; i++)
        {
            move.events[i].AddListener(ArrivePathPoint);
        }
        fsm.Owner.arriveLastWaypoint = false;
        fsm.Owner.isEnterWater = false;
        reStart = false;
        slideDownHeight = 20;
        fsm.Owner.PlaySlide(false);
        fsm.Owner.ShowSpeedUpInSlide(SingletonMonoBehavior<RewardMgr>.Instance.IsRewardUp(RewardType.Speed));
        SubscribeEvent(EventId.RefreshCustomView, OnSetView);
        SubscribeEvent(EventId.UpgradeSlide, OnSlideChange);
    }

    protected internal override void OnUpdate(Ifsm<Customer> fsm)
    {
        timer += Time.deltaTime;
        if (timer > 0.1f)
        {
            timer = 0;
            ChangeSpeed();
        }
    }

    /// <summary>
    /// Clears every listener on every waypoint event, not only ArrivePathPoint, and shows the
    /// shadow hidden during the ride.
    /// </summary>
    protected internal override void OnLeave(Ifsm<Customer> fsm, bool isShutDown)
    {
        for (int i = 0; i < fsm.Owner.move.events.Count; i++)
        {
            fsm.Owner.move.events[i].RemoveAllListeners();
        }
        move.Stop();
        this.fsm.Owner.ShowShadow(true);
        UnSubscribeEvent(EventId.RefreshCustomView, OnSetView);
        UnSubscribeEvent(EventId.UpgradeSlide, OnSlideChange);
    }

    /// <summary>
    /// The last four points have fixed roles. With 20 waypoints, point 16 starts the fall, 17 is
    /// the drop into the water, 18 keeps leaving, and 19 ends the ride.
    /// </summary>
    private void ArrivePathPoint()
    {
        // The first arrival at point 0 stops and restarts the move with free rotation and
        // PathMode.Ignore, then hides the shadow.
        if (move.currentPoint == 0 && !reStart)
        {
            move.Stop();
            move.lockRotation = DG.Tweening.AxisConstraint.None;
            move.pathMode = DG.Tweening.PathMode.Ignore;
            move.waypointRotation = splineMove.RotationType.all;
            move.ChangeSpeed(SingletonMonoBehavior<CustomerMgr>.Instance.GetSlideSpeed(mapId) * CustomerMgr.SlideSpeedAdd);
            fsm.Owner.PlaySlide(false);
            fsm.Owner.ShowSpeedUpInSlide(SingletonMonoBehavior<RewardMgr>.Instance.IsRewardUp(RewardType.Speed));
            move.StartMove();
            reStart = true;
            // currentPoint is set back to 0 after StartMove, which keeps ChangeSpeed on its
            // point-0 branch.
            move.currentPoint = 0;
            fsm.Owner.ShowShadow(false);

            if (!Singleton<GuideMgr>.Instance.IsComplete(GuideId.Slide))
            {
                // Guide request "true" is sent at the top of the slide; "false" is sent at the
                // fall point below.
                Send.SendMsg(SendType.RequestShowGuide, true, 0);
            }
            return;
        }
        if (move.currentPoint == path.GetWaypointCount() - 1)
        {
            fsm.Owner.isEnterWater = true;
            // Killing the tween ends the movement, and SlideDownOver hands the customer on.
            move.tween.Kill();
            Send.SendMsg(SendType.SlideDownOver, fsm.Owner);
        }
        else if (move.currentPoint == path.GetWaypointCount() - 4)
        {
            move.waypointRotation = splineMove.RotationType.all;
            fsm.Owner.isEnterWater = true;
            fsm.Owner.LeaveCustomer(move.tween.fullPosition);
            fsm.Owner.PlayFall();
            move.ChangeSpeed(SingletonMonoBehavior<CustomerMgr>.Instance.GetFallSpeed(fsm.Owner.mapId) * CustomerMgr.SlideSpeedAdd);
            if (!Singleton<GuideMgr>.Instance.IsComplete(GuideId.Slide))
            {
                Send.SendMsg(SendType.RequestShowGuide, false, 0);
            }
        }
        else if (move.currentPoint == path.GetWaypointCount() - 3)
        {
            fsm.Owner.isEnterWater = true;
            fsm.Owner.OnDropWater();
            fsm.Owner.LeaveCustomer(move.tween.fullPosition);
            Send.SendMsg(SendType.DropWater, fsm.Owner);
            move.ChangeSpeed(SingletonMonoBehavior<CustomerMgr>.Instance.GetInWaterSpeed(mapId) * CustomerMgr.SlideSpeedAdd);
            // Runs on CoDelegator, so the swim-speed switch happens after the delay whether or not
            // this state is still active.
            SingletonMonoBehavior<CoDelegator>.Instance.StartCoroutine(DoChange(1f));
        }
        else if (move.currentPoint == path.GetWaypointCount() - 2)
        {
            fsm.Owner.isEnterWater = true;
            fsm.Owner.LeaveCustomer(move.tween.fullPosition);
        }
        else
        {
            // At every third point there is a 50% chance of a new slide animation, and about 30%
            // of those pass true.
            if (move.currentPoint % 3 == 0 && Random.value > 0.5f)
            {
                fsm.Owner.PlaySlide(Random.value > 0.7f);
            }
            // Blend example with slideDownHeight 20, so the divisor is 19: y 19 gives slide speed,
            // y 9.5 gives the midpoint, and y 0 gives max speed. Mathf.Lerp clamps t, so any y
            // above 19 stays at slide speed.
            move.ChangeSpeed(Mathf.Lerp(SingletonMonoBehavior<CustomerMgr>.Instance.GetSlideSpeed(fsm.Owner.mapId), SingletonMonoBehavior<CustomerMgr>.Instance.GetSlideMaxSpeed(mapId), 1 - fsm.Owner.goCustomPoint.transform.position.y / (slideDownHeight - 1)) * CustomerMgr.SlideSpeedAdd);
        }
    }

    private void OnSetView(Ifsm<Customer> fsm, object sender, object userData)
    {
        // Before the first waypoint the customer is still at the top, so only the shadow is
        // refreshed.
        if (move.currentPoint == -1)
        {
            this.fsm.Owner.ShowShadow(true);
        }
        else if (move.currentPoint <= (path.GetWaypointCount() - 3))
        {
            fsm.Owner.PlaySlide(false);
            fsm.Owner.ShowSpeedUpInSlide(SingletonMonoBehavior<RewardMgr>.Instance.IsRewardUp(RewardType.Speed));
            this.fsm.Owner.ShowShadow(false);
        }
        else
        {
            fsm.Owner.PlaySwimming();
            this.fsm.Owner.ShowShadow(false);
        }
        // The animation state is checked afterwards so a customer already swimming keeps the
        // swimming animation.
        switch (fsm.Owner.AnimState)
        {
            case AnimationState.Idle:
            case AnimationState.Walk:
            case AnimationState.Slide:
            case AnimationState.Fall:
            case AnimationState.Drop:
            default:
                break;
            case AnimationState.Swimming:
                fsm.Owner.PlaySwimming();
                break;
        }
    }

    /// <summary>
    /// Ignored once the customer is in the water. Otherwise the new path is picked by BigLevel
    /// rounded down to an even number plus one, so BigLevel 4 and 5 both pick "_5".
    /// </summary>
    private void OnSlideChange(Ifsm<Customer> fsm, object sender, object userData)
    {
        if (fsm.Owner.isEnterWater)
        {
            return;
        }

        // Progress as a fraction of the tween. Example: 3 of 12 seconds gives 0.25, which on a
        // 16-second new path resumes at 4 seconds.
        float rate = move.tween.fullPosition / move.tween.Duration();

        move.Stop();
        for (int i = 0; i < fsm.Owner.move.events.Count; i++)
        {
            fsm.Owner.move.events[i].RemoveAllListeners();
        }
        BaseData baseData = Singleton<DataMgr>.Instance.GetDatasFromScene(mapId).customersData;
        int big = baseData.BigLevel % 2 == 0 ? baseData.BigLevel : baseData.BigLevel - 1;
        path = WaypointManager.Paths[Utility.Text.Format("{0}Slide{1}_{2}", mapId == 1 ? 1 : 0, 1, big + 1)];

        move.moveToPath = false;
        move.events.Clear();
        move.SetPath(path);
        if (!fsm.Owner.isEnterWater)
        {
            fsm.Owner.ShowSpeedUpInSlide(SingletonMonoBehavior<RewardMgr>.Instance.IsRewardUp(RewardType.Speed));
            fsm.Owner.PlaySlide(false);
        }
        else
        {
            fsm.Owner.PlaySwimming();
        }

        move.tween.fullPosition = 0;
        move.tween.fullPosition = rate * move.tween.Duration();
        for (int i = 0; i < move.events.Count; i++)
        {
            move.events[i].AddListener(ArrivePathPoint);
        }
        fsm.Owner.arriveLastWaypoint = false;
        // Cleared so that an arrival at point 0 on the new path runs the restart step again.
        reStart = false;
    }

    private IEnumerator DoChange(float delayTime)
    {
        // The delay shrinks with SlideSpeedAdd. For example, 1 second with SlideSpeedAdd 2 waits
        // 0.5 seconds.
        yield return new WaitForSeconds(delayTime / CustomerMgr.SlideSpeedAdd);
        move.ChangeSpeed(SingletonMonoBehavior<CustomerMgr>.Instance.GetSwimmingSpeed(mapId) * CustomerMgr.SlideSpeedAdd);
    }

    /// <summary>
    /// Re-applies the speed for the current point using the same point roles as ArrivePathPoint. At
    /// point 0 it writes move.speed directly instead of calling ChangeSpeed.
    /// </summary>
    private void ChangeSpeed()
    {
        if (move.currentPoint == 0)
        {
            move.speed = SingletonMonoBehavior<CustomerMgr>.Instance.GetSlideSpeed(mapId) * CustomerMgr.SlideSpeedAdd;
        }
        else if (move.currentPoint == path.GetWaypointCount() - 4)
        {
            move.ChangeSpeed(SingletonMonoBehavior<CustomerMgr>.Instance.GetFallSpeed(mapId) * CustomerMgr.SlideSpeedAdd);
        }
        else if (move.currentPoint == path.GetWaypointCount() - 3)
        {
            move.ChangeSpeed(SingletonMonoBehavior<CustomerMgr>.Instance.GetInWaterSpeed(mapId) * CustomerMgr.SlideSpeedAdd);
        }
        else if (move.currentPoint == path.GetWaypointCount() - 2)
        {
            move.ChangeSpeed(SingletonMonoBehavior<CustomerMgr>.Instance.GetSwimmingSpeed(mapId) * CustomerMgr.SlideSpeedAdd);
        }
        else
        {
            move.ChangeSpeed(Mathf.Lerp(SingletonMonoBehavior<CustomerMgr>.Instance.GetSlideSpeed(fsm.Owner.mapId), SingletonMonoBehavior<CustomerMgr>.Instance.GetSlideMaxSpeed(mapId), 1 - fsm.Owner.goCustomPoint.transform.position.y / (slideDownHeight - 1)) * CustomerMgr.SlideSpeedAdd);
        }
    }
}
