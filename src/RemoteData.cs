/*
 * Holds defaults for two remote-config keys, the free-coin amounts and the shop packs, as
 * key/value dictionaries and as JSON strings. FetchStart_Value hands out the JSON default for a
 * key. After a fetch, FetchEnd reads both keys from Firebase Remote Config and copies the expected
 * entries into the dictionaries.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Serialization;

public class RemoteData : MonoBehaviour
{
    /// <summary>
    /// The position of each name here is the index that Fetch_setValue switches on: 0 is freeCoins
    /// and 1 is shop.
    /// </summary>
    [HideInInspector]
    public string[] dicNames = new string[] {"freeCoins", "shop"};
    private Dictionary<string, object> freeCoins = new Dictionary<string, object>
    {
        {"insta", "1"},
        {"telegram", "2"},
        {"game1", "3"},
        {"star", "4"}
    };

    private Dictionary<string, object> shop = new Dictionary<string, object>
    {
        {"name1", "packcoin1"},
        {"cost1", "100"},
        {"count1", "101"},

        {"name2", "packcoin2"},
        {"cost2", "200"},
        {"count2", "201"},

        {"name3", "packcoin3"},
        {"cost3", "300"},
        {"count3", "301"},

        {"name4", "packcoin4"},
        {"cost4", "400"},
        {"count4", "401"},

        {"name5", "packcoin5"},
        {"cost5", "500"},
        {"count5", "501"},

        {"name6", "packcoin6"},
        {"cost6", "600"},
        {"count6", "601"},

        {"name7", "packcoin7"},
        {"cost7", "700"},
        {"count7", "701"},
    };

    [HideInInspector]
    public Dictionary<string, object> codes = new Dictionary<string, object>
    {
        {
            "freeCoins", " {\"isOn\":\"0\",\r\n        \"insta\":\"100\",\r\n        \"telegram\":\"200\",\r\n        \"game1\":\"300\",\r\n        \"star\":\"400\" } "
        },
        {
            "shop", "\r\n{\"name1\":\"packcoin1\",\r\n\"cost1\":\"100\",\r\n\"count1\":\"101\",\r\n\r\n\"name2\":\"packcoin2\",\r\n\"cost2\":\"200\",\r\n\"count2\":\"201\",\r\n\r\n\"name3\":\"packcoin3\",\r\n\"cost3\":\"300\",\r\n\"count3\":\"301\",\r\n\r\n\"name4\":\"packcoin4\",\r\n\"cost4\":\"400\",\r\n\"count4\":\"401\",\r\n\r\n\"name5\":\"packcoin5\",\r\n\"cost5\":\"500\",\r\n\"count5\":\"501\",\r\n\r\n\"name6\":\"packcoin6\",\r\n\"cost6\":\"600\",\r\n\"count6\":\"601\",\r\n\r\n\"name7\":\"packcoin7\",\r\n\"cost7\":\"700\",\r\n\"count7\":\"701\" }\r\n "
        }
    };
   

    public object FetchStart_Value(string name)
    {
        // Only the two names in codes exist; any other name throws KeyNotFoundException.
        return codes[name];
    }


    public void FetchEnd()
    {
        // The shop key is read after freeCoins, so an exception while reading freeCoins leaves the
        // shop values unchanged.
        Fetch_setValue(0);
        Fetch_setValue(1);
    }


    private void Fetch_setValue(int index)
    {
        Debug.Log("Set Fetch : " + dicNames[index]);
        switch (index)
        {
            case 0:
                var freeCoinsValues =
                    JsonConvert.DeserializeObject<Dictionary<string, string>>(
                        Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue(dicNames[index])
                            .StringValue);
                // Only these four keys are copied; other keys in the fetched JSON, such as isOn in
                // the default string, are ignored, and a missing one throws.
                freeCoins["insta"] = freeCoinsValues["insta"].ToString();
                freeCoins["telegram"] = freeCoinsValues["telegram"].ToString();
                freeCoins["game1"] = freeCoinsValues["game1"].ToString();
                freeCoins["star"] = freeCoinsValues["star"].ToString();
                break;
            case 1:
                var shopValues =
                    JsonConvert.DeserializeObject<Dictionary<string, string>>(
                        Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue(dicNames[index])
                            .StringValue);
                // Packs are numbered 1 to 7, each with a name, cost and count, giving 21 entries;
                // any missing key throws.
                for (int i = 1; i < 8; i++)
                {
                    string key = "name" + i.ToString();
                    shop[key] = shopValues[key].ToString();
                    key = "cost" + i.ToString();
                    shop[key] = shopValues[key].ToString();
                    key = "count" + i.ToString();
                    shop[key] = shopValues[key].ToString();
                    // Only the count key is logged, because key has been reassigned by this point.
                    Debug.Log(key + "   " + shop[key]);
                }

                break;
        }
    }
}
