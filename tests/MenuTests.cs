/*
 * Drives the intro, the main menu, the CD-key screen and the update check through Play commands. A
 * background HttpListener on a free loopback port answers every request from the static answer
 * each test sets. The constructor resets answer, points UNITY_WWW_HOST at that port and captures
 * engine output; Dispose restores both. Menu restarts the scene as a new start, and Line and Shown
 * look up screen lines by object path.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using BattleGroup.Helpers;
using CDKeys;
using UnityEngine;
using Xunit;

/// <summary>
/// The intro and the main menu; the update check asks a local server (UNITY_WWW_HOST) that serves
/// `answer` at /UpdateAvailable.html (404 when null or at any other path).
/// </summary>
public class MenuTests : IDisposable
{
    /// <summary>
    /// This field is shared with the server thread; when it is null, the update page returns a 404.
    /// </summary>
    static string answer;
    /// <summary>
    /// The static initializer runs once, so one server serves every test in the class.
    /// </summary>
    static readonly int port = StartServer();
    readonly string oldHost = Environment.GetEnvironmentVariable("UNITY_WWW_HOST");
    readonly StringWriter output = new StringWriter();

    public MenuTests()
    {
        answer = null;
        Environment.SetEnvironmentVariable("UNITY_WWW_HOST", "127.0.0.1:" + port);
        Engine.Out = output;
    }

    /// <summary>
    /// The stand-in reports a script's exception as an "Error:" line and goes on: none may come.
    /// </summary>
    public void Dispose()
    {
        Environment.SetEnvironmentVariable("UNITY_WWW_HOST", oldHost);
        Engine.Out = Console.Out;
        Assert.DoesNotContain("Error:", output.ToString());
    }

    static int StartServer()
    {
        // Port 0 lets the system pick a free port; the probe only reads it and then releases it to
        // the HttpListener.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int free = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + free + "/");
        listener.Start();
        new Thread(() =>
        {
            while (true)
            {
                // Requests are served one at a time on a background thread, which does not keep
                // the process alive.
                HttpListenerContext c = listener.GetContext();
                string body = c.Request.Url.AbsolutePath == "/UpdateAvailable.html" ? answer : null;
                if (body == null)
                    c.Response.StatusCode = 404;
                byte[] bytes = Encoding.UTF8.GetBytes(body ?? "");
                c.Response.OutputStream.Write(bytes, 0, bytes.Length);
                c.Response.Close();
            }
        }) { IsBackground = true }.Start();
        return free;
    }

    /// <summary>
    /// A start of the game at the menu (the update check runs once a play).
    /// </summary>
    static void Menu(bool keepPrefs = true)
    {
        // Clearing this flag makes each call count as a new start for the update check.
        PlayerPrefHelper.VersionCheckedThisPlay = false;
        Play.Start("MainMenu", keepPrefs);
        Play.Run("frames 3");
    }

    static string Line(string path)
    {
        // The trailing space makes the path match whole, so "BuyNow" never matches "BuyNowX"; the
        // result is null when there is no such line.
        return Engine.Screen().Find(l => l.StartsWith(path + " "));
    }

    static bool Shown(string path)
    {
        return Line(path) != null;
    }

    [Fact]
    public void IntroClickSkipsOnlyAfterSixSecondsThenLoadingShowsAndTheMenuLoads()
    {
        Play.Start("Intro");
        // A click at 3 seconds must not skip, so the movie still shows at 7. The press then hides
        // it and the release loads MainMenu.
        Play.Run("wait 3", "click 480 320", "wait 4");
        Assert.True(Shown("Movie"));
        Play.Run("down 480 320");
        Assert.False(Shown("Movie"));
        Assert.True(Shown("LoadingText"));
        Play.Run("up 480 320");
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void WithoutAKeyTheDemoShowsAndATypedKeyIsRefusedKeptAndCheckedAgain()
    {
        Menu(false);
        Assert.True(Shown("DemoImage"));
        Assert.Equal("BuyNow -380 260 BuyNow", Line("BuyNow"));
        Play.Run("click 100 580", "key Return");
        Assert.True(Shown("CDKeyScreen"));
        // Fifteen characters are typed and Backspace drops the last, leaving fourteen.
        Play.Run("type 1234-5678-90123", "key Backspace");
        Assert.EndsWith("\"1234-5678-9012\"", Line("CDKeyScreen/Key"));
        // Return stores the key even though it is refused.
        Play.Run("key Return");
        Assert.Equal("1234-5678-9012", PlayerPrefHelper.CDKey);
        Assert.True(Shown("DemoImage"));
        Assert.Equal("BuyNow -380 260 BuyNow", Line("BuyNow"));
        Assert.True(Shown("CDKeyScreen"));
        Play.Run("click 380 220");
        Assert.Contains("OpenURL https://secure.bmtmicro.com/", output.ToString());
        Play.Run("click 580 220");
        Assert.False(Shown("CDKeyScreen"));
        Play.Run("click 100 60");
        Assert.True(Shown("CDKeyScreen"));

        // A new start that keeps prefs must check the stored key again and still refuse it.
        Menu();
        CDKeyChecker checker = UnityEngine.Object.FindObjectOfType(typeof(CDKeyChecker)) as CDKeyChecker;
        Assert.NotNull(checker);
        Assert.False(checker.IsValid);
        Assert.True(Shown("DemoImage"));
        Assert.Equal("1234-5678-9012", PlayerPrefHelper.CDKey);
    }

    /// <summary>
    /// The first key is one character short and the second contains a letter; the rest must fail on
    /// the other rules the test name lists.
    /// </summary>
    [Theory]
    [InlineData("1200-0000-030")]
    [InlineData("12a0-0000-0300")]
    [InlineData("1201-0000-0300")]
    [InlineData("1200-0000-0301")]
    [InlineData("1200-0000-0300")]
    public void CDKeyRefusesAKeyBreakingLengthDigitsEitherDivisionOrTheDifference(string key)
    {
        Assert.False(CDKey.ValidateKey(key));
    }

    [Fact]
    public void ANewerVersionShowsTheDialogAgainOnlyAfterFiveMoreStarts()
    {
        answer = "Version:4~~~Update:http://www.game-updates.example/get";
        Menu(false);
        Assert.True(Shown("UpdateAvailableParent"));
        // Closing the dialog keeps it hidden for the next five starts. On the sixth it shows
        // again, and its other button opens the link and then quits.
        Play.Run("click 580 270");
        Assert.False(Shown("UpdateAvailableParent"));
        for (int i = 0; i < 5; i++)
        {
            Menu();
            Assert.False(Shown("UpdateAvailableParent"));
        }
        Menu();
        Play.Run("click 380 270");
        Assert.Contains("OpenURL http://www.game-updates.example/get" + Environment.NewLine + "Quit", output.ToString());
    }

    [Fact]
    public void UpdateCheckShowsNothingForAFailedRequestAMalformedAnswerNoNewerVersionOrALinkOffTheUpdateServer()
    {
        // Each answer is served on a fresh start with wiped prefs, so no earlier dismissal can be
        // what hides the dialog.
        foreach (string served in new[] { null, "Version:x~~~Update:http://u", "Version:3~~~Update:http://u", "Version:4~~~Update:http://elsewhere.test/get", "Version:4~~~Update:file://www.game-updates.example/get" })
        {
            answer = served;
            Menu(false);
            Assert.False(Shown("UpdateAvailableParent"));
        }
    }

    [Fact]
    public void LevelButtonsSetTheLevelAndLoadTheirScenesUnlessDisabled()
    {
        Menu(false);
        // The button at (330, 420) does nothing, and the level stays empty. A touch that only
        // begins at (480, 420) already sets Level3 and loads ShipSelect.
        Play.Run("click 330 420", "frames 1");
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.Equal("", PlayerPrefHelper.LevelName);
        Play.Run("touch begin 1 480 420");
        Assert.Equal("ShipSelect", Application.loadedLevelName);
        Assert.Equal("Level3", PlayerPrefHelper.LevelName);

        Menu();
        Play.Run("click 630 420");
        Assert.Equal("InGame", Application.loadedLevelName);
        Assert.Equal("Level4", PlayerPrefHelper.LevelName);
        Assert.Equal("OliverHazardPerry", PlayerPrefHelper.ShipNamePrimary);
        Assert.Equal("Invincible", PlayerPrefHelper.ShipNameSecondary);

        Menu();
        Play.Run("click 480 300");
        Assert.Equal("ShipSelect", Application.loadedLevelName);
        Menu();
        Play.Run("click 630 300");
        Assert.Equal("Intro", Application.loadedLevelName);
    }

    [Fact]
    public void RatingKeepsOneSelectedPerTagAndTheCreditsScrollWhileTheSettingsShow()
    {
        Menu(false);
        // A second click in the same rating tag deselects the first, so FunRating1 returns to
        // normal.
        Play.Run("click 280 200", "click 580 200", "click 380 200");
        Assert.EndsWith("RatingNormal", Line("FunRating1"));
        Assert.EndsWith("RatingSelected", Line("FunRating2"));
        Assert.EndsWith("RatingSelected", Line("DifficultyRating1"));

        // After two seconds the credits have scrolled up into -250..-190. Closing and reopening
        // must put them back near -320.
        Play.Run("click 580 580", "wait 2");
        Transform credits = GameObject.Find("ResolutionSelect/Credits").transform;
        Assert.InRange(credits.position.y, -250f, -190f);
        Assert.Equal(-42f, credits.position.z);
        Play.Run("click 480 320");
        Assert.False(Shown("ResolutionSelect"));
        Play.Run("click 580 580", "frames 2");
        Assert.InRange(credits.position.y, -320f, -315f);
    }
}
