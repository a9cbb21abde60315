// The example host: does the engine's part for the game on the engine stand-in in stubs/. It builds
// the scenes "Title", "Main" and "About" in code (sprites and sounds are blank named placeholders),
// loads "Title", runs frames of 1/60 s and reads commands on standard input, one a line:
// wait SECONDS, click X Y, rclick X Y (at a world point), key NAME, show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// One frame's length in seconds. A wait of S seconds becomes round(S / frameTime) frames, so
	/// wait 0.55 runs 33 frames.
	/// </summary>
	public const float frameTime = 1f / 60f;

	public static void Main()
	{
		Start();
		string line;
		// Quit is tested before reading, so no further line is consumed once a frame has called
		// Application.Quit, which sets Engine.quit.
		while (!Engine.quit && (line = Console.ReadLine()) != null)
			Do(line);
	}

	public static void Start()
	{
		Engine.AddScene("Title", Title);
		Engine.AddScene("Main", MainScene);
		Engine.AddScene("About", About);
		Engine.quit = false;
		// Load builds the scene at once and runs no frame, so the first scene line is printed
		// here. Frame reports only later changes.
		Engine.Load("Title");
		Console.WriteLine("scene Title");
	}

	public static void Do(string line)
	{
		// A command missing its arguments throws IndexOutOfRangeException, and a bad number throws
		// FormatException. Neither is caught here, so Main ends on it.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return;
		switch (words[0])
		{
			case "wait":
				// Counts down whole frames and stops early if one of them quits. A wait below half
				// a frame, such as 0.005 s (0.3 frames), runs none.
				for (int i = (int) Math.Round(Number(words[1]) / frameTime); i > 0 && !Engine.quit; i--)
					Frame();
				break;
			case "click":
			case "rclick":
				// Button 0 is the left button and 1 the right. The world point is mapped to pixels
				// through the first camera. In Main, with the camera at (8, 4.5), size 4.5 and a
				// full 1920 by 1080 view, click 4.5 4.5 presses at pixel (540, 540). The press
				// lasts one frame, so exactly one frame runs.
				Input.Press(words[0] == "click" ? 0 : 1, Camera.main.WorldToScreenPoint(new Vector3(Number(words[1]), Number(words[2]), 0)));
				Frame();
				break;
			case "key":
				// The name must match a KeyCode member exactly, case included. Any other name
				// throws ArgumentException.
				Input.Press((KeyCode) Enum.Parse(typeof(KeyCode), words[1]));
				Frame();
				break;
			case "show":
				Show();
				break;
			default:
				Console.WriteLine("unknown command: " + line);
				break;
		}
	}

	static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

	static void Frame()
	{
		// A load requested during the frame happens at its end, so comparing the scene name before
		// and after catches every change.
		string scene = Engine.scene;
		Engine.Frame(frameTime);
		if (Engine.scene != scene)
			Console.WriteLine("scene " + Engine.scene);
	}

	static void Show()
	{
		// Only live objects are listed, because templates put aside with Engine.Keep are not in
		// Engine.objects. Newlines are escaped so each text stays on one output line.
		foreach (GameObject o in Engine.objects)
		{
			SpriteRenderer r = o.GetComponent<SpriteRenderer>();
			if (r != null && r.sprite != null)
				Console.WriteLine("sprite " + o.name + " at " + o.transform.position + " alpha " + r.color.a + " " + r.sprite.name);
			Text t = o.GetComponent<Text>();
			if (t != null)
				Console.WriteLine("text " + o.name + ": " + t.text.Replace("\n", "\\n"));
		}
	}

	// Scene building.

	static GameObject Make(string name, float x = 0, float y = 0, float z = 0, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		// The parent is set before the position, so x, y and z are world coordinates. ForecastBar
		// at (-100, -99.4, 2), under the event at (-100, -100, 2), gets local position (0, 0.6,
		// 0).
		if (parent != null)
			go.transform.parent = parent.transform;
		go.transform.position = new Vector3(x, y, z);
		return go;
	}

	static SpriteRenderer Art(GameObject go, string sprite, float alpha = 1f)
	{
		SpriteRenderer r = go.AddComponent<SpriteRenderer>();
		r.sprite = new Sprite { name = sprite };
		r.color = new Color(1, 1, 1, alpha);
		return r;
	}

	static AudioClip Sound(string name) { return new AudioClip { name = name }; }

	static Text Label(string name, string text)
	{
		Text t = Make(name).AddComponent<Text>();
		t.text = text;
		return t;
	}

	static void Animation(GameObject go, string name, float rate, bool loop, params string[] frames)
	{
		SpriteAnimationScript a = go.AddComponent<SpriteAnimationScript>();
		a.animationName = name;
		a.rate = rate;
		a.loop = loop;
		// With loop set, a loopTimes of 0 makes ShowFrame repeat the frames without end.
		a.loopTimes = 0;
		// Each frame gets its own Sprite with the given name. The first animation added to an
		// object is the one SpriteAnimationManagerScript.Start plays.
		a.sprites = frames.Select(f => new Sprite { name = f }).ToArray();
	}

	static void MakeClickable(GameObject go, string nickname, float width = 1, float height = 1)
	{
		go.AddComponent<Clickable>().nickname = nickname;
		// The box is width by height by 1 around the object's position. The map's 16 by 9 box at
		// (8, 4.5) covers the board from (0, 0) to (16, 9).
		go.AddComponent<BoxCollider>().size = new Vector3(width, height, 1);
	}

	static Camera AddCamera(float x, float y)
	{
		Camera camera = Make("Main Camera", x, y, -10).AddComponent<Camera>();
		// An orthographic size of 4.5 shows 9 world units of height, and 16 of width at 16:9. The
		// Main camera at (8, 4.5) therefore frames exactly the board.
		camera.orthographicSize = 4.5f;
		return camera;
	}

	// The popup template: WelcomeScript types its text; icons are its children.
	static GameObject Popup(string name)
	{
		// Callers put the result aside with Engine.Keep and store it in a wsPrefab field.
		GameObject popup = Make(name);
		popup.AddComponent<WelcomeScript>();
		popup.AddComponent<AudioSource>();
		return popup;
	}

	// Blocks of a data file, separated by blank lines.
	static string[] Data(string file)
	{
		// Files are read from a data folder beside the program. Stripping carriage returns lets
		// Windows line endings split on blank lines too. A missing file throws.
		string text = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", file)).Replace("\r", "");
		return text.Split("\n\n", StringSplitOptions.RemoveEmptyEntries).Select(b => b.Trim()).ToArray();
	}

	static void Title()
	{
		AddCamera(0, 0);
		Art(Make("Logo", 0, 1), "logo").gameObject.AddComponent<TitleScrollScript>();
		Text prompt = Label("StartText", "CLICK TO START - RIGHT CLICK: ABOUT");
		prompt.gameObject.AddComponent<AudioSource>();
		prompt.gameObject.AddComponent<StartingTextScript>();
	}

	static void About()
	{
		AddCamera(0, 0);
		Label("AboutText", "Forecast disasters from 2016 to 2035 and send heroes to prepare for them.\nClick to return.").gameObject.AddComponent<AboutScript>();
	}

	// The board is 16 by 9 cells from (0, 0); heroes stand above events, events above the map.
	static void MainScene()
	{
		AddCamera(8, 4.5f).gameObject.AddComponent<AspectAdaptor>();
		GameObject map = Make("Map", 8, 4.5f, 0);
		Art(map, "map");
		MakeClickable(map, "Map", 16, 9);

		GameObject popup = Popup("Popup");
		// Kept templates stay out of Engine.objects, so their scripts get no Start or Update, and
		// Load does not destroy them.
		Engine.Keep(popup);
		GameObject ending = Make("Ending");
		ending.AddComponent<EndingScript>();
		ending.AddComponent<AudioSource>();
		Engine.Keep(ending);
		GameObject fail = Make("FailMarker", 0, 0, 1);
		Art(fail, "fail");
		fail.AddComponent<SelfDestructScript>().timer = 2f;
		Engine.Keep(fail);

		// The event template sits off the board at (-100, -100). Its two bars are children 0.6 and
		// 0.7 above it, and Keep on the event also removes them.
		GameObject evt = Make("Event", -100, -100, 2);
		Art(evt, "forecast_0");
		Animation(evt, "Forecast", 4, true, "forecast_0", "forecast_1");
		Animation(evt, "Exclamation", 8, false, "exclamation_0", "exclamation_1", "exclamation_2");
		evt.AddComponent<SpriteAnimationManagerScript>();
		evt.AddComponent<AudioSource>();
		MakeClickable(evt, "Event");
		EventManagerScript ems = evt.AddComponent<EventManagerScript>();
		ems.createSound = Sound("create");
		ems.winSound = Sound("win");
		ems.failSound = Sound("fail");
		ems.failPrefab = fail;
		Art(Make("ForecastBar", -100, -99.4f, 2, evt), "forecast_bar").gameObject.AddComponent<_Mono>();
		Art(Make("PreparationBar", -100, -99.3f, 2, evt), "preparation_bar").gameObject.AddComponent<_Mono>();
		Engine.Keep(evt);

		GameObject menu = Make("Menu", 17, 4.5f, 1);
		Art(menu, "menu_panel");
		ScrollingTextScript scroll = Make("MenuScroll").AddComponent<ScrollingTextScript>();
		scroll.gameObject.AddComponent<AudioSource>();
		scroll.menuText = Label("MenuText", string.Empty);
		scroll.menuFinishedText = Label("MenuFinishedText", string.Empty);
		menu.AddComponent<MenuScript>().menuText = scroll.menuText;

		Text fps = Label("FpsText", string.Empty);
		fps.gameObject.AddComponent<FpsDisplay>().fpsText = fps;
		Make("SuccessMessageManagerScript").AddComponent<SuccessMessageScript>();

		GameObject fires = Make("Fires");
		fires.AddComponent<FireGroupScript>().year = 2021;
		for (int i = 0; i < 3; i++)
			Art(Make("Fire", 9 + i * 0.3f, 7.5f, 1, fires), "fire", 0).gameObject.AddComponent<FireScript>();
		GameObject flood = Make("FloodedCoast", 14, 1, 1);
		Art(flood, "flooded_coast", 0);
		flood.AddComponent<WorldChangeScript>().startingYear = 2027;

		GamePlayManagerScript game = Make("GamePlayManager").AddComponent<GamePlayManagerScript>();
		game.yearText = Label("YearText", string.Empty);
		game.menuText = scroll;
		game.events = new List<EventManagerScript>();
		// Heroes keep the file's block order, so characters[0] is the first block's hero.
		game.characters = Data("heroes.txt").Select(Hero).ToList();
		string[] hints = Data("hints.txt");
		game.tutorialEventTitles = hints.Select(h => h.Split('\n')[0]).ToArray();
		// A hint's first line is its title and the rest is its text. For a one-line hint IndexOf
		// gives -1, so Substring(0) makes its text the whole block.
		game.tutorialEvents = hints.Select(h => h.Substring(h.IndexOf('\n') + 1)).ToArray();
		game.wsPrefab = popup;
		game.endingObject = ending;
		game.dimScreen = Art(Make("DimScreen", 8, 4.5f, 5), "dim", 0).gameObject.AddComponent<_Mono>();
		game.endingFadeInObjs = new _Mono[] { Art(Make("EndingScreen", 8, 4.5f, 6), "ending", 0).gameObject.AddComponent<_Mono>() };
		game.welcomeText = Label("WelcomeText", string.Empty);
		game.welcomeContinueText = Label("WelcomeContinueText", string.Empty);

		EventTrackerScript tracker = Make("EventTracker").AddComponent<EventTrackerScript>();
		tracker.events = Data("events.txt");
		tracker.eventPrefab = evt;
	}

	// A hero from a block "name---field---year,month---x,y---description---welcome text".
	static CharacterManagerScript Hero(string block)
	{
		// A block with fewer than six parts throws IndexOutOfRangeException. A field not spelled
		// exactly as a Fields member throws ArgumentException, and a non-numeric date or cell
		// throws FormatException.
		string[] items = block.Split("---");
		string[] date = items[2].Split(','), cell = items[3].Split(',');
		// Art names are the hero's name in lower case: Rick uses rick_idle_0, rick_portrait and so
		// on.
		string name = items[0], art = name.ToLowerInvariant();
		GameObject go = Make(name, -1000, -1000, 3);
		Art(go, art + "_idle_0");
		// IdleNew is added first, so it is the animation played when the hero starts.
		Animation(go, "IdleNew", 4, true, art + "_idle_0", art + "_idle_1");
		Animation(go, "Idle", 4, true, art + "_old_idle_0", art + "_old_idle_1");
		Animation(go, "Active", 8, true, art + "_active_0", art + "_active_1");
		Animation(go, "Victory", 8, false, art + "_victory_0", art + "_victory_1");
		Animation(go, "Failure", 8, false, art + "_failure_0", art + "_failure_1");
		go.AddComponent<SpriteAnimationManagerScript>();
		go.AddComponent<AudioSource>();
		MakeClickable(go, "Character");
		CharacterManagerScript hero = go.AddComponent<CharacterManagerScript>();
		hero.charName = name;
		hero.field = (GamePlayManagerScript.Fields) Enum.Parse(typeof(GamePlayManagerScript.Fields), items[1]);
		hero.firstYear = int.Parse(date[0]);
		hero.firstMonth = int.Parse(date[1]);
		hero.startingX = int.Parse(cell[0]);
		hero.startingY = int.Parse(cell[1]);
		hero.charDescription = items[4];
		hero.welcome = items[5];
		hero.welcomeSprite = new Sprite { name = art + "_welcome" };
		hero.newStyleSprite = new Sprite { name = art + "_portrait" };
		hero.wsPrefab = Popup(name + "Welcome");
		// The portrait is added before Keep, so the recursive Keep takes it out of Engine.objects
		// along with its popup.
		Art(Make("Portrait", 0, 0, 0, hero.wsPrefab), art + "_welcome").gameObject.AddComponent<_Mono>();
		Engine.Keep(hero.wsPrefab);
		return hero;
	}
}
