// The start's scene: what the engine would load from the level's scene file, built in code. The
// root object holds GameManager and its managers; beside it are the camera rig, one level with its
// vehicles, target and spawn points, the AI spawners on a nav graph, the ground and the sky.
using System;
using UnityEngine;
using Pathfinding;

/// <summary>
/// Build wires one playable level in code, and Run then steps frames and prints. _shownState and
/// _nextHud live on the instance, so they carry over between the Run calls made on one scene.
/// </summary>
public class Scene
{
	/// <summary>
	/// Every spawn point, nav node and the ground box are placed from this height. The ground box
	/// has its centre 1 below it and a height of 2, so its top face lies exactly at Ground.
	/// </summary>
	public const float Ground = 385.35f;
	/// <summary>
	/// The ground box goes on this layer. Each spawner's layer mask takes this layer and the next
	/// one: 1 &lt;&lt; 8 | 1 &lt;&lt; 9 = 768.
	/// </summary>
	const int GroundLayer = 8;

	public GameManager game;
	public MobileSkySystem sky;
	public NavAISpawner pedestrians;
	public NavAISpawner cars;
	/// <summary>
	/// Holds the last state type that was printed, so each state is reported once, even when a
	/// later Run starts while that state is still on. It starts null, so the first frame of the
	/// first Run always prints.
	/// </summary>
	Type _shownState;
	/// <summary>
	/// Holds the game time at which the HUD may print again. It starts at 0, so the first frame
	/// with the HUD showing prints at once.
	/// </summary>
	float _nextHud;

	public static Scene Build()
	{
		Host.Reset();
		Scene scene = new Scene();
		GameObject root = new GameObject("Game");
		// GameRoot looks up GameManager, SoundManager and AdsManager with GetComponent on its own
		// object, so those managers have to be added to this same root.
		root.AddComponent<GameRoot>();
		root.AddComponent<ScoreController>();
		root.AddComponent<SettingsController>();
		root.AddComponent<AdsManager>();
		SoundManager sound = root.AddComponent<SoundManager>();
		sound.source = root.AddComponent<AudioSource>();
		// PlayRandom picks a clip with Random.Range over the array's length, so neither list may
		// be empty.
		sound.ambient = new[] { Named(new AudioClip(), "cb-chatter-1"), Named(new AudioClip(), "cb-chatter-2") };
		sound.startGame = new[] { Named(new AudioClip(), "dispatch-go") };
		// LevelInfo.weather is an index into this array, so the level's weather 1 selects the
		// "Rain" object.
		root.AddComponent<WeatherManager>().weathers = new[] { new GameObject("Clear"), new GameObject("Rain") };
		new GameObject("MiniMap").AddComponent<NJGMap>();
		// Program reaches the rig as Camera.main's parent, so the camera must stay a child of
		// CameraRig and keep the MainCamera tag that Camera.main looks for.
		Add<Camera>("Main Camera", Add<GoatCamera>("CameraRig", null).transform).gameObject.tag = "MainCamera";

		GameManager game = scene.game = root.AddComponent<GameManager>();
		game.uiManager = UI(root.AddComponent<UIManager>());
		game.levelIn = root.AddComponent<LevelManager>();
		game.levelOut = new GameObject("Level").AddComponent<LevelOutput>();
		SpawnController spawn = game.levelOut.gameObject.AddComponent<SpawnController>();
		GameObject driver = Host.MakePrefab(new GameObject("Driver"));
		Animation animation = driver.AddComponent<Animation>();
		animation.AddClip(Named(new AnimationClip(), "maleRun"), "maleRun");
		animation.AddClip(Named(new AnimationClip(), "maleIdle"), "maleIdle");
		// The array is built in the enum's value order, so SpawnController.GetPlayer's index
		// matches the name: Ambulance is 2, and vehicles[2] is the "Ambulance" prefab.
		spawn.vehicles = Array.ConvertAll((PlayerEnum[])Enum.GetValues(typeof(PlayerEnum)), type => Vehicle(type, driver));
		spawn.target = Incident();
		// Only one level is defined, with id 1. CheckLevelPersist matches it by id and needs both
		// spawn points to be non-null. The target spawns 700 along z from the player. Of the
		// backups Program calls, Ambulance is in correctAnswer and Taxi is not.
		game.levelIn.levels = new[] { new LevelPrefs {
			info = new LevelInfo { id = 1, timeLimit = 60f, weather = 1, difficult = DifficultType.Medium },
			PlayerSpawnPoint = Child("PlayerSpawn", null, new Vector3(0f, Ground + 1f, 0f)),
			TargetSpawnPoint = Child("TargetSpawn", null, new Vector3(0f, Ground, 700f)),
			correctAnswer = new[] { PlayerEnum.Ambulance, PlayerEnum.Firetruck },
			spawnController = spawn } };

		BoxCollider ground = Add<BoxCollider>("Ground", null, new Vector3(0f, Ground - 1f, 0f));
		ground.size = new Vector3(4000f, 2f, 4000f);
		ground.gameObject.layer = GroundLayer;
		NavGraph graph = new NavGraph();
		// The grid covers x from -200 to 200 and z from -200 to 1000 in steps of 20, which gives
		// 21 × 61 = 1281 nodes. It spans the player spawn at z 0 and the target at z 700.
		// GetNearest checks every node in a linear scan.
		for(int x = -200; x <= 200; x += 20)
			for(int z = -200; z <= 1000; z += 20)
				graph.nodes.Add(new GraphNode { position = new Vector3(x, Ground, z) });
		new GameObject("Pathfinder").AddComponent<AstarPath>().graphs = new[] { graph };
		game.levelOut.pedestrianSpawner = scene.pedestrians = Spawner("Pedestrian", ScoringObjectType.Pedestrian, 100, new Vector3(1f, 2f, 1f));
		// Pedestrians carry 100 penalty points and cars 250, and their boxes are sized 1×2×1 and
		// 2×2×4.
		game.levelOut.carSpawner = scene.cars = Spawner("Car", ScoringObjectType.Car, 250, new Vector3(2f, 2f, 4f));
		scene.sky = Sky();
		return scene;
	}

