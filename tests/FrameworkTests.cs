/*
 * Unit checks for framework pieces: ScoreMgr's change messages and its saved best score,
 * MultiKeyDictionary reads, Send's handler removal, WindowMgr opening, closing and sibling order,
 * ToolMgr number and time formats, and Fsm transitions and events. The static log collects output
 * from the nested states A and B and from Note, and tests that assert on it clear it first.
 * Handlers reads Send's private handler table through reflection to count the callbacks registered
 * for a message type.
 */
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Framework;
using Fsm;
using UnityEngine;
using Xunit;

public class FrameworkTests
{
    /// <summary>
    /// Static, so it outlives the per-test instances xUnit creates; each test that reads it must
    /// clear it first.
    /// </summary>
    static List<string> log = new List<string>();

    class A : FsmState<object>
    {
        protected override void OnEnter(Ifsm<object> fsm)
        {
            log.Add("A+");
            // Subscribed on entering A; the expected log has no "A!", so leaving A must drop this
            // handler before later events fire.
            SubscribeEvent(EventId.ClickQueue, (f, s, d) => log.Add("A!"));
        }

        protected override void OnLeave(Ifsm<object> fsm, bool isShutDown)
        {
            log.Add("A-");
        }
    }

    class B : FsmState<object>
    {
        protected override void OnEnter(Ifsm<object> fsm)
        {
            log.Add("B+");
            SubscribeEvent(EventId.ClickQueue, Hit);
        }

        void Hit(Ifsm<object> fsm, object sender, object data)
        {
            log.Add("B!" + data);
            // Hit removes itself, so the second FireEvent (data 2) adds nothing.
            UnSubscribeEvent(EventId.ClickQueue, Hit);
        }
    }

    void Note(params object[] objs)
    {
        log.Add("note" + objs.Length);
    }

