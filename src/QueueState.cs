/*
 * Walks a customer along its entry's queue path as one state of the customer's state machine.
 * OnEnter sets up the shared splineMove, points every waypoint event at ArrivePathPoint and
 * subscribes to events; OnLeave removes all of these again. At each waypoint, ArrivePathPoint
 * either holds the customer at its slot, which is found from queueIndex, or hands it to
 * CustomerMgr.ReadyToBuy at the last point. A queue tap doubles the base walk speed for two
 * seconds, and a change to the speed reward rescales the speed at once.
 */
using Fsm;
using Framework;
using SWS;
using System.Collections;
using UnityEngine;

public class QueueState : FsmState<Customer>
{
    /// <summary>
    /// Mover owned by the customer and shared with other states, so OnEnter must set every option
    /// it relies on.
    /// </summary>
    private splineMove move;
    private PathManager path;
    private Ifsm<Customer> fsm;
    /// <summary>
    /// Running tap boost, kept so a second tap can stop it and start a fresh one.
    /// </summary>
    private Coroutine coSpeedUp;

    protected internal override void OnEnter(Ifsm<Customer> fsm)
    {
        this.fsm = fsm;
        // The speed reward value is stored as the walk animation index, the same 1/2 numbering
        // that SpeedUp writes.
        fsm.Owner.animIndex = SingletonMonoBehavior<RewardMgr>.Instance.GetGlobalValue(RewardType.Speed);
        move = fsm.Owner.move;
        path = WaypointManager.Paths["Queue" + fsm.Owner.entryIndex];
        // Walk speed is the map's base walk speed times the speed reward multiplier.
        move.speed = SingletonMonoBehavior<CustomerMgr>.Instance.GetWalkSpeed(fsm.Owner.mapId) * SingletonMonoBehavior<RewardMgr>.Instance.GetGlobalValue(RewardType.Speed);
        move.moveToPath = false;
        move.waypointRotation = splineMove.RotationType.none;
        move.pathMode = DG.Tweening.PathMode.Full3D;
        move.lockRotation = DG.Tweening.AxisConstraint.X;
        move.events.Clear();
        move.currentPoint = 0;
        move.SetPath(path);
        fsm.Owner.PlayWalk(fsm.Owner.animIndex);
        fsm.Owner.arriveLastWaypoint = false;
        // Listeners are attached after SetPath, so they go on the event list that exists for the
        // new path.
        for (int i = 0; i < move.events.Count; i++)
        {
            move.events[i].AddListener(ArrivePathPoint);
        }
        fsm.Owner.ShowSpeedUpInQueue(SingletonMonoBehavior<RewardMgr>.Instance.IsRewardUp(RewardType.Speed));
        SubscribeEvent(EventId.RefreshCustomView, OnSetView);
        SubscribeEvent(EventId.ClickQueue, OnClickQueue);
        SubscribeEvent(EventId.GererateRandomCustomer, OnGererateRandomCustomer);
        Send.RegisterMsg(SendType.GlobalValueChange, OnGlobalSpeedChange);
    }

    protected internal override void OnUpdate(Ifsm<Customer> fsm)
    {
    }

    protected internal override void OnLeave(Ifsm<Customer> fsm, bool isShutDown)
    {
        // Removes only this state's handler, leaving any other listeners on the shared events in
        // place.
        for (int i = 0; i < fsm.Owner.move.events.Count; i++)
        {
            fsm.Owner.move.events[i].RemoveListener(ArrivePathPoint);
        }
        move.Stop();
        // A tap boost still running would change the shared mover in the next state.
        if (coSpeedUp != null)
        {
            SingletonMonoBehavior<CoDelegator>.Instance.StopCoroutine(coSpeedUp);
        }
        fsm.Owner.ShowSpeedUpInQueue(false);
        UnSubscribeEvent(EventId.RefreshCustomView, OnSetView);
        UnSubscribeEvent(EventId.ClickQueue, OnClickQueue);
        UnSubscribeEvent(EventId.GererateRandomCustomer, OnGererateRandomCustomer);
        Send.UnregisterMsg(SendType.GlobalValueChange, OnGlobalSpeedChange);
    }

    /// <summary>
    /// With 10 waypoints and queueIndex 2, the customer pauses at point 7. With queueIndex 0 the
    /// slot would be point 9, but the first branch matches point 9 first, so the front customer
    /// goes straight to buying.
    /// </summary>
    private void ArrivePathPoint()
    {
        if (move.currentPoint == path.GetWaypointCount() - 1)
        {
            fsm.Owner.PlayIdle(Random.Range(1, 3));
            fsm.Owner.arriveLastWaypoint = true;
            SingletonMonoBehavior<CustomerMgr>.Instance.ReadyToBuy(fsm.Owner);
            // Puts back the normal reward-scaled speed in case a tap boost was still running.
            move.ChangeSpeed(SingletonMonoBehavior<CustomerMgr>.Instance.GetWalkSpeed(fsm.Owner.mapId) * SingletonMonoBehavior<RewardMgr>.Instance.GetGlobalValue(RewardType.Speed));
        }
        else if (move.currentPoint == path.GetWaypointCount() - fsm.Owner.queueIndex - 1)
        {
            move.Pause(0);
            fsm.Owner.PlayIdle(Random.Range(1, 3));
        }
    }

