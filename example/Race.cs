// The start: it plays the engine's part. It builds the race scene (scene 2) from the game's own
// classes, runs its frames and turns typed commands into what the engine would deliver; scene 1 is
// the menu, which holds nothing of this project.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>Moves the shard's platform, as its animation does in the game.</summary>
public class Mover : MonoBehaviour
{
	/// <summary>
	/// Moves the platform 0.1 along z in each fixed step. Engine.Frame skips FixedUpdate while
	/// timeScale is 0. A child keeps its offset, so the shard, and a car parented under it, move
	/// along too: 10 frames give +1 in z.
	/// </summary>
	void FixedUpdate() { transform.position = transform.position + Vector3.forward * 0.1f; }
}

public static class Race
{
	const int RaceScene = 2;
	const string Help = "commands: play N, frames N, click NAME, enter|stay|exit OBJECT [rival], hit OBJECT SPEED, fly HEIGHT [OBJECT], spin, app pause|resume|blur|focus";
	/// <summary>
	/// Never reset to null. After a LoadLevel, Engine.Clear marks the manager's object as
	/// destroyed, so game == null holds through the overloaded operator until Build assigns a new
	/// one.
	/// </summary>
	public static GameManager game;
	/// <summary>
	/// Filled by Build before the cars are made, because Car copies them into each carhelper.
	/// </summary>
	static GameObject popup, canvas, submarineControls, carControls;

	public static void Main()
	{
		AndroidPermissionsUsage.Instance.InitiatePermissionsUsage();
		// This only sets loadedLevel and the loading flag. The loop below starts with an empty
		// line, so the first Run executes no command but finishes the menu load and prints it.
		Application.LoadLevel(1);
		// The loop ends when input ends, when ReadLine returns null. Only then are the prefs
		// written to their file.
		for (string line = ""; line != null; line = Console.ReadLine()) Run(line);
		PlayerPrefs.Save();
	}

	/// <summary>Runs one typed command, builds the scene the game asked for, and shows what a player sees.</summary>
	public static void Run(string line)
	{
		// RemoveEmptyEntries makes a blank line, or one with only spaces, an empty array. It runs
		// no command but still loads and shows.
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try
		{
			if (words.Length > 0) Do(words);
		}
		catch (Exception e)
		{
			Console.WriteLine("? " + e.Message + " (" + Help + ")");
		}
		// A command such as play, or a button that calls LoadLevel, leaves the flag set. The scene
		// is built before Show, so the new scene is what gets printed.
		if (Application.isLoadingLevel) Load();
		Show();
	}

