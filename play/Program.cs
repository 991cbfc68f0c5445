// The start program: it does the host's part. It builds what the scene would hold (the cameras, the main, game and
// help screens and the prefabs, with the fields that the scripts read), then runs the frames and takes the player's
// commands from standard input, one a line: press HANDLER, hold, release, back, wait N, look, quit.
using System;
using System.Linq;
using UnityEngine;

static class Program {
	// the layers: each screen's own, and the backgrounds, which the background and game cameras show
	const int MAIN = 0, GAME = 1, HELP = 2, BG = 3;

	static GameObject host;

	static GameObject Obj (string name, int layer, Transform parent, float x, float y) {
		GameObject o = new GameObject (name) { layer = layer };
		o.transform.parent = parent;
		o.transform.position = (parent == null ? new Vector3 () : parent.position) + new Vector3 (x, y, -0.1f);
		return o;
	}

	static T Sprite<T> (string name, int layer, Transform parent, float x, float y, string sprite) where T : tk2dSprite, new() {
		T s = Obj (name, layer, parent, x, y).AddComponent<T> ();
		s.spriteId = s.GetSpriteIdByName (sprite);
		return s;
	}

	static tk2dTextMesh Text (string name, int layer, Transform parent, float x, float y, string text) {
		tk2dTextMesh t = Obj (name, layer, parent, x, y).AddComponent<tk2dTextMesh> ();
		t.text = text;
		t.Commit ();
		return t;
	}

	static tk2dSprite Button (string handler, int layer, Transform parent, float x, float y, GameObject target) {
		tk2dSprite s = Sprite<tk2dSprite> (handler, layer, parent, x, y, "button");
		tk2dButton button = s.gameObject.AddComponent<tk2dButton> ();
		button.targetObject = target;
		button.messageName = handler;
		return s;
	}

	static tk2dStaticSpriteBatcher Batcher (string name, Transform parent, float x, float y) {
		return Obj (name, GAME, parent, x, y).AddComponent<tk2dStaticSpriteBatcher> ();
	}

	// A prefab: an object outside the scene that Instantiate copies; children are added before Engine.Prefab.
	static T Prefab<T> (string name, string tag, float width, float height, string sprite) where T : tk2dSprite, new() {
		T s = Sprite<T> (name, GAME, null, 0, 0, sprite);
		s.tag = tag;
		s.gameObject.AddComponent<Collider> ().size = new Vector3 (width, height);
		return s;
	}

	static tk2dAnimatedSprite Npc<T> (string name, string tag, int number) where T : Npc, new() {
		tk2dAnimatedSprite s = Prefab<tk2dAnimatedSprite> (name, tag, 0.2f, 0.2f, "npc" + number);
		s.gameObject.AddComponent<T> ();
		return s;
	}

