/*
 * Remote-config asset for store product ids. ShopIds_Remote maps the JSON keys ConsumableItems and
 * NonConsumableItems to lists, and the asset exposes both lists from its loaded data.
 */
using System.Collections.Generic;
using UnityEngine;

//Remote class
[System.Serializable]
public class ShopIds_Remote
{
    [Newtonsoft.Json.JsonProperty("ConsumableItems")]
    public List<string> ConsumableItems;

    [Newtonsoft.Json.JsonProperty("NonConsumableItems")]
    public List<string> NonConsumableItems;
}

//Config file
[CreateAssetMenu(menuName = "RemoteConfig/ShopIds")]
public class ShopIds_RemoteConfigData : RemoteConfigData<ShopIds_Remote>
{
    public List<string> ConsumableItems { get => data.ConsumableItems; }
    public List<string> NonConsumableItems { get => data.NonConsumableItems; }
}
