/*
 * Lists the records held in HBSDKMgr's recordList as rows cloned from one hidden template item,
 * each showing a date, an amount with 元 added and a message. Opening draws whatever list is
 * already held and then asks HBSDKMgr for records; each HBWithDrawRecord message redraws. Rows are
 * reused across redraws, and rows beyond the list are hidden rather than destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 提现记录
/// </summary>
public class HBRecordWindow : BaseWindowWrapper<HBRecordWindow>
{
    private Button btnClose;
    private GameObject itemGo;
    private List<GameObject> itemList = new List<GameObject>();

    protected override void InitCtrl()
    {
        btnClose = Util.GetChildControl<Button>(gameObject, "imgBG/btnClose");
        itemGo = Util.GetChildControl<Transform>(gameObject, "imgBG/Scroll/layout/item").gameObject;
        // The template stays inactive so it never shows as a row itself; clones are made under its
        // parent.
        itemGo.SetActive(false);
    }

    protected override void OnOpen()
    {
        // Drawing before the request shows the records already held at once, instead of an empty
        // list until the reply arrives.
        Refresh();
        Singleton<HBSDKMgr>.Instance.GetWithdrawRecord();
    }

    protected override void InitMsg()
    {
        btnClose.onClick.AddListener(OnCloseClick);
        Send.RegisterMsg(SendType.HBWithDrawRecord, OnRecord);
    }

    protected override void ClearMsg()
    {
        btnClose.onClick.RemoveListener(OnCloseClick);
        Send.UnregisterMsg(SendType.HBWithDrawRecord, OnRecord);
    }

    void OnCloseClick()
    {
        Singleton<WindowMgr>.Instance.CloseWindow<HBRecordWindow>();
    }

    void OnRecord(object[] objs)
    {
        Refresh();
    }

    void Refresh()
    {
        List<HBWithDrawRecordData> list = Singleton<HBSDKMgr>.Instance.recordList;
        for (int i = 0; i < list.Count; i++)
        {
            // New rows are cloned only when the list is longer than any drawn before, e.g. 3 rows
            // and 5 records clone 2 more.
            if (itemList.Count <= i)
            {
                itemList.Add(GameObject.Instantiate(itemGo, itemGo.transform.parent));
            }
            GameObject go = itemList[i];
            Util.GetChildControl<Text>(go, "txtDate").text = list[i].date;
            Util.GetChildControl<Text>(go, "txtMoney").text = list[i].amount + "元";
            Util.GetChildControl<Text>(go, "txtMsg").text = list[i].msg;
            go.SetActive(true);
        }
        // With 5 rows and 2 records, rows 2 to 4 are hidden.
        for (int i = list.Count; i < itemList.Count; i++)
        {
            itemList[i].SetActive(false);
        }
    }
}
