// Stands in for the native base SDK (com.xstone.android.xsbusi.XSSdk): events and pages are only
// printed; the user info comes from xssdk.json (see XSBusiSdk).
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace com.xstone.android.xsbusi
{
    public class XSSdk
    {
        public static void onEvent(string eventId)
        {
            Console.WriteLine("[XSSdk] onEvent " + eventId);
        }

        public static void onEvent(string eventId, string json)
        {
            Console.WriteLine("[XSSdk] onEvent " + eventId + " " + json);
        }

        public static void startLocalPage(string page)
        {
            Console.WriteLine("[XSSdk] startLocalPage " + page);
        }

        public static string bindUserInfo(string userId)
        {
            JObject user = (JObject)XSBusiSdk.D["user"].DeepClone();
            user["userId"] = userId;
            if (!XSBusiSdk.isWXBind())
            {
                user["wx_uname"] = "";
                user["wx_uavatar"] = "";
            }
            return user.ToString(Formatting.None);
        }
    }
}