	/// <summary>
	/// Runs frames until done, for at most the given seconds of game time, printing what the player
	/// sees: each state change with the sky's GUI and the spawners, and the HUD every ten seconds.
	/// </summary>
	public bool Run(Func<bool> done, Action eachFrame = null, float seconds = 120f)
	{
		float end = Time.time + seconds;
		// done is tested before the timeout, so a condition that already holds returns true
		// without running a single frame.
		while(!done())
		{
			// After a timeout the method returns false with no extra frame, and the caller has to
			// check for that itself.
			if(Time.time > end)
				return false;
			// eachFrame runs before Host.Frame, so input it sets, such as Program's steering,
			// applies to the frame that follows.
			if(eachFrame != null)
				eachFrame();
			Host.Frame();
			Type state = game.state.GetType();
			if(state != _shownState)
			{
				_shownState = state;
				Console.WriteLine("[{0,5:F1}s] state {1} | sky: {2} | pedestrians {3}, cars {4}", Time.time, state.Name,
					string.Join(", ", Host.drawn), Spawned(ScoringObjectType.Pedestrian), Spawned(ScoringObjectType.Car));
			}
			UIManager ui = game.uiManager;
			// The HUD prints only while screen 0 is active and the timer has text, and at most
			// once per 10 seconds of game time.
			if(ui.Screens[0].stateOn.activeSelf && ui.timer.text != null && Time.time >= _nextHud)
			{
				_nextHud = Time.time + 10f;
				Console.WriteLine("[{0,5:F1}s] HUD health {1}, time left {2}, {3} km/h, {4} m to go", Time.time, ui.health.text, ui.timer.text, ui.speed.text, ui.distance.text);
			}
		}
		return true;
	}

