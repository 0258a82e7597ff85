// Stand-in for the Facebook SDK for Unity (namespace Facebook.Unity), a sign-in service that isn't
// rebuilt here: FB.Init marks the SDK initialized and calls back; nobody is ever logged in; a login
// attempt answers cancelled (no token); Graph API calls answer an error ("not logged in") with an empty
// raw result; app requests and shares answer cancelled. Callbacks are called at once. App events are
// printed with Debug.Log.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET, POST, DELETE }
    public enum OGActionType { SEND, ASKFOR, TURN }

    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }

    public interface ILoginResult : IResult { AccessToken AccessToken { get; } }
    public interface IGraphResult : IResult { IList<object> ResultList { get; } }
    public interface IAppRequestResult : IResult { string RequestID { get; } IEnumerable<string> To { get; } }
    public interface IShareResult : IResult { string PostId { get; } }
    public interface IAppLinkResult : IResult { string Url { get; } string TargetUrl { get; } string Ref { get; } IDictionary<string, object> Extras { get; } }

    /// <summary>The one result type: empty, with an error or cancelled.</summary>
    internal sealed class EmptyResult : ILoginResult, IGraphResult, IAppRequestResult, IShareResult, IAppLinkResult
    {
        internal EmptyResult(bool cancelled, string error) { Cancelled = cancelled; Error = error; }
        public string Error { get; private set; }
        public IDictionary<string, object> ResultDictionary { get; } = new Dictionary<string, object>();
        public string RawResult { get { return ""; } }
        public bool Cancelled { get; private set; }
        public AccessToken AccessToken { get { return null; } }
        public IList<object> ResultList { get; } = new List<object>();
        public string RequestID { get { return null; } }
        public IEnumerable<string> To { get; } = new string[0];
        public string PostId { get { return null; } }
        public string Url { get { return null; } }
        public string TargetUrl { get { return null; } }
        public string Ref { get { return null; } }
        public IDictionary<string, object> Extras { get; } = new Dictionary<string, object>();
        public override string ToString() { return Cancelled ? "cancelled" : (Error ?? ""); }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string TokenString { get; private set; }
        public DateTime ExpirationTime { get; private set; }
        public IEnumerable<string> Permissions { get; private set; }
        public string UserId { get; private set; }
        public DateTime? LastRefresh { get; private set; }
    }

    public static class FB
    {
        public const string NotLoggedIn = "not logged in";

        public static string AppId { get; private set; }
        public static string ClientToken { get; private set; }
        public static string GraphApiVersion { get; set; } = "v2.10";
        public static bool IsInitialized { get; private set; }
        /// <summary>
        /// This is always false in this stub, even after a login call, while the SDK reports true
        /// once a login has given a valid access token.
        /// </summary>
        public static bool IsLoggedIn { get { return false; } }
        public static bool LimitAppEventUsage { get; set; }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            // onHideUnity and authResponse are ignored here, while the SDK calls onHideUnity when
            // its own dialogs cover or uncover the game.
            if (onInitComplete != null) onInitComplete();
        }

        public static void Init(string appId, string clientToken = null, bool cookie = true, bool logging = true, bool status = true,
                                bool xfbml = false, bool frictionlessRequests = true, string authResponse = null,
                                string javascriptSDKLocale = "en_US", HideUnityDelegate onHideUnity = null, InitDelegate onInitComplete = null)
        {
            AppId = appId;
            ClientToken = clientToken;
            Init(onInitComplete, onHideUnity, authResponse);
        }

        /// <summary>
        /// This does nothing in this stub, while the SDK logs an app-activation event.
        /// </summary>
        public static void ActivateApp() { }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            // The permissions are never asked for, and AccessToken.CurrentAccessToken stays null.
            Answer(callback, new EmptyResult(true, null));
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            Answer(callback, new EmptyResult(true, null));
        }

        public static void LogOut() { }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            Answer(callback, new EmptyResult(false, NotLoggedIn));
        }

        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null,
                                      IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "",
                                      string title = "", FacebookDelegate<IAppRequestResult> callback = null)
        {
            Answer(callback, new EmptyResult(true, null));
        }

        public static void AppRequest(string message, OGActionType actionType, string objectId, IEnumerable<string> to,
                                      string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
        {
            Answer(callback, new EmptyResult(true, null));
        }

        public static void AppRequest(string message, OGActionType actionType, string objectId, IEnumerable<object> filters = null,
                                      IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "",
                                      string title = "", FacebookDelegate<IAppRequestResult> callback = null)
        {
            Answer(callback, new EmptyResult(true, null));
        }

        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "",
                                     Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            Answer(callback, new EmptyResult(true, null));
        }

        public static void FeedShare(string toId = "", Uri link = null, string linkName = "", string linkCaption = "",
                                     string linkDescription = "", Uri picture = null, string mediaSource = "",
                                     FacebookDelegate<IShareResult> callback = null)
        {
            Answer(callback, new EmptyResult(true, null));
        }

        public static void GetAppLink(FacebookDelegate<IAppLinkResult> callback)
        {
            // This always answers with no link, even if the app was opened from one: it is not
            // cancelled and has no error, but every link field is null and Extras is empty.
            Answer(callback, new EmptyResult(false, null));
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            // Only the name and the value are printed, while the parameters are dropped, and
            // LimitAppEventUsage is never read.
            Debug.Log("Facebook app event: " + logEvent + (valueToSum.HasValue ? " " + valueToSum.Value : ""));
        }

        public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
        {
            Debug.Log("Facebook purchase event: " + logPurchase + " " + currency);
        }

        static void Answer<T>(FacebookDelegate<T> callback, T result) where T : IResult
        {
            if (callback != null) callback(result);
        }
    }
}