	static void Do(string[] w)
	{
		if (w[0] == "play")
		{
			// "play" with no number replays the level already held, for example the one "next"
			// moved on to.
			int level = w.Length > 1 ? int.Parse(w[1]) : LevelManager.Instance.currentLevel.LevelNumber;
			if (level < 0 || level > 11) throw new ArgumentException("levels are 0 to 11");
			LevelManager.Instance.currentLevel.LevelNumber = level;
			Application.LoadLevel(RaceScene);
			return;
		}
		if (w[0] == "frames")
		{
			// A zero or negative count runs no frame. A load started inside a frame is finished by
			// Frame itself, so the remaining frames run in the new scene.
			for (int i = int.Parse(w[1]); i > 0; i--) Frame();
			return;
		}
		if (w[0] == "app")
		{
			// "pause" maps to OnApplicationPause(true) and "blur" to OnApplicationFocus(false), as
			// the engine sends them when the app loses the screen.
			var (message, value) = w[1] switch
			{
				"pause" => ("OnApplicationPause", true),
				"resume" => ("OnApplicationPause", false),
				"blur" => ("OnApplicationFocus", false),
				"focus" => ("OnApplicationFocus", true),
				_ => throw new ArgumentException("app pause|resume|blur|focus"),
			};
			Broadcast(message, value);
			return;
		}
		if (game == null) throw new ArgumentException("no race is loaded: type play N");
		var car = game.Player;
		switch (w[0])
		{
			case "click":
				// Picks the first active object, in creation order, with a behaviour whose own
				// type declares a public parameterless method of that name; an inherited method
				// does not count. SendMessage then calls that name on every behaviour of the
				// object.
				var button = Engine.objects.FirstOrDefault(o => o.activeInHierarchy
					&& o.GetComponents<MonoBehaviour>().Any(b => b.GetType().GetMethod(w[1], Type.EmptyTypes)?.DeclaringType == b.GetType()));
				(button ?? throw new ArgumentException("no button " + w[1])).SendMessage(w[1]);
				break;
			case "enter" or "stay" or "exit":
				// "rival" always means the first of the three enemies.
				var who = w.Length > 2 && w[2] == "rival" ? game.Enemies[0] : car;
				// "enter" becomes "OnTriggerEnter". Child 0 is the Body collider that Vehicle adds
				// before Car adds the helper, so this order of children must stay.
				Find(w[1]).SendMessage("OnTrigger" + char.ToUpper(w[0][0]) + w[0][1..], who.transform.GetChild(0).GetComponent<Collider>());
				break;
			case "hit":
				var target = Find(w[1]);
				var body = car.GetComponent<Rigidbody>();
				// One frame runs at this speed before the collision is delivered, and
				// relativeVelocity is read after that frame, so it carries whatever the frame
				// left.
				body.velocity = car.transform.forward * float.Parse(w[2]);
				Frame();
				// The message goes to the car's behaviours; the hit object is only named in the
				// Collision.
				car.SendMessage("OnCollisionEnter", new Collision { gameObject = target, relativeVelocity = body.velocity });
				break;
			case "fly":
				var surface = Find(w.Length > 2 ? w[2] : "Road");
				var box = surface.GetComponent<Collider>() ?? throw new ArgumentException(surface.name + " has no surface");
				// Puts the car's origin the given height above the surface's top. The road is
				// centred at y -0.5 with height 1, so "fly 20" sets y to -0.5 + 0.5 + 20 = 20.
				car.transform.position = surface.transform.position + Vector3.up * (box.size.y / 2 + float.Parse(w[1]));
				break;
			case "spin":
				// Stands for the spin animation starting; the stub's Animation is only its enabled
				// flag.
				car.GetComponent<Animation>().enabled = true;
				break;
			default:
				throw new ArgumentException("unknown command " + w[0]);
		}
	}

	/// <summary>
	/// Inactive objects, such as the checkpoints not yet reached, cannot be named.
	/// </summary>
	static GameObject Find(string name) => GameObject.Find(name) ?? throw new ArgumentException("no active object " + name);

	/// <summary>A message that the engine sends to every active object.</summary>
	static void Broadcast(string message, object value = null)
	{
		// ToList takes a snapshot first, so handlers that activate, make or destroy objects do not
		// change the sequence being walked.
		foreach (var o in Engine.objects.Where(o => o.activeInHierarchy).ToList()) o.SendMessage(message, value);
	}

	static void Frame()
	{
		// One 1/60 s step, scaled by timeScale inside Engine.Frame. At timeScale 0, time stands
		// still and FixedUpdate is skipped, but Update still runs.
		Engine.Frame(1 / 60f);
		if (Application.isLoadingLevel) Load();
	}

	static void Load()
	{
		// The menu, scene 1, builds nothing. Engine.Awake then gives Awake and OnEnable to the
		// active objects in creation order; inactive ones wait for SetActive.
		Application.isLoadingLevel = false;
		if (Application.loadedLevel == RaceScene) Build();
		Engine.Awake();
	}

	static void Show()
	{
		// OnGUI is sent once per command, so a GUI.Label prints its text once in each Show.
		Broadcast("OnGUI");
		if (game == null)
		{
			Console.WriteLine($"scene {Application.loadedLevel} (menu), level {LevelManager.Instance.currentLevel.LevelNumber} held: type play N");
			return;
		}
		var car = game.Player;
		var body = car.GetComponent<Rigidbody>();
		var dialogs = new[] { game.WinDailog, game.LoseDailog, game.PauseDialog, game.EnjoyingGame, game.Mail, game.RateUs }.Where(d => d.activeSelf).Select(d => d.name);
		// The prefab was taken out of the scene list, so only instances placed in the scene count
		// as popups.
		var popups = GameObject.FindGameObjectsWithTag("text").Select(p => p.GetComponent<Text>().text);
		Console.WriteLine($"scene {Application.loadedLevel}, level {GameManager.level}: {game.te1.text} / {game.te2.text} | time {Time.timeScale} | dialogs: {string.Join(" ", dialogs)} | stars {game.Stars.Count(s => s.activeSelf)} | popups: {string.Join(", ", popups)}");
		Console.WriteLine($"car {car.name} at {car.transform.position} on {car.transform.root.gameObject.name}, velocity {body.velocity}, mass {body.mass}, kinematic {body.isKinematic}, gravity {body.useGravity}, "
			+ $"switch {car.GetComponent<gravitySwitch>().enabled}, angular drag {body.angularDrag}, {(car.GetComponent<RCC_CarControllerV3>().enabled ? "car" : "submarine")} controls | indicators {game.GameIndicators.activeSelf}, sound {(game.GPSounds.mute || AudioListener.pause ? "off" : "on")}");
	}

