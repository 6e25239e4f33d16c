/*
 * xUnit tests that drive the game the way Program does, by feeding lines to Engine.Run. They check
 * the screen text from Engine.Show, the captured console output and the saved prefs. The
 * constructor captures the console, gives each test a fresh prefs file holding the nick Ann,
 * points HttpClient's proxy at a just-freed port and registers the scenes. Touch finds a name's
 * screen spot through At and taps there.
 */
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class GameTests {
	StringWriter printed = new();

	public GameTests() {
		Console.SetOut(printed);
		Phone("nick\tAnn");
		// The proxy port was free a moment ago, so high-score requests fail unless a test starts
		// the scoreboard and points the proxy at it.
		HttpClient.DefaultProxy = new WebProxy("127.0.0.1", FreePort());
		Scenes.Register();
	}

	static void Phone(string saved) {
		var f = Path.GetTempFileName();
		File.WriteAllText(f, saved);
		Environment.SetEnvironmentVariable("PREFS", f);
	}

	static int FreePort() {
		// Port 0 lets the system pick a free port, and stopping the listener leaves that port free
		// for the caller.
		var l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		var port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	static void Run(params string[] lines) { foreach (var l in lines) Engine.Run(l); }
	static string Screen => Engine.Show();
	static Vector3 Where(string name) => GameObject.Find(name).transform.position;
	static void Start(int width = 480) => Engine.Start("Nick", width, 800);
	static void Touch(string name) => Run($"touch {At(name)}");
	/// <summary>
	/// Takes the first "at (x, y)" after the first place the name shows on the screen and returns
	/// "x y", so a line ending "at (240, 566)" yields "240 566". If the name is not on the screen,
	/// the whole screen text comes back unchanged.
	/// </summary>
	static string At(string name) => Regex.Replace(Screen, @"(?s).*?" + name + @".*? at \((\d+), (\d+)\).*", "$1 $2");

	static void Play(int width = 480) {
		Start(width);
		Run("key Backspace", "wait 0.1");
	}

	[Fact]
	public void NickIsCutToTwelveSavedAndThenSkipped() {
		Phone("");
		Start();
		Run("type ABCDEFGHIJKLMN");
		Touch("GO!");
		// The nick is cut to its first twelve letters and saved, with the device identifier saved
		// under sysinfo.
		Assert.Equal("ABCDEFGHIJKL" + SystemInfo.deviceUniqueIdentifier, PlayerPrefs.GetString("nick") + PlayerPrefs.GetString("sysinfo"));
		Start();
		Assert.StartsWith("== Menu", Screen);
	}

	[Fact]
	public void MenuSlidesToItsPanelsAndLeaves() {
		Start();
		Touch("options");
		Assert.True(Camera.main.transform.position.x < -190);
		Touch("back");
		Run("key Space", "wait 1");
		Assert.True(Camera.main.transform.position.x > 190);
		Start();
		Touch("play");
		Assert.StartsWith("== Main", Screen);
		Start();
		Touch("quit");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void MusicAndSoundStartOnAndTheirFlipHolds() {
		Start();
		Assert.Contains("music plays", Screen);
		Touch("options");
		Touch("m_Music");
		Touch("m_Sound");
		Start();
		Assert.Equal("offoff", PlayerPrefs.GetString("music") + PlayerPrefs.GetString("sound"));
		Touch("options");
		Assert.Matches("m_Music m_music_off.*\n.*m_Sound m_sound_off(?s).*music stopped", Screen);
	}

	[Fact]
	public void WalkMovesAndTurnsThePlayerOnTheGround() {
		Play();
		Run($"swipe {At("b_forward")} {At("b_forward")} 1", "swipe 240 400 300 460 0.5");
		Assert.True(Where("player").z > 2 && Camera.main.transform.eulerAngles is { x: < 0, y: > 0 });
		Run($"swipe {At("b_backward")} {At("b_backward")} 1");
		Assert.True(Where("player") is { x: < 0, y: 0 });
	}

	[Fact]
	public void TossThrowsPapersAndCountsThemDown() {
		Play();
		Touch("b_mode icona_caminar");
		Run("swipe 240 300 240 700 0.2", "key Space");
		Assert.Matches("(?s)paperlaunch.*paperlaunch.*Papers impact_m: 48\ntexture b_mode icona_paper.*Finish", printed + "");
		Touch("b_mode icona_paper");
		Run("key Escape");
		Assert.StartsWith("== Menu", Screen);
	}

	[Fact]
	public void SwipesThrowByForceAndAngleInSilenceWhenSoundIsOffAndMissesGo() {
		Phone("nick\tAnn\nsound\toff");
		Play();
		Touch("b_mode");
		// Each swipe runs from (240, 300) to the given point over the given seconds; the clone's
		// place is read 0.2 s later, and then 10 s pass before the next swipe.
		var at = new[] { "240 700 0.4", "240 700 0.1", "444 625 0.15", "240 300 0.1" }.Select(to => {
			Run("swipe 240 300 " + to, "wait 0.2");
			var p = Where("paper(Clone)");
			Run("wait 10");
			return p;
		}).ToList();
		Assert.True(at[0].x == 0 && at[1].z > at[0].z + 2 && at[2].x > 1); // a miss is gone 10 s later
		Assert.Contains("Score impact_m: 7651", Screen);
		Assert.DoesNotContain("sound", printed + "");
	}

	[Fact]
	public void PapersThatMeetAHouseAddUp() {
		Play();
		Run("key Space", "key Space", "wait 3");
		Assert.Matches("(?s)a_score.*Score impact_m: 15302", printed + ""); // (8.75 m thrown x 10)^2 each
	}

	[Fact]
	public void RoundEndsAfterTheLastPaperAndKeepsTheBestScore() {
		// The first round starts with no saved best and must save 382550; the second starts from a
		// saved 999999 and must keep it.
		foreach (var best in new[] { 382550, 999999 }) {
			Play();
			for (int i = 0; i < 50; i++) Run("key Space");
			Run("wait 3.9");
			Assert.DoesNotContain("texture", Screen);
			Run("wait 0.2");
			Assert.Equal(best, PlayerPrefs.GetInt("score"));
			Assert.StartsWith("== Menu", Screen);
			PlayerPrefs.SetInt("score", 999999);
		}
	}

	[Theory]
	[InlineData(380, "impact_s")]
	[InlineData(700, "impact_m")]
	[InlineData(701, "impact_l")]
	public void TextsAndButtonsFitTheScreenWidth(int width, string font) {
		Play(width);
		// Button size is a sixth of the screen width, so 480 gives 80; the cases expect width 380
		// to use impact_s, 700 to use impact_m and 701 to use impact_l.
		Assert.Matches($"Score {font}(?s).*b_mode.* size {width / 6}\n", Screen);
	}

	[Fact]
	public void HighScoresComeFromTheServerBestFirstOrKeepLoading() {
		Start();
		Assert.Contains("error getting the high score", printed + "");
		Assert.Equal("Loading Scores", GameObject.Find("t_HighScores").guiText.text);
		var port = FreePort();
		// Runs the scoreboard's entry point on a background task with the port, then spins until a
		// connection to that port succeeds.
		Task.Run(() => Assembly.Load("scoreboard").EntryPoint.Invoke(null, new[] { new[] { port + "" } }));
		SpinWait.SpinUntil(() => { try { new TcpClient("127.0.0.1", port).Dispose(); return true; } catch { return false; } });
		HttpClient.DefaultProxy = new WebProxy("127.0.0.1", port);
		Phone("nick\tAnn\nscore\t500");
		Start();
		// The high-score text stays off the screen until highscores is touched; after the two
		// starts with Ann's 500 and Bob's 900, the list is expected to show Bob first.
		Assert.DoesNotContain("HighScores", Screen);
		Phone("nick\tBob\nscore\t900");
		Start();
		Touch("highscores");
		Assert.Contains("HighScores impact_m: Bob 900\nAnn 500\n", Screen);
	}
}
