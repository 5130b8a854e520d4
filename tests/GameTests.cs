using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in's state is static.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Each test plays the game as the README's start does: the scene, the player loop and typed commands.
public class GameTests : IDisposable {

	/// <summary>
	/// xUnit makes a new instance for each test, so each test gets a fresh temp file.
	/// GetTempFileName creates the file empty, so the first PlayerPrefs.Load reads zero lines and
	/// every key starts at its default.
	/// </summary>
	private readonly string prefs = Path.GetTempFileName ();
	private readonly StringWriter output = new StringWriter ();
	private ManagerGame game;

	public void Dispose () => File.Delete (prefs);

	private void Start () {
		Console.SetOut (output);
		// Seed 1 fixes every Random roll, so creature choice, search times and the rate roll
		// repeat from run to run. Scene.Load also resets the player loop and reloads prefs from
		// the file.
		Program.Start (prefs, 1);
		game = Scene.objects ["Code"].GetComponent<ManagerGame> ();
	}

	/// <summary>
	/// PlayerPrefs keeps its file path in a static field, which may still name an earlier test's
	/// file. Loading first makes SetString write into this test's file, where the next Start finds
	/// the value.
	/// </summary>
	private void Saved (string key, string value) {
		PlayerPrefs.Load (prefs);
		PlayerPrefs.SetString (key, value);
	}

	private static void Do (params string[] commands) {
		foreach (string command in commands) Program.Command (command);
	}

	private static GameObject The (string name) => Scene.objects [name];
	/// <summary>
	/// Counts output lines that begin with the text. Set and SetBool print only on a change, so a
	/// value set again to the same thing is not counted twice.
	/// </summary>
	private int Said (string line) => Regex.Matches (output.ToString (), "^" + Regex.Escape (line), RegexOptions.Multiline).Count;

	/// <summary>
	/// 10.1 s outlasts the search, which the first test bounds at 10 s at most. After that wait,
	/// the creature is showing and can be tapped before the ball is.
	/// </summary>
	private void ShowCreatureAndArmBall () {
		Do ("wait 10.1", "tap go", "tap pokeball");
	}

	/// <summary>
	/// With search as s, the waits add to (2s/3 − 0.1) + 0.2 + (s/3 − 0.2) = s − 0.1, so the
	/// creature is still hidden. A further 0.2 s reaches s + 0.1, where it shows.
	/// </summary>
	[Fact]
	public void SearchStepsThroughItsMessagesInThirdsThenShowsTheCreature () {
		Start ();
		float search = game.changeMsj * 3;
		Assert.InRange (search, 5f, 10f);
		Do ("wait " + (search * 2 / 3 - 0.1f));
		Assert.Equal (1, Said ("consola text: There's a pixelmon very near here..."));
		Assert.Equal (0, Said ("consola text: Follow just a few steps more ..."));
		Do ("wait 0.2", "wait " + (search / 3 - 0.2f));
		Assert.False (The ("go").activeSelf);
		Do ("wait 0.2");
		Assert.Equal (1, Said ("consola text: Searching pixelmons..."));
		Assert.Equal (1, Said ("consola text: Follow just a few steps more ..."));
		Assert.Equal (1, Said ("consola text: Add it to your collection!"));
		Assert.True (The ("go").activeSelf);
	}

