// The game's start: builds level 0 from the scripts in src/, wired as the scene would wire them, runs it on
// the engine's stand-in (stubs/) and plays typed commands, one a line. Meshes, materials, clips and
// textures are blank placeholders with names.
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// A console host: Start loads the level, Command turns each typed line into pointer, key or
/// message input plus frames, and the private helpers build the scene.
/// </summary>
public static class Game
{
	/// <summary>
	/// Verbs that need a found object; Command returns early when the lookup fails, so their
	/// branches never see a null target.
	/// </summary>
	static readonly string[] withTarget = { "click", "drag", "move", "hit", "enter" };
	
	/// <summary>
	/// Reads until end of input, where ReadLine gives null; Quit then destroys every object,
	/// running OnDestroy for scripts that woke.
	/// </summary>
	public static void Main (string[] args)
	{
		// Sizes come from the arguments only when two are given: "800 600" gives 800 by 600, while
		// a lone "800" gives 1920 by 1080.
		Start(args.Length > 1 ? int.Parse(args[0]) : 1920, args.Length > 1 ? int.Parse(args[1]) : 1080);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Command(line);
		}
		Application.Quit();
	}
	
	public static void Start (int width, int height)
	{
		Screen.width = width;
		Screen.height = height;
		if (Application.levels.Count == 0)
		{
			Application.levels.Add(Level);
		}
		// LoadLevel only marks the level pending: the first frame ends by building it and running
		// Awake, and the second runs Start and the first Update.
		Application.LoadLevel(0);
		Application.Frame();
		Application.Frame();
	}
	
	/// <summary>Plays one typed command, then runs a frame.</summary>
	public static void Command (string line)
	{
		// Runs of spaces count as one; a blank line gives no words, so verb is null and no frame
		// runs.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string verb = words.FirstOrDefault();
		string name = words.ElementAtOrDefault(1);
		// Find sees only objects active in the hierarchy, so while the control panel or game over
		// screen is hidden, its handles and buttons count as missing.
		GameObject target = GameObject.Find(name ?? "");
		float number;
		bool hasNumber = float.TryParse(words.ElementAtOrDefault(2), out number);
		
		if (verb == null)
		{
			return;
		}
		if (withTarget.Contains(verb) && target == null)
		{
			Console.WriteLine("no " + name + " in the scene");
			return;
		}
		if (verb == "show")
		{
			foreach (Transform root in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null))
			{
				Show(root, "");
			}
			Console.WriteLine("volume " + AudioListener.volume);
			return;
		}
		
		// Counts frames, not game time: at the 0.02 s step, "wait 1" runs 49 frames (time 0.02 to
		// 0.98) plus the closing one, 50 in all. The 0.001 margin keeps float drift in the sum
		// from adding a 51st, and a timeScale below 1 shrinks the game time those frames cover.
		if (verb == "wait" && float.TryParse(name, out number))
		{
			for (float time = Time.fixedDeltaTime; time < number - 0.001f; time += Time.fixedDeltaTime)
			{
				Application.Frame();
			}
		}
		else if (verb == "key" && Enum.TryParse(name, out KeyCode key))
		{
			Input.PressKey(key);
			Application.Frame();
		}
		else if (verb == "click")
		{
			// A click spans the press, release and closing frames; the release sends
			// OnMouseUpAsButton because pointed still names the pressed object.
			Press(target);
			Release();
		}
		else if (verb == "drag" && hasNumber)
		{
			Press(target);
			// Moves the pointer to world x = number at the target's height, through the camera
			// that draws it, and the frame in between sends OnMouseDrag there. Because pointed
			// stays on the target, the release still sends OnMouseUpAsButton, just as a click
			// does.
			Input.mousePosition = CameraOf(target.transform).WorldToScreenPoint(new Vector3(number, target.transform.position.y));
			Application.Frame();
			Release();
		}
		else if (verb == "move" && hasNumber)
		{
			// Sets world x directly, keeping y and z; Rigidbody only sums forces, so nothing pulls
			// the object back.
			Vector3 position = target.transform.position;
			position.x = number;
			target.transform.position = position;
		}
		else if (verb == "hit" || verb == "enter")
		{
			// Only the target's own scripts get the message, not its children. Enter passes the
			// Player's first collider as the other party, and DontRequireReceiver lets a target
			// without the method pass silently.
			target.SendMessage(verb == "hit" ? "OnCollisionEnter" : "OnTriggerEnter", verb == "hit" ? new Collision() : GameObject.Find("Player").collider, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			// Also reached by wait, key, drag or move whose argument fails to parse; no frame
			// runs.
			Console.WriteLine("unknown command: " + line);
			return;
		}
		Application.Frame();
	}
	
	/// <summary>
	/// pointed must be set before the frame, whose mouse events pick its first enabled collider; a
	/// target without one is never pressed. The pointer is placed on the target so that LoveHandle,
	/// reading it back through its camera, finds the handle where it is.
	/// </summary>
	static void Press (GameObject target)
	{
		Input.pointed = target;
		Input.mousePosition = CameraOf(target.transform).WorldToScreenPoint(target.transform.position);
		Input.SetMouseButton(true);
		Application.Frame();
	}
	
	static void Release ()
	{
		Input.SetMouseButton(false);
		Application.Frame();
	}
	
	/// <summary>
	/// Nearest Camera on t or an ancestor, else Camera.main. A handle resolves through Board and
	/// ControlPanel to UICamera, while a foot resolves through Player to MainCamera.
	/// </summary>
	static Camera CameraOf (Transform t)
	{
		return t == null ? Camera.main : t.GetComponent<Camera>() ?? CameraOf(t.parent);
	}
	
	/// <summary>
	/// Inactive objects are skipped with their subtrees. Positions are world ones, each suffix
	/// shows only when its component exists, and clips show only while playing.
	/// </summary>
	static void Show (Transform t, string indent)
	{
		GameObject g = t.gameObject;
		if (!g.activeSelf)
		{
			return;
		}
		Console.WriteLine(indent + g.name + " " + t.position
			+ (g.GetComponent<Camera>() is Camera view ? " size " + view.orthographicSize : "")
			+ (g.GetComponent<TextMesh>() is TextMesh text ? " text " + text.text : "")
			+ (g.GetComponent<Renderer>() is Renderer renderer ? " material " + renderer.material?.name : "")
			+ (g.GetComponent<MeshFilter>() is MeshFilter filter ? " mesh " + filter.mesh?.name : "")
			+ (g.GetComponent<AudioSource>() is AudioSource source && source.isPlaying ? " clip " + source.clip.name : "")
			+ (g.GetComponent<Animation>() is Animation animation && animation.isPlaying ? " clip " + animation.clip.name : "")
			+ (g.hingeJoint is HingeJoint hinge ? " spring " + hinge.spring.targetPosition + "/" + hinge.spring.spring : "")
			+ (g.collider?.material is PhysicMaterial material ? " friction " + material.staticFriction + " " + material.frictionCombine : "")
			+ (g.GetComponent<FixedJoint>() != null ? " fixed" : "")
			+ (g.GetComponent<Rigidbody>() is Rigidbody body ? (body.isKinematic ? " kinematic" : "") + " force " + body.addedForce : ""));
		foreach (Transform child in t)
		{
			Show(child, indent + "  ");
		}
	}
	
	static T Named<T> (string name) where T : UnityEngine.Object, new()
	{
		return new T { name = name };
	}
	
	/// <summary>
	/// x and y are local: Tens at 4.7 under SubTitle (-5, -1), Title (0, 1), Interface (0, 0) and
	/// UICamera (0, 100) sits at world (-0.3, 100).
	/// </summary>
	static GameObject Make (string name, GameObject parent, float x, float y)
	{
		GameObject g = new GameObject(name);
		g.transform.parent = parent?.transform;
		g.transform.localPosition = new Vector3(x, y);
		return g;
	}
	
	static GameObject Button (string name, GameObject parent, float x, float y)
	{
		GameObject g = Make(name, parent, x, y);
		g.AddComponent<BoxCollider>();
		g.AddComponent<Animator>();
		g.AddComponent<Renderer>().material = Named<Material>(name);
		return g;
	}
	
	/// <summary>
	/// TransitionElement records its rest position in Awake, which during a level build waits until
	/// the builder returns, so the rest is the object's local position at that point; the offset
	/// leads off screen.
	/// </summary>
	static GameObject Slides (GameObject g, float x, float y)
	{
		g.AddComponent<TransitionElement>().OffScreenOffset = new Vector3(x, y);
		return g;
	}
	
	static GameObject Joint (string name, GameObject body, float x, float y)
	{
		GameObject g = Make(name, body, x, y);
		g.AddComponent<HingeJoint>().spring = new JointSpring { spring = 45 };
		return g;
	}
	
	static GameObject Foot (string name, GameObject body, float x, ActivateControlPanel settings)
	{
		GameObject foot = Joint(name, body, x, -2);
		foot.AddComponent<BoxCollider>().material = Named<PhysicMaterial>(name);
		foot.AddComponent<MeshFilter>().mesh = Named<Mesh>("Foot");
		foot.AddComponent<Renderer>().material = Named<Material>("Foot");
		foot.AddComponent<Rigidbody>();
		RocketBoots boots = foot.AddComponent<RocketBoots>();
		boots.RocketBootMesh = Named<Mesh>("RocketBoot");
		boots.RocketMaterial = Named<Material>("Rocket");
		boots.RocketFlames = Make(name + "Flames", foot, 0, -0.5f);
		boots.RocketFlames.AddComponent<Renderer>().material = Named<Material>("Flames");
		boots.RocketFlames.SetActive(false);
		boots.ActivateControlPanel = settings;
		boots.Duration = 3;
		return foot;
	}
	
	/// <summary>
	/// Every handle's track runs from local x -2 to 2, and the board stays at world x 0. For the
	/// -90 to 90 hips, "drag FrontHipHandle 1" gives -90 + (1 + 2) / 4 × 180 = 45.
	/// </summary>
	static LoveHandle Handle (string name, GameObject board, float y, float minimum, float maximum, Camera camera)
	{
		GameObject g = Make(name, board, 0, y);
		g.AddComponent<BoxCollider>();
		LoveHandle handle = g.AddComponent<LoveHandle>();
		handle.UICamera = camera;
		handle.TrackStart = -2;
		handle.TrackEnd = 2;
		handle.Minimum = minimum;
		handle.Maximum = maximum;
		return handle;
	}
	
	/// <summary>
	/// One child per glyph, all at the digit's spot, with only the first left active: a new digit
	/// shows "0", and the suffix shows "st".
	/// </summary>
	static Digit MakeDigit (string name, GameObject subTitle, float x, params string[] glyphs)
	{
		GameObject g = Make(name, subTitle, x, 0);
		Digit digit = g.AddComponent<Digit>();
		digit.Digits = glyphs.Select(glyph => Make(glyph, g, 0, 0)).ToArray();
		foreach (GameObject glyph in digit.Digits.Skip(1))
		{
			glyph.SetActive(false);
		}
		return digit;
	}
	
	static Digit MakeDigit (string name, GameObject subTitle, float x)
	{
		return MakeDigit(name, subTitle, x, "0", "1", "2", "3", "4", "5", "6", "7", "8", "9");
	}
	
	/// <summary>Level 0, as its scene holds it.</summary>
	static void Level ()
	{
		// While this runs, Application.loading defers every Awake until the scene is whole, so
		// references assigned after AddComponent, such as whale.GameOver, are set before any
		// script wakes.
		GameObject mainCamera = Make("MainCamera", null, 0, 0);
		mainCamera.tag = "MainCamera";
		mainCamera.AddComponent<Camera>();
		mainCamera.AddComponent<AspectRatioMainCamera>();
		
		GameObject body = Make("Player", null, 0, 2);
		body.AddComponent<Rigidbody>();
		body.AddComponent<BoxCollider>();
		Player player = body.AddComponent<Player>();
		
		GameObject uiCamera = Make("UICamera", null, 0, 100);
		Camera camera = uiCamera.AddComponent<Camera>();
		uiCamera.AddComponent<AspectRatioUICamera>();
		GameObject ui = Make("Interface", uiCamera, 0, 0);
		ui.AddComponent<AspectRatioUserInterface>();
		GameObject distance = Make("Distance", ui, -6, 3);
		distance.AddComponent<TextMesh>();
		GameObject best = Make("Best", ui, -6, 2.5f);
		best.AddComponent<TextMesh>();
		AudioButton audioButton = Button("AudioButton", ui, 6, 3).AddComponent<AudioButton>();
		audioButton.ActiveMaterial = Named<Material>("AudioOn");
		audioButton.InActiveMaterial = Named<Material>("AudioOff");
		GameObject settings = Slides(Button("SettingsButton", ui, 6, 2), 4, 0);
		ActivateControlPanel activateControlPanel = settings.AddComponent<ActivateControlPanel>();
		
		player.Title = Make("Title", ui, 0, 1);
		player.Title.AddComponent<Title>();
		Slides(Make("TitleText", player.Title, 0, 0), 0, 6).AddComponent<Renderer>().material = Named<Material>("Title");
		GameObject subTitleObject = Slides(Make("SubTitle", player.Title, -5, -1), 0, 6);
		SubTitle subTitle = subTitleObject.AddComponent<SubTitle>();
		subTitle.HundredsDigit = MakeDigit("Hundreds", subTitleObject, 4.1f);
		subTitle.TensDigit = MakeDigit("Tens", subTitleObject, 4.7f);
		subTitle.OnesDigit = MakeDigit("Ones", subTitleObject, 5.3f);
		subTitle.Suffix = MakeDigit("Suffix", subTitleObject, 5.9f, "st", "nd", "rd", "th");
		subTitle.Attempt = Make("Attempt", subTitleObject, 7, 0);
		subTitle.Attempt.AddComponent<Renderer>().material = Named<Material>("Attempt");
		// The places above the hundreds wait off screen until the count reaches them.
		subTitle.ThousandDigit = MakeDigit("Thousand", subTitleObject, -100);
		subTitle.TenThousandDigit = MakeDigit("TenThousand", subTitleObject, -100);
		subTitle.HundredThousandDigit = MakeDigit("HundredThousand", subTitleObject, -100);
		
		GameObject panel = Make("ControlPanel", uiCamera, 0, 0);
		panel.AddComponent<SettingsScreen>();
		panel.AddComponent<AspectRatioControlPanel>();
		// The handles and buttons slide in and out on one board.
		GameObject board = Slides(Make("Board", panel, 0, 0), 0, -8);
		player.FrontHipHandle = Handle("FrontHipHandle", board, 2, -90, 90, camera);
		player.FrontKneeHandle = Handle("FrontKneeHandle", board, 1.5f, -180, 180, camera);
		player.FrontFootHandle = Handle("FrontFootHandle", board, 1, -90, 90, camera);
		player.FrontForceHandle = Handle("FrontForceHandle", board, 0.5f, 0, 100, camera);
		player.RearHipHandle = Handle("RearHipHandle", board, 0, -90, 90, camera);
		player.RearKneeHandle = Handle("RearKneeHandle", board, -0.5f, -180, 180, camera);
		player.RearFootHandle = Handle("RearFootHandle", board, -1, -90, 90, camera);
		player.RearForceHandle = Handle("RearForceHandle", board, -1.5f, 0, 100, camera);
		for (int preset = 0; preset < 3; preset++)
		{
			PresetButton presetButton = Button("Preset" + preset, board, preset - 3, -2.5f).AddComponent<PresetButton>();
			presetButton.Preset = preset;
			presetButton.Player = player;
			presetButton.ActiveMaterial = Named<Material>("Preset" + preset + "On");
			presetButton.InActiveMaterial = Named<Material>("Preset" + preset + "Off");
		}
		AlternateButton alternateButton = Button("AlternateButton", board, 1, -2.5f).AddComponent<AlternateButton>();
		alternateButton.Player = player;
		alternateButton.ActiveMaterial = Named<Material>("AlternateOn");
		alternateButton.InActiveMaterial = Named<Material>("AlternateOff");
		// Set inactive before the level wakes, so the panel's scripts skip Awake until
		// SetActive(true) opens it; the same holds for GameOver below.
		panel.SetActive(false);
		
		GameObject gameOver = Make("GameOver", uiCamera, 0, 0);
		gameOver.AddComponent<GameOver>();
		GameObject restart = Slides(Button("Restart", gameOver, 0, 0), 0, -8);
		restart.AddComponent<Animation>().clip = Named<AnimationClip>("Spin");
		restart.AddComponent<Restart>();
		foreach (ShareButton.ShareStatus service in new[] { ShareButton.ShareStatus.Facebook, ShareButton.ShareStatus.Twitter })
		{
			GameObject button = Slides(Button(service.ToString(), gameOver, service == ShareButton.ShareStatus.Facebook ? -2 : 2, -1.5f), 0, -8);
			ShareButton share = button.AddComponent<ShareButton>();
			share.ShareService = service;
			share.Image = Named<Texture2D>("Screenshot");
		}
		gameOver.SetActive(false);
		
		player.Settings = settings;
		// Hips, knees and feet are direct children of the body, not of one another, at y -0.5,
		// -1.2 and -2, with the right leg at x 0.3 and the left at -0.3.
		player.RightHip = Joint("RightHip", body, 0.3f, -0.5f);
		player.RightKnee = Joint("RightKnee", body, 0.3f, -1.2f);
		player.RightFoot = Foot("RightFoot", body, 0.3f, activateControlPanel);
		player.LeftHip = Joint("LeftHip", body, -0.3f, -0.5f);
		player.LeftKnee = Joint("LeftKnee", body, -0.3f, -1.2f);
		player.LeftFoot = Foot("LeftFoot", body, -0.3f, activateControlPanel);
		player.Tail = Joint("Tail", body, -1, 0);
		
		GameObject whaleObject = Make("Whale", body, 0, 0);
		whaleObject.AddComponent<Rigidbody>();
		whaleObject.AddComponent<FixedJoint>();
		// Both whale colliders start disabled, so the pointer cannot pick the whale.
		whaleObject.AddComponent<BoxCollider>().enabled = false;
		whaleObject.AddComponent<BoxCollider>().enabled = false;
		SpermWhale whale = whaleObject.AddComponent<SpermWhale>();
		whale.GameOver = gameOver;
		whale.Restart = restart;
		distance.AddComponent<DistanceTravelled>().SpermWhale = whale;
		best.AddComponent<BestDistanceTravelled>().SpermWhale = whale;
		activateControlPanel.SettingsScreen = panel;
		activateControlPanel.Player = player;
		
		GameObject walkway = Make("Walkway", null, 0, -1);
		walkway.tag = "Walk";
		walkway.AddComponent<BoxCollider>();
		GameObject marker = Make("PreviousDistanceMarker", null, 0, -1);
		marker.AddComponent<PreviousDistanceMarker>().textMesh = marker.AddComponent<TextMesh>();
		GameObject pickup = Make("RocketBoots", null, 20, 0);
		pickup.AddComponent<BoxCollider>();
		RocketBootsProp prop = pickup.AddComponent<RocketBootsProp>();
		prop.RightFoot = player.RightFoot;
		prop.LeftFoot = player.LeftFoot;
		GameObject finishLine = Make("FinishLine", null, 100, 0);
		finishLine.AddComponent<BoxCollider>();
		finishLine.AddComponent<FinishLine>().SpermWhale = whaleObject;
		
		// SpinMasterDJ marks Music as kept, and a load destroys only roots that are not kept, so
		// the first Music survives and each rebuilt copy destroys itself in Awake.
		GameObject music = Make("Music", null, 0, 0);
		music.AddComponent<AudioSource>();
		SpinMasterDJ dj = music.AddComponent<SpinMasterDJ>();
		dj.Intro = Named<AudioClip>("Intro");
		dj.BackHome = Named<AudioClip>("BackHome");
		// Last, so that the saved volume is applied after SpermWhale.Start resets it.
		Make("AudioSettings", null, 0, 0).AddComponent<AudioSettings>();
	}
}