	static void Build () {
		string[] cameraNames = { "main camera", "game camera", "help camera", "background camera" };
		int[] masks = { 1 << MAIN, 1 << GAME | 1 << BG, 1 << HELP, 1 << BG };
		Camera[] cameras = new Camera[4];
		for (int i = 0; i < 4; i++) {
			cameras[i] = new GameObject (cameraNames[i]).AddComponent<Camera> ();
			cameras[i].cullingMask = masks[i];
			cameras[i].transform.position = Util.shakes[Util.shakes.Length - 1];
		}
		host = cameras[1].gameObject;
		host.AddComponent<SoundManager> ();
		GameBoard board = host.AddComponent<GameBoard> ();
		PopupController popups = host.AddComponent<PopupController> ();
		EffectManager effects = host.AddComponent<EffectManager> ();
		SceneManager scenes = host.AddComponent<SceneManager> ();
		MainSceneController main = host.AddComponent<MainSceneController> ();

		scenes.cameras = cameras;
		scenes.scenes = new GameObject[] { Obj ("main screen", MAIN, null, 0, 0), Obj ("game screen", GAME, null, 0, 0), Obj ("help screen", HELP, null, 0, 0) };
		Transform m = scenes.scenes[0].transform, g = scenes.scenes[1].transform, h = scenes.scenes[2].transform;

		Sprite<tk2dSprite> ("title", MAIN, m, 0.75f, 0.75f, "title");
		Button ("gotoGameScene", MAIN, m, 0.75f, 0.45f, host);
		Button ("gotoHelpScene", MAIN, m, 0.75f, 0.3f, host);
		main.totalScore = Text ("main total", MAIN, m, 0.75f, 0.15f, "");

		HelpPopupController help = scenes.scenes[2].AddComponent<HelpPopupController> ();
		help.infoStory = Text ("story", HELP, h, 0.75f, 0.6f, "story page");
		help.infoCharacter = Text ("characters", HELP, h, 0.75f, 0.6f, "character page");
		help.infoGameInfo = Text ("game info", HELP, h, 0.75f, 0.6f, "game info page");
		help.infoItem = Text ("items", HELP, h, 0.75f, 0.6f, "item page");
		string[] pages = { "Story", "Character", "GameInfo", "Item" };
		for (int i = 0; i < 4; i++) Button ("pressedButton" + pages[i], HELP, h, 0.3f + 0.3f * i, 0.2f, help.gameObject);
		Button ("gotoMainScene", HELP, h, 0.1f, 0.9f, host);

		// the game screen: the choices of hero, friend and stage, the go-to-body screen, the texts and the popups
		board.mainIframe = Sprite<tk2dSprite> ("frame", GAME, g, 0.75f, 0.5f, "main_iframe");
		board.popupBase = Batcher ("menu", g, 0.75f, 0.5f);
		board.popupHero = Sprite<tk2dSlicedSprite> ("hero choice", GAME, g, 0.75f, 0.5f, "popup_hero");
		string[] heroes = { "Peter", "Joice", "Jimmy", "Jack" };
		for (int i = 0; i < 4; i++) Button ("select" + heroes[i], GAME, board.popupHero.transform, -0.45f + 0.3f * i, 0, host);
		board.popupFriend = Sprite<tk2dSlicedSprite> ("friend choice", GAME, g, 0.75f, 0.5f, "popup_friend");
		board.selectedHero = Sprite<tk2dAnimatedSprite> ("chosen hero", GAME, board.popupFriend.transform, -0.55f, 0.2f, "hero");
		string[] friends = { "Boy", "Girl", "Grandfa", "Grandma" };
		for (int i = 0; i < 4; i++) {
			board.friends[i] = Button ("select" + friends[i], GAME, board.popupFriend.transform, -0.3f + 0.3f * i, 0, host);
			board.friendsRock[i] = Sprite<tk2dSprite> ("lock " + friends[i], GAME, board.popupFriend.transform, -0.3f + 0.3f * i, -0.1f, "lock");
		}
		board.popupHurt = Sprite<tk2dSlicedSprite> ("stage choice", GAME, g, 0.75f, 0.5f, "popup_hurt");
		for (int i = 0; i < 7; i++) {
			float x = -0.6f + 0.2f * i;
			board.stageSprite[i] = Button ("selectStage" + (i + 1), GAME, board.popupHurt.transform, x, 0.15f, host);
			board.stageRock[i] = Sprite<tk2dSprite> ("lock stage" + (i + 1), GAME, board.popupHurt.transform, x, 0.05f, "lock");
			board.stagePrize[i] = Sprite<tk2dSprite> ("trophy stage" + (i + 1), GAME, board.popupHurt.transform, x, -0.05f, "");
			board.stageScore[i] = Text ("score stage" + (i + 1), GAME, board.popupHurt.transform, x, -0.15f, "");
		}
		board.popupGotoBody = Sprite<tk2dSlicedSprite> ("go to body", GAME, g, 0.75f, 0.5f, "popup_gotobody");
		tk2dSprite ailment = Sprite<tk2dSprite> ("ailment", GAME, board.popupGotoBody.transform, 0.3f, 0, "game_start0");
		ailment.gameObject.AddComponent<HurtSprite> ().hurt = ailment;
		board.selectHero = Sprite<tk2dAnimatedSprite> ("flying hero", GAME, board.popupGotoBody.transform, -0.3f, 0, "hero");
		board.selectHero.gameObject.AddComponent<FlyHeroController> ();
		board.aniInfo = Sprite<tk2dAnimatedSprite> ("info", GAME, g, 0.75f, 0.5f, "info");
		board.blockMap = Sprite<tk2dSprite> ("stage map", GAME, g, 0.05f, 0.03f, "map");
		board.mapHero = Sprite<tk2dSprite> ("map hero", GAME, g, 0.03f, 0.03f, "peter_0");
		board.life = Text ("life", GAME, g, 0.15f, 0.95f, "");
		board.total = Text ("total", GAME, g, 0.75f, 0.95f, "");
		board.score = Text ("score", GAME, g, 1.3f, 0.95f, "");

		popups.popupBase = Batcher ("popup", g, 0.75f, 1.5f);
		string[] popupNames = { "game over", "exit", "clear", "theme clear", "theme clear 2", "theme clear 3" };
		string[][] popupButtons = { new[] { "gameRestart", "gameExit" }, new[] { "gameContinue", "gameExit" },
			new[] { "gameNextStage", "gameRestart", "gameExit" }, new[] { "gotoTheme" }, new[] { "gotoTheme" }, new[] { "gotoTheme" } };
		for (int i = 0; i < 6; i++) {
			popups.popups[i] = Batcher (popupNames[i], g, 0.75f, 1.5f);
			for (int j = 0; j < popupButtons[i].Length; j++) {
				Button (popupButtons[i][j], GAME, popups.popups[i].transform, -0.3f + 0.3f * j, -0.25f, host);
			}
		}
		Transform clear = popups.popups[2].transform, theme = popups.popups[3].transform;
		popups.txtGameStageScore = Text ("stage score", GAME, clear, -0.2f, 0.1f, "");
		popups.txtGameTotalScore = Text ("total score", GAME, clear, 0.2f, 0.1f, "");
		popups.clearPrize = Sprite<tk2dSprite> ("trophy", GAME, clear, 0, 0.25f, "");
		popups.txtThemeScore = Text ("stage score", GAME, theme, -0.2f, 0.1f, "");
		popups.txtThemeTotal = Text ("total score", GAME, theme, 0.2f, 0.1f, "");
		popups.themClearFriend = Sprite<tk2dSprite> ("healed friend", GAME, theme, 0, 0.25f, "");

		// the prefabs
		board.prefabBg = Sprite<tk2dSprite> ("background", BG, null, 0, 0, "bg1");
		board.aniItem = Prefab<tk2dAnimatedSprite> ("item", "item", 0.06f, 0.06f, "item");
		board.aniItem.gameObject.AddComponent<ItemConroller> ().itemAni = board.aniItem;
		board.aniHero = Prefab<tk2dAnimatedSprite> ("hero", "hero", 0.08f, 0.06f, "hero");
		HeroConroller hero = board.aniHero.gameObject.AddComponent<HeroConroller> ();
		hero.effect = Sprite<tk2dAnimatedSprite> ("hero effect", GAME, board.aniHero.transform, 0.02f, 0, "effect");
		hero.armSprite = Sprite<tk2dSprite> ("helmet", GAME, board.aniHero.transform, 0, 0, "helmet");
		hero.armTime = Text ("helmet time", GAME, board.aniHero.transform, 0, 0.06f, "");
		hero.item_shield = board.aniItem;
		hero.armeffect = Sprite<tk2dSprite> ("helmet effect", GAME, null, 0, 0, "arm_effect").gameObject;
		board.aniHeroBullet = Prefab<tk2dAnimatedSprite> ("hero bullet", "herobullet", 0.04f, 0.03f, "bullet");
		board.aniHeroBullet.gameObject.AddComponent<BulletHero> ().bulletAni = board.aniHeroBullet;
		board.aniHeroBullet.gameObject.AddComponent<Rigidbody> ();
		board.aniNpcBullet = Prefab<tk2dAnimatedSprite> ("npc bullet", "npcbullet", 0.04f, 0.04f, "bullet");
		board.aniNpcBullet.gameObject.AddComponent<BulletNpc> ().bulletAni = board.aniNpcBullet;
		board.blockSprite = Prefab<tk2dSprite> ("block", "block", 0.125f, 0.0625f, "block");
		board.blockSprite.transform.localScale = new Vector3 (0.7f, 0.7f, 1);
		board.blockSprite.gameObject.AddComponent<BlockController> ().block = board.blockSprite;
		board.aniMushroom = Npc<NpcMushroom> ("mushroom", "npc", 0);
		board.aniSbird = Npc<NpcSbird> ("small bird", "npc", 1);
		board.aniSeal = Npc<NpcSeal> ("seal", "npc", 2);
		NpcSeal seal = board.aniSeal.GetComponent<NpcSeal> ();
		seal.ani = board.aniSeal;
		seal.gate = Sprite<tk2dSprite> ("gate", GAME, seal.transform, 0, 0, "gate");
		board.aniWolf = Npc<NpcWolf> ("wolf", "npc", 3);
		board.aniGorilla = Npc<NpcGorilla> ("gorilla", "npc_gorilla", 4);
		board.aniGorilla.GetComponent<NpcGorilla> ().effect = Sprite<tk2dAnimatedSprite> ("gorilla effect", GAME, board.aniGorilla.transform, 0, 0, "npc4_effect");
		board.aniBbird = Npc<NpcBbird> ("big bird", "npc", 5);
		board.aniMummy = Npc<NpcMummy> ("mummy", "npc", 6);

		effects.itemeffect = Sprite<tk2dSprite> ("item effect", GAME, null, 0, 0, "item_effect").gameObject;
		effects.itemeffect.AddComponent<ItemEffectController> ();
		effects.blockeffect = Sprite<tk2dSprite> ("block effect", GAME, null, 0, 0, "block_effect").gameObject;
		effects.blockeffect.AddComponent<BlockEffectController> ();
		effects.addscoreTextMesh = Text ("floating score", GAME, null, 0, 0, "");
		effects.addscoreTextMesh.gameObject.AddComponent<AddScore> ().score = effects.addscoreTextMesh;

		foreach (Component prefab in new Component[] { board.prefabBg, board.aniItem, board.aniHero, board.aniHeroBullet, board.aniNpcBullet, board.blockSprite,
				board.aniMushroom, board.aniSbird, board.aniSeal, board.aniWolf, board.aniGorilla, board.aniBbird, board.aniMummy, hero.armeffect.transform,
				effects.itemeffect.transform, effects.blockeffect.transform, effects.addscoreTextMesh }) {
			Engine.Prefab (prefab.gameObject);
		}
	}