	/// <summary>
	/// The object starts at the origin, and SetParent keeps the world position, so a child built
	/// here sits at its parent's origin only if the parent is still there.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, bool active = true, string tag = "Untagged")
	{
		var o = new GameObject(name) { tag = tag };
		o.transform.SetParent(parent?.transform);
		o.SetActive(active);
		return o;
	}

	static T Make<T>(string name, bool active = true) where T : Component, new() => Make(name, null, active).AddComponent<T>();
	/// <summary>
	/// Numbered from 1 and inactive, for example Star1 to Star3.
	/// </summary>
	static GameObject[] Make(string name, int count) => Enumerable.Range(1, count).Select(i => Make(name + i, null, false)).ToArray();

	static GameObject Marker(string name, float x)
	{
		var o = Make(name);
		o.transform.position = new Vector3(x, 1, 0);
		return o;
	}

	/// <summary>
	/// The root starts inactive, so its scripts stay asleep until the game activates the car. The
	/// Body child is a 2 by 1 by 4 box on the root's position.
	/// </summary>
	static GameObject Vehicle(string name, string tag)
	{
		var car = Make(name, null, false, tag);
		Make(name + "Body", car).AddComponent<Collider>().size = new Vector3(2, 1, 4);
		return car;
	}

	static GameObject Car(string name)
	{
		// Both cars share the Player tag; Build's starting mass and frozen rotation are what car
		// mode on the road changes.
		var car = Vehicle(name, "Player");
		var body = car.AddComponent<Rigidbody>();
		(body.mass, body.freezeRotation) = (1000, true);
		car.AddComponent<Animation>().enabled = false;
		car.AddComponent<gravitySwitch>().enabled = false;
		car.AddComponent<RCC_CarControllerV3>().enabled = false;
		car.AddComponent<ShipController>();
		car.AddComponent<test>();
		car.AddComponent<GlassBreaker>();
		// The helper sits under the body, so its ray down does not start inside the car's own box.
		var helper = Make(name + "Helper", car).AddComponent<carhelper>();
		// The body's box reaches 0.5 below the car's origin, so the helper at -0.6 is 0.1 under
		// it. Set before the car is placed, this offset then moves with the car.
		helper.transform.position = new Vector3(0, -0.6f, 0);
		(helper.appeartext, helper.Canvass, helper.SubmarineControls, helper.carControls, helper.jump) = (popup, canvas, submarineControls, carControls, true);
		return car;
	}

	static GameObject Rival(int number)
	{
		var car = Vehicle("Rival" + number, "CarAI");
		car.AddComponent<RCC_AICarController>();
		return car;
	}

	static UnityEvent Report(InvokeEventsOnEnable panel, string eventName)
	{
		var e = new UnityEvent();
		// The listener captures the panel, so each Invoke reports through that same component.
		e.AddListener(() => panel.ReportDesignEvent(eventName));
		return e;
	}

