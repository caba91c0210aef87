// Stands in for the native ad SDK (com.xstone.android.xsbusi.XSAdSdk): an ad "plays" at once and
// its start and end go back through UnityPlayer.UnitySendMessage("XSSdkCallback", "callback", json).
using System;
using Newtonsoft.Json.Linq;

namespace com.xstone.android.xsbusi
{
    public class XSAdSdk
    {
        public static void showAd(string json)
        {
            XSBusiSdk.Answer("ad_play", JObject.Parse(json));
            XSBusiSdk.Answer("ad_over", JObject.Parse(json));
        }

        public static void onGameWindowShow(int source, int mode)
        {
            Console.WriteLine("[XSSdk] onGameWindowShow " + source + " " + mode);
        }

        public static void onGameWindowClose(int source, int mode)
        {
            Console.WriteLine("[XSSdk] onGameWindowClose " + source + " " + mode);
        }

        public static void onGameWindowClose(int source)
        {
            Console.WriteLine("[XSSdk] onGameWindowClose " + source);
        }
    }
}
