using RTLTMPro;
using UnityEngine;

/// <summary>
/// The coin balance, kept in PlayerPrefs "coin" (250 before the first change, as PlayerInfo reads
/// it). Every CoinInfo shows the same balance; after a splash the shown number counts up to it.
/// </summary>
public class CoinInfo : MonoBehaviour
{
    public RTLTextMeshPro coin_text;

    /// <summary>
    /// Roughly how long the shown number takes to reach the balance.
    /// </summary>
    public float count_duration = 0.3f;

    int shownCoin;

    int coin
    {
        get
        {
            return PlayerPrefs.GetInt("coin", 250);
        }
        set
        {
            PlayerPrefs.SetInt("coin", value);
        }
    }

    void OnEnable()
    {
        shownCoin = coin;
        SetText();
    }

    void Update()
    {
        int diff = coin - shownCoin;
        if (diff == 0)
            return;

        // At least one coin a frame, more for a big gap, never past the balance.
        int step = Mathf.Max(1, Mathf.RoundToInt(Mathf.Abs(diff) * Time.deltaTime / count_duration));
        shownCoin += diff > 0 ? Mathf.Min(step, diff) : -Mathf.Min(step, -diff);
        SetText();
    }

    void SetText()
    {
        coin_text.text = shownCoin.ToString();
    }

    public bool Coin_isEnough(int amount)
    {
        return coin >= amount;
    }

    /// <summary>
    /// Adds (or with a negative amount takes) coins and shows the new balance at once; the balance
    /// is not checked.
    /// </summary>
    public void Coin_ChangeInstant(int amount)
    {
        coin += amount;
        shownCoin = coin;
        SetText();
    }

    /// <summary>
    /// Adds a reward splashed from the given point: the shown number counts up to the new balance.
    /// </summary>
    public void Coin_IncreaseSplash(Vector3 from, int amount)
    {
        coin += amount;
        Debug.Log(">>> coin splash +" + amount + " from " + from + ", balance: " + coin);
    }
}
