/*
 * Tests FBHelper's login, Graph calls, user data and leaderboard flow against the Facebook.Unity
 * FB class. FB exposes the state of the simulated account (granted permissions, users, scores,
 * token expiry) for the tests to seed and read. Every test starts the foundation in the
 * constructor, collects each FBEventArgs answer in _answers in arrival order, and advances frames
 * with Run until the multi-step flows finish.
 */
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using Xunit;

public class FacebookTests : HiveTest
{
    private readonly List<FBEventArgs> _answers = new List<FBEventArgs>();

    /// <summary>
    /// xUnit builds a new instance for every test method, so the foundation is started once per
    /// test.
    /// </summary>
    public FacebookTests()
    {
        StartFoundation();
    }

    /// <summary>
    /// The tests take five frames as enough for the whole read-then-publish login to finish.
    /// </summary>
    private void LogIn()
    {
        FBHelper.Login(_answers.Add);
        Run(5);
    }

    [Fact]
    public void InitActivatesTheAppAndAnswersAtOnceWhenDone()
    {
        // The first Init answers only after a frame. A second Init after it has finished answers
        // at once, which gives two successful answers.
        FBHelper.Init(_answers.Add);
        Assert.Empty(_answers);
        Run();
        FBHelper.Init(_answers.Add);

        Assert.True(FB.AppActivated);
        Assert.True(_answers.TrueForAll(answer => answer.Succeeded));
        Assert.Equal(2, _answers.Count);
    }

    [Fact]
    public void LoginAsksForReadThenPublishPermissionsOnce()
    {
        FBHelper.Login(_answers.Add);
        // A second Login while the first is running is only logged, with its message as written,
        // and gets no answer. That is why only two answers exist: the first login, and the third
        // call answered "Already logged in".
        FBHelper.Login(_answers.Add);
        Run(5);
        FBHelper.Login(_answers.Add);
        Run();

        Assert.Contains("you can't call tihs method twice", Log.ToString());
        Assert.True(FB.IsLoggedIn);
        Assert.Equal(new[] { "user_friends", "publish_actions" }, FB.GrantedPermissions);
        Assert.Equal(2, _answers.Count);
        Assert.Equal("Already logged in", _answers[1].ResultMessage);
        Assert.True(_answers[1].Succeeded);
    }

    [Fact]
    public void DecliningThePublishPermissionsLogsOut()
    {
        // Refusing the publish step ends the login as Cancelled and logs the user out again.
        FB.UserDeclinesPublishPermissions = true;

        LogIn();

        Assert.True(_answers[0].Cancelled);
        Assert.False(FB.IsLoggedIn);
        Assert.Contains("Warning: FBEventArgs: ResultCode = Cancelled", Log.ToString());
    }

    [Fact]
    public void AnExpiredTokenIsRefreshedOnceAndTheCallMadeAgain()
    {
        LogIn();
        FB.ExpireAccessToken();

        // The first call meets an expired token. It is expected to refresh the token once (logged)
        // and repeat the call, giving the raw user data as answer 1.
        FBHelper.CallApi("me?fields=id,name", callback: _answers.Add);
        Run(3);
        FB.ExpireAccessToken();
        // Here false is passed as the fourth argument, and after another expiry this call is
        // expected to fail with AccessTokenExpiredError instead of refreshing.
        FBHelper.CallApi("me?fields=id,name", HttpMethod.GET, null, false, _answers.Add);
        Run();

        Assert.Equal("{\"id\":\"200000000000001\",\"name\":\"Player\"}", _answers[1].GetRawData());
        Assert.Equal(FBResultCode.AccessTokenExpiredError, _answers[2].ResultCode);
        Assert.Contains("Facebook REFRESH TOKEN: result = 'FBEventArgs: ResultCode = Ok", Log.ToString());
    }

    [Fact]
    public void RequestsWithoutALoggedInUserFail()
    {
        Texture2D picture = new Texture2D(1, 1);

        // Without a login, the three user requests answer AuthenticationError. The picture request
        // answers UnknownError and hands its callback a null texture, which overwrites the one set
        // above.
        FBHelper.RequestUserIdAndName("me", (args, user) => _answers.Add(args));
        FBHelper.RequestAppScores((args, users) => _answers.Add(args));
        FBHelper.SubmitUserScore(_answers.Add);
        FBHelper.RequestUserPicture(callback: (args, tex) => { _answers.Add(args); picture = tex; });
        Run();

        Assert.Equal(new[] { FBResultCode.AuthenticationError, FBResultCode.AuthenticationError, FBResultCode.AuthenticationError, FBResultCode.UnknownError },
            _answers.ConvertAll(answer => answer.ResultCode));
        Assert.Null(picture);
    }

