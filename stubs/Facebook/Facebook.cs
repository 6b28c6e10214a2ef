// Stand-in for the Facebook SDK for Unity (Facebook.Unity): a sign-in service on this machine. The signed-in user is a
// stand-in profile: name from STANDIN_FB_NAME, id derived from the device, a blank picture. Shares, app requests
// and score posts are printed, as the Facebook dialogs would show them. As the SDK does, the login is kept on the
// device (in Application.persistentDataPath) and found again by FB.Init at the next start.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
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
    public interface IGraphResult : IResult { Texture2D Texture { get; } }
    public interface IShareResult : IResult { string PostId { get; } }
    public interface IAppRequestResult : IResult { string RequestID { get; } }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string UserId { get; internal set; }
    }

    class Result : ILoginResult, IGraphResult, IShareResult, IAppRequestResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; } = new Dictionary<string, object>();
        public string RawResult => Error ?? System.Text.Json.JsonSerializer.Serialize(ResultDictionary);
        public AccessToken AccessToken { get; set; }
        public Texture2D Texture { get; set; }
        public string PostId => ResultDictionary.TryGetValue("id", out var id) ? (string)id : null;
        public string RequestID => ResultDictionary.TryGetValue("request", out var id) ? (string)id : null;
    }

    public static class FB
    {
        // Stand-in only, set by a test's own call: the next login fails with this error, or is cancelled.
        public static string nextLoginError;
        public static bool nextLoginCancelled;

        static int posts;
        static string initializedIn;
        static string TokenFile => Path.Combine(Application.persistentDataPath, "facebook-login");
        public static bool IsInitialized => initializedIn == Application.persistentDataPath;
        public static bool IsLoggedIn => IsInitialized && AccessToken.CurrentAccessToken != null;

        public static void Init(InitDelegate onInitComplete = null)
        {
            initializedIn = Application.persistentDataPath;
            AccessToken.CurrentAccessToken = File.Exists(TokenFile) ? new AccessToken { UserId = File.ReadAllText(TokenFile) } : null;
            onInitComplete?.Invoke();
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            var result = new Result { Error = nextLoginError, Cancelled = nextLoginCancelled && nextLoginError == null };
            nextLoginError = null;
            nextLoginCancelled = false;
            if (result.Error == null && !result.Cancelled)
            {
                // the id is stable for the device, as a Facebook user id is for the account signed in on it
                ulong hash = 14695981039346656037;
                foreach (char c in SystemInfo.deviceUniqueIdentifier) hash = (hash ^ c) * 1099511628211;
                AccessToken.CurrentAccessToken = result.AccessToken =
                    new AccessToken { UserId = "10" + (hash % 10000000000000).ToString("D13") };
                result.ResultDictionary["user_id"] = result.AccessToken.UserId;
                File.WriteAllText(TokenFile, result.AccessToken.UserId);
            }
            callback?.Invoke(result);
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
            File.Delete(TokenFile);
        }

        // Graph API: "/me?fields=id,name", "/me/picture", POST "/me/scores" with a score
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, IDictionary<string, string> formData = null)
        {
            var result = new Result();
            var user = IsLoggedIn ? AccessToken.CurrentAccessToken : null;
            string path = query.Split('?')[0];
            if (user == null)
                result.Error = "An active access token must be used to query information about the current user.";
            else if (path == "/me/picture")
                result.Texture = new Texture2D(128, 128);
            else if (path == "/me" && method == HttpMethod.GET)
            {
                result.ResultDictionary["id"] = user.UserId;
                result.ResultDictionary["name"] = Environment.GetEnvironmentVariable("STANDIN_FB_NAME") ?? "Stand-in Player";
            }
            else if (path == "/me/scores" && method == HttpMethod.POST && formData != null && formData.ContainsKey("score"))
            {
                Console.WriteLine("Facebook score " + formData["score"] + " for " + user.UserId);
                result.ResultDictionary["success"] = true;
            }
            else
                result.Error = "Unsupported request: " + method + " " + query;
            callback?.Invoke(result);
        }

        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            var result = new Result();
            if (!IsLoggedIn)
                result.Error = "Not logged in";
            else
            {
                Console.WriteLine("Facebook share " + contentURL + " " + contentTitle + ": " + contentDescription);
                result.ResultDictionary["id"] = AccessToken.CurrentAccessToken.UserId + "_" + ++posts;
            }
            callback?.Invoke(result);
        }

        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
        {
            var result = new Result();
            if (!IsLoggedIn)
                result.Error = "Not logged in";
            else
            {
                Console.WriteLine("Facebook request " + title + ": " + message + (filters == null ? "" : " (" + string.Join(",", filters) + ")"));
                result.ResultDictionary["request"] = (++posts).ToString();
            }
            callback?.Invoke(result);
        }
    }
}
