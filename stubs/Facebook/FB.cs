// Stand-in of the Facebook SDK for Unity, compiled with the library as Unity compiles plug-ins: a plain
// sign-in and graph service that keeps its users and scores and answers on a later frame. See README.md.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET,
        POST
    }

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IAccessTokenRefreshResult : IResult
    {
    }

    public interface IGraphResult : IResult
    {
        Texture2D Texture { get; }
    }

    internal class Result : ILoginResult, IAccessTokenRefreshResult, IGraphResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public string RawResult { get; set; }
        public Texture2D Texture { get; set; }
    }

    public static class FB
    {
        private static string _accessToken;
        private static bool _accessTokenExpired;
        private static int _lastToken;

        /// <summary>
        /// The service's users by id and their scores, for the start or a test to fill and read.
        /// </summary>
        public static readonly Dictionary<string, string> Users = new Dictionary<string, string>();
        public static readonly Dictionary<string, int> Scores = new Dictionary<string, int>();
        public static readonly List<string> GrantedPermissions = new List<string>();
        public static bool AppActivated;

        /// <summary>
        /// Stand-in control: the person declines the publish permissions.
        /// </summary>
        public static bool UserDeclinesPublishPermissions;

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn { get { return _accessToken != null; } }

        /// <summary>
        /// AppId comes from the HIVE_FB_APP_ID environment variable or a fixed default in this
        /// stub, whereas the Facebook SDK takes it from the project's Facebook settings or from
        /// Init.
        /// </summary>
        public static string AppId { get { return Setting("HIVE_FB_APP_ID", "100000000000001"); } }

        /// <summary>
        /// The person who signs in on this device.
        /// </summary>
        public static string UserId { get { return Setting("HIVE_FB_USER_ID", "200000000000001"); } }

        /// <summary>
        /// This stub never calls onHideUnity. It only marks itself initialized and calls
        /// onInitComplete on a later frame, while the Facebook SDK calls onHideUnity when its own
        /// interface hides or shows the game.
        /// </summary>
        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            Engine.Post(() =>
            {
                IsInitialized = true;
                onInitComplete();
            });
        }

        /// <summary>
        /// This stub only sets a flag, whereas the Facebook SDK logs an app activation event to
        /// Facebook.
        /// </summary>
        public static void ActivateApp()
        {
            AppActivated = true;
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            // No login dialog appears here, so read permissions are always granted, unlike the
            // Facebook SDK, whose login interface the person can cancel.
            LogIn(permissions, false, callback);
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            LogIn(permissions, UserDeclinesPublishPermissions, callback);
        }

        public static void LogOut()
        {
            _accessToken = null;
            GrantedPermissions.Clear();
        }

        /// <summary>
        /// Stand-in control: the access token expires; graph calls fail until it is refreshed.
        /// </summary>
        public static void ExpireAccessToken()
        {
            _accessTokenExpired = true;
        }

        /// <summary>
        /// No network request is made: Graph answers a few paths from the in-memory Users and
        /// Scores, and any other query gets an error result, whereas the Facebook SDK sends the
        /// query to the Graph API.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, IDictionary<string, string> formData = null)
        {
            Result result = Graph(query, method, formData ?? new Dictionary<string, string>());
            Engine.Post(() => callback(result));
        }

        public static class Mobile
        {
            public static void RefreshCurrentAccessToken(FacebookDelegate<IAccessTokenRefreshResult> callback)
            {
                Result result = new Result();
                if (IsLoggedIn)
                {
                    _accessToken = NewToken();
                    _accessTokenExpired = false;
                    result.RawResult = JsonSerializer.Serialize(new { access_token = _accessToken });
                }
                else
                {
                    result.Error = "No current access token";
                }
                Engine.Post(() => callback(result));
            }
        }

        private static void LogIn(IEnumerable<string> permissions, bool declined, FacebookDelegate<ILoginResult> callback)
        {
            Result result = new Result { Cancelled = declined };
            if (!declined)
            {
                if (!Users.ContainsKey(UserId))
                {
                    Users[UserId] = Setting("HIVE_FB_USER_NAME", "Player");
                }
                _accessToken = NewToken();
                _accessTokenExpired = false;
                GrantedPermissions.AddRange(permissions);
                result.RawResult = JsonSerializer.Serialize(new { access_token = _accessToken, user_id = UserId, permissions = GrantedPermissions });
            }
            Engine.Post(() => callback(result));
        }

        /// <summary>
        /// Answers the graph paths the game uses: "{id}?fields=id,name", "{appId}/scores",
        /// "me/scores" (POST stores the score) and "{id}/picture".
        /// </summary>
        private static Result Graph(string query, HttpMethod method, IDictionary<string, string> formData)
        {
            if (!IsLoggedIn)
            {
                return Error("An active access token must be used to query information about the current user.", 2500, 0);
            }
            if (_accessTokenExpired)
            {
                return Error("Error validating access token: Session has expired.", 190, 463);
            }

            string[] path = query.Split('?')[0].Split('/');
            string id = (path[0] == "me") ? UserId : path[0];
            string edge = (path.Length > 1) ? path[1] : null;
            object answer = null;

            if (edge == null && Users.ContainsKey(id))
            {
                answer = new { id = id, name = Users[id] };
            }
            else if (edge == "scores" && id == AppId && method == HttpMethod.GET)
            {
                List<object> data = new List<object>();
                foreach (KeyValuePair<string, int> score in Scores)
                {
                    data.Add(new { user = new { id = score.Key, name = Users[score.Key] }, score = score.Value });
                }
                answer = new { data = data };
            }
            else if (edge == "scores" && id == UserId && method == HttpMethod.POST)
            {
                Scores[id] = int.Parse(formData["score"]);
                answer = new { success = true };
            }
            else if (edge == "picture" && Users.ContainsKey(id))
            {
                // The picture is a new texture of the requested size, not the profile image the
                // Facebook SDK downloads, and RawResult is empty.
                return new Result { RawResult = "", Texture = new Texture2D(int.Parse(formData["width"]), int.Parse(formData["height"])) };
            }

            if (answer == null)
            {
                return Error("Unsupported request: " + query, 100, 0);
            }
            return new Result { RawResult = JsonSerializer.Serialize(answer) };
        }

        private static Result Error(string message, int code, int subcode)
        {
            return new Result
            {
                Error = message,
                RawResult = JsonSerializer.Serialize(new { error = new { message = message, type = "OAuthException", code = code, error_subcode = subcode } })
            };
        }

        private static string NewToken()
        {
            return "token-" + (++_lastToken);
        }

        private static string Setting(string name, string defaultValue)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? defaultValue : value;
        }
    }
}
