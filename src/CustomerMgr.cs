/*
 * Spawns five customers on start and updates each customer's state machine every frame. ReadyToBuy
 * is the entry from the queue: with all seats taken the customer waits, otherwise it pays the
 * ticket price as gold and grade exp, switches to sliding, and the queue moves up with a new
 * customer at the back. FreeSeat releases seats, SlideDownOver removes customers, and upgrades and
 * map changes are broadcast to every state machine.
 */
using Framework;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns the queue, sells tickets while the slide has free seats and removes riders at the end.
/// </summary>
public class CustomerMgr : SingletonMonoBehavior<CustomerMgr>
{
    public static float SlideSpeedAdd = 1;
    private const int QueueLength = 5;
    private List<Customer> customers = new List<Customer>();
    private List<Customer> riders = new List<Customer>();
    /// <summary>
    /// At most one customer waits for a seat; it is retried by FreeSeat and by a Seats big-level
    /// change.
    /// </summary>
    private Customer waiting;
    private GameObject prefab;
    private int nextId;

    void Start()
    {
        Instantiate(Resources.Load<GameObject>("Path/Paths"));
        prefab = Resources.Load<GameObject>("Role/Customer");
        for (int i = 0; i < QueueLength; i++)
        {
            Spawn(i);
        }
        Send.RegisterMsg(SendType.SlideDownOver, OnSlideDownOver);
        Send.RegisterMsg(SendType.DataInfoAttributeChange, OnDataInfoAttributeChange);
        Send.RegisterMsg(SendType.MapChange, OnMapChange);
    }

    void OnDestroy()
    {
        Send.UnregisterMsg(SendType.SlideDownOver, OnSlideDownOver);
        Send.UnregisterMsg(SendType.DataInfoAttributeChange, OnDataInfoAttributeChange);
        Send.UnregisterMsg(SendType.MapChange, OnMapChange);
    }

    void Update()
    {
        for (int i = 0; i < customers.Count; i++)
        {
            customers[i].fsm.Update();
        }
    }

    private void Spawn(int queueIndex)
    {
        // Ids rise from 0 and are not reused; each new customer belongs to the current map and is
        // parented to this manager.
        Customer c = new Customer(nextId++, Singleton<MapMgr>.Instance.CurrentMapId, 0, queueIndex, Instantiate(prefab, transform));
        customers.Add(c);
        c.fsm.Start<QueueState>();
    }

    public void ReadyToBuy(Customer c)
    {
        BaseData seats = Singleton<DataMgr>.Instance.GetDatasFromScene(c.mapId).customersData;
        // The seat count is the Seats stat's value, e.g. value 3 with three riders makes this
        // customer wait.
        if (riders.Count >= seats.GetValue())
        {
            waiting = c;
            return;
        }
        riders.Add(c);
        double price = Singleton<DataMgr>.Instance.GetDatasFromScene(c.mapId).ticketData.GetValue();
        Singleton<CurrencyMgr>.Instance.AddGold(price);
        Singleton<GradeMgr>.Instance.AddExp(price);
        // Even big levels stay and odd ones drop by one, then one is added: big level 0 gives 1, 3
        // gives 3, 4 gives 5.
        c.queueIndex = (seats.BigLevel % 2 == 0 ? seats.BigLevel : seats.BigLevel - 1) + 1;
        // Switched before the loop so the buyer is not shifted along with the queue.
        c.fsm.ChangeState<SlidingDownState>();
        for (int i = 0; i < customers.Count; i++)
        {
            if (customers[i].fsm.CurrentState is QueueState)
            {
                customers[i].queueIndex--;
                customers[i].fsm.FireEvent(this, EventId.GererateRandomCustomer);
            }
        }
        Spawn(QueueLength - 1);
    }

    public void FreeSeat(Customer c)
    {
        if (riders.Remove(c))
        {
            LetWaitingGo();
        }
    }

    // The front customer waiting at the last queue point tries again for a seat.
    private void LetWaitingGo()
    {
        if (waiting != null)
        {
            Customer next = waiting;
            // Cleared before retrying so ReadyToBuy can set it again if the seats are still full.
            waiting = null;
            ReadyToBuy(next);
        }
    }

    public void DinosaurClick(int id)
    {
        customers.Find(c => c.id == id).fsm.FireEvent(this, EventId.ClickQueue);
    }

    private void OnSlideDownOver(object[] _objs)
    {
        Customer c = (Customer)_objs[0];
        // Removed from the update list first, since Update would otherwise call a state machine
        // that Shutdown leaves with no current state.
        customers.Remove(c);
        c.fsm.Shutdown();
        Destroy(c.goCustomPoint);
    }

    private void OnDataInfoAttributeChange(object[] _objs)
    {
        // A Seats big-level step tells every customer the slide was upgraded and retries the
        // waiting one.
        if (((BaseData)_objs[0]).dataType == DataType.Seats)
        {
            FireAll(EventId.UpgradeSlide);
            LetWaitingGo();
        }
    }

    private void OnMapChange(object[] _objs)
    {
        FireAll(EventId.RefreshCustomView);
    }

    private void FireAll(EventId eventId)
    {
        for (int i = 0; i < customers.Count; i++)
        {
            customers[i].fsm.FireEvent(this, eventId);
        }
    }

    public float GetWalkSpeed(int mapId)
    {
        return Singleton<DataMgr>.Instance.GetMapConfig(mapId).walkSpeed;
    }

    public float GetSlideSpeed(int mapId)
    {
        // Map slide speed times the Lifts value, e.g. 2 × 1.5 = 3.
        return Singleton<DataMgr>.Instance.GetMapConfig(mapId).slideSpeed * (float)Singleton<DataMgr>.Instance.GetDatasFromScene(mapId).liftData.GetValue();
    }

    public float GetSlideMaxSpeed(int mapId)
    {
        return Singleton<DataMgr>.Instance.GetMapConfig(mapId).slideMaxSpeed;
    }

    public float GetFallSpeed(int mapId)
    {
        return Singleton<DataMgr>.Instance.GetMapConfig(mapId).fallSpeed;
    }

    public float GetInWaterSpeed(int mapId)
    {
        return Singleton<DataMgr>.Instance.GetMapConfig(mapId).inWaterSpeed;
    }

    public float GetSwimmingSpeed(int mapId)
    {
        return Singleton<DataMgr>.Instance.GetMapConfig(mapId).swimmingSpeed;
    }
}