	string Spawned(ScoringObjectType type)
	{
		// FindObjectsOfType returns only active objects. Any type other than Car is read against
		// the pedestrian spawner, and "pooled" is the number of children under that spawner's
		// transform.
		int active = Array.FindAll(UnityEngine.Object.FindObjectsOfType<DamageManager>(), spawned => spawned.type == type).Length;
		NavAISpawner spawner = type == ScoringObjectType.Car ? cars : pedestrians;
		return active + " out, " + spawner.transform.childCount + " pooled";
	}

	static T Named<T>(T obj, string name) where T : UnityEngine.Object
	{
		obj.name = name;
		return obj;
	}

	static GameObject Child(string name, Transform parent, Vector3 localPosition = default(Vector3))
	{
		GameObject gameObject = new GameObject(name);
		// With a null parent the object sits at the scene root, so localPosition is also its world
		// position.
		gameObject.transform.parent = parent;
		gameObject.transform.localPosition = localPosition;
		return gameObject;
	}

	static T Add<T>(string name, Transform parent, Vector3 localPosition = default(Vector3)) where T : Component, new()
	{
		return Child(name, parent, localPosition).AddComponent<T>();
	}

	static UIManager UI(UIManager ui)
	{
		// The order here sets the screen indices that GameManager and UIManager use (0 HUD, 1
		// Loading, 2 Briefing, 3 Empty, 4 Failure, 5 Success, 7 Observe), so reordering changes
		// which screen each Show method opens.
		string[] names = { "GameHUD", "Loading", "Briefing", "Empty", "Failure", "Success", "Spare", "Observe" };
		ui.Screens = Array.ConvertAll(names, name => new UIScreen { stateOn = Child(name, ui.transform) });
		Transform hud = ui.Screens[0].stateOn.transform;
		ui.health = Add<UILabel>("Health", hud);
		ui.timer = Add<UILabel>("Timer", hud);
		ui.speed = Add<UILabel>("Speed", hud);
		ui.distance = Add<UILabel>("Distance", hud);
		ui.steerArrows = Child("SteerArrows", hud);
		// Each label is a child of its screen, so it is visible only while ShowScreen has that
		// screen active.
		ui.failReason = Add<UILabel>("FailReason", ui.Screens[4].stateOn.transform);
		ui.score = Add<UILabel>("Score", ui.Screens[5].stateOn.transform);
		ui.description = Add<UILabel>("Description", ui.Screens[7].stateOn.transform);
		ui.clueMarker = Host.MakePrefab(new GameObject("ClueMarker")).AddComponent<Marker3D>();
		// Program finds this marker through its GoatCameraTarget and sends it OnClick.
		ui.clueMarker.gameObject.AddComponent<GoatCameraTarget>();
		return ui;
	}

	static GameObject Vehicle(PlayerEnum type, GameObject driver)
	{
		GameObject vehicle = Host.MakePrefab(new GameObject(type.ToString()));
		vehicle.AddComponent<Rigidbody>();
		vehicle.AddComponent<BoxCollider>().size = new Vector3(2f, 2f, 4f);
		vehicle.AddComponent<Drivetrain>();
		// The adapter is enabled only on the Police vehicle, so the other vehicles do not read the
		// input axes unless something else enables it.
		vehicle.AddComponent<MobileControllerAdapter>().enabled = type == PlayerEnum.Police;
		vehicle.AddComponent<NJGMapItem>();
		Truck truck = vehicle.AddComponent<Truck>();
		truck.driver = driver;
		// The door sits 1.2 to the vehicle's right and 0.5 forward of its origin.
		truck.driverDoor = Child("DriverDoor", vehicle.transform, new Vector3(1.2f, 0f, 0.5f)).transform;
		return vehicle;
	}

	// The incident: a checkpoint around it and clues, one of them inside another clue.
	static GameObject Incident()
	{
		GameObject incident = Host.MakePrefab(new GameObject("Incident"));
		incident.AddComponent<NJGMapItem>();
		BoxCollider checkpoint = Add<BoxCollider>("Checkpoint", incident.transform);
		checkpoint.isTrigger = true;
		// The trigger is 24 × 6 × 24 and centred on the incident, so it reaches 12 out in x and z.
		// CollectableDestruction scores it once when the player enters.
		checkpoint.size = new Vector3(24f, 6f, 24f);
		checkpoint.gameObject.AddComponent<CollectableDestruction>();
		Transform skid = Clue("Skid marks on the road", incident.transform, new Vector3(-3f, 0f, -4f));
		// This clue is at local zero under the skid-marks clue, so it shares that clue's spot,
		// (-3, 0, -4) from the incident.
		Clue("A cracked headlight", skid, Vector3.zero);
		Clue("A leaking fuel tank", Child("Debris", incident.transform, new Vector3(4f, 0f, 2f)).transform, Vector3.zero);
		return incident;
	}

