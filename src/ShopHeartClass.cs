/// <summary>
/// Serializable data for one heart pack: names, prices, and a duration in seconds that is shown as
/// minutes.
/// </summary>
[System.Serializable]
public class ShopHeartClass
{
    public string packName;
    public string label;
    public float price;
    public float priceGlobal;
    public string priceGlobalString;
    public int duration;
}
