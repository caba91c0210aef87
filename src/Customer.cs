/*
 * Couples a visitor's data with its spawned view: the constructor tags the view with the id, takes
 * its splineMove and Animator, and builds a state machine holding one QueueState and one
 * SlidingDownState. The states drive it through the Play methods, which start an Animator state by
 * name and record it in AnimState, and through the Show methods, which toggle named child objects.
 * CustomerMgr creates, updates and removes it.
 */
using Fsm;
using SWS;
using UnityEngine;

/// <summary>
/// One park visitor: the owner of the queue/slide state machine and of its view.
/// </summary>
public class Customer
{
    public int id;
    public int mapId;
    public int entryIndex;
    public int queueIndex;
    public int animIndex;
    public bool isWalk;
    public bool arriveLastWaypoint;
    public bool isEnterWater;
    public AnimationState AnimState;
    public splineMove move;
    public GameObject goCustomPoint;
    public Fsm<Customer> fsm;
    private Animator animator;

    public Customer(int id, int mapId, int entryIndex, int queueIndex, GameObject view)
    {
        this.id = id;
        this.mapId = mapId;
        this.entryIndex = entryIndex;
        this.queueIndex = queueIndex;
        goCustomPoint = view;
        // CustomerMgr.DinosaurClick finds the customer again by this id.
        view.GetComponent<CustomerView>().id = id;
        move = view.GetComponent<splineMove>();
        animator = view.GetComponent<Animator>();
        fsm = new Fsm<Customer>(this, new QueueState(), new SlidingDownState());
    }

    public void PlayWalk(int index)
    {
        Play("Walk" + index, AnimationState.Walk);
    }

    public void PlayIdle(int index)
    {
        Play("Idle" + index, AnimationState.Idle);
    }

    public void PlaySlide(bool other)
    {
        Play(other ? "Slide2" : "Slide1", AnimationState.Slide);
    }

    public void PlayFall()
    {
        Play("Fall", AnimationState.Fall);
    }

    public void OnDropWater()
    {
        Play("Drop", AnimationState.Drop);
    }

    public void PlaySwimming()
    {
        Play("Swimming", AnimationState.Swimming);
    }

    private void Play(string stateName, AnimationState state)
    {
        animator.Play(stateName);
        AnimState = state;
        // isWalk is true only while the last played animation is a walk.
        isWalk = state == AnimationState.Walk;
    }

    public void ShowSpeedUpInQueue(bool show)
    {
        // The view prefab must have a child of this name; Transform.Find returns null otherwise.
        goCustomPoint.transform.Find("SpeedUpInQueue").gameObject.SetActive(show);
    }

    public void ShowSpeedUpInSlide(bool show)
    {
        goCustomPoint.transform.Find("SpeedUpInSlide").gameObject.SetActive(show);
    }

    public void ShowShadow(bool show)
    {
        goCustomPoint.transform.Find("Shadow").gameObject.SetActive(show);
    }

    /// <summary>
    /// Called at each of the last points of the ride; only the first call frees the seat.
    /// </summary>
    public void LeaveCustomer(float pos)
    {
        // riders.Remove inside FreeSeat returns true only while the customer still holds a seat.
        SingletonMonoBehavior<CustomerMgr>.Instance.FreeSeat(this);
    }
}