	/// <summary>
	/// The throw, the later catch message and the album, menu badge and prefs updates are checked
	/// in order.
	/// </summary>
	[Fact]
	public void ThrownBallCatchesTheCreatureIntoTheAlbum () {
		Start ();
		ShowCreatureAndArmBall ();
		string creature = The ("go").GetComponent<MeshRenderer> ().material.mainTexture.name;
		// The texture is named dinos followed by the album index, as in dinos1, so Substring (5)
		// leaves the index.
		int n = int.Parse (creature.Substring (5));
		// The camera is turned 180 degrees about y, so a creature at positive world x shows left
		// of the centre. The sideways pixels therefore take the opposite sign of its x.
		Program.Swipe (-250 * The ("go").transform.position.x, 250, 0.3f);
		// The count is already down from the starting 10 when the swipe ends, before the ball
		// lands.
		Assert.Equal (9, PlayerPrefs.GetInt ("PocketBall"));
		// The catch message shows between 2.4 and 3.0 s after the swipe.
		Do ("wait 2.4");
		Assert.Equal (0, Said ("consola text: Catched!"));
		Do ("wait 0.6");
		Assert.Equal (1, Said ("consola text: Catched!"));
		// Unlocked creatures are kept as a list in which each index follows a comma, so one catch
		// gives ",n".
		Assert.Equal ("," + n, PlayerPrefs.GetString ("DinosUnlocked"));
		Assert.Equal (creature, The ("buttons" + n).GetComponent<Image> ().sprite.name);
		Assert.True (The ("panelInfo" + n).activeSelf && The ("imageBtnPokedinos").activeSelf);
		Assert.False (The ("go").activeSelf || The ("pokeball").activeSelf);
		Assert.InRange (game.changeMsj * 3, 10f, 40f);
	}

	/// <summary>
	/// Select is lazy, so Distinct enumerating it once is what calls posiciono 200 times;
	/// enumerating seen again would move the creature again.
	/// </summary>
	[Fact]
	public void EveryCreatureOfTheAlbumCanBeTheNextOne () {
		Start ();
		var seen = Enumerable.Range (0, 200).Select (i => {
			game.posiciono ();
			return The ("go").GetComponent<MeshRenderer> ().material.mainTexture.name;
		});
		Assert.Equal (5, seen.Distinct ().Count ());
	}

	[Fact]
	public void MissedBallReturnsAndTheLastOneHidesAskingForMore () {
		Start ();
		ShowCreatureAndArmBall ();
		// Two balls, so a second miss uses up the last one.
		game.pokeballCount = 2;
		Vector3 rest = The ("pokeball").transform.position;
		// 3000 pixels sideways misses everything; after 3 s the ball is back at its exact rest
		// position.
		Program.Swipe (3000, 300, 0.3f);
		Do ("wait 3");
		Assert.Equal (rest, The ("pokeball").transform.position);
		Assert.True (The ("pokeball").activeSelf);

		// A swipe shorter than 0.2 s throws nothing, even after a throw.
		Do ("tap pokeball");
		Program.Swipe (0, 300, 0.1f);
		// Still 1, from the first throw.
		Assert.Equal (1, game.pokeballCount);
		// Nor does a held touch that doesn't move.
		Program.Frame (new Touch { phase = TouchPhase.Began });
		Do ("wait 0.3");
		Program.Frame (new Touch { phase = TouchPhase.Ended });
		Assert.Equal (1, game.pokeballCount);

		Do ("key Jump", "wait 0.1");
		Assert.NotEqual (rest, The ("pokeball").transform.position);
		Do ("wait 3", "tap pokeball");
		Program.Swipe (3000, 300, 0.3f);
		Do ("wait 3");
		Assert.False (The ("pokeball").activeSelf);
		Assert.Equal (0, PlayerPrefs.GetInt ("PocketBall"));
		// The counter turns red once, when the count reaches zero.
		Assert.Equal (1, Said ("pocketBall color: RGBA(1, 0, 0, 1)"));
		Assert.True (The ("morePocketBall").GetComponent<Text> ().enabled);

		// Hidden by hand so that the creature tap can be seen showing it again while no balls are
		// left.
		The ("morePocketBall").GetComponent<Text> ().enabled = false;
		Do ("tap go");
		Assert.True (The ("morePocketBall").GetComponent<Text> ().enabled);
		Assert.False (The ("pokeball").activeSelf);
	}

	[Fact]
	public void AlbumOpensTheInfoOfCaughtCreaturesOnly () {
		Saved ("DinosUnlocked", ",2");
		Start ();
		The ("imageBtnPokedinos").SetActive (true);
		// Program.Command passes true as a bool and 1 and 2 as ints. Creature 1 is not unlocked,
		// so its info must stay closed.
		Do ("click ManagerGame.Pokedinos true", "click ManagerGame.OpenInfo 1", "click ManagerGame.OpenInfo 2");
		Assert.Equal (1, Said ("menuPokedinos PokedinosOn: True"));
		Assert.False (The ("imageBtnPokedinos").activeSelf || The ("panelInfo1").activeSelf);
		Assert.True (The ("panelInfo2").activeSelf);
		Do ("click ManagerGame.CloseInfo 2", "click ManagerGame.Pokedinos false");
		Assert.False (The ("panelInfo2").activeSelf);
		Assert.Equal (1, Said ("menuPokedinos PokedinosOn: False"));
	}

