/*
 * Wraps the Facebook Unity SDK in static helpers that share one login state, a cached user and a
 * cached leader list. Login, LoadUserData and LoadLeadersData start coroutines on
 * HiveFoundation.Instance and keep a handle to each, so a second call while one is running is
 * turned away; each handle is cleared before its callback fires. The coroutines wait one frame at
 * a time on flags that SDK callbacks set, and every Graph request goes through CallApi, which
 * refreshes an expired token once and retries. LoadLeadersData merges in the cached user only
 * after LoadUserData has filled it, and SubmitUserScore sends that cached user's score. FBUserData
 * instances are equal when their identifiers match and sort by score, highest first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Hive;
using Hive.Json;
using Hive.NativeDialogs;
using Facebook.Unity;

namespace Facebook.Unity
{
    /// <summary>
    /// Facebook helper.
    /// </summary>
    public static class FBHelper
    {
        /// <summary>
        /// The read permissions.
        /// </summary>
        public static string[] ReadPermissions =
        {
            "user_friends",
        };

        /// <summary>
        /// The publish permissions.
        /// </summary>
        public static string[] PublishPermissions =
        {
            "publish_actions",
        };

        /// <summary>
        /// The default size of the picture.
        /// </summary>
        public static Vector2 DefaultUserPictureSize = new Vector2(128, 128);

        /// <summary>
        /// The max leaders count.
        /// </summary>
        private static int _leadersMaxCount = 4;

        /// <summary>
        /// The logged in user.
        /// </summary>
        private static FBUserData _user;

        /// <summary>
        /// The leaders.
        /// </summary>
        private static List<FBUserData> _leaders;

        /// <summary>
        /// The login coroutine.
        /// </summary>
        private static Coroutine _loginCoroutine = null;

        /// <summary>
        /// The load user data coroutine.
        /// </summary>
        private static Coroutine _loadUserDataCoroutine = null;

        /// <summary>
        /// The load leaders data coroutine.
        /// </summary>
        private static Coroutine _loadLeadersDataCoroutine = null;

        /// <summary>
        /// Gets the user.
        /// </summary>
        /// <value>The user.</value>
        public static FBUserData User
        {
            // Null until LoadUserData succeeds, and null again after Logout.
            get { return _user; }
        }

        /// <summary>
        /// Gets the leaders.
        /// </summary>
        /// <value>The leaders.</value>
        public static List<FBUserData> Leaders
        {
            // Null until a leaders load that returns entries succeeds, and null again after
            // Logout.
            get { return _leaders; }
        }

        /// <summary>
        /// Gets or sets the leaders max count.
        /// </summary>
        /// <value>The leaders max count.</value>
        public static int LeadersMaxCount
        {
            get { return _leadersMaxCount; }

            set
            {
                // Negative counts are clamped, so setting -3 stores 0. A zero max gives an empty
                // leader list on the next successful load.
                if (value < 0)
                {
                    value = 0;
                }

                _leadersMaxCount = value;
            }
        }

        /// <summary>
        /// Inits the with help of Facebook SDK.
        /// </summary>
        /// <param name='callback'>
        /// Callback.
        /// </param>
        public static void Init(FBEventHandler callback = null)
        {
            // When the SDK is already initialized, the callback gets Ok at once and FB.Init is not
            // called again.
            if (FB.IsInitialized)
            {
                if (callback != null)
                {
                    callback(new FBEventArgs(FBResultCode.Ok, null));
                }

                return;
            }

            InitDelegate initDelegate = delegate() {
                FBEventArgs result = null;

                // Success is read from FB.IsInitialized when the SDK calls back, not from an
                // argument.
                if (FB.IsInitialized)
                {
                    result = new FBEventArgs(FBResultCode.Ok, null);
                    // ActivateApp runs only after a successful init.
                    FB.ActivateApp();
                }
                else
                {
                    Debug.LogError("Failed to initialize Facebook SDK");

                    result = new FBEventArgs(
                        FBResultCode.Failed,
                        "Initialization failed");
                }

                if (callback != null)
                {
                    callback(result);
                }
            };

            HideUnityDelegate hideUnityDelegate = delegate(bool isGameShown) {
            };

            FB.Init(initDelegate, hideUnityDelegate);
        }

        /// <summary>
        /// Login this instance.
        /// </summary>
        public static void Login(FBEventHandler callback = null)
        {
            Login(false, callback);
        }

        /// <summary>
        /// Declares a login event.
        /// </summary>
        /// <param name='forceRelogin'>
        /// Force relogin.
        /// </param>
        /// <param name='callback'>
        /// Callback.
        /// </param>
        public static void Login(bool forceRelogin, FBEventHandler callback = null)
        {
            // Only one login runs at a time. A second call while the coroutine is active logs an
            // error, and its callback is never invoked.
            if (_loginCoroutine != null)
            {
                Debug.LogError("FacebookHelper.Login(): you can't call tihs method twice");
                return;
            }

            _loginCoroutine = HiveFoundation.Instance.StartCoroutine(LoginCoroutine(forceRelogin, callback));
        }

        /// <summary>
        /// Login coroutine.
        /// </summary>
        private static IEnumerator LoginCoroutine(bool forceRelogin, FBEventHandler callback)
        {
            int trigger = 1; // 0 - wait; 1 - next; -1 - error, end
            FBEventArgs result = null;

            if (!FB.IsInitialized)
            {
                trigger = 0;

                // The callback sets trigger to 1 or -1 from FB.IsInitialized, and the loop below
                // yields one frame at a time until then.
                Init(delegate(FBEventArgs res) {
                    result = res;
                    trigger = (FB.IsInitialized ? 1 : -1);
                });

                while (trigger == 0)
                {
                    yield return null;
                }
            }

            // This is skipped when init failed (trigger -1). With a live session and no
            // forceRelogin, trigger 2 skips both permission steps, because each step runs only on
            // 1.
            if ((trigger == 1) && (!forceRelogin) && (FB.IsLoggedIn))
            {
                result = new FBEventArgs(FBResultCode.Ok, "Already logged in");
                trigger = 2;
            }

            // Read permissions are requested first. A null or empty array skips this step and
            // leaves trigger at 1.
            if (trigger == 1 && ReadPermissions != null && ReadPermissions.Length > 0)
            {
                trigger = 0;

                FB.LogInWithReadPermissions(ReadPermissions, delegate(ILoginResult res) {
                    result = new FBEventArgs(res);

                    if (result.Succeeded)
                    {
                        trigger = 1;
                    }
                    else
                    {
                        // Any failure, a cancel included, sets -1, which also skips the publish
                        // step.
                        trigger = -1;

                        if (result.Cancelled)
                        {
                            Debug.LogWarning(result.ToString());
                        }
                        else
                        {
                            Debug.LogError(result.ToString());
                        }
                    }
                });

                while (trigger == 0)
                {
                    yield return null;
                }
            }

            // Publish permissions are requested only after the read step succeeded or was skipped.
            if (trigger == 1 && PublishPermissions != null && PublishPermissions.Length > 0)
            {
                trigger = 0;

                FB.LogInWithPublishPermissions(PublishPermissions, delegate(ILoginResult res) {
                    result = new FBEventArgs(res);

                    if (result.Succeeded)
                    {
                        trigger = 1;
                    }
                    else
                    {
                        trigger = -1;

                        if (result.Cancelled)
                        {
                            Debug.LogWarning(result.ToString());
                        }
                        else
                        {
                            Debug.LogError(result.ToString());
                        }
                    }
                });

                while (trigger == 0)
                {
                    yield return null;
                }
            }

            // The handle is cleared before the callback so that the callback may start a new
            // login.
            _loginCoroutine = null;

            // A failed step that leaves a session open is rolled back through Logout, which also
            // drops the cached user and leaders.
            if ((trigger < 0) && (FB.IsLoggedIn))
            {
                Logout();
            }

            if (callback != null)
            {
                // result can be null here: with init already done and both permission arrays null
                // or empty, no step ever set it.
                callback(result);
            }
        }

        /// <summary>
        /// Logout this instance.
        /// </summary>
        public static void Logout()
        {
            // FB.LogOut is called only with a live session, but the caches are cleared either way.
            if (FB.IsLoggedIn)
            {
                FB.LogOut();
            }

            _user = null;
            _leaders = null;
        }

        /// <summary>
        /// Calls Facebook API.
        /// </summary>
        /// <param name='query'>
        /// Identifier. Ex: "me?fields=id,first_name,last_name"
        /// </param>
        /// <param name='method'>
        /// Method.
        /// </param>
        /// <param name='formData'>
        /// Form data.
        /// </param>
        /// <param name='refreshAccessTokenIfNeed'>
        /// Flag value specifies that result is not successful because of AccessTokenExpiredError,
        /// this method is going to refresh access token and call this method again
        /// </param>
        public static void CallApi(string query, HttpMethod method = HttpMethod.GET,
            IDictionary<string, string> formData = null,
            bool refreshAccessTokenIfNeed = true,
            FBEventHandler callback = null)
        {
            // https://developers.facebook.com/docs/unity/reference/current/FB.API

            FB.API(query, method, delegate(IGraphResult res) {
                FBEventArgs result = new FBEventArgs(res);

                // Success and cancel go straight to the callback, and a cancel is not logged.
                if (result.Succeeded || result.Cancelled)
                {
                    if (callback != null)
                    {
                        callback(result);
                    }
                }
                else if (refreshAccessTokenIfNeed && result.ResultCode == FBResultCode.AccessTokenExpiredError)
                {
                    // Only an expired token with retry allowed is refreshed. The retry passes
                    // false, so a second expiry reaches the callback as an error instead of
                    // looping.
                    FB.Mobile.RefreshCurrentAccessToken(delegate(IAccessTokenRefreshResult res2) {
                        FBEventArgs refreshResult = new FBEventArgs(res2);
                        UnityEngine.Debug.LogFormat("Facebook REFRESH TOKEN: result = '{0}'", refreshResult.ToString());

                        if (refreshResult.Succeeded)
                        {
                            // call again

                            CallApi(query, method, formData, false, callback);
                        }
                        else
                        {
                            // call callback on previous result (refresh token failed)

                            if (callback != null)
                            {
                                // The caller sees the original expired-token result, not the
                                // refresh result.
                                callback(result);
                            }
                        }
                    });
                }
                else
                {
                    // All other errors are logged, including an expired token when refresh was
                    // turned off.
                    Debug.LogError(result.ToString());

                    if (callback != null)
                    {
                        callback(result);
                    }
                }
            }, formData);
        }

        /// <summary>
        /// Request user picture.
        /// </summary>
        /// <param name="userId">User identifier.</param>
        /// <param name="width">Width.</param>
        /// <param name="height">Height.</param>
        /// <param name="type">Type (hint: values, square, small, normal, large, and album).</param>
        /// <param name="callback">Callback.</param>
        public static void RequestUserPicture(string userId = "me", int width = 0, int height = 0,
            string type = null,
            FBEventHandler<Texture2D> callback = null)
        {
            // https://developers.facebook.com/docs/graph-api/reference/user/picture

            if (callback == null)
            {
                // Without a callback nothing is requested.
                return;
            }

            var formData = new Dictionary<string, string>();

            if (type != null)
            {
                formData.Add("type", type);
            }

            // Zero or negative sizes fall back to DefaultUserPictureSize. For example, width 0 and
            // height 64 send width 128 and height 64.
            if (width <= 0)
            {
                width = (int)DefaultUserPictureSize.x;
            }

            if (height <= 0)
            {
                height = (int)DefaultUserPictureSize.y;
            }

            formData.Add("height", height.ToString());
            formData.Add("width", width.ToString());

            // The query is userId plus "/picture", for example "me/picture" by default.
            CallApi(userId + "/picture", HttpMethod.GET, formData, true, delegate(FBEventArgs result) {
                Texture2D tex = null;

                if (result.Succeeded)
                {
                    tex = result.GetTexture();
                }

                // tex is null when the request failed, and the callback runs anyway.
                callback(result, tex);
            });
        }

        /// <summary>
        /// Requests user identifier and name.
        /// </summary>
        /// <param name="userId">User identifier.</param>
        /// <param name="callback">Callback.</param>
        public static void RequestUserIdAndName(string userId = "me", FBEventHandler<FBUserData> callback = null)
        {
            // https://developers.facebook.com/docs/graph-api/reference/user/

            if (callback == null)
            {
                return;
            }

            // With no session, the callback gets AuthenticationError and a null user, and no
            // request is sent.
            if (!FB.IsLoggedIn)
            {
                callback(new FBEventArgs(FBResultCode.AuthenticationError, null), null);
                return;
            }

            // Only id and name are requested. FBUserData reads both keys and starts with a score
            // of 0.
            CallApi(userId + "?fields=id,name", HttpMethod.GET, null, true, delegate(FBEventArgs result) {
                FBUserData user = null;

                if (result.Succeeded)
                {
                    JsonNode json;

                    if (JsonNode.TryParseJsonString(result.GetRawData(), out json))
                    {
                        user = new FBUserData(json);
                    }
                    else
                    {
                        // Unparsable JSON turns a success into FormatError with a null user.
                        result = new FBEventArgs(FBResultCode.FormatError, "Failed to parse JSON data");
                    }
                }

                callback(result, user);
            });
        }

        /// <summary>
        /// Requests the leaders data.
        /// </summary>
        /// <param name="callback">Callback.</param>
        public static void RequestAppScores(FBEventHandler<FBUserData[]> callback)
        {
            // https://developers.facebook.com/docs/graph-api/reference/v2.9/app/scores

            if (callback == null)
            {
                return;
            }

            if (!FB.IsLoggedIn)
            {
                callback(new FBEventArgs(FBResultCode.AuthenticationError, null), null);
                return;
            }

            // Scores are read under the app's own id, as AppId plus "/scores".
            string appId = FB.AppId;

            CallApi(appId + "/scores", HttpMethod.GET, null, true, delegate(FBEventArgs result) {
                FBUserData[] dataArray = null;

                if (result.Succeeded)
                {
                    JsonNode json;

                    if (JsonNode.TryParseJsonString(result.GetRawData(), out json))
                    {
                        // Each entry of the "data" array holds a "user" object and a "score".
                        json = json.OptArray("data");
                    }

                    // Whenever json is null after parsing and the array lookup, the result becomes
                    // FormatError with a null array.
                    if (json != null)
                    {
                        int count = json.Count;
                        dataArray = new FBUserData[count];

                        for (int i = 0; i < count; i++)
                        {
                            JsonNode data = json[i];

                            dataArray[i] = new FBUserData(data["user"]);
                            // A missing score reads as 0. The array keeps the server's order, and
                            // sorting happens in LoadLeadersDataCoroutine.
                            dataArray[i].Score = data.OptInt32("score", 0);
                        }
                    }
                    else
                    {
                        result = new FBEventArgs(FBResultCode.FormatError, "Failed to parse JSON data");
                    }
                }

                callback(result, dataArray);
            });
        }

        /// <summary>
        /// Submits the user score.
        /// </summary>
        /// <param name="score">Score.</param>
        private static void SubmitUserScore(int score, FBEventHandler callback = null)
        {
            // https://developers.facebook.com/docs/graph-api/reference/v2.9/app/scores/#publish

            if (!FB.IsLoggedIn)
            {
                // With no session, the callback gets AuthenticationError and no request is sent.
                if (callback != null)
                {
                    callback(new FBEventArgs(FBResultCode.AuthenticationError, null));
                }

                return;
            }

            var formData = new Dictionary<string, string>();

            // The score is posted as the form field "score" to me/scores, and CallApi's token
            // refresh applies here too.
            formData.Add("score", score.ToString());

            CallApi("me/scores", HttpMethod.POST, formData, true, callback);
        }

        /// <summary>
        /// Loads the user data.
        /// </summary>
        /// <param name="forceReload">Flag value specifies that if data is already loaded - it should be overwritten.</param>
        /// <param name="callback">Callback.</param>
        public static void LoadUserData(bool forceReload = false, FBEventHandler callback = null)
        {
            // A cached user short-circuits with Ok unless forceReload is set, and no request is
            // made.
            if ((!forceReload) && (_user != null))
            {
                if (callback != null)
                {
                    callback(new FBEventArgs(FBResultCode.Ok, null));
                }

                return;
            }

            // While a load is running, a second caller gets Busy at once and is not notified when
            // the first load finishes.
            if (_loadUserDataCoroutine != null)
            {
                if (callback != null)
                {
                    callback(new FBEventArgs(FBResultCode.Busy, "Operation is already in progress"));
                }

                return;
            }

            _loadUserDataCoroutine = HiveFoundation.Instance.StartCoroutine(LoadUserDataCoroutine(callback));
        }

        /// <summary>
        /// Loads user data coroutine.
        /// </summary>
        /// <param name="callback">Callback.</param>
        private static IEnumerator LoadUserDataCoroutine(FBEventHandler callback)
        {
            bool trigger = false;

            FBUserData user = null;
            FBEventArgs result = null;

            // Step one fetches id and name, and the loop waits one frame at a time for the
            // callback.
            RequestUserIdAndName("me", delegate(FBEventArgs r, FBUserData u) {
                result = r;
                user = u;
                trigger = true;
            });

            while (!trigger)
            {
                yield return null;
            }

            if (result.Succeeded)
            {
                // The cached user is set before its picture arrives, so User can be read without a
                // Picture in the meantime.
                _user = user;

                trigger = false;
                // Step two reuses the flag. A failed picture request still sets it and leaves
                // Picture null, and it does not change the result passed on.
                RequestUserPicture("me", 0, 0, null, delegate(FBEventArgs r, Texture2D tex) {
                    if (user != null)
                    {
                        user.Picture = tex;
                    }

                    trigger = true;
                });

                while (!trigger)
                {
                    yield return null;
                }
            }

            // The handle is cleared before the callback so that the callback may start another
            // load. If step one failed, _user keeps its earlier value.
            _loadUserDataCoroutine = null;

            if (callback != null)
            {
                callback(result);
            }
        }

        /// <summary>
        /// Submits the user score.
        /// </summary>
        public static void SubmitUserScore(FBEventHandler callback = null)
        {
            // This needs LoadUserData to have filled the cached user; otherwise the callback gets
            // AuthenticationError.
            if (_user == null)
            {
                if (callback != null)
                {
                    callback(new FBEventArgs(FBResultCode.AuthenticationError, null));
                }

                return;
            }

            // The cached score is sent, which LoadLeadersDataCoroutine may have raised to the
            // server's value.
            SubmitUserScore(_user.Score, callback);
        }

        /// <summary>
        /// Loads the leaders data.
        /// </summary>
        /// <param name="callback">Callback.</param>
        public static void LoadLeadersData(FBEventHandler callback = null)
        {
            // The same busy rule applies as in LoadUserData.
            if (_loadLeadersDataCoroutine != null)
            {
                if (callback != null)
                {
                    callback(new FBEventArgs(FBResultCode.Busy, "Operation is already in progress"));
                }

                return;
            }

            _loadLeadersDataCoroutine = HiveFoundation.Instance.StartCoroutine(LoadLeadersDataCoroutine(callback));
        }

        /// <summary>
        /// Loads the leaders data coroutine.
        /// </summary>
        /// <param name="callback">Callback.</param>
        private static IEnumerator LoadLeadersDataCoroutine(FBEventHandler callback)
        {
            bool trigger = false;

            FBUserData[] users = null;
            FBEventArgs result = null;

            RequestAppScores(delegate(FBEventArgs r, FBUserData[] arr) {
                result = r;
                users = arr;
                trigger = true;
            });

            while (!trigger)
            {
                yield return null;
            }

            // On failure or an empty list, _leaders is left as it was and the callback gets the
            // request's own result.
            if (!result.Succeeded || users == null || users.Length == 0)
            {
                _loadLeadersDataCoroutine = null;

                if (callback != null)
                {
                    callback(result);
                }

                yield break;
            }

            var leaders = users.ToList();
            // The sort uses FBUserData.CompareTo, so the highest score comes first.
            leaders.Sort();

            // The top min(entries, max) are kept, so 7 scores with a max of 4 keep the first 4.
            int count = leaders.Count < _leadersMaxCount ? leaders.Count : _leadersMaxCount;
            var newLeaders = new List<FBUserData>(count);
            bool userFound = false;

            for (int i = 0; i < count; i++)
            {
                FBUserData leader = leaders[i];

                // The cached user object itself goes into the list, not the fresh copy, so its
                // Name and Picture carry over. Its score is raised only when the server's score is
                // higher.
                if (_user != null && leader.Identifier == _user.Identifier)
                {
                    newLeaders.Add(_user);
                    userFound = true;

                    if (_user.Score < leader.Score)
                    {
                        _user.Score = leader.Score;
                    }
                }
                else
                {
                    // A leader already in the previous list keeps its earlier picture, so only new
                    // entries are downloaded.
                    FBUserData oldLeader = (_leaders != null && _leaders.Count > 0 ?
                        _leaders.Find(item => item.Identifier == leader.Identifier) : null);

                    if (oldLeader != null)
                    {
                        leader.Picture = oldLeader.Picture;
                    }

                    if (leader.Picture == null)
                    {
                        // The download is not awaited. It fills Picture whenever it finishes,
                        // which may be after the callback below has already run.
                        PictureRequest(leader);
                    }

                    newLeaders.Add(leader);
                }
            }

            // When the user is outside the top count, the user is still inserted and ranked, and
            // the lowest entry is then removed only when the list passes the max count. Example:
            // max count 4, user in fifth place, list grows to 5 and index 4 is dropped.
            if (!userFound && _user != null)
            {
                // The full, unsorted server array is scanned for the user's server score, and each
                // non-matching entry yields a frame. If the user is not found, the cached score
                // stands.
                for (int i = 0; i < users.Length; i++)
                {
                    if (users[i].Identifier == _user.Identifier)
                    {
                        if (_user.Score < users[i].Score)
                        {
                            _user.Score = users[i].Score;
                        }

                        break;
                    }
                    else
                    {
                        yield return null;
                    }
                }

                newLeaders.Add(_user);
                newLeaders.Sort();

                if (newLeaders.Count > _leadersMaxCount)
                {
                    // At most one entry can be over the limit here, because newLeaders held no
                    // more than max entries before the user was added.
                    newLeaders.RemoveAt(_leadersMaxCount);
                }
            }
            else
            {
                newLeaders.Sort();
            }

            // The list is replaced, not edited, so anyone still holding the old Leaders list keeps
            // the old entries.
            _leaders = newLeaders;
            _loadLeadersDataCoroutine = null;

            if (callback != null)
            {
                // Success reports Ok with no message rather than passing on the request's result.
                callback(new FBEventArgs(FBResultCode.Ok, null));
            }
        }

        /// <summary>
        /// Texture2D request.
        /// </summary>
        private static void PictureRequest(FBUserData leader)
        {
            // The texture, or null on failure, is written into the leader whenever the request
            // finishes.
            RequestUserPicture(leader.Identifier, 0, 0, null, delegate(FBEventArgs result, Texture2D tex) {
                leader.Picture = tex;
            });
        }
    }

    /// <summary>
    /// Facebook user data.
    /// </summary>
    public class FBUserData : IComparable<FBUserData>
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public FBUserData()
        {
            // These are the values for a user that is not built from JSON.
            this.Identifier = "user";
            this.Name = "Player";
            this.Score = 0;
        }

        /// <summary>
        /// Constructor with JSON data.
        /// </summary>
        /// <param name="json">Operation result.</param>
        public FBUserData(JsonNode json)
        {
            // Reads the "id" and "name" keys. The score starts at 0 and is filled in by
            // RequestAppScores.
            this.Identifier = json.GetString("id");
            this.Name = json.GetString("name");
            this.Score = 0;
        }

        /// <summary>
        /// Gets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        public string Identifier
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the score.
        /// </summary>
        /// <value>The score.</value>
        public int Score
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the picture.
        /// </summary>
        /// <value>The picture.</value>
        public Texture2D Picture
        {
            get;
            set;
        }

        /// <summary>
        /// Two nulls are equal and one null is not; otherwise Equals decides.
        /// </summary>
        public static bool operator ==(FBUserData a, FBUserData b)
        {
            if (object.ReferenceEquals(a, null) && object.ReferenceEquals(b, null))
            {
                return true;
            }

            if (object.ReferenceEquals(a, null) || object.ReferenceEquals(b, null))
            {
                return false;
            }

            return a.Equals(b);
        }

        public static bool operator !=(FBUserData a, FBUserData b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            var item = obj as FBUserData;

            if (object.ReferenceEquals(item, null))
            {
                return false;
            }

            // Equality rests on Identifier alone, so two entries with the same id but different
            // scores are equal.
            return this.Identifier == item.Identifier;
        }

        public override int GetHashCode()
        {
            // The hash uses only Identifier, matching Equals.
            return this.Identifier.GetHashCode();
        }

        public int CompareTo(FBUserData other)
        {
            // The order is reversed: a higher score compares as smaller, so List.Sort puts 50
            // before 20. Equal scores compare as 0, and List.Sort does not keep their order.
            if (this.Score > other.Score) {
                return -1;
            }

            if (this.Score < other.Score) {
                return 1;
            }

            return 0;
        }
    }
}
