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
    public enum HttpMethod { GET, POST }

    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }
    public interface IGraphResult : IResult { Texture2D Texture { get; } }

    class Result : IGraphResult
    {
        public string Error { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; } = new Dictionary<string, object>();
        public string RawResult => Error ?? System.Text.Json.JsonSerializer.Serialize(ResultDictionary);
        public Texture2D Texture { get; set; }
    }

    public static class FB
    {
        // Stand-in only, set by a test's own call: the next login fails with this error, or is cancelled.
        public static string nextLoginError;
        public static bool nextLoginCancelled;

        static int posts;
        static string initializedIn, userId;     // userId: the signed-in user's, null when nobody is
        static string TokenFile => Path.Combine(Application.persistentDataPath, "facebook-login");
        public static bool IsInitialized => initializedIn == Application.persistentDataPath;
        public static bool IsLoggedIn => IsInitialized && userId != null;

        public static void Init(InitDelegate onInitComplete = null)
        {
            initializedIn = Application.persistentDataPath;
            userId = File.Exists(TokenFile) ? File.ReadAllText(TokenFile) : null;
            onInitComplete?.Invoke();
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<IResult> callback)
        {
            var result = new Result { Error = nextLoginError };
            bool cancelled = nextLoginCancelled;
            nextLoginError = null;
            nextLoginCancelled = false;
            if (result.Error == null && !cancelled)
            {
                // the id is stable for the device, as a Facebook user id is for the account signed in on it
                ulong hash = 14695981039346656037;
                foreach (char c in SystemInfo.deviceUniqueIdentifier) hash = (hash ^ c) * 1099511628211;
                userId = "10" + (hash % 10000000000000).ToString("D13");
                File.WriteAllText(TokenFile, userId);
            }
            callback?.Invoke(result);
        }

        public static void LogOut()
        {
            userId = null;
            File.Delete(TokenFile);
        }

        // Graph API: "/me?fields=id,name", "/me/picture", POST "/me/scores" with a score
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, IDictionary<string, string> formData = null)
        {
            var result = new Result();
            string path = query.Split('?')[0];
            if (!IsLoggedIn)
                result.Error = "An active access token must be used to query information about the current user.";
            else if (path == "/me/picture")
                result.Texture = new Texture2D();
            else if (path == "/me" && method == HttpMethod.GET)
            {
                result.ResultDictionary["id"] = userId;
                result.ResultDictionary["name"] = Environment.GetEnvironmentVariable("STANDIN_FB_NAME") ?? "Stand-in Player";
            }
            else if (path == "/me/scores" && method == HttpMethod.POST && formData != null && formData.ContainsKey("score"))
            {
                Console.WriteLine("Facebook score " + formData["score"] + " for " + userId);
                result.ResultDictionary["success"] = true;
            }
            else
                result.Error = "Unsupported request: " + method + " " + query;
            callback?.Invoke(result);
        }

        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IResult> callback = null)
        {
            var result = new Result();
            if (!IsLoggedIn)
                result.Error = "Not logged in";
            else
            {
                Console.WriteLine("Facebook share " + contentURL + " " + contentTitle + ": " + contentDescription);
                result.ResultDictionary["id"] = userId + "_" + ++posts;
            }
            callback?.Invoke(result);
        }

        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IResult> callback = null)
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
