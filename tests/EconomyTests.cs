/*
 * Drives the game's main window through the Program and World harness and checks the economy:
 * currency labels, the seats, ticket and lift upgrade buttons, grade experience and level-ups, the
 * five-tap collect reward, map unlocks and the reward-ad callback. Each test begins with
 * World.Start, or with World.Fresh plus Program.MakeScene when prefs or screen size must be set
 * before the scene is built. It then advances time with Program.Wait and acts through Program.Tap,
 * Program.Touch and the singleton managers. The static helpers resolve paths under MainWindow, and
 * World.Log is the text that Count and the Exception checks search.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EconomyTests
{
    /// <summary>
    /// Prefixes "MainWindow/", so Txt, Fill and On read only inside the main window, while Open
    /// takes a path from the scene root.
    /// </summary>
    static Transform At(string p) => Program.Find("MainWindow/" + p);
    static string Txt(string p) => At(p).GetComponent<Text>().text;
    static float Fill(string p) => At(p).GetComponent<Image>().fillAmount;
    static bool On(string p) => At(p).gameObject.activeInHierarchy;
    /// <summary>
    /// The null check comes first because a window that was never created has no transform to read;
    /// activeSelf tests the window's own flag, not its parents'.
    /// </summary>
    static bool Open(string w) => Program.Find(w) != null && Program.Find(w).gameObject.activeSelf;
    /// <summary>
    /// Looked up again on every use, so it follows whichever save data the current World has
    /// loaded.
    /// </summary>
    static BaseData Seats => Singleton<DataMgr>.Instance.GetCurrentDatas().customersData;
    static CurrencyMgr Cur => Singleton<CurrencyMgr>.Instance;
    static GradeMgr Grade => Singleton<GradeMgr>.Instance;
    /// <summary>
    /// Regex.Escape makes braces and quotes in event text match literally; the count covers every
    /// occurrence in the log since the world started.
    /// </summary>
    static int Count(string s) => Regex.Matches(World.Log.ToString(), Regex.Escape(s)).Count;

    [Fact]
    public void MainScreenShowsTheStateAndUnlocksButtonsBySeatsLevel()
    {
        World.Start();
        Program.Wait(0.5f);
        // Starting state after half a second: 100 gold, 0 diamonds, grade 1, and a role timer
        // reading 4:59.
        Assert.Equal(new[] { "100", "0", "Lv 1", "00:04:59" }, new[] { Txt("top/TxtCurrency"), Txt("top/TxtDiamonds"), Txt("top/TxtLevel"), Txt("btnRole/txtTime") });
        Assert.Equal(0, Fill("top/exp/expFill"));
        Assert.Equal("bg_map0", At("Btns/BtnMap/bg").GetComponent<Image>().overrideSprite.name);
        string[] btns = { "btnRole", "top/btnTurntable", "Btns/BtnOrnaments", "Btns/BtnFacility", "Btns/BtnMap" };
        // at[i] is the seats level from which btns[i] shows. Seats start at level 0, so after the
        // LevelUp in pass lv the level is lv; BtnMap, for example, must stay hidden until pass 20.
        int[] at = { 13, 14, 15, 17, 20 };
        for (int lv = 1; lv <= 20; lv++)
        {
            Seats.LevelUp();
            for (int i = 0; i < btns.Length; i++)
            {
                Assert.Equal(lv >= at[i], On(btns[i]));
            }
        }
        Assert.False(On("top/btnSign"));

        // A fresh world with map 1 unlocked before the scene is built shows the four other gated
        // buttons without any seat level-ups, while BtnMap itself stays hidden.
        World.Fresh();
        Singleton<MapMgr>.Instance.UnlockMap(1);
        Program.MakeScene();
        Program.Wait(0.1f);
        Assert.True(On("btnRole") && On("top/btnTurntable") && On("Btns/BtnOrnaments") && On("Btns/BtnFacility"));
        Assert.False(On("Btns/BtnMap") || On("top/btnSign"));
    }

    [Fact]
    public void UpgradeTapsPayRaiseAndRefreshOrDoNothingWithoutGold()
    {
        World.Start();
        // The ticket tap is refused here but accepted at the later tap, after the first seats
        // upgrade has run.
        Assert.False(Program.Tap("MainWindow/BtnTicket"));
        Assert.True(Program.Tap("MainWindow/BtnCustomers"));
        Program.Wait(0.6f);
        Assert.True(Singleton<GuideMgr>.Instance.IsComplete(GuideId.SlideUpgradeBtn));
        Assert.Equal(1, Seats.Level);
        // The first seats upgrade costs 90, so 100 − 90 leaves 10 gold; the next costs 106, and
        // the bar is one tenth of the way to the next big level.
        Assert.Equal(new[] { "10", "106", "1" }, new[] { Txt("top/TxtCurrency"), Txt("BtnCustomers/cost"), Txt("BtnCustomers/lv") });
        Assert.Equal(0.1f, Fill("BtnCustomers/exp/exp_fill"), 3);

        BaseData ticket = Singleton<DataMgr>.Instance.GetCurrentDatas().ticketData;
        // With only 10 gold the tap goes through but pays nothing, so the ticket stays at level 0
        // and the gold stays at 10.
        Assert.True(Program.Tap("MainWindow/BtnTicket"));
        Assert.Equal(0, ticket.Level);
        Assert.Equal(10, Cur.Gold);

        Cur.AddGold(1000);
        Assert.True(Program.Tap("MainWindow/BtnLiftSpeed"));
        Program.Wait(0.4f);
        // The lift upgrade costs 70: 10 + 1000 − 70 = 940. The label then reads x1.05, and the
        // next cost is 80.
        Assert.Equal(940, Cur.Gold);
        Assert.Equal(new[] { "x1.05", "80" }, new[] { Txt("BtnLiftSpeed/lv"), Txt("BtnLiftSpeed/cost") });
        Assert.Equal(0.1f, Fill("BtnLiftSpeed/exp/exp_fill"), 3);
    }

    [Fact]
    public void UpgradeTapAsksTheInterstitialOnceIn20Seconds()
    {
        World.Start();
        Cur.AddGold(100000);
        Assert.True(Program.Tap("MainWindow/BtnCustomers"));
        Assert.True(Open("HBRewardWindow"));
        Assert.True(Program.Tap("HBRewardWindow/imgBG/btnClose"));
        // Ten seconds after the first pop-up, a second upgrade opens nothing and logs no second
        // PopOpen.
        Program.Wait(10);
        Assert.True(Program.Tap("MainWindow/BtnCustomers"));
        Assert.False(Open("HBRewardWindow"));
        Assert.Equal(1, Count("PopOpen {'source':'6'}"));
        // At about 20.5 s the ticket upgrade asks again, so the pop-up and the second PopOpen come
        // from any upgrade button, not only seats.
        Program.Wait(10.5f);
        Assert.True(Program.Tap("MainWindow/BtnTicket"));
        Assert.True(Open("HBRewardWindow"));
        // Both seats taps upgraded even though only the first one showed the pop-up.
        Assert.Equal(2, Seats.Level);
        Assert.Equal(2, Count("PopOpen {'source':'6'}"));
    }

    [Fact]
    public void FeatureButtonsOpenAndCloseTheirWindows()
    {
        World.Start();
        // Twenty level-ups bring the seats to level 20, where every button in the table below is
        // visible, BtnMap included.
        for (int i = 0; i < 20; i++)
        {
            Seats.LevelUp();
        }
        string[,] all = { { "Btns/BtnMap", "MapWindow" }, { "top/BtnSetting", "SettingWindow" }, { "Btns/BtnOrnaments", "OrnamentsWindow" },
            { "Btns/BtnFacility", "FacilityWindow" }, { "btnRole", "RoleWindow" }, { "top/btnTurntable", "TurntableWindow" } };
        // Each row pairs a main-window button with the window it opens; the window's own btnClose
        // must hide it again.
        for (int i = 0; i < all.GetLength(0); i++)
        {
            Assert.True(Program.Tap("MainWindow/" + all[i, 0]));
            Assert.True(Open(all[i, 1]));
            Assert.True(Program.Tap(all[i, 1] + "/btnClose"));
            Assert.False(Open(all[i, 1]));
        }
        GuideMgr guide = Singleton<GuideMgr>.Instance;
        // Opening the map, role and turntable windows is what marks these three guides complete.
        Assert.True(guide.IsComplete(GuideId.ShowMap) && guide.IsComplete(GuideId.RoleBtn) && guide.IsComplete(GuideId.TurntableBtn));
        Assert.DoesNotContain("Exception", World.Log.ToString());
    }

    [Fact]
    public void LevelUpButtonRaisesTheGradeAndAsksTheReward()
    {
        World.Start();
        Assert.False(On("top/btnLevelUp"));
        // 100 exp is exactly grade 1's need (50 gives 0.5 progress in the next test), and reaching
        // it shows btnLevelUp.
        Grade.AddExp(100);
        Assert.True(On("top/btnLevelUp"));
        Assert.True(Program.Tap("MainWindow/top/btnLevelUp"));
        Assert.Equal("Lv 2", Txt("top/TxtLevel"));
        Assert.False(On("top/btnLevelUp"));
        // Tapping raises the grade and logs a request for the new grade's reward config.
        Assert.Contains("getGameLevelRewardConfig 2", World.Log.ToString());
    }

    [Fact]
    public void GradeNeedAndProgress()
    {
        World.Start();
        int canUp = 0;
        // canUp counts CanGradeUp messages, to check how often crossing the threshold is
        // announced.
        Send.RegisterMsg(SendType.CanGradeUp, o => canUp++);
        Grade.AddExp(50);
        Assert.Equal(0.5f, Grade.GradeProgress());
        Assert.False(Grade.CanGradeUp());
        // 50 + 60 + 1 = 111 exp: crossing 100 sends CanGradeUp once, the extra exp sends no second
        // one, and progress is capped at 1.
        Grade.AddExp(60);
        Grade.AddExp(1);
        Assert.Equal(1, canUp);
        Assert.Equal(1f, Grade.GradeProgress());
        // The grade rises only on OpenLevelCollect, one grade per message. The first message
        // leaves 111 − 100 = 11 exp at grade 2 (need 250); the second then does nothing, because
        // 11 < 250.
        Send.SendMsg(SendType.OpenLevelCollect);
        Send.SendMsg(SendType.OpenLevelCollect);
        Assert.Equal(2, Grade.CurGrade);
        Assert.Equal(250, Grade.GetNeedExp());
        Assert.Equal(11 / 250f, Grade.GradeProgress(), 4);
        // With a million exp, ten messages give exactly ten grades, from 2 to 12, where the need
        // is 6000.
        Grade.AddExp(1e6);
        for (int i = 0; i < 10; i++)
        {
            Send.SendMsg(SendType.OpenLevelCollect);
        }
        Assert.Equal(12, Grade.CurGrade);
        Assert.Equal(6000, Grade.GetNeedExp());
    }

    [Fact]
    public void EveryFifthTapOnARewardMapOpensCollect()
    {
        World.Start();
        // Only the fifth tap on the map opens CollectWindow. Map 0 pays 50, so collecting takes
        // the gold from 100 to 150.
        for (int i = 1; i <= 5; i++)
        {
            Assert.Equal(i == 5, Touch());
        }
        Assert.Equal("50", Program.Find("CollectWindow/txtCoin").GetComponent<Text>().text);
        Assert.True(Program.Tap("CollectWindow/btnCollect"));
        Assert.False(Open("CollectWindow"));
        Assert.Equal(150, Cur.Gold);
        // Two taps here, and the next map still needs five fresh taps, so ChangeMap restarts the
        // tap count; map 1 pays 200.
        Touch();
        Touch();
        Singleton<MapMgr>.Instance.ChangeMap(1);
        Assert.Equal("bg_map1", At("Btns/BtnMap/bg").GetComponent<Image>().overrideSprite.name);
        for (int i = 1; i <= 5; i++)
        {
            Assert.Equal(i == 5, Touch());
        }
        Assert.Equal("200", Program.Find("CollectWindow/txtCoin").GetComponent<Text>().text);
        Assert.DoesNotContain("Exception", World.Log.ToString());
    }

    /// <summary>
    /// Taps one fixed screen point and reports whether CollectWindow is now open.
    /// </summary>
    static bool Touch()
    {
        Program.Touch(540, 1500);
        return Open("CollectWindow");
    }

    [Fact]
    public void MessagesUpdateTheTopBarAndTheBoxTime()
    {
        World.Start();
        Text addExp = At("top/TxtAddExp").GetComponent<Text>();
        // Without a pending exp reward, AddExp leaves the floating label hidden.
        Grade.AddExp(10);
        Assert.False(addExp.enabled);
        SingletonMonoBehavior<RewardMgr>.Instance.AddReward(RewardType.Exp, 5);
        // After AddReward(Exp, 5), this 20 exp shows "+40"; the later fill of 0.5 confirms 10 + 40
        // = 50 of grade 1's 100.
        Grade.AddExp(20);
        Assert.True(addExp.enabled);
        Assert.Equal("+40", addExp.text);
        Cur.AddDiamond(12);
        Cur.AddGold(1000);
        Program.Wait(0.6f);
        // 100 + 1000 = 1100 gold is shown as 1.1K.
        Assert.Equal(new[] { "12", "1.1K" }, new[] { Txt("top/TxtDiamonds"), Txt("top/TxtCurrency") });
        Assert.Equal(0.5f, Fill("top/exp/expFill"), 3);
        Assert.False(At("btnRole/Tip").gameObject.activeSelf);
        // The role timer, at 4:59 on start, has run out after 300 s, so the label switches and the
        // Tip appears.
        Program.Wait(300);
        Assert.Equal("New VIP client", Txt("btnRole/txtTime"));
        Assert.True(At("btnRole/Tip").gameObject.activeSelf);
    }

    [Fact]
    public void UnlockableMapOpensTheNewWorldWindowOnce()
    {
        World.Start();
        List<int> guides = new List<int>();
        Send.RegisterMsg(SendType.RequestShowGuide, o => guides.Add((int)o[1]));
        // 1750 exp lets four taps reach grade 5; only the fourth opens UnlockNewWorldWindow and
        // marks BtnMap, and guide 16 is requested along the way.
        Grade.AddExp(1750);
        for (int i = 0; i < 4; i++)
        {
            Assert.False(Open("UnlockNewWorldWindow"));
            Assert.True(Program.Tap("MainWindow/top/btnLevelUp"));
        }
        Assert.True(Open("UnlockNewWorldWindow"));
        Assert.True(At("Btns/BtnMap/Tip").gameObject.activeSelf);
        Assert.True(Program.Tap("UnlockNewWorldWindow/btnClose"));
        Assert.False(Open("UnlockNewWorldWindow"));
        Assert.Contains(16, guides);

        // PlayerPrefs keeps its values in a private static dictionary; copying it before
        // World.Fresh and putting it back before MakeScene rebuilds the scene on the same save,
        // where grade 5 holds and the window does not open again.
        FieldInfo prefs = typeof(PlayerPrefs).GetField("prefs", BindingFlags.NonPublic | BindingFlags.Static);
        var saved = new Dictionary<string, object>((Dictionary<string, object>)prefs.GetValue(null));
        World.Fresh();
        prefs.SetValue(null, saved);
        Program.MakeScene();
        Program.Wait(0.1f);
        Assert.Equal("Lv 5", Txt("top/TxtLevel"));
        Assert.False(Open("UnlockNewWorldWindow"));
    }

    [Fact]
    public void BaseDataCostEdgeBigLevelAndMax()
    {
        World.Start();
        List<object> bigUps = new List<object>();
        Send.RegisterMsg(SendType.DataInfoAttributeChange, o => bigUps.Add(o[0]));
        // 100 − 10 leaves exactly the cost of 90, so an upgrade is allowed; one gold less is not
        // enough.
        Cur.AddGold(-10);
        Assert.True(Seats.CanUpgrade());
        Cur.AddGold(-1);
        Assert.False(Seats.CanUpgrade());
        Assert.Equal(90, Seats.GetCost());
        Seats.LevelUp();
        Assert.Equal(106, Seats.GetCost());
        Seats.LevelUp();
        Assert.Equal(125, Seats.GetCost());
        // Seven more level-ups take the seats from level 2 to 9, and the fill reaches 0.9 without
        // any big-level message.
        for (int i = 2; i < 9; i++)
        {
            Seats.LevelUp();
        }
        Program.Wait(0.4f);
        Assert.Equal(0.9f, Fill("BtnCustomers/exp/exp_fill"), 3);
        Assert.Empty(bigUps);
        // The tenth level-up raises BigLevel to 1, sends a single DataInfoAttributeChange carrying
        // Seats, and resets the exp and the bar; the label shows 2.
        Seats.LevelUp();
        Assert.Equal(new object[] { Seats }, bigUps);
        Assert.Equal(1, Seats.BigLevel);
        Assert.Equal(0, Seats.GetExp());
        Assert.Equal(0, Fill("BtnCustomers/exp/exp_fill"));
        Assert.Equal("2", Txt("BtnCustomers/lv"));
        Cur.AddGold(1e12);
        // With ample gold, TryUpgrade stops at level 39; at the max a further TryUpgrade changes
        // nothing and the cost label reads MAX.
        while (Seats.Level < 39)
        {
            Seats.TryUpgrade();
        }
        Assert.True(Seats.IsMax());
        Assert.False(Seats.CanUpgrade());
        Seats.TryUpgrade();
        Assert.Equal(39, Seats.Level);
        Assert.Equal("MAX", Txt("BtnCustomers/cost"));
    }

    [Fact]
    public void TopBarMovesDownOnlyOnScreensTallerThanTwoToOne()
    {
        // Each height gets a fresh scene: at 2400 the top bar sits lower, at 772, and at 1920 it
        // stays at 860.
        foreach (int h in new[] { 2400, 1920 })
        {
            World.Fresh();
            Screen.height = h;
            Program.MakeScene();
            Program.Wait(0.1f);
            Assert.Equal(h == 2400 ? 772 : 860, At("top").localPosition.y);
        }
    }

    [Fact]
    public void RewardAdGoesThroughTheSdkAndCallsBack()
    {
        World.Start();
        string got = null;
        bool failed = false;
        // The callbacks do not run during the call itself; success comes after 0.1 s with the type
        // name, once ad_over has been logged.
        Singleton<AdManager>.Instance.ShowReward(RewardADType.FreeUpgradeSlide, id => got = id, () => failed = true);
        Assert.Null(got);
        Program.Wait(0.1f);
        Assert.Equal("FreeUpgradeSlide", got);
        Assert.Contains("\"action\":\"ad_over\"", World.Log.ToString());
        // A later ad_error from the native side calls the failure callback of the same request.
        Program.Sdk("{\"action\":\"ad_error\",\"jsonData\":{}}");
        Assert.True(failed);
    }
}
