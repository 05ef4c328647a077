// Does Unity's part for the game: builds each level's objects as its scene would, and plays them
// from commands typed one a line, printing after each what the player would see.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using N = System.Numerics;

/// <summary>
/// Runs the game in Unity's place: Start loads a level, Run plays one command and Report returns
/// the text shown, all over static state shared with Engine.
/// </summary>
public static class Host {
	/// <summary>
	/// Spot i is tagged spots[i - 1].
	/// </summary>
	static string[] spots = { "One", "Two", "Three", "Four", "Five", "Six", "Seven", "Eight", "Nine", "Ten", "Eleven", "Twelve", "Thirteen", "Fourteen" };
	public static carCtrl player;

	/// <summary>
	/// Unknown commands and missing words or numbers throw FormatException or
	/// IndexOutOfRangeException, which print "? " and the line; the report follows every line
	/// either way.
	/// </summary>
	public static void Main() {
		Start(0);
		Console.WriteLine(Report());
		string line;
		while ((line = Console.ReadLine()) != null) {
			try {
				Run(line);
			} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) {
				Console.WriteLine("? " + line);
			}
			Console.WriteLine(Report());
		}
	}

	/// <summary>
	/// LoadLevel only records the level; Engine builds it at the end of the first held frame,
	/// leaving four frames for its scripts to start and update before any command.
	/// </summary>
	public static void Start(int level) {
		Screen.width = 800;
		Screen.height = 480;
		Engine.build = Build;
		Application.LoadLevel(level);
		Hold(5);
	}

	/// <summary>
	/// Words after the command are read as floats, with unparsable ones giving 0, so "hit Fail 2"
	/// yields n = [0, 2] and the speed is n[1]. Axes and touches are cleared after the held frames,
	/// so input lasts one command.
	/// </summary>
	public static void Run(string line) {
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		float[] n = w.Skip(1).Select(s => float.TryParse(s, out float f) ? f : 0).ToArray();
		int frames = 5;
		switch (w[0]) {
		case "keys":
			Application.platform = RuntimePlatform.WindowsEditor;
			Input.horizontal = n[0];
			Input.vertical = n[1];
			break;
		case "touch":
			Application.platform = RuntimePlatform.Android;
			// Numbers pair into positions: "touch 200 100 600 100" makes touches at (200, 100) and
			// (600, 100); an odd count leaves a last pair of one number, and p[1] throws.
			Input.touches = n.Chunk(2).Select(p => new Touch { position = new Vector2 { x = p[0], y = p[1] } }).ToArray();
			break;
		case "escape":
			// Engine clears Input.down after each frame, so Escape is down for one frame only.
			Input.down.Add(KeyCode.Escape);
			break;
		case "speed":
			// Engine moves each Rigidbody by velocity × 0.02 a frame, so "speed 10" over five
			// frames moves 1 unit unless a script changes it.
			player.rigidbody.velocity = player.transform.forward * n[0];
			break;
		case "enter": case "stay": case "exit":
			ToCars("OnTrigger" + char.ToUpper(w[0][0]) + w[0].Substring(1), w[1], c => c);
			break;
		case "hit":
			ToCars("OnCollisionEnter", w[1], c => new Collision { collider = c, relativeVelocity = new Vector3(0, 0, n[1]) });
			break;
		case "color":
			player.gameObject.SendMessage("ChangeColor");
			break;
		case "wait":
			// "wait 1.8" holds 1.8 / 0.02 = 90 frames.
			frames = (int)Math.Round(n[0] / Engine.step);
			break;
		default:
			throw new FormatException();
		}
		Hold(frames);
		Input.horizontal = Input.vertical = 0;
		Input.touches = new Touch[0];
	}

	static void Hold(int frames) {
		for (int i = 0; i < frames; i++) {
			Engine.Frame();
		}
	}

	static void ToCars(string message, string tag, Func<Collider, object> value) {
		// Disabled colliders don't count, so a locked menu spot prints the message and nothing is
		// sent.
		GameObject o = Engine.objects.Find(g => g.tag == tag && g.collider != null && g.collider.enabled);
		if (o == null) {
			Console.WriteLine("no " + tag + " to touch here");
			return;
		}
		// Every Rigidbody owner hears it: the player and, on play levels, both traffic cars; the
		// copy lets handlers add or destroy objects without breaking the loop.
		foreach (GameObject car in Engine.objects.Where(g => g.GetComponent<Rigidbody>() != null).ToArray()) {
			car.SendMessage(message, value(o.collider));
		}
	}

	static void Build(int level) {
		GameObject car = new GameObject("Car");
		player = car.AddComponent<carCtrl>();
		player.RR = car.AddComponent<WheelCollider>();
		player.RL = car.AddComponent<WheelCollider>();
		player.FL = car.AddComponent<WheelCollider>();
		player.FR = car.AddComponent<WheelCollider>();
		car.AddComponent<Rigidbody>();
		car.AddComponent<AudioSource>();
		car.AddComponent<Renderer>().materials[0].color = Color.blue;
		player.Info = new GameObject("Info").AddComponent<Text>();
		player.Ding = new AudioClip { name = "Ding" };
		player.Hard = new AudioClip { name = "Hard" };
		GameObject camera = new GameObject("Camera");
		camera.transform.position = new Vector3(0, 10, -10);
		camera.transform.rotation = N.Quaternion.CreateFromYawPitchRoll(1, .5f, 0);
		camera.AddComponent<followTarget>().Target = car;
		if (level == 0) {
			player.cBox = new GameObject("Color").AddComponent<Text>();
			player.cBox.text = "Blue";
			// Only spot One starts with its collider enabled.
			Thing(spots[0]);
			loadLevels menu = new GameObject("Menu").AddComponent<loadLevels>();
			for (int i = 2; i <= 14; i++) {
				GameObject spot = Thing(spots[i - 1]);
				spot.collider.enabled = false;
				// Fields are set by name, so loadLevels needs public fields Spot2 to Spot14 and
				// Car2 to Car14.
				typeof(loadLevels).GetField("Spot" + i).SetValue(menu, spot);
				typeof(loadLevels).GetField("Car" + i).SetValue(menu, Parked("Car" + i));
			}
			return;
		}
		Thing("Finish");
		Thing("Line");
		Thing("Fail");
		Parked("Car1");
		Parked("Car2");
		Traffic<driveAround>("driveAround", 20);
		Traffic<driveTwo>("driveTwo", -20);
		// Yaw π/2 turns forward (0, 0, 1) into (1, 0, 0), which Report shows as heading 90; W2
		// faces -90.
		Thing("WP").transform.rotation = N.Quaternion.CreateFromYawPitchRoll(MathF.PI / 2, 0, 0);
		Thing("W2").transform.rotation = N.Quaternion.CreateFromYawPitchRoll(-MathF.PI / 2, 0, 0);
	}

	static GameObject Thing(string tag) {
		GameObject o = new GameObject(tag);
		o.tag = tag;
		o.AddComponent<Collider>();
		return o;
	}

	static GameObject Parked(string name) {
		GameObject o = new GameObject(name);
		o.AddComponent<Renderer>();
		o.AddComponent<randomColor>();
		return o;
	}

	static void Traffic<T>(string name, float x) where T : MonoBehaviour, new() {
		GameObject o = new GameObject(name);
		o.transform.position = new Vector3(x, 0, 0);
		o.AddComponent<Rigidbody>();
		o.AddComponent<T>();
	}

	public static string Report() {
		string s = "level " + Application.loadedLevel + "\nInfo: " + player.Info.text + " " + Rgb(player.Info.color) + "\n";
		if (Application.loadedLevel == 0) {
			s += "colour box: " + player.cBox.text + "\nopen spots: " + string.Join(" ", Engine.objects.Where(o => spots.Contains(o.tag) && o.collider.enabled).Select(o => o.tag)) + "\n";
		}
		s += "parked: " + string.Join(", ", Engine.objects.Where(o => o.GetComponent<randomColor>() != null).Select(o => o.name + " " + Rgb(o.renderer.materials[0].color))) + "\n";
		s += "car colour: " + Rgb(player.gameObject.renderer.materials[0].color) + "\n";
		WheelCollider[] wheels = { player.RR, player.RL, player.FL, player.FR };
		s += "wheels RR RL FL FR: motor " + string.Join(" ", wheels.Select(w => w.motorTorque)) + ", brake " + string.Join(" ", wheels.Select(w => w.brakeTorque)) + ", steer " + string.Join(" ", wheels.Select(w => w.steerAngle)) + "\n";
		s += "engine pitch " + player.audio.pitch.ToString("0.##") + "\n";
		foreach (GameObject o in Engine.objects.Where(o => o.name is "Car" or "Camera" or "driveAround" or "driveTwo")) {
			Vector3 p = o.transform.position, f = o.transform.forward;
			// Heading runs from +z toward +x: +z is 0, +x is 90, -x is -90.
			s += $"{o.name} at ({p.x:0.##}, {p.y:0.##}, {p.z:0.##}) heading {MathF.Atan2(f.x, f.z) * 180 / MathF.PI:0}\n";
		}
		return s;
	}

	/// <summary>
	/// "0.##" drops trailing zeros: 0.5 prints as 0.5, 1 as 1.
	/// </summary>
	static string Rgb(Color c) => $"({c.r:0.##}, {c.g:0.##}, {c.b:0.##})";
}