	/// <summary>
	/// Each open menu shows the banner and disables the album menu's music; closing the last one
	/// hides the banner again and brings the music back.
	/// </summary>
	[Fact]
	public void OpenMenusShowTheBannerAndSilenceTheAlbumMusic () {
		Start ();
		Do ("click ManagerGame.Help true");
		Assert.Equal (1, Said ("PanelHelp HelpOn: True"));
		Assert.True (The ("banner").activeSelf);
		Assert.False (The ("menuPokedinos").GetComponent<AudioSource> ().enabled);
		Do ("click ManagerGame.Help false", "click ManagerGame.Menu true");
		Assert.Equal (1, Said ("PanelMenu MenuOn: True"));
		Assert.True (The ("PanelMenu").GetComponent<Image> ().raycastTarget && The ("banner").activeSelf);
		Do ("click ManagerGame.Menu false");
		Assert.False (The ("PanelMenu").GetComponent<Image> ().raycastTarget || The ("banner").activeSelf);
		Assert.True (The ("menuPokedinos").GetComponent<AudioSource> ().enabled);
	}

	[Fact]
	public void SecondStartLoadsWhatWasSaved () {
		Start ();
		// A fresh file starts with 10 balls and 1 incubator.
		Assert.Equal (10, PlayerPrefs.GetInt ("PocketBall"));
		Assert.Equal (1, PlayerPrefs.GetInt ("TotalIncubator"));
		Do ("wait 10.1");
		Assert.InRange (float.Parse (PlayerPrefs.GetString ("TimeInGame")), 10f, 10.1f);
		// Written straight into the file, since PlayerPrefs writes on each Set. The next Start
		// then reads them as a restart would.
		PlayerPrefs.SetString ("DinosUnlocked", ",1");
		PlayerPrefs.SetString ("Specials", ",0");
		PlayerPrefs.SetString ("Eggs", ",2");
		PlayerPrefs.SetString ("InIncubators", ",2");
		PlayerPrefs.SetInt ("PocketBall", 4);
		PlayerPrefs.SetInt ("TotalIncubator", 3);
		Start ();
		Assert.Equal ("X 4", The ("pocketBall").GetComponent<Text> ().text);
		Assert.Equal ("X 3", The ("incubatorText").GetComponent<Text> ().text);
		Assert.Equal ("dinos1", The ("buttons1").GetComponent<Image> ().sprite.name);
		Assert.True (The ("buttonsSpecials0").GetComponent<Button> ().interactable && The ("buttonsEggs2").GetComponent<Button> ().interactable);
		Assert.True (The ("incubatorImage2").activeSelf);
		// The play time is carried over from the first run's 10.1 s.
		Assert.True (float.Parse (game.totalTimeGame) > 10f);
	}

	[Fact]
	public void TappedGiftGivesItsEggAndTheNextGiftWaits () {
		Start ();
		// The first gift appears after 60 s.
		Do ("wait 60.1");
		Assert.True (The ("gift").activeSelf);
		Do ("tap gift");
		// Eggs follows the same comma list form, so ",k" holds the one egg given.
		int egg = int.Parse (PlayerPrefs.GetString ("Eggs").Substring (1));
		Assert.True (The ("buttonsEggs" + egg).GetComponent<Button> ().interactable && The ("imageBtnEggs").activeSelf);
		Assert.False (The ("gift").activeSelf);
		// Gift draws the next delay with Random.Range (30f, 60f). The lower bound of 29.9 leaves a
		// little room below 30.
		Assert.InRange (game.timeCreateGift, 29.9f, 60f);
	}

