/// <summary>
/// Serializable data for the no-ads pack: name, label and prices.
/// </summary>
[System.Serializable]
public class ShopNoAdsClass
{
    public string packName;
    public string label;
    public float price;
    public float priceGlobal;
    public string priceGlobalString;
}