    [Fact]
    public void UserDataIsLoadedOnceWithItsPicture()
    {
        LogIn();
        _answers.Clear();
        Texture2D picture = null;

        FBHelper.LoadUserData(false, _answers.Add);
        // A second LoadUserData while the first is running answers Busy at once, so Busy comes
        // first. Once loaded, a third call, the picture request and the score submission all
        // succeed.
        FBHelper.LoadUserData(true, _answers.Add);
        Run(5);
        FBHelper.LoadUserData(false, _answers.Add);
        FBHelper.RequestUserPicture("me", 50, callback: (args, tex) => picture = tex);
        FBHelper.User.Score = 75;
        FBHelper.SubmitUserScore(_answers.Add);
        Run();

        Assert.Equal(new[] { FBResultCode.Busy, FBResultCode.Ok, FBResultCode.Ok, FBResultCode.Ok }, _answers.ConvertAll(answer => answer.ResultCode));
        Assert.Equal("Player", FBHelper.User.Name);
        Assert.Equal(128, FBHelper.User.Picture.width);
        // The requested width of 50 is kept and the height is expected to stay 128.
        Assert.Equal(50, picture.width);
        Assert.Equal(128, picture.height);
        Assert.Equal(75, FB.Scores[FB.UserId]);
    }

    [Fact]
    public void LeadersAreSortedCappedAndKeepTheUserWithTheHigherScore()
    {
        LogIn();
        FBHelper.LoadUserData();
        FB.Users["a"] = "Ann";
        FB.Users["b"] = "Bob";
        FB.Users["c"] = "Cid";
        // Remote scores are Ann 100, Bob 90, Cid 20 and the player 50. The local score of 80 is
        // higher than the player's remote 50, so with a cap of 3 the leaders are Ann, Bob, Player
        // and the user keeps 80.
        FB.Scores["c"] = 20;
        FB.Scores["a"] = 100;
        FB.Scores["b"] = 90;
        FB.Scores[FB.UserId] = 50;
        Run(5);
        FBHelper.User.Score = 80;
        FBHelper.LeadersMaxCount = 3;

        FBHelper.LoadLeadersData(_answers.Add);
        // Asked again while the first load runs, the call answers Busy; this is answer 1 in the
        // range checked below.
        FBHelper.LoadLeadersData(_answers.Add);
        Run(5);
        Assert.Equal(new[] { "Ann", "Bob", "Player" }, FBHelper.Leaders.ConvertAll(user => user.Name));
        Assert.Equal(80, FBHelper.User.Score);
        Texture2D annPicture = FBHelper.Leaders[0].Picture;
        Assert.NotNull(annPicture);

        FBHelper.User.Score = 95;
        FBHelper.LeadersMaxCount = 2;
        // At 95 with a cap of 2, Player passes Bob's 90 and Bob drops out. Ann's picture is reused
        // instead of being loaded again.
        FBHelper.LoadLeadersData(_answers.Add);
        Run(8);

        Assert.Equal(new[] { "Ann", "Player" }, FBHelper.Leaders.ConvertAll(user => user.Name));
        Assert.Same(annPicture, FBHelper.Leaders[0].Picture);
        Assert.Equal(new[] { FBResultCode.Busy, FBResultCode.Ok, FBResultCode.Ok }, _answers.GetRange(1, 3).ConvertAll(answer => answer.ResultCode));

        // Fewer scores than the max count: the user without a score of its own keeps a free place.
        FB.Scores.Remove(FB.UserId);
        FB.Scores.Remove("c");
        FBHelper.User.Score = 10;
        FBHelper.LeadersMaxCount = 3;
        FBHelper.LoadLeadersData();
        Run(8);
        Assert.Equal(new[] { "Ann", "Bob", "Player" }, FBHelper.Leaders.ConvertAll(user => user.Name));

        // Logout clears both User and Leaders and ends the FB session.
        FBHelper.Logout();
        Assert.Null(FBHelper.User);
        Assert.Null(FBHelper.Leaders);
        Assert.False(FB.IsLoggedIn);
    }
}
