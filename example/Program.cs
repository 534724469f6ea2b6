// Example host: does the Unity engine's part for the game's scripts, and no more. It builds the four
// scenes out of the game's classes, as the Unity scenes would hold them, runs frames, and takes typed
// commands, one a line, as a player's clicks and touches.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// One briefing per level, level 1 first; GamePlay gives GameManager.MSg a copy, and the tests
	/// expect entry 0 in the Msg text when level 1 starts.
	/// </summary>
	static readonly string[] briefings =
	{
		"Drive the patient to the hospital.",
		"Pick up the medic, then reach the hospital.",
		"Pick up the cat, then reach the vet.",
		"Pick up the girl and bring her along.",
		"Pick up the boy and bring him along.",
		"Pick up the doctor and bring him along.",
		"Find the van in the traffic.",
		"Catch up with the van.",
		"Stop the van before time runs out.",
		"Reach the van one last time.",
	};

	/// <summary>
	/// Seconds to play for levels 1 to 10, in the same order as the briefings; the countdown lowers
	/// a copy of these, and 125.72 seconds shows as 2:05 in the tests.
	/// </summary>
	static readonly float[] times = { 120, 150, 150, 180, 180, 180, 200, 200, 220, 240 };

	public static void Main()
	{
		Start();
		// Reads until input ends or Application.Quit sets Engine.quit, so a quit in one command
		// keeps every later line from running.
		for (string line; !Engine.quit && (line = Console.ReadLine()) != null;)
		{
			try
			{
				Command(line);
			}
			catch (Exception e)
			{
				// A bad command (unknown word, object, component, field or number) is printed and
				// the loop goes on; exceptions inside script methods are already printed by
				// Engine.Guard and do not reach here.
				Console.WriteLine("cannot do '" + line + "': " + e.Message);
			}
		}
	}

	/// <summary>
	/// Registers the scenes and loads Splash.
	/// </summary>
	public static void Start()
	{
		Engine.AddScene("Splash", Splash);
		Engine.AddScene("MainMenu", MainMenu);
		Engine.AddScene("Loading", Loading);
		Engine.AddScene("GamePlay", GamePlay);
		SceneManager.LoadScene("Splash");
		// LoadScene only records the scene name; this EndFrame builds Splash at once, so its
		// objects exist before the first command.
		Engine.EndFrame();
	}

	public static void Command(string line)
	{
		// Words are split on spaces with empty ones dropped, so no argument can hold a space.
		var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0)
			return;
		switch (w[0])
		{
			case "wait":
				// Runs whole 0.02 s frames: "wait 1.1" gives Math.Round(55) = 55 frames, while
				// "wait 0.01" rounds to none; a quit stops the rest.
				for (var frames = Math.Round(Number(w[1]) / 0.02); frames > 0 && !Engine.quit; frames--)
					Engine.Frame(0.02f);
				break;
			case "send":
				// Start runs first for anything not yet started, such as a scene the last command
				// loaded, so the input reaches scripts that are set up.
				Engine.StartAll();
				// At most one argument word, which SendMessage converts to the method's parameter
				// type, as in "send GameManager DamagingCar 0.6".
				Find(w[1]).SendMessage(w[2], w.Length > 3 ? w[3] : null);
				break;
			case "touch":
				Engine.StartAll();
				var a = Find(w[1]);
				var b = Find(w[2]);
				// Each side gets OnTriggerEnter with the other's Collider; an object without the
				// handler stays silent.
				a.SendMessage("OnTriggerEnter", b.GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
				b.SendMessage("OnTriggerEnter", a.GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
				break;
			case "move":
				// Sets the world position; under a parent the local position is worked out from
				// the parent's.
				Find(w[1]).transform.position = new Vector3(Number(w[2]), Number(w[3]), Number(w[4]));
				break;
			case "set":
				// The component is matched by its short type name and the field must be public;
				// "set Bot NavMeshAgent speed 10000" stores 10000 as a float, parsed with the
				// invariant culture.
				var component = Find(w[1]).GetComponent(w[2]) ?? throw new ArgumentException("no component " + w[2]);
				var field = component.GetType().GetField(w[3]) ?? throw new ArgumentException("no field " + w[3]);
				field.SetValue(component, Convert.ChangeType(w[4], field.FieldType, CultureInfo.InvariantCulture));
				break;
			case "show":
				// Only scene roots not kept across loads are listed, so objects under
				// DontDestroyOnLoad are left out.
				foreach (var root in Engine.SceneRoots.ToList())
					Show(root.transform, "");
				break;
			default:
				throw new ArgumentException("no such command");
		}
		// Ends the frame so a scene load the command asked for happens before the next command;
		// "send GameManager BtnReplay" thus prints the GamePlay line itself.
		Engine.EndFrame();
	}

	static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	/// <summary>
	/// Only active objects count, so "send Level3 MissionDone" fails unless level 3 is the active
	/// mission object.
	/// </summary>
	static GameObject Find(string name) => Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy) ?? throw new ArgumentException("no active object " + name);

	static void Show(Transform t, string indent)
	{
		var o = t.gameObject;
		// An inactive object is printed with none of its children, even active ones.
		if (!o.activeSelf)
			return;
		var text = o.GetComponent<Text>();
		var image = o.GetComponent<Image>();
		var button = o.GetComponent<Button>();
		// Image alpha is the colour's alpha times the canvas renderer's, so both a DOFade and a
		// CrossFadeAlpha show in it.
		Console.WriteLine(indent + o.name
			+ (text != null ? " text \"" + text.text + "\"" : "")
			+ (image != null ? string.Format(CultureInfo.InvariantCulture, " fill {0:0.00} alpha {1:0.00}", image.fillAmount, image.color.a * image.canvasRenderer.GetAlpha()) : "")
			+ (button != null ? " interactable " + button.interactable : ""));
		foreach (Transform child in t)
			Show(child, indent + "  ");
	}

	/// <summary>
	/// The parent is set before SetActive; while a scene is built Wake does nothing, so Awake for
	/// these objects comes only after the whole scene exists, from EndFrame.
	/// </summary>
	static GameObject New(string name, GameObject parent = null, bool active = true, params Type[] components)
	{
		var o = new GameObject(name, components);
		if (parent != null)
			o.transform.parent = parent.transform;
		o.SetActive(active);
		return o;
	}

	static GameObject Trigger(string name, string tag, GameObject parent = null, bool active = true)
	{
		// A Collider for touch to pass to the other side, and a tag that several objects share,
		// such as every vehicle tagged Vehicle.
		var o = New(name, parent, active, typeof(Collider));
		o.tag = tag;
		return o;
	}

	static AudioClip Clip(string name) => new AudioClip { name = name };

	static void Splash()
	{
		New("SplashScreen", null, true, typeof(SplashScreen));
		// AdManager is kept across loads; after a second start the tests find only one.
		New("AdManager", null, true, typeof(AdManager));
	}

	static void MainMenu()
	{
		// The menu scripts share one object, so "send Canvas ..." reaches CanvasMenu and
		// PlayerSelection handlers alike; only the MainMenu panel starts active.
		var canvas = New("Canvas", null, true, typeof(AudioSource), typeof(CanvasMenu), typeof(PlayerSelection));
		var menu = canvas.GetComponent<CanvasMenu>();
		var players = canvas.GetComponent<PlayerSelection>();
		menu.buttonSound = Clip("button");
		menu.dailMainMenu = New("MainMenu", canvas);
		menu.dailExit = New("Exit", canvas, false);
		menu.dailLevelSelection = New("LevelSelection", canvas, false, typeof(LevelSelection));
		players.dailPlayerSelection = New("PlayerSelection", canvas, false);
		menu.loading = players.loading = New("LoadingPanel", canvas, false);
		var selection = menu.dailLevelSelection.GetComponent<LevelSelection>();
		selection.dailLevelSelection = menu.dailLevelSelection;
		selection.disabletrophy = new Sprite { name = "disabletrophy" };
		// Ten level buttons, each with a _lock and an Image child that the selection screen shows
		// or hides by saved progress.
		selection.Levels = Enumerable.Range(1, 10).Select(i =>
		{
			var button = New("Level" + i, menu.dailLevelSelection, true, typeof(Button));
			New("_lock", button);
			New("Image", button, true, typeof(Image));
			return button.GetComponent<Button>();
		}).ToArray();
	}

	static void Loading()
	{
		var loading = New("Loading", null, true, typeof(Loading)).GetComponent<Loading>();
		loading.fillImag = New("Fill", loading.gameObject, true, typeof(Image)).GetComponent<Image>();
		loading.fillImag.fillAmount = 0;
	}

	static void GamePlay()
	{
		var root = New("GameManager", null, true, typeof(AudioSource), typeof(GameManager));
		var game = root.GetComponent<GameManager>();
		game.horn = Clip("horn");
		game.siren = Clip("siren");
		game.btnSound = Clip("button");
		game.dailPause = New("Pause", root, false);
		game.dailGamePlay = New("GamePlay", root);
		game.m_text = New("Timer", game.dailGamePlay, true, typeof(Text)).GetComponent<Text>();
		game.dailGameOver = New("GameOver", root, false);
		game.dialLevelComplete = New("LevelComplete", root, false);
		game.nextBtn = New("Next", game.dialLevelComplete);
		game.pnWait = New("Wait", root, true, typeof(Image));
		game.pnSetting = New("Setting", root, false);
		// Naming RectTransform among the types makes the object's transform a RectTransform, so
		// this cast holds.
		game.msnPanel = (RectTransform)New("MsnPanel", root, true, typeof(RectTransform)).transform;
		game.gameMsgs = New("Msg", game.msnPanel.gameObject, true, typeof(Text)).GetComponent<Text>();
		game.hrnBtn = New("Horn", root);
		game.sirenBtn = New("Siren", root);
		// ToArray gives GameManager its own copies, so the countdown and test edits never change
		// the static arrays for the next load.
		game.MSg = briefings.ToArray();
		game.m_leftTime = times.ToArray();

		// An inactive parent keeps the Car, Bus and Van templates from running or being found;
		// Instantiate copies them with no parent, so the clones are active.
		var prefabs = New("Prefabs", null, false);
		var traffic = New("Traffic", null, true, typeof(AIContoller)).GetComponent<AIContoller>();
		traffic.vehiclesPrefabs = new[] { Trigger("Car", "Vehicle", prefabs), Trigger("Bus", "Vehicle", prefabs) };
		var van = Trigger("Van", "Vehicle", prefabs);
		var levels = New("LevelManager", null, true, typeof(LevelManager)).GetComponent<LevelManager>();
		levels.TestLevel = 1;
		levels.Levels = Enumerable.Range(1, 10).Select(i =>
		{
			// Ten inactive mission levels with Mission values 0 to 9, level i getting i - 1.
			var level = New("Level" + i, levels.gameObject, false, typeof(MissionAI));
			var mission = level.GetComponent<MissionAI>();
			mission.mission = (Mission)(i - 1);
			if (i == 3)
				mission.MissionObject = New("Patient", level, false);
			// Levels 7 to 10 point at the traffic and the van; in level 7 the tests see only Van
			// clones.
			if (i >= 7)
			{
				mission.MissionObject = traffic.gameObject;
				mission.MissionOtherObject = van;
			}
			return level;
		}).ToArray();

		var player = Trigger("Player", "Player");
		var collision = player.AddComponent<PlayerCollision>();
		player.AddComponent<FlyBehaviour>();
		Trigger("Point", "Point");
		// Range(2, 6) gives Point2 to Point7, inactive goals handed to levels 2 to 7 in that
		// order.
		var points = Enumerable.Range(2, 6).Select(i => Trigger("Point" + i, "Point", null, false)).ToArray();
		collision.level2CompPoint = points[0];
		collision.level3CompPoint = points[1];
		collision.level4CompPoint = points[2];
		collision.level5CompPoint = points[3];
		collision.level6CompPoint = points[4];
		collision.level7CompPoint = points[5];
		collision.level2Medic = New("Medic", null, false);
		collision.level3Cat = New("Cat", null, false);
		collision.level4Girl = New("Girl", null, false);
		collision.level5Boy = New("Boy", null, false);
		collision.level6Doctor = New("Doctor", null, false);
		collision.level7BoyGril = New("BoyGirl", null, false);
		Trigger("MedicPoint", "MedicPoint");
		Trigger("CatPoint", "CatPoint");
		// These pick-ups sit under a stop object, which picking them up hides; MedicPoint and
		// CatPoint have no parent and are destroyed instead.
		Trigger("GirlPoint", "GirlPoint", New("GirlStop"));
		Trigger("BoyPoint", "BoyPoint", New("BoyStop"));
		Trigger("DrPoint", "DrPoint", New("DrStop"));
		Trigger("Vehicle", "Vehicle");
		New("Finish", null, true, typeof(Collider), typeof(Animator), typeof(MeshRenderer), typeof(LevelComplete));
		// Only the Player tag ends the game here; the Vehicle trigger touching the water does
		// nothing.
		New("Water", null, true, typeof(Collider), typeof(GameOver)).GetComponent<GameOver>().tags = new[] { "Player" };
		New("Bot", null, true, typeof(NavMeshAgent), typeof(bl_RandomBot));
		var world = (RectTransform)New("WorldSpace", null, true, typeof(RectTransform), typeof(bl_WorldSpace)).transform;
		// A 4 by 3 rect at (1, 0, 2); the tests expect its gizmo cube there with size (4, 2, 3).
		world.sizeDelta = new Vector2(4, 3);
		world.localPosition = new Vector3(1, 0, 2);
	}
}