    static int Handlers(SendType type)
    {
        IDictionary all = (IDictionary)typeof(Send).GetField("handlers", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        // A type with no entry in the table counts as 0 handlers.
        return all.Contains(type) ? ((ICollection)all[type]).Count : 0;
    }

    [Fact]
    public void ScoreSendsDeltaAndBestIsSavedAndLoaded()
    {
        World.Fresh();
        List<object[]> got = new List<object[]>();
        Send.RegisterMsg(SendType.ScoreChange, o => got.Add(o));
        Send.RegisterMsg(SendType.TaskValueChange, o => got.Add(o));
        ScoreMgr.Instance.Score = 120;
        ScoreMgr.Instance.Score = 150;
        // got[1] is the second ScoreChange: the delta 150 − 120 = 30, then the new score.
        Assert.Equal(new object[] { 30, 150 }, got[1]);
        ScoreMgr.Instance.BestScore = 200;
        // Setting the best score sends TaskValueChange with BestScore and writes the "BestScore"
        // pref, which a new ScoreMgr reads back in Init.
        Assert.Equal(new object[] { TaskType.BestScore }, got[2]);
        Assert.Equal(200, PlayerPrefs.GetInt("BestScore"));
        ScoreMgr fresh = new ScoreMgr();
        fresh.Init();
        Assert.Equal(200, fresh.BestScore);
    }

    [Fact]
    public void MultiKeyDictionaryReadAddsContainsDoesNot()
    {
        MultiKeyDictionary<int, string, int> d = new MultiKeyDictionary<int, string, int>();
        Assert.False(d.ContainsKey(1, "a"));
        Assert.Empty(d);
        // Reading d[1] yields an empty inner map that ContainsKey(1) then finds, while
        // ContainsKey(1, "a") leaves the dictionary empty.
        Assert.Empty(d[1]);
        Assert.True(d.ContainsKey(1));
        d[1]["a"] = 2;
        Assert.True(d.ContainsKey(1, "a"));
    }

    [Fact]
    public void SendRemovesEqualDelegatesAndSurvivesUnregisterDuringSend()
    {
        World.Fresh();
        log.Clear();
        BroadcastCallBack self = null;
        self = o =>
        {
            log.Add("self");
            Send.UnregisterMsg(SendType.GetHB, self);
        };
        Send.RegisterMsg(SendType.GetHB, self);
        // Note is wrapped in a new delegate both here and in the later UnregisterMsg; delegates
        // over the same method and target compare equal, so that call removes it.
        Send.RegisterMsg(SendType.GetHB, new BroadcastCallBack(Note));
        // self unregisters during this send and Note still runs, getting the three array items as
        // its params ("note3"); the second send then reaches no handler.
        Send.SendMsg(SendType.GetHB, new object[] { 1, 2, 3 });
        Send.UnregisterMsg(SendType.GetHB, new BroadcastCallBack(Note));
        Send.SendMsg(SendType.GetHB, 1);
        Assert.Equal(new[] { "self", "note3" }, log);
    }

    [Fact]
    public void WindowOpenReopenAndClose()
    {
        World.Start();
        // Opening MainWindow registers exactly one GoldChange handler, closing removes it, and
        // reopening does not add a second.
        Singleton<WindowMgr>.Instance.OpenWindow<MainWindow>();
        Assert.Equal(1, Handlers(SendType.GoldChange));
        Singleton<WindowMgr>.Instance.CloseWindow<MainWindow>();
        Assert.Equal(0, Handlers(SendType.GoldChange));
        Assert.False(MainWindow.Instance.gameObject.activeSelf);
        Singleton<WindowMgr>.Instance.OpenWindow<MainWindow>();
        Assert.Equal(1, Handlers(SendType.GoldChange));
        Assert.True(MainWindow.Instance.gameObject.activeSelf);

        // Tips one second apart keep MsgTipWindow up at two seconds. Reopening MainWindow then
        // moves it to the last child of the UI root.
        MsgTipWindow.Instance.ShowTip("a");
        Program.Wait(1);
        MsgTipWindow.Instance.ShowTip("b");
        Program.Wait(1);
        Assert.True(Program.Find("MsgTipWindow").gameObject.activeSelf);
        Assert.Equal(Program.UIRoot(), MsgTipWindow.Instance.transform.parent);
        Singleton<WindowMgr>.Instance.OpenWindow<MainWindow>();
        Transform last = null;
        foreach (Transform t in Program.UIRoot())
        {
            last = t;
        }
        Assert.Equal(MainWindow.Instance.transform, last);
        Assert.True(Program.Tap("MsgTipWindow/btnClose"));
        Program.Wait(0.1f);
        Assert.False(MsgTipWindow.Instance.gameObject.activeSelf);
        Assert.DoesNotContain("Exception", World.Log.ToString());
    }

    [Fact]
    public void CoinAndTimeForms()
    {
        Assert.Equal("999", ToolMgr.GetCoinString(999));
        // 1999 gives 1.99K and not 2K, so extra digits are cut, not rounded.
        Assert.Equal("1.99K", ToolMgr.GetCoinString(1999));
        Assert.Equal("4.5M", ToolMgr.GetCoinString(4500000));
        Assert.Equal("+1K", ToolMgr.GetCoinString("+", 1000));
        // 3725.9 s is 1 h 2 min 5 s; the fraction is dropped.
        Assert.Equal("01:02:05", ToolMgr.FormatTimeThree(3725.9f));
    }

    [Fact]
    public void FsmChangeOrderAndEvents()
    {
        log.Clear();
        // The Fsm gets this test as its owner and both state instances; Start enters A, and
        // ChangeState leaves A before entering B.
        Fsm<object> fsm = new Fsm<object>(this, new A(), new B());
        fsm.Start<A>();
        fsm.ChangeState<B>();
        fsm.FireEvent(this, EventId.ClickQueue, 1);
        fsm.FireEvent(this, EventId.ClickQueue, 2);
        Assert.Equal(new[] { "A+", "A-", "B+", "B!1" }, log);
    }
}