	static Transform Clue(string description, Transform parent, Vector3 localPosition)
	{
		ClueInfo clue = Add<ClueInfo>("Clue", parent, localPosition);
		clue.gameObject.tag = "Clue";
		clue.description = description;
		return clue.transform;
	}

	static NavAISpawner Spawner(string name, ScoringObjectType type, int points, Vector3 size)
	{
		NavAISpawner spawner = new GameObject(name + "Spawner").AddComponent<NavAISpawner>();
		GameObject prefab = Host.MakePrefab(new GameObject(name));
		BoxCollider box = prefab.AddComponent<BoxCollider>();
		// The centre is raised by half the height, so the box's bottom rests on the prefab's
		// origin. For a pedestrian of height 2, the centre's y is 1.
		box.center = new Vector3(0f, size.y / 2f, 0f);
		box.size = size;
		DamageManager damage = prefab.AddComponent<DamageManager>();
		damage.type = type;
		damage.points = points;
		spawner.spawnPrefab = new[] { prefab };
		// In C#, + binds tighter than <<, so the second term is 1 << 9, not (1 << 8) + 1.
		spawner.spawnableLayers.value = 1 << GroundLayer | 1 << GroundLayer + 1;
		spawner.raycastObstacles = false;
		spawner.spawnProbability = 1f;
		spawner.checkFrequency = 0.5f;
		return spawner;
	}

	static MobileSkySystem Sky()
	{
		GameObject sky = new GameObject("Sky");
		MobileSkySystem system = sky.AddComponent<MobileSkySystem>();
		sky.AddComponent<SkyDemoGUI>();
		system.clearSkyMesh = Add<Renderer>("ClearSky", sky.transform).transform;
		system.cloudsMesh = Add<Renderer>("Clouds", sky.transform).transform;
		system.sunDirectLight = Add<Light>("SunLight", sky.transform).transform;
		system.moonDirectLight = Add<Light>("MoonLight", sky.transform).transform;
		system.sunBillboard = Add<Renderer>("SunBillboard", sky.transform).transform;
		system.moonBillboard = Add<Renderer>("MoonBillboard", sky.transform).transform;
		// Night alone has alpha 0. The Color constructor that takes three values gives the others
		// alpha 1.
		Color night = new Color(0.05f, 0.05f, 0.2f, 0f), morning = new Color(1f, 0.6f, 0.4f);
		Color noon = new Color(0.5f, 0.7f, 1f), evening = new Color(0.9f, 0.4f, 0.3f);
		system.nightSky = Texture("night", night);
		system.morningSky = Texture("morning", morning);
		system.afternoonSky = Texture("afternoon", noon);
		system.eveningSky = Texture("evening", evening);
		// This gradient is eight pixels wide, one for each colour given, running from night
		// through noon and back to night.
		system.sunColorGradient = Texture("sunColor", night, night, morning, noon, noon, evening, night, night);
		system.clouds = new[] { Texture("cumulus", Color.white), Texture("stratus", Color.gray) };
		system.useSkyForEffects = true;
		system.dayInterval = 120f;
		return system;
	}

	// A texture one pixel high, left to right in the colours given; it is blank otherwise.
	static Texture2D Texture(string name, params Color[] colors)
	{
		// The width equals the number of colours, so one colour gives a 1 × 1 texture.
		Texture2D texture = Named(new Texture2D(colors.Length, 1), name);
		for(int x = 0; x < colors.Length; x++)
			texture.SetPixel(x, 0, colors[x]);
		return texture;
	}
}
