// The example: does Unity's part for the game. It builds the scene "Game" in code, runs the scripts'
// Awake, Start and Update, and turns the commands read from standard input into the player's taps,
// the car's collisions and the animations' events.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program {
	const string Help = "commands: click METHOD [ARG] | code TEXT | hit NAME | pass NAME | anim OBJECT EVENT | back | wait SECONDS | rate RATED|REMIND|DECLINED";
	static readonly string[] ShownAtStart = { "Logo", "BPStart", "TapToPlay", "CoinsBox", "TouchPanel", "Player" };
	// What the car, or the Exterminator, has already met: each spawned thing is met once.
	static readonly HashSet<GameObject> hit = new HashSet<GameObject>(), passed = new HashSet<GameObject>();

	public static void Main(){
		Load();
		string line;
		while (!Application.quitRequested && (line = Console.ReadLine()) != null) Run(line);
	}

	/// <summary>Builds the scene "Game" as the editor holds it, then runs Awake and Start.</summary>
	public static void Load(){
		GameObject.live.Clear();
		hit.Clear();
		passed.Clear();
		Engine.quiet = true;
		var objects = new Dictionary<string, GameObject>();
		GameObject Make(string name, params Type[] kinds){
			GameObject o;
			if (!objects.TryGetValue(name, out o)) objects[name] = o = new GameObject(name);
			foreach (Type kind in kinds) if (o.GetComponent(kind) == null) o.AddComponent(kind);
			return o;
		}
		Make("GameScripts", typeof(GameScript), typeof(ButtonHandler), typeof(CodeGenerator), typeof(AdShowScript), typeof(GPG),
			typeof(Settings), typeof(Shop), typeof(Lottery), typeof(Gift), typeof(Egg));
		Make("Creator", typeof(BootCreator));
		Make("Player", typeof(CarCollision), typeof(SpriteRenderer), typeof(AudioSource), typeof(Collider2D));
		Make("PausePanel", typeof(PauseScripts));
		Make("Exterminator", typeof(Exterminator), typeof(Collider2D));
		foreach (string prefab in new[] { "Boot", "Truck", "ScoreCounter", "Coin" }) Make(prefab, typeof(Collider2D), typeof(Rigidbody2D));
		foreach (string animated in new[] { "Logo", "BPStart", "PauseButton", "CoinsBox", "LotteryPanel", "BurnAnim" })
			Make(animated, typeof(Animator), typeof(AnimationFuncScript));
		Make("CodeInput", typeof(InputField));
		// Each public field gets the object of its name, so that one name in several scripts is one object.
		foreach (MonoBehaviour script in objects.Values.ToArray().SelectMany(o => o.GetComponents<MonoBehaviour>()))
			foreach (FieldInfo field in script.GetType().GetFields()){
				if (field.FieldType == typeof(GameObject)){
					GameObject o = Make(field.Name);
					o.SetActive(ShownAtStart.Contains(field.Name));
					field.SetValue(script, o);
				}else if (field.FieldType.IsSubclassOf(typeof(Component))){
					field.SetValue(script, Make(field.Name, field.FieldType).GetComponent(field.FieldType));
				}else if (field.FieldType == typeof(AudioClip)){
					field.SetValue(script, new AudioClip { name = field.Name });
				}
			}
		Engine.quiet = false;
		Engine.Print("scene Game shows " + string.Join(", ", ShownAtStart));
		foreach (string message in new[] { "Awake", "Start" })
			foreach (GameObject o in objects.Values) o.SendMessage(message, null, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>Carries out one command, then loads the scene that the scripts asked for.</summary>
	public static void Run(string line){
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string arg = words.Length > 1 ? words[1] : null, arg2 = words.Length > 2 ? words[2] : null;
		GameObject scripts = GameObject.Find("GameScripts");
		try {
			switch (words.FirstOrDefault()){
			case "click": scripts.SendMessage(arg, arg2); break;
			case "code":
				InputField field = GameObject.Find("CodeInput").GetComponent<InputField>();
				field.text = arg ?? string.Empty;
				scripts.SendMessage("CheckCode", field);
				break;
			case "hit": Meet(GameObject.Find("Player"), arg, hit); break;
			case "pass": Meet(GameObject.Find("Exterminator"), arg, passed); break;
			case "anim": GameObject.Find(arg).SendMessage("AnimOver", arg2); break;
			case "back":
				Input.keyUp = KeyCode.Escape;
				Frames(1);
				Input.keyUp = null;
				break;
			case "wait": Frames((int)(float.Parse(arg, CultureInfo.InvariantCulture) * 60)); break;
			case "rate": AndroidRateUsPopUp.open.Answer(Enum.Parse<AndroidDialogResult>(arg)); break;
			default: Console.WriteLine(Help); break;
			}
		} catch (Exception e) when (e is NullReferenceException || e is FormatException || e is ArgumentException){
			Console.WriteLine(Help);
		}
		string level = Application.levelToLoad;
		Application.levelToLoad = null;
		if (level == "Game") Load();
		else if (level != null) Console.WriteLine("scene " + level + " is not in this build");
	}

	static void Meet(GameObject by, string name, HashSet<GameObject> met){
		GameObject thing = GameObject.live.FirstOrDefault(o => o.name == name + "(Clone)" && !met.Contains(o));
		if (by == null || thing == null){
			Console.WriteLine("no " + (by == null ? "car" : name) + " on the road");
			return;
		}
		met.Add(thing);
		by.SendMessage("OnTriggerEnter2D", thing.GetComponent<Collider2D>());
	}

	static void Frames(int count){
		for (int i = 0; i < count && Application.levelToLoad == null; i++)
			foreach (GameObject o in GameObject.live.ToArray())
				if (o.activeSelf && GameObject.live.Contains(o)) o.SendMessage("Update", null, SendMessageOptions.DontRequireReceiver);
	}
}
