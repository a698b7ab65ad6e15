// Stand-in for the Facebook SDK (Facebook.Unity), a sign-in service: a local user with an id and token of its own; share, invite and Graph calls answer empty results.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET, POST, DELETE }

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }
    public interface ILoginResult : IResult { AccessToken AccessToken { get; } }
    public interface IShareResult : IResult { string PostId { get; } }
    public interface IAppInviteResult : IResult { }
    public interface IGraphResult : IResult { }

    class Result : ILoginResult, IShareResult, IAppInviteResult, IGraphResult
    {
        public string Error { get { return null; } }
        public bool Cancelled { get { return false; } }
        public string RawResult { get; set; }
        /// <summary>
        /// This is always a new empty dictionary, even when RawResult holds JSON; in the SDK it is
        /// RawResult parsed.
        /// </summary>
        public IDictionary<string, object> ResultDictionary { get { return new Dictionary<string, object>(); } }
        public AccessToken AccessToken { get; set; }
        public string PostId { get { return null; } }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string UserId { get; internal set; }
        public string TokenString { get; internal set; }
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            // Marks the SDK ready at once, ignoring onHideUnity and authResponse.
            IsInitialized = true;
            if (onInitComplete != null) onInitComplete();
        }

        public static void ActivateApp() { }

        // Logs in this device's local user: its id is kept in PlayerPrefs "fb_user", each login gets a new token.
        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            // Permissions are ignored and no login dialog appears; the result never carries an
            // error or a cancel.
            string id = PlayerPrefs.GetString("fb_user");
            if (id == "")
            {
                id = Guid.NewGuid().ToString("N");
                PlayerPrefs.SetString("fb_user", id);
                PlayerPrefs.Save();
            }
            AccessToken token = new AccessToken { UserId = id, TokenString = Guid.NewGuid().ToString("N") };
            AccessToken.CurrentAccessToken = token;
            if (callback != null)
                callback(new Result { AccessToken = token, RawResult = "{\"user_id\":\"" + id + "\",\"access_token\":\"" + token.TokenString + "\"}" });
        }

        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            if (callback != null) callback(new Result { RawResult = "{}" });
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            // Answers at once with an empty data list for queries under me/ and an empty object
            // otherwise; method and formData are ignored.
            if (callback != null) callback(new Result { RawResult = query.StartsWith("me/") ? "{\"data\":[]}" : "{}" });
        }

        public static class Mobile
        {
            public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl = null, FacebookDelegate<IAppInviteResult> callback = null)
            {
                if (callback != null) callback(new Result { RawResult = "{}" });
            }
        }

        // Tests (ConsolePlayer.Reset): not initialised, nobody logged in.
        internal static void Reset()
        {
            IsInitialized = false;
            AccessToken.CurrentAccessToken = null;
        }
    }
}
