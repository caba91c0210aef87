/*
 * Receives JSON text with "action" and "jsonData" fields. It logs the text, parses it, and sends
 * the jsonData text to the HBSDKMgr or HBMgr handler that the action selects. A missing action,
 * missing jsonData or unknown action is only logged as an error.
 */
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class XSSdkCallback : MonoBehaviour
{
    public void callback(string jsonCallbackData)
    {

        Debug.Log("【Callback】 :" + jsonCallbackData);
        // The cast throws if the text parses to something other than a JSON object, such as an
        // array.
        JObject jsonObj = (JObject)JsonConvert.DeserializeObject(jsonCallbackData);
        JToken jsonActionToken;
        JToken jsonDataToken;
        jsonObj.TryGetValue("action", out jsonActionToken);
        jsonObj.TryGetValue("jsonData", out jsonDataToken);
        if (jsonActionToken != null)
        {
            string action = jsonActionToken.ToString();
            if (jsonDataToken != null)
            {
                // For a nested object, ToString gives formatted JSON text. For a string value, it
                // gives the bare text without quotes.
                string jsondata = jsonDataToken.ToString();
                switch (action)
                {
                    case "beans_add_sync":
                        HBSDKMgr.Instance.HBBeansAddCallback(jsondata);
                        break;
                    case "redpacket_got":
                        HBSDKMgr.Instance.HBGetResultCallback(jsondata);
                        break;
                    case "withdraw":
                        HBSDKMgr.Instance.WithDraw(jsondata); 
                        break;
                    case "withdraw_record":
                        HBSDKMgr.Instance.WithDraw_Record(jsondata);
                        break;
                    case "level_reward":
                        HBSDKMgr.Instance.LvRewardCallback(jsondata);
                        break;
                    // All four ad events share one handler, which tells them apart by the action
                    // it receives.
                    case "ad_play":
                    case "ad_error":
                    case "ad_over":
                    case "ad_cd":
                        HBSDKMgr.Instance.ADCallback(action, jsondata);
                        break;
                    case "wxbind":
                        HBSDKMgr.Instance.WXBindCallBack(jsondata);
                        break;
                    case "toast":
                        HBSDKMgr.Instance.Totast(jsondata);
                        break;
                    // The data is not used here, but it must still be present to reach this
                    // branch.
                    case "withdraw_redot":
                        HBMgr.Instance.RefreshDotTip();
                        Send.SendMsg(SendType.HBCheckRedDot);
                        break;
                    // Unknown actions are logged and otherwise ignored.
                    default:
                        Debug.LogError("【Callback】action :" + action + " not implemented");
                        break;
                }
            }
            else
            {
                Debug.LogError("【Callback】action " + action + " jsonData error");
            }


        }
        else
        {
            Debug.LogError("【Callback】action not found");
        }
    }
}