	/// <summary>The race scene, every object that GameManager and the track need, in its state before Awake.</summary>
	static void Build()
	{
		// Made first, so the manager is first in the scene list and its Awake runs before the
		// others'.
		var manager = Make("GameManager");
		game = manager.AddComponent<GameManager>();
		manager.AddComponent<gameplay>();
		manager.AddComponent<AppPaused>();
		Make<ConsentAvailability>("PrivacyButton").PrivacyPolicyURL = "https://studio.example/privacy";
		canvas = Make("Canvas");
		submarineControls = Make("SubmarineControls", canvas);
		carControls = Make("CarControls", canvas, false);
		popup = Make("Popup", tag: "text");
		popup.AddComponent<Text>();
		// The popup is kept only as the statics' reference, a template for instances.
		Engine.objects.Remove(popup); // a prefab is an asset, outside the scene

		game.P1 = Car("P1");
		game.P2 = Car("P2");
		game.Enemies = new[] { Rival(1), Rival(2), Rival(3) };
		game.EnemiesPos = Enumerable.Range(1, 6).Select(i => Marker("RivalStart" + i, 10 * i)).ToArray();
		game.PlayerPos = new[] { Marker("PlayerStart1", 0), Marker("PlayerStart2", -10) };
		game.Paths = Make("Path", 2);
		game.waypointsContainer = Make("Waypoints", 2).Select(o => o.AddComponent<RCC_AIWaypointsContainer>()).ToArray();
		game.Cam = Make("Camera", null, false);
		game.Cam.AddComponent<RCC_Camera>();
		// Nine inactive objects, 3 to 11 in their names, assigned in order to the nine level
		// fields.
		var l = Enumerable.Range(3, 9).Select(i => Make("Level" + i, null, false)).ToArray();
		(game.Level4, game.level42, game.level43, game.level44, game.level45, game.level5, game.level6, game.level7, game.level8) = (l[0], l[1], l[2], l[3], l[4], l[5], l[6], l[7], l[8]);
		game.te1 = Make<Text>("Objective1");
		game.te2 = Make<Text>("Objective2");
		var d = new[] { "WinDialog", "LoseDialog", "PauseDialog", "EnjoyingGame", "Mail", "RateUs" }.Select(n => Make(n, null, false)).ToArray();
		(game.WinDailog, game.LoseDailog, game.PauseDialog, game.EnjoyingGame, game.Mail, game.RateUs) = (d[0], d[1], d[2], d[3], d[4], d[5]);
		var panel = game.WinDailog.AddComponent<InvokeEventsOnEnable>();
		panel.eventsOnEnable = Report(panel, "UI-Win Panel-Shown");
		panel.eventsOnDisable = Report(panel, "UI-Win Panel-Hidden");
		game.Stars = Make("Star", 3);
		game.GameIndicators = Make("GameIndicators");
		game.aud = Make<AudioSource>("ButtonSounds");
		game.GPSounds = Make<AudioSource>("GameplaySounds");
		game.OnButtonClick = new AudioClip { name = "ButtonClick" };

		// A 1000 by 1 by 1000 box centred at y -0.5, so its top is y 0 and it spans x -500 to 500.
		var road = Make("Road", tag: "CarMode");
		road.AddComponent<Collider>().size = new Vector3(1000, 1, 1000);
		road.transform.position = new Vector3(0, -0.5f, 0);
		var checkpoints = Make("Checkpoints");
		// The chain is built from the last checkpoint back, so each Next already exists. Only
		// CheckPoint1 starts active, and only the last one knows the manager.
		var last = Make("CheckPoint3", checkpoints, false).AddComponent<CheckPointHandler>();
		(last.isLast, last.Game) = (true, game);
		var second = Make("CheckPoint2", checkpoints, false).AddComponent<CheckPointHandler>();
		second.Next = last.gameObject;
		Make("CheckPoint1", checkpoints).AddComponent<CheckPointHandler>().Next = second.gameObject;
		Make<gravityhold>("GravityZone");
		Make<GravitySwitchPoint>("GravitySwitch");
		Make<bounce>("BouncePad");
		var glass = Make<BreakGlass>("Glass");
		(glass.SlowdownCoefficient, glass.BreakByVelocity, glass.BreakVelocity, glass.BreakByImpulse, glass.BreakImpulse) = (0.5f, true, 30, true, 20000);
		var platform = Make("Platform");
		platform.AddComponent<Animation>().enabled = false;
		platform.AddComponent<Mover>();
		Make("Shard", platform, tag: "Shard").AddComponent<Collider>().size = new Vector3(10, 1, 10);
		// The platform is moved after its shard is attached, so the shard follows it to x 2000,
		// outside the road's box.
		platform.transform.position = new Vector3(2000, 0, 0);
	}
}
