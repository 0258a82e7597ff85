// Stand-in for the Umeng analytics SDK for Unity (namespace Umeng: Analytics and GA): nothing is sent;
// each call prints the event with Debug.Log as "Umeng: <call> <arguments>".
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Umeng
{
    public class Analytics
    {
        protected static void Print(string call, params object[] args)
        {
            Debug.Log("Umeng: " + call + (args.Length == 0 ? "" : " " + string.Join(" ", args.Select(Show))));
        }

        static string Show(object o)
        {
            IDictionary<string, string> d = o as IDictionary<string, string>;
            if (d != null) return "{" + string.Join(", ", d.Select(kv => kv.Key + "=" + kv.Value)) + "}";
            return o == null ? "null" : o.ToString();
        }

        public static void StartWithAppKeyAndChannelId(string appKey, string channelId) { Print("Start", appKey, channelId); }
        /// <summary>
        /// Ignored here, while in the Umeng SDK it switches the SDK's own log output.
        /// </summary>
        public static void SetLogEnabled(bool value) { }
        public static void Event(string eventId) { Print("Event", eventId); }
        public static void Event(string eventId, string label) { Print("Event", eventId, label); }
        public static void Event(string eventId, Dictionary<string, string> attributes) { Print("Event", eventId, attributes); }
        public static void Event(string eventId, Dictionary<string, string> attributes, int value) { Print("Event", eventId, attributes, value); }
        public static void PageBegin(string pageName) { Print("PageBegin", pageName); }
        public static void PageEnd(string pageName) { Print("PageEnd", pageName); }
        /// <summary>
        /// These three are empty and print nothing here, while the Umeng SDK uses them to track
        /// sessions.
        /// </summary>
        public static void onResume() { }
        public static void onPause() { }
        public static void onKillProcess() { }
    }

    public class GA : Analytics
    {
        public enum PaySource { AppStore = 1, Source2, Source3, Source4, Source5, Source6, Source7, Paypal, Source9, Source10 }
        public enum BonusSource { Source1 = 1, Source2, Source3, Source4, Source5, Source6, Source7, Source8, Source9, Source10 }

        public static void StartLevel(string level) { Print("StartLevel", level); }
        public static void FinishLevel(string level) { Print("FinishLevel", level); }
        public static void FailLevel(string level) { Print("FailLevel", level); }
        public static void SetUserLevel(int level) { Print("SetUserLevel", level); }
        public static void Pay(double cash, PaySource source, double coin) { Print("Pay", cash, source, coin); }
        public static void Pay(double cash, PaySource source, string item, int amount, double price) { Print("Pay", cash, source, item, amount, price); }
        public static void Buy(string item, int amount, double price) { Print("Buy", item, amount, price); }
        public static void Use(string item, int amount, double price) { Print("Use", item, amount, price); }
        public static void Bonus(double coin, BonusSource source) { Print("Bonus", coin, source); }
        public static void Bonus(string item, int amount, double price, BonusSource source) { Print("Bonus", item, amount, price, source); }
        public static void ProfileSignIn(string userId) { Print("ProfileSignIn", userId); }
        public static void ProfileSignIn(string userId, string provider) { Print("ProfileSignIn", userId, provider); }
        public static void ProfileSignOff() { Print("ProfileSignOff"); }
    }
}
