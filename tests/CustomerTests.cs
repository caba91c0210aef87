/*
 * Runs the game on simulated time and checks how customers queue, pay and ride slides, and how the
 * replay camera follows them. World.Start (or World.Fresh with Program.MakeScene) builds the
 * scene, Program.Wait advances time and Program.Touch taps screen pixels. Customers are read from
 * CustomerMgr's private customers list by reflection, then filtered by state or id. Until steps
 * 1/30 s frames until a condition holds, so the checks after it depend on the order of events
 * rather than on exact timing.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SWS;
using UnityEngine;
using Xunit;

public class CustomerTests
{
    /// <summary>
    /// GetField returns null if the field is renamed, so every helper here would then throw a
    /// NullReferenceException.
    /// </summary>
    static List<Customer> All() => (List<Customer>)typeof(CustomerMgr).GetField("customers", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(SingletonMonoBehavior<CustomerMgr>.Instance);

    static List<Customer> Queue() => All().FindAll(c => c.fsm.CurrentState is QueueState);

    /// <summary>
    /// Gives null when no customer has the id; the wait for customer 0 to leave relies on this.
    /// </summary>
    static Customer Id(int id) => All().Find(c => c.id == id);

    /// <summary>
    /// Slot n must stand at an x between n + 0.9 and n + 1.1, so slot 3 means x from 3.9 to 4.1.
    /// </summary>
    static void AtSlot(Customer c) => Assert.InRange(c.goCustomPoint.transform.position.x - c.queueIndex, 0.9f, 1.1f);

    static double Gold => Singleton<CurrencyMgr>.Instance.Gold;

    /// <summary>
    /// Runs at most 900 frames (30 simulated seconds); the final assert fails the test if done
    /// never held.
    /// </summary>
    static void Until(System.Func<bool> done)
    {
        for (int i = 0; i < 900 && !done(); i++)
        {
            Program.Wait(1 / 30f);
        }
        Assert.True(done());
    }

    static void Seats(int map, int levels)
    {
        for (int i = 0; i < levels; i++)
        {
            Singleton<DataMgr>.Instance.GetDatasFromScene(map).customersData.LevelUp();
        }
    }

    // Touches the screen point over the customer's body, through the orthographic main camera.
    static void Touch(Customer c)
    {
        Camera cam = Camera.main;
        Vector3 d = c.goCustomPoint.transform.position + new Vector3(0, 1, 0) - cam.transform.position;
        // Inverts Camera.ScreenToWorldPoint: with size 5 and aspect 1080/1920 = 0.5625, d.x =
        // 2.8125 gives (1 + 1) * 1080 / 2 = 1080, the right edge.
        Program.Touch((d.x / cam.orthographicSize / cam.aspect + 1) * Screen.width / 2, (d.y / cam.orthographicSize + 1) * Screen.height / 2);
    }

    [Fact]
    public void QueueStopsAtSlotsFrontBuysAndTheRestMoveUp()
    {
        World.Start();
        Program.Wait(5.6f);
        Assert.Equal(new[] { 0, 1, 2, 3, 4 }, Queue().Select(c => c.queueIndex).OrderBy(q => q));
        // Slot 0 is left out because customer 0 is still walking at this point.
        foreach (Customer c in Queue().Where(c => c.queueIndex > 0))
        {
            Assert.Equal(0, c.mapId);
            AtSlot(c);
            Assert.Equal(AnimationState.Idle, c.AnimState);
        }
        Assert.True(Id(0).isWalk);
        Program.Wait(4.2f);
        Assert.Equal(6, All().Count);
        Assert.IsType<SlidingDownState>(Id(0).fsm.CurrentState);
        foreach (Customer c in Queue())
        {
            // Everyone moved up one slot and the new customer 5 took the last slot, 4; only the
            // front customer has reached the last waypoint.
            Assert.Equal(c.id == 5 ? 4 : c.id - 1, c.queueIndex);
            AtSlot(c);
            Assert.Equal(AnimationState.Idle, c.AnimState);
            Assert.Equal(c.queueIndex == 0, c.arriveLastWaypoint);
        }
        Assert.DoesNotContain("Exception", World.Log.ToString());
    }

    [Fact]
    public void TicketPaysGoldAndExpOnlyWhileASeatIsFree()
    {
        World.Start();
        Program.Wait(7);
        // Each paid ride adds 10 gold and 0.1 grade progress: 110 and 0.1 after customer 0, 120
        // and 0.2 after customer 1.
        Assert.Equal(110, Gold);
        Assert.Equal(0.1f, Singleton<GradeMgr>.Instance.GradeProgress(), 3);
        Customer first = Id(0), next = Id(1);
        Program.Wait(3);
        Assert.True(next.arriveLastWaypoint);
        Assert.IsType<QueueState>(next.fsm.CurrentState);
        Assert.Equal(110, Gold);
        // Customer 1 reached the front earlier but stays queued and unpaid until customer 0 falls.
        Until(() => first.AnimState == AnimationState.Fall);
        Assert.IsType<SlidingDownState>(next.fsm.CurrentState);
        Assert.Equal(120, Gold);
        Until(() => !All().Contains(first));
        Assert.True(Id(2).arriveLastWaypoint);
        Assert.IsType<QueueState>(Id(2).fsm.CurrentState);
        Assert.Equal(120, Gold);
        Assert.Equal(0.2f, Singleton<GradeMgr>.Instance.GradeProgress(), 3);
        Assert.Equal("120", Program.Find("MainWindow/top/TxtCurrency").GetComponent<UnityEngine.UI.Text>().text);
        // Raising seat levels lets customer 2, waiting at the front, start sliding at once.
        Seats(0, 10);
        Assert.IsType<SlidingDownState>(Id(2).fsm.CurrentState);
    }

    [Fact]
    public void RideRestartsOnceBlendsSpeedFallsDropsAndEnds()
    {
        World.Start();
        Program.Wait(6.5f);
        Customer c = Id(0);
        splineMove m = c.move;
        Assert.Equal("0Slide1_1", m.pathContainer.name);
        Assert.False(c.goCustomPoint.transform.Find("Shadow").gameObject.activeSelf);
        Until(() => m.currentPoint == 4);
        // Speed blends from 12 at y = 0 to 6 at y = 19, so the 8 to 10 range puts the customer
        // between about y = 6.3 and y = 12.7.
        Assert.Equal(Mathf.Lerp(6, 12, 1 - c.goCustomPoint.transform.position.y / 19), m.speed, 3);
        Assert.InRange(m.speed, 8, 10);
        Until(() => m.currentPoint == 7);
        Assert.Equal(AnimationState.Fall, c.AnimState);
        // Fall at waypoint 7 sets speed 8, and Drop at waypoint 8 sets 3, which is then held
        // rather than blended.
        Assert.Equal(8, m.speed);
        Until(() => m.currentPoint == 8);
        Assert.Equal(AnimationState.Drop, c.AnimState);
        Assert.Equal(3, m.speed);
        Program.Wait(0.2f);
        Assert.Equal(3, m.speed);
        Until(() => !All().Contains(c));
        Assert.True(c.goCustomPoint == null);
        Assert.DoesNotContain("Exception", World.Log.ToString());
    }

    [Fact]
    public void SeatsBigLevelSwapsSlidePathKeepingProgressRoundedToEven()
    {
        World.Start();
        Program.Wait(9);
        splineMove m = Id(0).move;
        // The fraction of the tween already played must survive the path swap to within 0.001.
        float rate = m.tween.fullPosition / m.tween.Duration();
        // The first 10 levels keep 0Slide1_1, the next 10 move the rider to 0Slide1_3 and 10 more
        // keep it; later riders also start on it.
        Seats(0, 10);
        Assert.Equal("0Slide1_1", m.pathContainer.name);
        Seats(0, 10);
        Assert.Equal("0Slide1_3", m.pathContainer.name);
        Assert.Equal(rate, m.tween.fullPosition / m.tween.Duration(), 3);
        Seats(0, 10);
        Assert.Equal("0Slide1_3", m.pathContainer.name);
        Until(() => Id(1).fsm.CurrentState is SlidingDownState);
        Assert.Equal("0Slide1_3", Id(1).move.pathContainer.name);
        Until(() => Id(0) == null);
        Assert.DoesNotContain("Exception", World.Log.ToString());
    }

    [Fact]
    public void Map1CustomersRideMap1Slides()
    {
        World.Fresh();
        PlayerPrefs.SetInt("CurrentMapId", 1);
        Program.MakeScene();
        Program.Wait(5.5f);
        Assert.All(All(), c => Assert.Equal(1, c.mapId));
        Assert.Equal("1Slide1_1", Id(0).move.pathContainer.name);
        Assert.DoesNotContain("Exception", World.Log.ToString());
    }

    [Fact]
    public void TapDoublesWalkFor2sOnceAtATimeAndSpeedRewardBlocksIt()
    {
        World.Start();
        Program.Wait(5.6f);
        Customer c = Id(4);
        Touch(c);
        Assert.Equal(3, c.move.speed);
        Assert.Single(All().FindAll(x => x.move.speed == 3));
        Program.Wait(1.5f);
        // A second tap at 1.5 s restarts the 2 s boost, so speed is 3 at 3.0 s and back to 1.5 at
        // 3.7 s.
        Touch(c);
        Program.Wait(1.5f);
        Assert.Equal(3, c.move.speed);
        Program.Wait(0.7f);
        Assert.Equal(1.5f, c.move.speed);
        // The speed reward puts every queued customer at 3; a tap after it changes animIndex, and
        // speed falls back to 1.5 between 2.5 and 3.5 s later.
        SingletonMonoBehavior<RewardMgr>.Instance.AddReward(RewardType.Speed, 3);
        Assert.All(Queue(), x => Assert.Equal(3, x.move.speed));
        Touch(c);
        Assert.Equal(1, c.animIndex);
        Program.Wait(2.5f);
        Assert.Equal(3, c.move.speed);
        Program.Wait(1);
        Assert.Equal(1.5f, c.move.speed);
    }

    [Fact]
    public void ReplayCameraFollowsZoomsOutToTargetOverAndRestores()
    {
        World.Start();
        Program.Wait(1);
        smoothFollow_video cam = smoothFollow_video.Instance;
        Camera camera = cam.GetComponent<Camera>();
        Transform t = Id(4).goCustomPoint.transform, other = Id(0).goCustomPoint.transform;
        Vector3 offset = cam.transform.position - t.position;
        cam.videoBegin(t);
        // A second videoBegin while a target is being followed does not replace it.
        cam.videoBegin(other);
        Program.Wait(4.5f);
        Assert.Same(t, cam.target);
        Assert.True(Vector3.Distance(t.position + offset, cam.transform.position) < 0.1f);
        // Ending a customer that is not the target leaves the camera moving.
        cam.videoOver(other);
        Assert.Equal(cameraState.move, cam.state);
        cam.videoOver(t);
        Program.Wait(3);
        Assert.Equal(cameraState.over, cam.state);
        // 3 s after the target ends, the camera sits at (0, 8, -10) with size about 17; 5.1 s
        // later it is at (0, 10, -10) with size 20, and 3 s after that it is idle.
        Assert.True(Vector3.Distance(new Vector3(0, 8, -10), cam.transform.position) < 0.01f);
        Assert.Equal(17, camera.orthographicSize, 1);
        Program.Wait(5.1f);
        Assert.Equal(new Vector3(0, 10, -10), cam.transform.position);
        Assert.Equal(20, camera.orthographicSize);
        Assert.Equal(cameraState.over, cam.state);
        Program.Wait(3);
        Assert.Equal(cameraState.idle, cam.state);
        Transform still = new GameObject("still").transform;
        offset = cam.transform.position - still.position;
        cam.videoBegin(still);
        Program.Wait(2);
        Assert.True(Vector3.Distance(still.position + offset, cam.transform.position) < 0.1f);
    }
}