	[Fact]
	public void AnEggAlreadyHeldIsNotAddedTwice () {
		Saved ("Eggs", ",0,1,2");
		Start ();
		Do ("wait 60.1", "tap gift");
		// The gift still goes away, but the eggs badge stays off and the list is unchanged.
		Assert.False (The ("gift").activeSelf || The ("imageBtnEggs").activeSelf);
		Assert.Equal (",0,1,2", PlayerPrefs.GetString ("Eggs"));
	}

	[Fact]
	public void IncubatedEggHatchesIntoItsSpecialCreature () {
		Saved ("Eggs", ",1");
		Start ();
		Do ("click ManagerGame.OpenPanelEggs 1");
		Assert.True (The ("panelEggs").activeSelf);
		Do ("click ManagerGame.YesPanelEggs");
		// An egg placed in an incubator shrinks its button to 70 by 70 and uses up the only
		// incubator.
		Assert.Equal (new Vector2 (70, 70), The ("buttonsEggs1").GetComponent<Image> ().rectTransform.sizeDelta);
		Assert.True (The ("incubatorImage1").activeSelf);
		Assert.Equal (",1", PlayerPrefs.GetString ("InIncubators"));
		Assert.Equal (0, PlayerPrefs.GetInt ("TotalIncubator"));
		// IncubatorControl's default hatchTime is 60 s, that is 3000 frames of 0.02 s.
		Do ("wait 60");
		Assert.Equal ("end1", The ("buttonsEggs1").GetComponent<Image> ().sprite.name);
		Assert.Equal (",1", PlayerPrefs.GetString ("Specials"));
		Assert.True (The ("buttonsSpecials1").GetComponent<Button> ().interactable && The ("imageBtnSpecials").activeSelf);
		// Opening a hatched egg shows the end panel with its special and turns the egg button off.
		Do ("click ManagerGame.OpenPanelEggs 1");
		Assert.True (The ("panelEndIncubator").activeSelf);
		Assert.Equal ("special1", The ("imagePanelEndDino").GetComponent<Image> ().sprite.name);
		Assert.False (The ("buttonsEggs1").GetComponent<Button> ().interactable);
		Do ("click ManagerGame.ClosePanelEndIncubator");
		Assert.False (The ("panelEndIncubator").activeSelf);
	}

	[Fact]
	public void NoFreeIncubatorOpensNothingAndTimeLeftOutlastsARestart () {
		Saved ("Eggs", ",0,1");
		Start ();
		// Only one incubator exists, so the second egg finds none free and its panel stays closed.
		Do ("click ManagerGame.OpenPanelEggs 0", "click ManagerGame.YesPanelEggs", "click ManagerGame.OpenPanelEggs 1");
		Assert.False (The ("panelEggs").activeSelf);
		// Exit false saves the time left (see BackKeyRatesOrExits). After the restart, 60 − 20 =
		// 40 s remain, so the egg is unhatched at 39.5 s and hatched at 40.5 s.
		Do ("wait 20", "click RateAndExit.Exit false");
		Start ();
		Do ("wait 39.5");
		Assert.Equal ("egg0", The ("buttonsEggs0").GetComponent<Image> ().sprite.name);
		Do ("wait 1");
		Assert.Equal ("end0", The ("buttonsEggs0").GetComponent<Image> ().sprite.name);
		// The time left saved on hatching is not above zero, so a further restart shows the
		// hatched sprite from its first frame.
		Start ();
		Assert.Equal ("end0", The ("buttonsEggs0").GetComponent<Image> ().sprite.name);
		Assert.Equal (",0", PlayerPrefs.GetString ("Specials"));
	}

	[Fact]
	public void SpecialsOpenTheInfoOfUnlockedSpecialsOnly () {
		Saved ("Specials", ",2");
		Start ();
		The ("imageBtnSpecials").SetActive (true);
		Do ("click ManagerGame.Specials true", "click ManagerGame.OpenInfoSpecials 0", "click ManagerGame.OpenInfoSpecials 2");
		Assert.Equal (1, Said ("menuSpecials SpecialsOn: True"));
		Assert.False (The ("imageBtnSpecials").activeSelf || The ("panelInfoSpecials0").activeSelf);
		Assert.True (The ("panelInfoSpecials2").activeSelf);
		Do ("click ManagerGame.CloseInfoSpecials 2", "click ManagerGame.Specials false");
		Assert.False (The ("panelInfoSpecials2").activeSelf);
		Assert.Equal (1, Said ("menuSpecials SpecialsOn: False"));
	}

