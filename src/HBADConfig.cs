/// <summary>
/// Field holder that HBSDKMgr.ADCallback fills from an ad callback's JSON payload.
/// </summary>
public class HBADConfig
{
    public string ad_id;

    public string ad_type;

    public string ad_source;
}
