// Stand-in for the analytics SDKs GameAnalytics, AppMetrica, AdTrace and Metrix: each event is
// appended as a line "<library>: <event> <params>" to analytics.log in the data folder (the shared
// ServiceLog below also writes the share and game-server logs).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>Appends one line to a log file in Application.persistentDataPath.</summary>
internal static class ServiceLog
{
    public const string Analytics = "analytics.log", Share = "share.log", PlayFab = "playfab.log";

    public static void Append(string file, string line)
    {
        File.AppendAllText(Path.Combine(Application.persistentDataPath, file), line.Replace("\r", "").Replace("\n", "\\n") + "\n");
    }

    public static string Text(object value) => Convert.ToString(value, CultureInfo.InvariantCulture);

    public static string Params(IEnumerable<KeyValuePair<string, object>> parameters) =>
        parameters == null ? "" : string.Join(" ", parameters.Select(p => p.Key + "=" + Text(p.Value)));
}

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus
    {
        Start,
        Complete
    }

    public static class GameAnalytics
    {
        /// <summary>
        /// The real GameAnalytics needs this call to set the SDK up before it reports events. This
        /// stub sets nothing up, so events are logged the same whether or not Initialize was
        /// called.
        /// </summary>
        public static void Initialize() => ServiceLog.Append(ServiceLog.Analytics, "GameAnalytics: initialize");

        public static void NewDesignEvent(string eventName) =>
            ServiceLog.Append(ServiceLog.Analytics, "GameAnalytics: design " + eventName);

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01) =>
            ServiceLog.Append(ServiceLog.Analytics, "GameAnalytics: progression " + progressionStatus + ":" + progression01);

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02) =>
            ServiceLog.Append(ServiceLog.Analytics, "GameAnalytics: progression " + progressionStatus + ":" + progression01 + ":" + progression02);
    }
}

public class YandexAppMetricaRevenue
{
    public double Price;
    public string Currency;

    public YandexAppMetricaRevenue(double price, string currency)
    {
        Price = price;
        Currency = currency;
    }
}

public class AppMetrica
{
    public static readonly AppMetrica Instance = new AppMetrica();

    public void ReportEvent(string message, IDictionary<string, object> parameters) =>
        ServiceLog.Append(ServiceLog.Analytics, ("AppMetrica: " + message + " " + ServiceLog.Params(parameters)).TrimEnd());

    public void ReportRevenue(YandexAppMetricaRevenue revenue) =>
        ServiceLog.Append(ServiceLog.Analytics, "AppMetrica: revenue " + ServiceLog.Text(revenue.Price) + " " + revenue.Currency);
}

namespace com.adtrace.sdk
{
    public class AdTraceEvent
    {
        public string eventToken;
        public double? revenue;
        public string currency;

        public AdTraceEvent(string eventToken)
        {
            this.eventToken = eventToken;
        }

        public void setRevenue(double amount, string currency)
        {
            revenue = amount;
            this.currency = currency;
        }
    }

    public static class AdTrace
    {
        public static void trackEvent(AdTraceEvent adTraceEvent) =>
            ServiceLog.Append(ServiceLog.Analytics, "AdTrace: " + adTraceEvent.eventToken +
                (adTraceEvent.revenue.HasValue ? " revenue=" + ServiceLog.Text(adTraceEvent.revenue.Value) + " " + adTraceEvent.currency : ""));
    }
}

namespace MetrixSDK
{
    public static class Metrix
    {
        public static void NewRevenue(string slug, double amount, int currency) =>
            ServiceLog.Append(ServiceLog.Analytics, "Metrix: revenue " + slug + " " + ServiceLog.Text(amount) + " " + currency);
    }
}
