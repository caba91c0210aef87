// Stands in for the native reward / withdraw / WeChat sign-in SDK (com.xstone.android.xsbusi.XSBusiSdk).
// State comes from xssdk.json beside this assembly (or the file named by XSSDK_DATA), read once;
// answers go back through UnityPlayer.UnitySendMessage("XSSdkCallback", "callback", json).
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace com.xstone.android.xsbusi
{
    public class XSBusiSdk
    {
        static JObject data;

        static XSBusiSdk()
        {
            UnityEngine.Engine.Resetting += () => data = null;
        }

        internal static JObject D
        {
            get
            {
                if (data == null)
                {
                    string path = Environment.GetEnvironmentVariable("XSSDK_DATA");
                    if (string.IsNullOrEmpty(path))
                    {
                        path = Path.Combine(Path.GetDirectoryName(typeof(XSBusiSdk).Assembly.Location), "xssdk.json");
                    }
                    data = JObject.Parse(File.ReadAllText(path));
                }
                return data;
            }
        }

        internal static void Answer(string action, JObject jsonData)
        {
            JObject msg = new JObject { ["action"] = action, ["jsonData"] = jsonData };
            com.unity3d.player.UnityPlayer.UnitySendMessage("XSSdkCallback", "callback", msg.ToString(Formatting.None));
        }

        static int Beans
        {
            get { return (int)D["beans"]; }
            set { D["beans"] = value; }
        }

        public static int getBeansAmount()
        {
            return Beans;
        }

        public static string getRedPacketRewardConfig(int rewardId)
        {
            JToken config = D["rewards"][rewardId.ToString()];
            return config == null ? "" : config.ToString(Formatting.None);
        }

        public static void getRedPacketReward(string configId, bool playvideo)
        {
            JToken config = ((JObject)D["rewards"]).PropertyValues().FirstOrDefault(c => (string)c["configId"] == configId);
            if (config == null)
            {
                Answer("redpacket_got", new JObject { ["code"] = 1, ["configId"] = configId, ["msg"] = "红包不存在" });
                return;
            }
            int add = (int)config[playvideo ? "videovalue" : "value"];
            Beans += add;
            Answer("redpacket_got", new JObject { ["code"] = 0, ["configId"] = configId });
            Answer("beans_add_sync", new JObject { ["addAmount"] = add, ["userAmount"] = Beans });
        }

        public static void onRedPacketOpen(string configId)
        {
            Console.WriteLine("[XSSdk] onRedPacketOpen " + configId);
        }

        public static void onRedPacketClosed(string configId)
        {
            Console.WriteLine("[XSSdk] onRedPacketClosed " + configId);
        }

        public static long getAirdropRewardCD() { return (long)D["cd"]["airdrop"]; }
        public static long getUpLeftRewardCD() { return (long)D["cd"]["upLeft"]; }
        public static long getUpRightRewardCD() { return (long)D["cd"]["upRight"]; }
        public static long getDragonRewardCD() { return (long)D["cd"]["dragon"]; }
        public static long getFloatRewardCD() { return (long)D["cd"]["float"]; }

        public static void getGameLevelRewardConfig(int level)
        {
            Console.WriteLine("[XSSdk] getGameLevelRewardConfig " + level);
            Answer("level_reward", (JObject)D["rewards"]["7"].DeepClone());
        }

        public static int onCircleReward(int mapId)
        {
            return (int)D["circle"];
        }

        public static int getClickReward(int mapId)
        {
            int add = (int)D["click"];
            Beans += add;
            return add;
        }

        public static string getAnnouncement()
        {
            return "[" + string.Join(",", D["announcements"].Select(a => "'" + (string)a + "'")) + "]";
        }

        public static bool isWXBind()
        {
            return (bool)D["wxBound"];
        }

        public static void wxBind()
        {
            D["wxBound"] = true;
            Answer("wxbind", new JObject { ["code"] = 0 });
        }

        public static string getNewWithdrawConfig()
        {
            return new JObject { ["fjAccount"] = D["fjAccount"], ["withdrawConfigs"] = D["withdraw"] }.ToString(Formatting.None);
        }

        public static void withdraw(int id)
        {
            JToken tier = D["withdraw"].FirstOrDefault(t => (int)t["id"] == id);
            int cost = tier == null ? 0 : (int)Math.Round((double)tier["balance"] * 10000);
            int code = 0;
            string msg = "提现成功";
            if (!isWXBind())
            {
                code = 2;
                msg = "请先绑定微信";
            }
            else if (tier == null || ((int)tier["type"] != 2 && (int)tier["residue"] <= 0))
            {
                code = 3;
                msg = "提现次数已用完";
            }
            else if (Beans < cost)
            {
                code = 4;
                msg = "余额不足";
            }
            else
            {
                Beans -= cost;
                if ((int)tier["type"] != 2)
                {
                    tier["residue"] = (int)tier["residue"] - 1;
                }
                JArray records = (JArray)D["records"];
                records.Insert(0, new JObject
                {
                    ["id"] = records.Count + 1,
                    ["date"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm"),
                    ["amount"] = tier["balance"],
                    ["status"] = 0,
                    ["msg"] = msg,
                    ["info"] = ""
                });
            }
            Answer("withdraw", new JObject { ["code"] = code, ["msg"] = msg, ["refresh"] = code == 0 });
        }

        public static void getWithdrawRecord(int page)
        {
            Answer("withdraw_record", new JObject { ["code"] = 0, ["data"] = D["records"].DeepClone() });
        }

        public static bool isBonusShow()
        {
            return (bool)D["bonusShow"];
        }

        public static string getBonusAmount()
        {
            return (string)D["bonusAmount"];
        }

        public static bool isWithdrawRedotShow()
        {
            return D["withdraw"].Any(t => ((int)t["type"] == 2 || (int)t["residue"] > 0) && Beans >= (double)t["balance"] * 10000);
        }
    }
}
