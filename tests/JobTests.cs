/*
 * Plays the game's jobs end to end through Session.Play, which runs the start program in its own
 * process, feeds it typed commands such as press, wait, look, hold, release and back, and returns
 * the printed screens, the log and the records file. Stage and Looks build the command lists and
 * HeroY reads the hero's height off a screen. Each test seeds records through a prefs string,
 * often from Session.Scored. It then checks screens by their index, which follows the order of the
 * look commands, along with the last screen, the log and the saved records.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// One test a job of ../shared/JOBS.md, played through the start program with the commands a player types.
public class JobTests {
	static readonly string[] bosses = { "mushroom", "small bird", "seal", "wolf", "gorilla", "big bird", "mummy" };

	/// <summary>
	/// The command list opens the game, picks the hero, then the friend, then the stage, and
	/// appends `then`; for example Stage ("Peter", "Boy", 2) presses selectPeter, selectBoy and
	/// selectStage2.
	/// </summary>
	static string[] Stage (string hero, string friend, int stage, params string[] then) {
		return new[] { "press gotoGameScene", "press select" + hero, "press select" + friend, "press selectStage" + stage }.Concat (then).ToArray ();
	}

	// a look every `every` frames, `times` times
	static string[] Looks (int times, int every) {
		// Looks (2, 10) gives wait 10, look, wait 10, look, so Screens[i] is taken after (i + 1) *
		// every frames of play.
		return Enumerable.Repeat (new[] { "wait " + every, "look" }, times).SelectMany (c => c).ToArray ();
	}

	/// <summary>
	/// The pattern needs a newline straight before "hero:", so the "flying hero:" and "chosen
	/// hero:" lines never match; the second number in the parentheses is returned, and a screen
	/// with no hero line gives an empty string that float.Parse rejects.
	/// </summary>
	static float HeroY (string screen) {
		return float.Parse (Regex.Match (screen, @"\nhero: \S+ \([-\d.]+, ([-\d.]+)\)").Groups[1].Value);
	}

	[Fact]
	public void StartOpensTheMainScreenWithMusic () {
		Session s = Session.Play ("", "look");
		Assert.Contains ("gotoGameScene: button", s.Screen);
		Assert.Contains ("gotoHelpScene: button", s.Screen);
		Assert.DoesNotContain ("selectPeter", s.Screen);
		Assert.Contains ("sound: play bgm (loop)", s.Log);
	}

	[Fact]
	public void HelpShowsOnePageAtATimeAndGoesBack () {
		// The looks give, in order, the story page shown on entry, then the character, game info,
		// item and story pages, then the main screen, and finally the main screen again after back
		// from help.
		Session s = Session.Play ("", "press gotoHelpScene", "look", "press pressedButtonCharacter", "look", "press pressedButtonGameInfo", "look",
			"press pressedButtonItem", "look", "press pressedButtonStory", "look", "press gotoMainScene", "look", "press gotoHelpScene", "back", "look");
		string[] pages = { "story page", "character page", "game info page", "item page", "story page" };
		for (int i = 0; i < pages.Length; i++) {
			// The four page names are kept only where the screen contains them, so each screen
			// must show exactly its own page and no other.
			Assert.Equal (new[] { pages[i] }, pages.Distinct ().Where (s.Screens[i].Contains));
		}
		Assert.Contains ("gotoGameScene: button", s.Screens[5]);
		Assert.DoesNotContain ("page", s.Screens[5]);
		Assert.Contains ("gotoGameScene: button", s.Screens[6]);
	}

	[Fact]
	public void ChoosingAHeroOpensTheFriendChoice () {
		// Screens[0] is the hero choice, taken before any hero is picked.
		Session s = Session.Play ("", "press gotoGameScene", "look", "press selectJimmy", "look");
		Assert.Contains ("selectJack: button", s.Screens[0]);
		Assert.Contains ("chosen hero: jimmy_fly_down", s.Screen);
		// The trailing space tells the plain picture apart from names that go on, such as
		// boyhealth or boysick1.
		Assert.Contains ("selectBoy: boy ", s.Screen);
		Assert.DoesNotContain ("lock Boy", s.Screen);
		Assert.Contains ("lock Girl: lock", s.Screen);
		Assert.DoesNotContain ("selectJack", s.Screen);
		Assert.Contains ("sound: play say_jimi", s.Log);
	}

	[Fact]
	public void AFriendOpensWhenTheOneBeforeIsHealedAndShowsItsStages () {
		string prefs = Session.Scored (0, 7, 100) + "\nstagePrize00=1\nstagePrize01=2\nstagePrize02=3";
		Session s = Session.Play (prefs, "press gotoGameScene", "press selectPeter", "look", "press selectGrandfa", "look", "press selectGirl", "look",
			"back", "look", "press selectBoy", "look", "back", "back", "look");
		// Seven scored stages show Boy healed and unlock Girl, the next friend, while Grandfa
		// stays locked.
		Assert.Contains ("selectBoy: boyhealth", s.Screens[0]);
		Assert.DoesNotContain ("lock Girl", s.Screens[0]);
		Assert.Contains ("lock Grandfa: lock", s.Screens[0]);
		// Pressing the locked Grandfa leaves the friend choice on screen.
		Assert.Contains ("selectGrandfa: grandfa", s.Screens[1]);
		// Girl has no records, so only her first stage opens and no trophy is shown.
		Assert.Contains ("selectStage1: girlsick1", s.Screens[2]);
		Assert.Contains ("lock stage2: lock", s.Screens[2]);
		Assert.DoesNotContain ("trophy", s.Screens[2]);
		Assert.Contains ("selectGirl: girl ", s.Screens[3]);
		Assert.Contains ("score stage1: \"100\"", s.Screens[4]);
		Assert.Contains ("trophy stage1: copper-trophy", s.Screens[4]);
		Assert.Contains ("trophy stage2: silver-trophy", s.Screens[4]);
		Assert.Contains ("trophy stage3: gold-trophy", s.Screens[4]);
		Assert.Contains ("selectStage7: boyhealth", s.Screens[4]);
		Assert.DoesNotContain ("lock stage", s.Screens[4]);
		// Two backs from Boy's stage choice lead back to the hero choice.
		Assert.Contains ("selectPeter: button", s.Screens[5]);
	}

	[Fact]
	public void AnOpenStageGoesToTheBodyAndStarts () {
		// With empty records, pressing stage 2 leaves the stage choice on screen (Screens[0]), and
		// stage 1 is picked after that.
		Session s = Session.Play ("", Stage ("Peter", "Boy", 2, "look", "press selectStage1", "look", "wait 60", "look"));
		Assert.Contains ("selectStage2: boysick1", s.Screens[0]);
		Assert.Contains ("ailment: game_start0", s.Screens[1]);
		Assert.Contains ("flying hero: peter_fly_down", s.Screens[1]);
		Assert.Contains ("info: ready", s.Screen);
		Assert.Contains ("stage map: boy_stage01.map", s.Screen);
		Assert.DoesNotContain ("selectStage", s.Screen);
		Assert.Contains ("sound: play say_yel", s.Log);
		Assert.Contains ("sound: play letsgo", s.Log);
	}

	[Fact]
	public void PlayingAStageScrollsShootsBlocksAndFlies () {
		// Looks (30, 10) gives Screens 0 to 29; holding for 20 frames gives Screens[30], and
		// releasing for 20 more gives Screens[31].
		Session s = Session.Play ("", Stage ("Peter", "Boy", 1, Looks (30, 10).Concat (new[] { "hold", "wait 20", "look", "release", "wait 20", "look" }).ToArray ()));
		string all = string.Join ("\n", s.Screens);
		Assert.Contains ("block: block1", all);
		Assert.Contains ("hero bullet: bullet_hero_0", all);
		Assert.Contains ("block effect: block_effect", all);
		// Hitting a block raises the score line to 10 but shows no floating "+10".
		Assert.DoesNotContain ("floating score: \"+10\"", all);
		Assert.Contains ("life: \"13\"", all);
		Assert.Contains ("BlockController::crash tag:herobullet", s.Log);
		// The leading newline keeps "stage score:" and "floating score:" lines from matching.
		Assert.Contains ("\nscore: \"10\"", all);
		// Holding lifts the hero by more than 0.15 in 20 frames, and releasing lets it drop by
		// more than that.
		Assert.True (HeroY (s.Screens[30]) > HeroY (s.Screens[29]) + 0.15f);
		Assert.True (HeroY (s.Screens[31]) < HeroY (s.Screens[30]) - 0.15f);
		// a reused bullet starts its curve from the beginning, as a new one does
		Session joice = Session.Play ("", Stage ("Joice", "Boy", 1, Looks (150, 1)));
		// Looking every frame for 150 frames catches each Joice bullet whose first coordinate is
		// between 0.300 and 0.329.
		MatchCollection steps = Regex.Matches (string.Join ("\n", joice.Screens), @"hero bullet: bullet_hero_[01] \((0\.3[0-2]\d),");
		Assert.NotEmpty (steps);
		foreach (Match step in steps) {
			// Each of these must be one of the three first positions along the curve, which holds
			// only if a reused bullet restarts the curve.
			Assert.Contains (step.Groups[1].Value, new[] { "0.300", "0.308", "0.319" });
		}
	}

	[Fact]
	public void TakingItemsAppliesThem () {
		Session s = Session.Play ("", Stage ("Peter", "Boy", 1, Looks (60, 10)));
		string all = string.Join ("\n", s.Screens);
		Assert.Contains ("floating score: \"+100\"", all);
		Assert.Contains ("item effect: item_effect", all);
		Assert.Contains ("item: item_shield", all);
		Assert.Contains ("helmet time:", all);
		Assert.Contains ("life: \"14\"", all);
		foreach (string sound in new[] { "speed_up", "score_item", "clear_block" }) Assert.Contains ("sound: play " + sound, s.Log);
	}

	[Theory]
	[InlineData (1)] [InlineData (2)] [InlineData (3)] [InlineData (4)] [InlineData (5)] [InlineData (6)] [InlineData (7)]
	public void EachThemesBossEntersFightsAndFalls (int theme) {
		// Friend 0's first six stages are scored so that stage `theme` is open for any theme up to
		// 7; 800 looks every 20 frames cover 16000 frames.
		Session s = Session.Play (Session.Scored (0, 6, 10), Stage ("Peter", "Boy", theme, Looks (800, 20)));
		string boss = bosses[theme - 1] + ": npc" + (theme - 1) + "_";
		// Collects every line for this theme's boss and takes its third-from-last word as the
		// animation clip.
		List<string> clips = s.Screens.SelectMany (screen => screen.Split ('\n')).Where (line => line.StartsWith (boss)).Select (line => line.Split (' ')[line.Split (' ').Length - 3]).ToList ();
		foreach (string state in new[] { "move", "attack", "hurt" }) Assert.Contains (clips, clip => clip.Contains (state));
		// the stage clears only once no NPC is left, and a boss leaves only by falling when its power is gone
		Assert.Contains ("clear: (", s.Screen);
		// Themes 3, 4 and 5 each add one check: a gate shows, two wolves share a screen, or the
		// gorilla effect appears.
		if (theme == 3) Assert.Contains (s.Screens, screen => screen.Contains ("gate: gate"));
		if (theme == 4) Assert.Contains (s.Screens, screen => Regex.Matches (screen, "\nwolf: ").Count == 2);
		if (theme == 5) Assert.Contains (s.Screens, screen => screen.Contains ("gorilla effect: npc4_effect"));
	}

	[Fact]
	public void ClearingAStageSavesItsScoreAndGoesOn () {
		// Screens[0] is taken 3000 frames into stage 1, on the clear screen; Screens[1] is taken
		// 30 frames after going on to stage 2.
		Session s = Session.Play ("", Stage ("Peter", "Boy", 1, "wait 3000", "look", "press gameNextStage", "wait 30", "look"));
		string score = Regex.Match (s.Screens[0], "stage score: \"(\\d+)\"").Groups[1].Value;
		Assert.Contains ("clear: (", s.Screens[0]);
		Assert.Contains ("total score: \"" + score + "\"", s.Screens[0]);
		Assert.Contains ("trophy: gold-trophy", s.Screens[0]);
		// A record key joins the zero-based friend and stage, so "stageScore00" is friend 0, stage
		// 1.
		Assert.Contains ("stageScore00=" + score, s.Prefs);
		Assert.Contains ("stagePrize00=3", s.Prefs);
		Assert.Contains ("sound: play gameclear", s.Log);
		Assert.Contains ("stage map: boy_stage02.map", s.Screen);
		Assert.Contains ("info: ready", s.Screen);
	}

	[Fact]
	public void ClearingTheSeventhStageHealsTheFriend () {
		// Looks (100, 30) fills Screens 0 to 99, and the look after gotoTheme gives Screens[100],
		// the last screen.
		Session s = Session.Play (Session.Scored (0, 6, 10), Stage ("Peter", "Boy", 7, Looks (100, 30).Concat (new[] { "press gotoTheme", "look" }).ToArray ()));
		string all = string.Join ("\n", s.Screens);
		Assert.Contains ("info: levelup", all);
		Assert.Contains ("hero: peter_victory", all);
		Assert.Contains ("theme clear: (", s.Screens[99]);
		Assert.Contains ("healed friend: boyhealth", s.Screens[99]);
		Assert.Contains ("selectBoy: boyhealth", s.Screen);
		Assert.DoesNotContain ("lock Girl", s.Screen);
	}

	[Fact]
	public void LosingTheLastLifeEndsTheGameAndItCanBePlayedAgain () {
		// Joice holds from frame 300 for 15000 frames on stage 7 until the lives run out; a
		// restart reloads the same stage's map.
		Session s = Session.Play (Session.Scored (0, 6, 10), Stage ("Joice", "Boy", 7, "wait 300", "hold", "wait 15000", "look", "press gameRestart", "wait 30", "look"));
		Assert.Contains ("game over: (", s.Screens[0]);
		Assert.Contains ("life: \"-1\"", s.Screens[0]);
		Assert.DoesNotContain ("game over", s.Screen);
		Assert.Contains ("info: ready", s.Screen);
		Assert.Contains ("stage map: boy_stage07.map", s.Screen);
	}

	[Fact]
	public void TheBackKeyPausesAndLeavesAStage () {
		// A score for friend 0's first stage opens stage 2; Screens[0] is taken on the pause,
		// Screens[1] 50 paused frames later and Screens[2] 50 frames after continuing.
		Session s = Session.Play ("stageScore00=500", Stage ("Peter", "Boy", 2, "wait 75", "back", "look", "wait 50", "look", "press gameContinue", "wait 50", "look",
			"back", "press gameExit", "look"));
		Assert.Contains ("exit: (", s.Screens[0]);
		Assert.Contains ("gameContinue: button", s.Screens[0]);
		// The hero's height stays the same while paused and changes once play goes on.
		Assert.Equal (HeroY (s.Screens[0]), HeroY (s.Screens[1]));
		Assert.DoesNotContain ("exit: (", s.Screens[2]);
		Assert.NotEqual (HeroY (s.Screens[1]), HeroY (s.Screens[2]));
		Assert.Contains ("gotoGameScene: button", s.Screen);
		Assert.Contains ("main total: \"500\"", s.Screen);
	}

	[Fact]
	public void RecordsLastBetweenRunsAndTheBackKeyQuits () {
		Session first = Session.Play ("", Stage ("Peter", "Boy", 1, "wait 3000"));
		// The second run starts from the first run's records file, so a score kept there shows on
		// its main screen and stage choice.
		Session s = Session.Play (first.Prefs, "look", "press gotoGameScene", "press selectPeter", "press selectBoy", "look", "back", "back", "back", "back", "look");
		string score = Regex.Match (first.Prefs, "stageScore00=(\\d+)").Groups[1].Value;
		Assert.NotEqual ("0", score);
		Assert.Contains ("main total: \"" + score + "\"", s.Screens[0]);
		Assert.Contains ("score stage1: \"" + score + "\"", s.Screen);
		Assert.Contains ("trophy stage1: gold-trophy", s.Screen);
		Assert.DoesNotContain ("lock stage2", s.Screen);
		Assert.Contains ("lock stage3", s.Screen);
		// The backs lead from the stage choice to the friend choice, then the hero choice, then
		// the main screen, and the fourth quits, so the last look prints nothing and only two
		// screens remain.
		Assert.Equal (2, s.Screens.Length);
	}

	[Fact]
	public void SoundsLoadAndPlayAtTheirMoments () {
		// Loads every named sound and the music in this process through Resources.Load, without a
		// Session.
		foreach (string name in SoundManager.SOUND_NAME.Append (SoundManager.BGM_NAME)) Assert.IsType<AudioClip> (Resources.Load ("sound/" + name));
		Session s = Session.Play ("", Stage ("Peter", "Boy", 1, "wait 3000"));
		foreach (string sound in new[] { "bgm (loop)", "say_peter", "say_yel", "letsgo", "bomb2", "speed_up", "score_item", "clear_block", "gameclear" }) {
			Assert.Contains ("sound: play " + sound, s.Log);
		}
	}
}
