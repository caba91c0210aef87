/*
 * Tests the red-packet (HB) features: HBMgr flags, HBSDKMgr state read from an xssdk.json data
 * file, native messages given to Program.Sdk, the reward pop-up, the redeem and record windows,
 * tips, tap rewards, falling and side red packets, and ReadJson. A test that needs other starting
 * data calls Data before World.Start or World.Fresh. xUnit calls Dispose after each test, which
 * clears XSSDK_DATA and deletes the temp file. W, L, Q and R are path prefixes into the redeem and
 * reward windows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HBTests : IDisposable
{
    /// <summary>
    /// One fixed temp path for every test here; xUnit runs the tests of one class one after
    /// another, so they don't overwrite each other's file.
    /// </summary>
    static readonly string DataPath = Path.Combine(Path.GetTempPath(), "hbtests-xssdk.json");
    /// <summary>
    /// Q is the container of quick withdraw tier rows; R is the reward pop-up's background.
    /// </summary>
    const string W = "HBRedeemWindow/imgBG/", L = W + "Scroll/layout/", Q = L + "Redeem/Quick/buttons", R = "HBRewardWindow/imgBG/";

    static HBSDKMgr Sdk => HBSDKMgr.Instance;
    static string T(string path) => Program.Find(path).GetComponent<Text>().text;
    static bool On(string path) => Program.Find(path) != null && Program.Find(path).gameObject.activeInHierarchy;
    static string Log => World.Log.ToString();
    /// <summary>
    /// Inactive children are skipped, so row indexes count only visible rows.
    /// </summary>
    static List<Transform> Rows(string path) => Program.Find(path).Cast<Transform>().Where(t => t.gameObject.activeSelf).ToList();
    static string Tx(Transform t, string path) => t.Find(path).GetComponent<Text>().text;
    static bool Act(int row, string path) => Rows(Q)[row].Find(path).gameObject.activeSelf;
    /// <summary>
    /// Invokes the row's onClick directly instead of going through Program.Tap.
    /// </summary>
    static void TapRow(int n) => Rows(Q)[n].GetComponent<Button>().onClick.Invoke();

    // Points the SDK stand-in at a copy of xssdk.json changed by edit; Dispose restores the default.
    static void Data(Action<JObject> edit)
    {
        // Each call starts from the file beside the test assembly, not from DataPath, so edits
        // from an earlier call don't pile up.
        JObject d = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "xssdk.json")));
        edit(d);
        File.WriteAllText(DataPath, d.ToString());
        Environment.SetEnvironmentVariable("XSSDK_DATA", DataPath);
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("XSSDK_DATA", null);
        File.Delete(DataPath);
    }

    [Fact]
    public void StartLoadsSavedFlagsAndTheSdkState()
    {
        Data(d => { d["beans"] = 50000; d["bonusShow"] = true; d["fjAccount"] = 7; d["records"] = JArray.Parse("[{'date':'d1','amount':0.3,'msg':'m'}]"); });
        World.Fresh();
        // Set after World.Fresh and before MakeScene, so that startup loads it.
        PlayerPrefs.SetInt("HBReddemClick", 1);
        Program.MakeScene();
        Program.Wait(0.1f);
        Assert.True(HBMgr.Instance.HBRedeemClick);
        Assert.False(HBMgr.Instance.HBRedeem);
        Assert.True(HBMgr.Instance.ShowHBDailyBtn);
        Assert.True(HBMgr.Instance.HBDotTip);
        Assert.Equal(50000, Sdk.curHBCount);
        Assert.Equal(7, Sdk.curFBCount);
        // Five withdraw tiers from the data file; only the fifth is type 2.
        Assert.Equal(new[] { 0.3f, 0.5f, 1f, 5f, 10f }, Sdk.withDrawList.Select(c => c.balance));
        Assert.Equal(2, Sdk.withDrawList[4].type);
        Assert.Equal("d1", Assert.Single(Sdk.recordList).date);
        Assert.Equal(new[] { "用户1**8提现0.3元", "用户5**2提现1元" }, Sdk.AnnouncementList);
        Assert.Equal("50000", T("MainWindow/top/Reward/txtHB"));
        Assert.True(On("MainWindow/top/Reward/redDot"));
    }

    [Fact]
    public void NativeMessagesReachTheirHandlersAndBadOnesAreDropped()
    {
        World.Start();
        var got = new List<WXBindInfo>();
        Send.RegisterMsg(SendType.WXBindMsg, o => got.Add((WXBindInfo)o[0]));
        Program.Sdk("{'action':'wxbind','jsonData':{'code':3,'msg':'no'}}");
        // An empty jsonData still reaches the handler and gives code 1.
        Program.Sdk("{'action':'wxbind','jsonData':{}}");
        Assert.Equal(new[] { 3, 1 }, got.Select(i => i.code));
        Assert.Equal("no", got[0].msg);
        Program.Sdk("{'action':'withdraw_record','jsonData':{'code':0,'data':[{'date':'a','amount':1},{'date':'b','amount':0.5}]}}");
        Assert.Equal(new[] { 1f, 0.5f }, Sdk.recordList.Select(r => r.amount));
        // Claiming a reward clears the red dot; a withdraw_redot message turns it back on.
        Sdk.GetHBReward("level", true, null);
        Program.Wait(0.1f);
        Assert.False(On("MainWindow/top/Reward/redDot"));
        Program.Sdk("{'action':'withdraw_redot','jsonData':{}}");
        Assert.True(On("MainWindow/top/Reward/redDot"));
        // Three kinds of bad message (no action, jsonData that can't be read, unknown action) each
        // log an error and throw nothing.
        Program.Sdk("{'foo':1}");
        Program.Sdk("{'action':'x'}");
        Program.Sdk("{'action':'zzz','jsonData':{}}");
        Assert.Contains("Error: 【Callback】action not found", Log);
        Assert.Contains("Error: 【Callback】action x jsonData error", Log);
        Assert.Contains("Error: 【Callback】action :zzz not implemented", Log);
        Assert.DoesNotContain("Exception", Log);
    }

    [Fact]
    public void RewardPopUpClosesClaimsFliesAndKeepsItsCooldown()
    {
        World.Start();
        Program.Tap("MainWindow/top/Reward");
        bool? result = null;
        // The first CLICKUI pop-up offers 600 with a close button. Closing it reports false to the
        // callback and logs the close events.
        HBMgr.Instance.ShowHBInterAD(HBSDKMgr.REWARD_ID_CLICKUI, false, b => result = b);
        Assert.Equal("600", T(R + "txtCoin"));
        Assert.Equal("领取600", T(R + "btnAD/txtTip"));
        Assert.Equal("<color='#2FDC7E'>3倍领取</color>后可兑换0.2元", T(R + "layout/HBMoney/txtTip"));
        Assert.True(On(R + "btnClose"));
        Assert.False(On(R + "btnCollect"));
        Program.Tap(R + "btnClose");
        Assert.False(On("HBRewardWindow"));
        Assert.False(result);
        Assert.Contains("onRedPacketClosed clickui", Log);
        Assert.Contains("onEvent PopClose {'source':'6'}", Log);
        // Right after a close, a second request opens nothing; with the second argument true, the
        // next request opens anyway.
        HBMgr.Instance.ShowHBInterAD(HBSDKMgr.REWARD_ID_CLICKUI);
        Assert.False(On("HBRewardWindow"));
        HBMgr.Instance.ShowHBInterAD(HBSDKMgr.REWARD_ID_CLICKUI, true, b => result = b);
        Program.Tap(R + "btnAD");
        Program.Wait(0.1f);
        Assert.True(result);
        Assert.False(On("HBRewardWindow"));
        // The count stays at 2000 straight after the claim and reaches 2600 only about a second
        // later, when the redeem window shows +600.
        Assert.Equal(2000, Sdk.curHBCount);
        Program.Wait(1.1f);
        Assert.Equal(2600, Sdk.curHBCount);
        Assert.Equal("+600", T(L + "Cur/imgGet/txtGet"));
        Assert.True(On(L + "Cur/imgGet"));
        // An unknown configId makes btnAD show a tip and leaves the pop-up open.
        HBMgr.Instance.ShowWindow(new HBConfig { configId = "none", value = 5, type = 1 });
        Program.Tap(R + "btnAD");
        Program.Wait(0.1f);
        Assert.Equal("红包不存在", T("MsgTipWindow/imgBG/txtTitle"));
        Assert.True(On("HBRewardWindow"));
        Program.Tap(R + "btnClose");
        // About 20 s after the first close, a plain CLICKUI request opens the pop-up again.
        Program.Wait(19);
        HBMgr.Instance.ShowHBInterAD(HBSDKMgr.REWARD_ID_CLICKUI);
        Assert.True(On("HBRewardWindow"));
    }

    [Fact]
    public void RewardPopUpTypesZeroToThree()
    {
        World.Start();
        // PROPS opens no window: the SDK total is 2600 at once, and curHBCount catches up after
        // about a second.
        HBMgr.Instance.ShowHBInterAD(HBSDKMgr.REWARD_ID_PROPS, true);
        Assert.False(On("HBRewardWindow"));
        Program.Wait(0.1f);
        Assert.Equal(2600, Sdk.GetBeansAmount());
        Program.Wait(1.1f);
        Assert.Equal(2600, Sdk.curHBCount);
        int before = Sdk.curHBCount;
        // DRAGON offers 500 with no ad icon, and its close button stays hidden for about a second.
        HBMgr.Instance.ShowHBInterAD(HBSDKMgr.REWARD_ID_DRAGON, true);
        Assert.Equal("500", T(R + "txtCoin"));
        Assert.False(On(R + "btnAD/imgAD"));
        Assert.False(On(R + "btnClose"));
        Assert.Equal("<color='#2FDC7E'>领取</color>后可兑换0.3元", T(R + "layout/HBMoney/txtTip"));
        Program.Wait(1.1f);
        Assert.True(On(R + "btnClose"));
        Program.Tap(R + "btnAD");
        Program.Wait(1.2f);
        Assert.Equal(before + 500, Sdk.curHBCount);
        // UPLEFTER offers 900 with no close button; collecting it directly logs PopFree source 2
        // and adds 300, a third of the 900 shown.
        HBMgr.Instance.ShowHBInterAD(HBSDKMgr.REWARD_ID_UPLEFTER, true);
        Assert.Equal("900", T(R + "txtCoin"));
        Assert.False(On(R + "btnClose"));
        Assert.Equal("直接领取", T(R + "btnCollect/txtTip"));
        Program.Tap(R + "btnCollect");
        Program.Wait(0.1f);
        Assert.Contains("onEvent PopFree {'source':'2'}", Log);
        Assert.Contains("\"addAmount\":300", Log);
        Assert.False(On("HBRewardWindow"));
    }

    [Fact]
    public void WithdrawWindowTabsOrderTutorialBindAndRedeem()
    {
        Data(d => d["beans"] = 50000);
        World.Start();
        Program.Tap("MainWindow/top/Reward");
        Assert.Equal("50000", T(L + "Cur/txtHB"));
        // 50000 beans show as 5 yuan, 10000 beans per yuan; after the 0.3 withdrawal, 47000 shows
        // as 4.7.
        Assert.Equal("约：5元", T(L + "Cur/txtMoney"));
        // The quick tab lists the three lowest tiers; the not-limit tab holds the other two.
        Assert.Equal(new[] { "0.3元", "0.5元", "1元" }, Rows(Q).Select(r => Tx(r, "txtMoney")));
        Assert.Equal("剩余1次", Tx(Rows(Q)[0], "imgTip/txtTip"));
        Assert.False(On(L + "Redeem/Money"));
        Program.Tap(L + "TypeBtn/layout/btnNotLimit");
        Assert.False(On(L + "Redeem/Quick"));
        Assert.Equal(2, Rows(L + "Redeem/Money/buttons").Count);
        Program.Tap(L + "TypeBtn/layout/btnNewer");
        Assert.True(On(L + "Redeem/Finger"));
        // Tier 1 is refused before tier 0 has been withdrawn; choosing tier 0 moves the finger
        // hint to btnRedeem, and after 5 s the HBRedeem flag is set and the hint is gone.
        TapRow(1);
        Assert.Equal("请先提现0.3元", T("MsgTipWindow/imgBG/txtTitle"));
        Assert.False(Act(1, "imgSelect"));
        TapRow(0);
        Assert.True(Act(0, "imgSelect"));
        Assert.True(On(W + "btnRedeem/Finger"));
        Assert.False(On(L + "Redeem/Finger"));
        Program.Wait(5.1f);
        Assert.True(HBMgr.Instance.HBRedeem);
        Assert.False(On(W + "btnRedeem/Finger"));
        // Redeem is refused until bound; once bound, the bind button takes no further taps.
        Program.Tap(W + "btnRedeem");
        Program.Wait(0.1f);
        Assert.Equal("请先绑定微信", T("MsgTipWindow/imgBG/txtTitle"));
        Program.Tap(L + "Bind/btnBind");
        Program.Wait(0.1f);
        Assert.Equal("已绑定", T(L + "Bind/btnBind/Text"));
        Assert.False(Program.Tap(L + "Bind/btnBind"));
        Program.Tap(W + "btnRedeem");
        Program.Wait(0.1f);
        Assert.Equal("提现成功", T("MsgTipWindow/imgBG/txtTitle"));
        // Withdrawing 0.3 takes 3000 beans: 50000 − 3000 = 47000.
        Assert.Equal("47000", T(L + "Cur/txtHB"));
        Assert.Equal("约：4.7元", T(L + "Cur/txtMoney"));
        // A used tier is masked, loses its tip and can't be selected again, yet stays listed after
        // two seconds.
        Assert.True(Act(0, "imgMask"));
        Assert.False(Act(0, "imgTip"));
        Assert.False(Act(0, "imgSelect"));
        TapRow(0);
        Assert.False(Act(0, "imgSelect"));
        Program.Wait(2.1f);
        Assert.Equal(3, Rows(Q).Count);
        TapRow(1);
        Assert.True(Act(1, "imgSelect"));
        // Removing two tiers and sending HBWithDraw rebuilds the quick list with the one row left.
        Sdk.withDrawList.RemoveRange(1, 2);
        Send.SendMsg(SendType.HBWithDraw, new HBWithDrawResult());
        Assert.Single(Rows(Q));
        Assert.False(On(W + "btnRedeem/Finger"));
        Assert.DoesNotContain("Exception", Log);
    }

    [Fact]
    public void RecordWindowListsTheRecordsTheSdkSends()
    {
        World.Start();
        Program.Tap("MainWindow/top/Reward");
        Program.Tap(L + "Cur/btnRecord");
        Program.Wait(0.1f);
        // The record request is logged after cashPopOpen, so opening the record window is what
        // asks for it.
        Assert.Contains("\"action\":\"withdraw_record\"", Log.Split("onEvent cashPopOpen")[1]);
        Program.Sdk("{'action':'withdraw_record','jsonData':{'code':0,'data':[{'date':'d1','amount':0.3,'msg':'ok'},{'date':'d2','amount':5,'msg':'wait'}]}}");
        List<Transform> rows = Rows("HBRecordWindow/imgBG/Scroll/layout");
        Assert.Equal(2, rows.Count);
        Assert.Equal(new[] { "d2", "5元", "wait" }, new[] { "txtDate", "txtMoney", "txtMsg" }.Select(n => Tx(rows[1], n)));
        // An empty data array clears every row.
        Program.Sdk("{'action':'withdraw_record','jsonData':{'code':0,'data':[]}}");
        Assert.Empty(Rows("HBRecordWindow/imgBG/Scroll/layout"));
        Program.Tap("HBRecordWindow/imgBG/btnClose");
        Assert.False(On("HBRecordWindow"));
    }

    [Fact]
    public void TipShowsClosesAfterOneAndAHalfSecondsOrOnItsButton()
    {
        World.Start();
        Program.Sdk("{'action':'toast','jsonData':{'msg':'a'}}");
        Assert.Equal("a", T("MsgTipWindow/imgBG/txtTitle"));
        Program.Wait(1);
        // A second toast at one second replaces the text and restarts the 1.5 s close: still open
        // at 2 s, closed at 2.6 s.
        Program.Sdk("{'action':'toast','jsonData':{'msg':'b'}}");
        Assert.Equal("b", T("MsgTipWindow/imgBG/txtTitle"));
        Program.Wait(1);
        Assert.True(On("MsgTipWindow"));
        Program.Wait(0.6f);
        Assert.False(On("MsgTipWindow"));
        Program.Sdk("{'action':'toast','jsonData':{'msg':'c'}}");
        Program.Tap("MsgTipWindow/btnClose");
        // btnClose hides the tip within one 30 fps frame.
        Engine.Step(1f / 30);
        Assert.False(On("MsgTipWindow"));
    }

    [Fact]
    public void ScreenTapsCountOncePerHalfSecondAndPayTheClickReward()
    {
        World.Start();
        // The first touch pays 10 beans (2000 → 2010), shows +10 on FxHB and opens the pop-up.
        Program.Touch(540, 960);
        Assert.True(On("HBRewardWindow"));
        Assert.Equal("+10", T("FxHB"));
        Assert.Equal(2010, Sdk.curHBCount);
        Assert.Equal("2010", T("MainWindow/top/Reward/txtHB"));
        Program.Tap(R + "btnClose");
        // A touch right after pays nothing; after 0.6 s a touch pays again and opens no pop-up,
        // and FxHB hides after another 1.1 s.
        Program.Touch(540, 960);
        Assert.Equal(2010, Sdk.curHBCount);
        Program.Wait(0.6f);
        Program.Touch(540, 960);
        Assert.Equal(2020, Sdk.curHBCount);
        Assert.False(On("HBRewardWindow"));
        Program.Wait(1.1f);
        Assert.False(On("FxHB"));
    }

    [Fact]
    public void FallingRedPacketsFillFreeSlotsAndOnlyAClaimFreesOne()
    {
        World.Start();
        // Builds the path of drop slot i under MainWindow/HBDrop.
        Func<int, string> drop = i => "MainWindow/HBDrop/" + i + "/HBDrop";
        // The first packet shows in slot 0 by about 10 s; 3.5 s later it rests at its slot origin,
        // unrotated, with fx on.
        Program.Wait(10.1f);
        Assert.True(On(drop(0)));
        Assert.False(On(drop(1)));
        Program.Wait(3.5f);
        Assert.Equal(Vector3.zero, Program.Find(drop(0)).localPosition);
        Assert.Equal(0, Program.Find(drop(0)).localEulerAngles.z, 3);
        Assert.True(On(drop(0) + "/fx"));
        Program.Tap(drop(0));
        Assert.Equal("900", T(R + "txtCoin"));
        // Closing the pop-up keeps the packet; 20 s later slots 1 and 2 are filled too.
        Program.Tap(R + "btnClose");
        Assert.True(On(drop(0)));
        Program.Wait(20);
        Assert.True(On(drop(1)) && On(drop(2)));
        Program.Tap(drop(1));
        // Claiming slot 1 frees it; it is refilled between 9.6 and 10.3 s after the claim, while
        // slot 0, never claimed, stays.
        Program.Tap(R + "btnAD");
        Program.Wait(0.1f);
        Assert.False(On(drop(1)));
        Program.Wait(9.5f);
        Assert.False(On(drop(1)));
        Program.Wait(0.7f);
        Assert.True(On(drop(1)));
        Assert.True(On(drop(0)));
    }

    [Fact]
    public void SideRedPacketCountsDownPausesAndHides()
    {
        World.Start();
        const string b = "MainWindow/PermanentHB/Button";
        // The side button shows between 14.8 and 17 s and counts down from 58s.
        Program.Wait(14.8f);
        Assert.False(On(b));
        Program.Wait(2.2f);
        Assert.True(On(b));
        string left = T(b + "/txtTime");
        Assert.Equal("58s", left);
        Program.Tap(b);
        Assert.Equal("1200", T(R + "txtCoin"));
        // While the pop-up is open the countdown pauses; one second after closing it reads 57s.
        Program.Wait(2);
        Assert.Equal(left, T(b + "/txtTime"));
        Program.Tap(R + "btnClose");
        Program.Wait(1);
        Assert.Equal("57s", T(b + "/txtTime"));
        // At zero it hides and comes back about 15 s later; claiming it hides it, and it stays
        // hidden for at least 10 s.
        Program.Wait(57.5f);
        Assert.False(On(b));
        Program.Wait(15.5f);
        Assert.True(On(b));
        Program.Wait(8);
        Program.Tap(b);
        Program.Tap(R + "btnAD");
        Program.Wait(0.7f);
        Assert.False(On(b));
        Program.Wait(10);
        Assert.False(On(b));
    }

    [Fact]
    public void LevelRewardPutsUpAPickupForFifteenSeconds()
    {
        World.Start();
        // The level-2 reward puts up the pickup on the next frame, worth 1500.
        Sdk.GetLvRewardConfig(2);
        Engine.Step(1f / 30);
        Assert.True(On("HBDrop"));
        Program.Tap("HBDrop");
        Assert.Equal("1500", T(R + "txtCoin"));
        Program.Tap(R + "btnClose");
        // It stays up between 14.5 and 15.1 s after appearing, then hides.
        Program.Wait(14.5f);
        Assert.True(On("HBDrop"));
        Program.Wait(0.6f);
        Assert.False(On("HBDrop"));
    }

    [Fact]
    public void SdkCallsNoGameLineMakesReachTheStandIn()
    {
        World.Start();
        int ok = 0, fail = 0;
        // ShowAd logs ShowAD with the source and calls success on the next frame.
        Sdk.ShowAd("v1", () => ok++, () => fail++);
        Assert.Contains("onEvent ShowAD {'source':'v1'}", Log);
        Engine.Step(1f / 30);
        Assert.Equal(1, ok);
        Program.Sdk("{'action':'ad_error','jsonData':{}}");
        // ad_error and ad_cd each call the failure callback of the last request; ad_play calls
        // nothing.
        Program.Sdk("{'action':'ad_cd','jsonData':{}}");
        Program.Sdk("{'action':'ad_play','jsonData':{}}");
        Assert.Equal((1, 2), (ok, fail));
        Sdk.ShowBanner(1, 2);
        Sdk.HideBanner(1, 2);
        Sdk.OnGameWindowClose(3);
        Sdk.SendEvent("e1");
        Sdk.StartLocalPage(HBSDKMgr.hbDailyPage);
        foreach (string s in new[] { "onEvent ShowBanner {'source':'1'}", "onGameWindowShow 1 2", "onGameWindowClose 1 2", "onGameWindowClose 3", "onEvent e1\n", "startLocalPage com.xstone.android.sdk.DailyBonusActivity" })
        {
            Assert.Contains(s, Log);
        }
        BindUserInfo user = Sdk.BindUserInfo("u1");
        Assert.Equal(("u1", "device-0001", ""), (user.userId, user.deviceid, user.wx_uname));
        Assert.False(Sdk.IsBonusShow());
        Assert.Equal("0", Sdk.GetBonusAmount());
        Assert.False(Sdk.IsWithdrawRedotShow());
        Assert.Equal(3, Sdk.GetCircleReward(1));
        Assert.Equal(10, Sdk.GetClickReward(1));
        Assert.Equal(2010, Sdk.GetBeansAmount());
        // Casts the ints 0 to 4 and 9 to HBCDType and reads the cooldown for each.
        Assert.Equal(new long[] { 30, 15, 30, 60, 10, 60 }, new[] { 0, 1, 2, 3, 4, 9 }.Select(t => Sdk.GetHBCD((HBCDType)t)));
        WXBindInfo bind = null;
        Send.RegisterMsg(SendType.WXBindMsg, o => bind = (WXBindInfo)o[0]);
        Assert.False(Sdk.IsWXBind());
        // WXBind sends WXBindMsg with code 0 on the next frame, after which IsWXBind is true and
        // the bound name is filled.
        Sdk.WXBind();
        Engine.Step(1f / 30);
        Assert.Equal(0, bind.code);
        Assert.True(Sdk.IsWXBind());
        Assert.Equal("微信用户", Sdk.BindUserInfo("u1").wx_uname);
        Assert.DoesNotContain("Exception", Log);
    }

    [Fact]
    public void GpLogSavesTheRewardCountAndGroupsGrades()
    {
        World.Start();
        Assert.True(PlayerPrefs.HasKey("FirstTimeKey"));
        // Each set writes RewardCountKey; Init reads the pref back, so a value written behind its
        // back (9) wins.
        GpLog.Instance.RewardCount = 10;
        GpLog.Instance.RewardCount = 15;
        Assert.Equal(15, PlayerPrefs.GetInt("RewardCountKey"));
        PlayerPrefs.SetInt("RewardCountKey", 9);
        GpLog.Instance.Init();
        Assert.Equal(9, GpLog.Instance.RewardCount);
        // CurGrade is set by reflection: 20 falls in "16-20", 23 in "21-30".
        typeof(GradeMgr).GetProperty("CurGrade").SetValue(GradeMgr.Instance, 20);
        Assert.Equal("16-20", GpLog.Instance.GetLevelRange());
        typeof(GradeMgr).GetProperty("CurGrade").SetValue(GradeMgr.Instance, 23);
        Assert.Equal("21-30", GpLog.Instance.GetLevelRange());
    }

    /// <summary>
    /// A type whose only field is a double, which ReadJson fails to cover.
    /// </summary>
    class Other
    {
        public double d = 1;
    }

    [Fact]
    public void ReadJsonFillsKnownFlatFieldsAndKeepsUnparsableOnes()
    {
        World.Fresh();
        HBConfig c = new HBConfig { value = 5, videovalue = 6 };
        // 'x' can't be parsed, so value keeps 5; the string '2' becomes type 2; the object under
        // rid leaves 0; and the unknown key nope is only logged.
        Sdk.ReadJson(c, "{'configId':'a','value':'x','videovalue':7,'closeable':true,'doublevalue':1.5,'type':'2','rid':{'n':1},'nope':1}");
        Assert.Equal(("a", 5, 7, true, 1.5f, 2, 0), (c.configId, c.value, c.videovalue, c.closeable, c.doublevalue, c.type, c.rid));
        Assert.Contains("Can't find key: nope", Log);
        Other o = new Other();
        Sdk.ReadJson(o, "{'d':2}");
        // Empty JSON changes nothing on c, and the failed double leaves o.d at 1.
        Sdk.ReadJson(c, "");
        Assert.Equal(1, o.d);
        Assert.Contains("Cover fail key:d", Log);
        Assert.Equal("a", c.configId);
    }

    [Fact]
    public void AnnouncementsSplitOnEveryComma()
    {
        // Commas inside an entry also split, so two entries give three items; an empty array
        // clears the list after RefreshAnnouncement.
        Data(d => d["announcements"] = new JArray("a,b", "c"));
        World.Start();
        Assert.Equal(new[] { "a", "b", "c" }, Sdk.AnnouncementList);
        Data(d => d["announcements"] = new JArray());
        World.Fresh();
        Sdk.RefreshAnnouncement();
        Assert.Empty(Sdk.AnnouncementList);
    }

    [Fact]
    public void ChangeCurHBCountStaysBetweenZeroAndTheSdkTotal()
    {
        World.Fresh();
        int sent = 0;
        Send.RegisterMsg(SendType.HBBeansChange, o => sent++);
        // 1500 + 300 = 1800; +1000 would reach 2800 but stops at the SDK total of 2000; −5000
        // stops at 0. HBBeansChange is sent on all three calls.
        Sdk.curHBCount = 1500;
        Sdk.ChangeCurHBCount(300);
        Assert.Equal(1800, Sdk.curHBCount);
        Sdk.ChangeCurHBCount(1000);
        Assert.Equal(2000, Sdk.curHBCount);
        Sdk.ChangeCurHBCount(-5000);
        Assert.Equal(0, Sdk.curHBCount);
        Assert.Equal(3, sent);
    }

    [Fact]
    public void CheckCanUseNamesTheEarliestTierOfTheRunBeforeIt()
    {
        // mid sets the residue of tier 1. With 1 left, tier 2 is blocked and pre names tier 0, the
        // earliest tier not yet withdrawn; with 0 left, tier 2 can be used and pre is null.
        foreach (int mid in new[] { 1, 0 })
        {
            Data(d => d["withdraw"][1]["residue"] = mid);
            World.Start();
            Program.Tap("MainWindow/top/Reward");
            var w = HBRedeemWindow.Instance;
            // quickBtnList is private, so it is read by reflection to get the rows in tier order.
            var rows = (List<HBRedeemBtn>)typeof(HBRedeemWindow).GetField("quickBtnList", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(w);
            Assert.Equal(mid == 0, w.CheckCanUse(rows[2], out HBRedeemBtn pre));
            Assert.Equal(mid == 0 ? null : rows[0], pre);
            Assert.False(w.CheckCanUse(rows[1], out pre));
            Assert.Same(rows[0], pre);
            Assert.True(w.CheckCanUse(rows[0], out pre));
        }
    }

    [Fact]
    public void WithdrawWindowCutsTheYuanToOneDecimal()
    {
        Data(d => d["beans"] = 19999);
        World.Start();
        Program.Tap("MainWindow/top/Reward");
        // 19999 beans give 1.9 yuan, cut rather than rounded to 2.0.
        Assert.Equal("约：1.9元", T(L + "Cur/txtMoney"));
        // 19999 − 19001 = 998 beans, below one tenth of a yuan, so the money shows 0.
        Sdk.ChangeCurHBCount(-19001);
        Assert.Equal("998", T(L + "Cur/txtHB"));
        Assert.Equal("约：0元", T(L + "Cur/txtMoney"));
    }
}
