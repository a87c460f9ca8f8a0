using System;
using UnityEngine;

/// <summary>
/// The player's lives, kept in PlayerPrefs. A missing life comes back every refill period. A
/// decrease is first prepared (pending) and only taken from the lives by AcceptRealValue.
/// </summary>
[CreateAssetMenu(menuName = "EnergyInfo")]
public class EnergyInfo : TimerController
{
    [SerializeField] private int m_MaxValue = 5;
    [SerializeField] private int m_RefillMinutes = 30;

    private const string valueKey = "energy_value";
    private const string pendingKey = "energy_pending";
    private const string refillStartKey = "energy_refillStart";

    public int MaxValue => m_MaxValue;

    public int CurrentValue
    {
        get
        {
            Refill();
            return PlayerPrefs.GetInt(valueKey, m_MaxValue);
        }
    }

    public bool IsFull => CurrentValue >= m_MaxValue;

    /// <summary>
    /// Time left until the next life; zero when full.
    /// </summary>
    public string TimeString => IsFull ? TimerString(TimeSpan.Zero) : CountDown_String(RefillStart, RefillTime).showString;

    private TimeSpan RefillTime => TimeSpan.FromMinutes(m_RefillMinutes);

    private DateTime RefillStart
    {
        get { return new DateTime(long.Parse(PlayerPrefs.GetString(refillStartKey, DateTime.Now.Ticks.ToString()))); }
        set { PlayerPrefs.SetString(refillStartKey, value.Ticks.ToString()); }
    }

    public bool HasValue(int value)
    {
        return CurrentValue >= value;
    }

    public void PrepareDecreaseValue(int value)
    {
        PlayerPrefs.SetInt(pendingKey, PlayerPrefs.GetInt(pendingKey, 0) + value);
    }

    public void AcceptRealValue()
    {
        int pending = PlayerPrefs.GetInt(pendingKey, 0);
        if (pending == 0)
            return;

        SetValue(CurrentValue - pending);
        PlayerPrefs.SetInt(pendingKey, 0);
    }

    public void IncreaseValue(int value)
    {
        SetValue(CurrentValue + value);
    }

    private void SetValue(int value)
    {
        // The refill period starts when the first life goes missing.
        if (IsFull && value < m_MaxValue)
            RefillStart = DateTime.Now;

        PlayerPrefs.SetInt(valueKey, Math.Max(0, Math.Min(m_MaxValue, value)));
    }

    /// <summary>
    /// Adds one life per whole refill period passed; the unfinished part carries over.
    /// </summary>
    private void Refill()
    {
        int value = PlayerPrefs.GetInt(valueKey, m_MaxValue);
        if (value >= m_MaxValue)
            return;

        long gained = (DateTime.Now - RefillStart).Ticks / RefillTime.Ticks;
        if (gained <= 0)
            return;

        RefillStart += TimeSpan.FromTicks(RefillTime.Ticks * gained);
        PlayerPrefs.SetInt(valueKey, (int)Math.Min(m_MaxValue, value + gained));
    }
}
