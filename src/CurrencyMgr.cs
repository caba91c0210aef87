/*
 * Holds gold and diamonds, saved as strings, and announces each change with the delta and the new
 * total.
 */
using UnityEngine;

public class CurrencyMgr : Singleton<CurrencyMgr>
{
    private const string GoldKey = "Gold";
    private const string DiamondKey = "Diamond";

    public double Gold { get; private set; }
    public double Diamond { get; private set; }

    public CurrencyMgr()
    {
        // A first run with no saved gold starts from GameData.startGold; diamonds start from zero.
        Gold = LocalSave.HasKey(GoldKey) ? double.Parse(LocalSave.GetString(GoldKey)) : Singleton<DataMgr>.Instance.data.startGold;
        Diamond = double.Parse(LocalSave.GetString(DiamondKey, "0"));
    }

    /// <summary>
    /// Negative values spend gold, as BaseData.TryUpgrade does.
    /// </summary>
    public void AddGold(double value)
    {
        Gold += value;
        LocalSave.SetString(GoldKey, Gold.ToString());
        Send.SendMsg(SendType.GoldChange, value, Gold);
    }

    public void AddDiamond(double value)
    {
        Diamond += value;
        LocalSave.SetString(DiamondKey, Diamond.ToString());
        Send.SendMsg(SendType.DiamondChange, value, Diamond);
    }
}