	static void Main () {
		Build ();
		Engine.Frame ();
		string line;
		while (!Engine.quit && (line = Console.ReadLine ()) != null) {
			string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
			string command = words.Length > 0 ? words[0] : "";
			string argument = words.Length > 1 ? words[1] : "";
			int frames;
			if (command == "press") {
				tk2dButton button = Engine.ShownComponents<tk2dButton> ().FirstOrDefault (b => b.messageName == argument);
				if (button == null) {
					Console.WriteLine ("no button shown sends " + argument);
				} else {
					button.Press ();
					Engine.Frame ();
				}
			} else if (command == "hold" || command == "release" || command == "back") {
				if (command == "hold") Engine.Hold ();
				if (command == "release") Engine.Release ();
				if (command == "back") Engine.Back ();
				Engine.Frame ();
			} else if (command == "wait" && int.TryParse (argument, out frames)) {
				for (int i = 0; i < frames && !Engine.quit; i++) Engine.Frame ();
			} else if (command == "look") {
				Console.WriteLine (Engine.Screen () + "\n");
			} else if (command == "quit") {
				break;
			} else if (command != "") {
				Console.WriteLine ("commands: press HANDLER, hold, release, back, wait N, look, quit");
			}
		}
		PlayerPrefs.Save ();
	}
}