	[Fact]
	public void RewardVideosGiveBallsAndEveryThirdAnIncubator () {
		Start ();
		Do ("click ManagerGame.Shop true", "click ManagerGame.VideoBalls");
		Assert.Equal (1, Said ("reward video shown"));
		Assert.Equal (15, PlayerPrefs.GetInt ("PocketBall"));
		Do ("click ManagerGame.VideoBalls");
		Assert.True (The ("videoReward").activeSelf);
		Assert.Equal (1, Said ("videoText text: Video not available. Retry?"));
		Do ("click ManagerGame.VideoNo");
		Assert.False (The ("videoReward").activeSelf);
		// Each VideoIncubator follows a reopened shop. Two videos leave one to go; the third
		// raises incubators from 1 to 2.
		Do ("click ManagerGame.Shop true", "click ManagerGame.VideoIncubator", "click ManagerGame.Shop true", "click ManagerGame.VideoIncubator");
		Assert.Equal (1, Said ("videoIncubatorText text: Watch 1 video more to win 1 Incubator"));
		Assert.Equal (1, PlayerPrefs.GetInt ("TotalIncubator"));
		Do ("click ManagerGame.Shop true", "click ManagerGame.VideoIncubator");
		Assert.Equal (2, PlayerPrefs.GetInt ("TotalIncubator"));
	}

	[Fact]
	public void InterstitialShowsEvery120SecondsAndAfterEightMenuTaps () {
		Start ();
		Assert.Equal (1, Said ("Heyzap started"));
		// 119.9 s shows nothing and 120.1 s shows the first interstitial; then the eighth menu tap
		// shows the next one.
		Do ("wait 119.9");
		Assert.Equal (0, Said ("interstitial shown"));
		Do ("wait 0.2");
		Assert.Equal (1, Said ("interstitial shown"));
		for (int i = 0; i < 7; i++) Do ("click ManagerGame.Pokedinos false");
		Assert.Equal (1, Said ("interstitial shown"));
		Do ("click ManagerGame.Pokedinos false");
		Assert.Equal (2, Said ("interstitial shown"));
	}

	[Fact]
	public void BackKeyRatesOrExits () {
		// With seed 1 the 1 in 4 roll opens the rate prompt.
		Start ();
		Do ("key Escape");
		// The first Escape opens the rate prompt; refusing it moves to the exit panel.
		Assert.True (The ("panelRate").activeSelf);
		Do ("click RateAndExit.Rate false");
		Assert.False (The ("panelRate").activeSelf);
		Assert.True (The ("panelExit").activeSelf);
		Do ("click RateAndExit.Rate true");
		// Rating opens the store page and records Rated as Yes.
		Assert.Equal (1, Said ("opened https://play.google.com/store/apps/details?id="));
		Assert.Equal ("Yes", PlayerPrefs.GetString ("Rated"));
		Do ("click RateAndExit.Exit false");
		Assert.False (The ("panelExit").activeSelf);
		// Closing the exit panel saves the incubators' time left.
		Assert.NotEmpty (PlayerPrefs.GetString ("TimeLeft0"));
		Do ("key Escape", "click RateAndExit.Exit true");
		Assert.True (The ("panelExit").activeSelf && PlayerLoop.quit);
		Assert.Equal (1, Said ("quit"));
		Assert.Equal (game.totalTimeGame, PlayerPrefs.GetString ("TimeInGame"));
	}

	[Fact]
	public void ShareStartsAPlainTextSendIntent () {
		Start ();
		Do ("click ShareApp.shareText");
		Assert.Equal (1, Said ("intent started: setAction(android.intent.action.SEND) setType(text/plain) putExtra(android.intent.extra.SUBJECT, "));
		Assert.Matches ("putExtra\\(android.intent.extra.TEXT, .+\\)", output.ToString ());
	}
}
