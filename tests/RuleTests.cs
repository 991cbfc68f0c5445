/*
 * Calls the game's classes directly in this process rather than through Session. The static
 * constructor points PLAYER_PREFS at a new temp file before any test body runs, so every record
 * these tests read or write lands in that file. Some tests change GManager's static scores and put
 * them back before returning.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The rules the jobs rest on, run in this process against the game's own classes: the map loader, stage scores
// and trophies, the locks and the records in PlayerPrefs. They share GManager and PlayerPrefs, so they run in turn.
public class RuleTests {
	static RuleTests () {
		// Path.GetTempFileName creates an empty file, so the records start with no keys.
		Environment.SetEnvironmentVariable ("PLAYER_PREFS", Path.GetTempFileName ());
	}

	[Fact]
	public void TheMapLoaderReadsCountsCellsInOrderAndTheTotalByCode () {
		GameBoard board = new GameObject ("board").AddComponent<GameBoard> ();
		// Gives the board a blockMap sprite in the same way a scene object would have one.
		board.blockMap = new GameObject ("map").AddComponent<tk2dSprite> ();
		// These are the expected stage totals for boy_stage01 to boy_stage07.
		int[] totals = { 600, 500, 200, 700, 300, 300, 200 };
		short[] firstItems = { 20, 21, 22, 29, 25, 26, 27 };
		for (int theme = 1; theme <= 7; theme++) {
			GRManager.Instance.loadGameMapFile (board, "data/theme" + theme + "/boy_stage0" + theme);
			Assert.Equal (40, board.indexColumnNum);
			Assert.Equal (20, board.indexRowNum);
			Assert.Equal (totals[theme - 1], GManager.Instance.GameStageTotal);
			// mapData is indexed by row and then column: there are 20 rows and 40 columns, and the
			// cell at [10, 30] reads 40 to 46 for themes 1 to 7.
			Assert.Equal (3, board.mapData[3, 6]);
			Assert.Equal (0, board.mapData[18, 6]);
			Assert.Equal (-1, board.mapData[17, 6]);
			Assert.Equal (firstItems[theme - 1], board.mapData[18, 7]);
			Assert.Equal (39 + theme, board.mapData[10, 30]);
		}
		short[,] map = board.mapData;
		// Loading a missing map keeps the same array and leaves the total at theme 7's value of
		// 200.
		GRManager.Instance.loadGameMapFile (board, "data/theme9/none");
		Assert.Same (map, board.mapData);
		Assert.Equal (200, GManager.Instance.GameStageTotal);
	}

	[Fact]
	public void AMapCodeInTheNpcRangeWithNoNpcMakesNone () {
		GameBoard board = new GameObject ("board").AddComponent<GameBoard> ();
		// Code 47 is one past the highest code read at [10, 30], and the test passes as long as no
		// exception is thrown.
		board.createNpc (new Vector3 (1.5f, 0.5f, -0.1f), 47);
	}

	[Fact]
	public void AStageScoreIsKeptOnlyWhenBetterWithItsTrophy () {
		GManager game = GManager.Instance;
		// With a total of 100, 50 earns bronze, 51 and 80 earn silver, and 81 earns gold; 40 is
		// lower than the kept 50, so it changes nothing.
		game.GameStageTotal = 100;
		int total = game.getTotalScore ();
		int[] scores = { 50, 40, 51, 80, 81 };
		int[] kept = { 50, 50, 51, 80, 81 };
		int[] prizes = { GManager.PRIZE_BRONZE, GManager.PRIZE_BRONZE, GManager.PRIZE_SILVER, GManager.PRIZE_SILVER, GManager.PRIZE_GOLD };
		for (int i = 0; i < scores.Length; i++) {
			game.setStageScore (3, 6, scores[i]);
			Assert.Equal (kept[i], game.getStageScore (3, 6));
			Assert.Equal (prizes[i], game.getStagePrize (3, 6));
			Assert.Equal (kept[i], PlayerPrefs.GetInt ("stageScore36", 0));
		}
		Assert.Equal (total + 81, game.getTotalScore ());
	}

	[Fact]
	public void FriendsAndStagesOpenInTurn () {
		GManager game = GManager.Instance;
		int[][] saved = GManager.stageScore;
		// The scores become four friends by seven stages, all zero, and the saved table is
		// restored at the end.
		GManager.stageScore = Enumerable.Range (0, 4).Select (i => new int[7]).ToArray ();
		GManager.stageScore[0] = new[] { 10, 10, 10, 10, 10, 10, 0 };
		game.IndexFriend = 0;
		// A true result means locked: friend 1 stays locked until all seven of friend 0's stages
		// have a score.
		Assert.False (game.checkRockFriend (0));
		Assert.True (game.checkRockFriend (1));
		Assert.False (game.checkRockStage (0));
		Assert.False (game.checkRockStage (6));
		GManager.stageScore[0][6] = 10;
		Assert.False (game.checkRockFriend (1));
		Assert.True (game.checkRockFriend (2));
		game.IndexFriend = 1;
		Assert.False (game.checkRockStage (0));
		// Friend 1 has no scores, so only its first stage is open.
		Assert.True (game.checkRockStage (1));
		GManager.stageScore = saved;
	}

	[Fact]
	public void StageRecordsRoundTripThroughPlayerPrefs () {
		// Every value is nonzero, for example 24 in row 2, column 3, so a reset to zero is
		// visible.
		int[][] scores = Enumerable.Range (0, 4).Select (i => Enumerable.Range (0, 7).Select (j => 10 * i + j + 1).ToArray ()).ToArray ();
		GRManager.Instance.saveGameStageInfo ("records", scores);
		Assert.Equal (scores, GRManager.Instance.readGameStageInfo ("records"));
		// Saving a single empty row leaves the stored records as they were.
		GRManager.Instance.saveGameStageInfo ("records", new int[][] { new int[0] });
		Assert.Equal (scores, GRManager.Instance.readGameStageInfo ("records"));
		GRManager.Instance.initGameStageInfo ("records", scores);
		Assert.All (GRManager.Instance.readGameStageInfo ("records"), row => Assert.All (row, value => Assert.Equal (0, value)));
		// A key that was never saved reads back as all zeros.
		Assert.Equal (0, GRManager.Instance.readGameStageInfo ("never saved").Sum (row => row.Sum ()));
	}
}