    /// <summary>
    /// Reads isWalk from the event's fsm argument but plays the animation on this state's own
    /// customer.
    /// </summary>
    private void OnSetView(Ifsm<Customer> fsm, object sender, object userData)
    {
        if (fsm.Owner.isWalk)
        {
            this.fsm.Owner.PlayWalk(SingletonMonoBehavior<RewardMgr>.Instance.GetGlobalValue(RewardType.Speed));
        }
        else
        {
            this.fsm.Owner.PlayIdle(Random.Range(1, 3));
        }
        fsm.Owner.ShowSpeedUpInQueue(SingletonMonoBehavior<RewardMgr>.Instance.IsRewardUp(RewardType.Speed));
    }

    /// <summary>
    /// Stopping the earlier coroutine means repeated taps don't stack, and each tap starts a full
    /// two seconds again.
    /// </summary>
    private void OnClickQueue(Ifsm<Customer> fsm, object sender, object userData)
    {
        if (coSpeedUp != null)
        {
            SingletonMonoBehavior<CoDelegator>.Instance.StopCoroutine(coSpeedUp);
        }
        coSpeedUp = SingletonMonoBehavior<CoDelegator>.Instance.StartCoroutine(SpeedUp());
    }

    private void OnGererateRandomCustomer(Ifsm<Customer> fsm, object sender, object userData)
    {
        move.Stop();
        // Moves the start back to waypoint count - queueIndex - 2 before restarting. With 10
        // waypoints and queueIndex 2, that is point 6.
        move.startPoint = move.currentPoint = path.GetWaypointCount() - fsm.Owner.queueIndex - 2;
        move.StartMove();
    }

    /// <summary>
    /// Does nothing while the speed reward is active, because that speed already applies. Otherwise
    /// the base walk speed is doubled, not the reward speed: 1.5 becomes 3 for two seconds, then
    /// goes back to 1.5.
    /// </summary>
    private IEnumerator SpeedUp()
    {
        if (SingletonMonoBehavior<RewardMgr>.Instance.IsRewardUp(RewardType.Speed))
        {
            yield break;
        }
        move.ChangeSpeed(SingletonMonoBehavior<CustomerMgr>.Instance.GetWalkSpeed(fsm.Owner.mapId) * 2f);
        fsm.Owner.ShowSpeedUpInQueue(true);
        // Switches to the fast walk animation only when the customer is walking with the normal
        // one.
        if (fsm.Owner.isWalk && fsm.Owner.animIndex == 1)
        {
            fsm.Owner.PlayWalk(2);
        }
        fsm.Owner.animIndex = 2;
        yield return new WaitForSeconds(2);
        // Checked again after the wait because the reward may have started meanwhile, and
        // OnGlobalSpeedChange would then have set the correct speed.
        if (SingletonMonoBehavior<RewardMgr>.Instance.IsRewardUp(RewardType.Speed))
        {
            yield break;
        }
        move.ChangeSpeed(SingletonMonoBehavior<CustomerMgr>.Instance.GetWalkSpeed(fsm.Owner.mapId));
        fsm.Owner.ShowSpeedUpInQueue(false);
        if (fsm.Owner.isWalk)
        {
            fsm.Owner.PlayWalk(1);
        }
        fsm.Owner.animIndex = 1;
    }

    /// <summary>
    /// The first message argument is the RewardType that changed; every other type is ignored.
    /// </summary>
    private void OnGlobalSpeedChange(object[] _objs)
    {
        if ((RewardType)_objs[0] == RewardType.Speed)
        {
            move.ChangeSpeed(SingletonMonoBehavior<CustomerMgr>.Instance.GetWalkSpeed(fsm.Owner.mapId) * SingletonMonoBehavior<RewardMgr>.Instance.GetGlobalValue(RewardType.Speed));
            fsm.Owner.ShowSpeedUpInQueue(SingletonMonoBehavior<RewardMgr>.Instance.IsRewardUp(RewardType.Speed));
            if (fsm.Owner.isWalk)
            {
                fsm.Owner.PlayWalk(SingletonMonoBehavior<RewardMgr>.Instance.GetGlobalValue(RewardType.Speed));
            }
            else
            {
                fsm.Owner.PlayIdle(1);
            }
        }
    }
}
