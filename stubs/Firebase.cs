// Stand-in for the Firebase SDK: the app's dependency check (always available), Analytics (events
// appended to analytics.log), Remote Config (the server's values read from the JSON file named by the
// REMOTE_CONFIG environment setting) and Messaging (messages the host delivers).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Firebase
{
    public enum DependencyStatus
    {
        Available,
        UnavailableOther
    }

    public class FirebaseApp
    {
        /// <summary>
        /// Always Available in this stub, unlike the SDK, which checks the device (for instance
        /// Google Play services on Android) and can report dependencies as unavailable.
        /// </summary>
        public static DependencyStatus CheckDependencies() => DependencyStatus.Available;

        public static Task FixDependenciesAsync() => Task.CompletedTask;
    }
}

namespace Firebase.Analytics
{
    public class Parameter
    {
        public readonly string Name;
        public readonly object Value;

        public Parameter(string parameterName, string parameterValue)
        {
            Name = parameterName;
            Value = parameterValue;
        }

        public Parameter(string parameterName, long parameterValue)
        {
            Name = parameterName;
            Value = parameterValue;
        }

        public Parameter(string parameterName, double parameterValue)
        {
            Name = parameterName;
            Value = parameterValue;
        }
    }

    public static class FirebaseAnalytics
    {
        public const string EventAppOpen = "app_open";
        public const string EventEcommercePurchase = "ecommerce_purchase";
        public const string ParameterCurrency = "currency";
        public const string ParameterItemId = "item_id";
        public const string ParameterStartDate = "start_date";
        public const string ParameterTransactionId = "transaction_id";
        public const string ParameterValue = "value";

        public static void LogEvent(string name) => LogEvent(name, new Parameter[0]);

        /// <summary>
        /// Writes a line to the local analytics log rather than sending the event to Google
        /// Analytics.
        /// </summary>
        public static void LogEvent(string name, params Parameter[] parameters) =>
            ServiceLog.Append(ServiceLog.Analytics, ("Firebase: " + name + " " +
                ServiceLog.Params(parameters.Select(p => new KeyValuePair<string, object>(p.Name, p.Value)))).TrimEnd());
    }
}

namespace Firebase.RemoteConfig
{
    public struct ConfigValue
    {
        public string StringValue { get; internal set; }
    }

    public static class FirebaseRemoteConfig
    {
        /// <summary>Environment setting naming the JSON file with the server's values.</summary>
        const string ServerFileSetting = "REMOTE_CONFIG";

        static readonly Dictionary<string, string> defaults = new Dictionary<string, string>();
        static Dictionary<string, string> active = new Dictionary<string, string>();
        static Dictionary<string, string> fetched;

        /// <summary>A string as itself, anything else as its JSON text.</summary>
        static string Text(object value)
        {
            if (value == null)
                return "";
            var token = value as JToken ?? JToken.FromObject(value);
            return token.Type == JTokenType.String ? (string)token : token.ToString(Formatting.None);
        }

        public static void SetDefaults(IDictionary<string, object> defaultValues)
        {
            foreach (var pair in defaultValues)
                defaults[pair.Key] = Text(pair.Value);
        }

        /// <summary>Faults (the defaults stay) when the setting or its file is missing or not a JSON object.</summary>
        public static Task FetchAsync(TimeSpan cacheExpiration)
        {
            // The cacheExpiration argument is ignored, so each call reads the file again, where
            // the SDK may serve cached values until that time has passed.
            try
            {
                string path = Environment.GetEnvironmentVariable(ServerFileSetting);
                if (string.IsNullOrEmpty(path))
                    throw new InvalidOperationException("remote config server unreachable: " + ServerFileSetting + " is not set");
                var values = new Dictionary<string, string>();
                foreach (var property in JObject.Parse(File.ReadAllText(path)).Properties())
                    values[property.Name] = Text(property.Value);
                fetched = values;
                return Task.CompletedTask;
            }
            catch (Exception e)
            {
                return Task.FromException(e);
            }
        }

        /// <summary>Makes the last fetched values active; false when nothing new was fetched.</summary>
        public static bool ActivateFetched()
        {
            if (fetched == null)
                return false;
            active = fetched;
            fetched = null;
            return true;
        }

        public static ConfigValue GetValue(string key)
        {
            if (!active.TryGetValue(key, out string value) && !defaults.TryGetValue(key, out value))
                value = "";
            return new ConfigValue { StringValue = value };
        }
    }
}

namespace Firebase.Messaging
{
    public class FirebaseMessage
    {
        public string From { get; internal set; }
        public IDictionary<string, string> Data { get; internal set; }
    }

    public class MessageReceivedEventArgs : EventArgs
    {
        public FirebaseMessage Message { get; }

        public MessageReceivedEventArgs(FirebaseMessage msg)
        {
            Message = msg;
        }
    }

    public class TokenReceivedEventArgs : EventArgs
    {
    }

    public static class FirebaseMessaging
    {
        public static bool TokenRegistrationOnInitEnabled;

        /// <summary>A handler added while token registration is on is told of a token at once.</summary>
        public static event EventHandler<TokenReceivedEventArgs> TokenReceived
        {
            add
            {
                if (TokenRegistrationOnInitEnabled)
                    value(null, new TokenReceivedEventArgs());
            }
            // Removing a handler does nothing, and adding one calls it at once with a null sender
            // and empty arguments, where the SDK passes the device's registration token when it
            // arrives.
            remove { }
        }

        public static event EventHandler<MessageReceivedEventArgs> MessageReceived;

        /// <summary>Host-facing: delivers a push message carrying the given data.</summary>
        public static void Deliver(IDictionary<string, string> data)
        {
            var message = new FirebaseMessage { From = "local", Data = new Dictionary<string, string>(data) };
            MessageReceived?.Invoke(null, new MessageReceivedEventArgs(message));
        }
    }
}
