/// <summary>
/// Field holder that HBSDKMgr.BindUserInfo fills from native JSON, matched by field name.
/// </summary>
public class BindUserInfo
{
    public string userId;

    public string deviceid;

    public string wx_uname;

    public string wx_uavatar;
}
