// The host's part, played by this console program in place of Unity: the player loop, scene
// loading (each scene built with the objects its scripts look up or have wired) and input, as
// commands read from standard input, one a line (see README.md).
using System;
using UnityEngine;

public class host {
	const string USAGE = "? wait SECONDS | send OBJECT METHOD [TEXT] | type OBJECT TEXT | trigger OBJECT OTHER | show";
	/// <summary>
	/// Set before a scene's objects are added; tests poll it to see a load finish.
	/// </summary>
	public static string m_scene = "";

	public static void Main () {
		boot ();
		string line;
		while ((line = Console.ReadLine ()) != null) {
			try {
				run (line);
			} catch (Exception) {
				// A malformed line, such as send with no OBJECT, throws out of run and gets the
				// usage line here; called directly, as the tests do, run lets the exception
				// through.
				Console.WriteLine (USAGE);
			}
		}
	}

	/// <summary>
	/// 启动：main_game 及其两个 AudioSource（声效、音乐）。
	/// </summary>
	public static void boot () {
		// Destroys every object, kept or not, and drops pending delayed destroys, so a second boot
		// starts from an empty scene.
		PlayerLoop.Clear ();
		PlayerLoop.sceneBuilder = build_scene;
		GameObject go = new GameObject ("main_game");
		// The stub's AddComponent runs any Awake at once, before the two sources below are set;
		// any Start runs on the first frame of a wait and sees both.
		main_game app = go.AddComponent<main_game> ();
		app.m_play_sound = go.AddComponent<AudioSource> ();
		app.m_play_mus = go.AddComponent<AudioSource> ();
	}

	public static void run (string line) {
		// At most three parts: for send main_game receive 100 the third is receive 100, which rest
		// splits into method receive and text 100.
		string[] w = line.Trim ().Split (' ', 3);
		string[] rest = w.Length > 2 ? w[2].Split (' ', 2) : new string[] { "" };
		if (w[0] == "wait") {
			// Whole frames of 1/60 s: wait 0.05 gives 3, wait 0.0167 rounds 1.002 to 1, and zero
			// or less runs none.
			for (int i = (int)Math.Round (float.Parse (w[1]) * 60); i > 0; i--) {
				PlayerLoop.Frame (1 / 60.0f);
			}
		} else if (w[0] == "send") {
			find (w[1])?.SendMessage (rest[0], rest.Length > 1 ? rest[1] : null);
		} else if (w[0] == "type") {
			// TEXT keeps its spaces, and with none the label is emptied.
			find (w[1])?.GetComponent<UILabel> ().text = w.Length > 2 ? w[2] : "";
		} else if (w[0] == "trigger") {
			find (w[1])?.SendMessage ("OnTriggerEnter", find (w[2])?.GetComponent<Collider> ());
		} else if (w[0] == "show") {
			show ();
		} else if (w[0].Length > 0) {
			Console.WriteLine (USAGE);
		}
	}

	static GameObject find (string name) {
		GameObject go = GameObject.Find (name);
		if (!go) {
			Console.WriteLine ("no object " + name);
		}
		return go;
	}

	/// <summary>
	/// 玩家看到的：文字、进度、面板透明度、正在播放的音频、位置和朝向。
	/// </summary>
	static void show () {
		Console.WriteLine ("scene " + m_scene);
		foreach (GameObject go in PlayerLoop.objects) {
			string s = go.name + (go.activeInHierarchy ? "" : " (hidden)");
			if (go.GetComponent<UILabel> ()) s += " text=" + go.GetComponent<UILabel> ().text;
			if (go.GetComponent<UISprite> ()) s += " fill=" + go.GetComponent<UISprite> ().fillAmount;
			if (go.GetComponent<UIPanel> ()) s += " alpha=" + go.GetComponent<UIPanel> ().alpha;
			foreach (AudioSource source in go.GetComponents<AudioSource> ()) {
				if (source.isPlaying && source.clip) s += " playing=" + source.clip.name;
			}
			// The ground at (0, -0.5, 100) prints at (0.0, -0.5, 100.0) heading 0; an object at
			// the origin with heading 0 prints no place.
			if (go.transform.position.magnitude > 0 || go.transform.localEulerAngles.y != 0) {
				s += " at " + go.transform.position + " heading " + go.transform.localEulerAngles.y.ToString ("F0");
			}
			Console.WriteLine (s);
		}
	}

	static GameObject add (string name, GameObject parent = null, bool active = true) {
		GameObject go = new GameObject (name);
		go.transform.parent = parent ? parent.transform : null;
		go.SetActive (active);
		return go;
	}

	static void build_scene (string name) {
		m_scene = name;
		if (name == "loading") {
			loading ld = add ("loading").AddComponent<loading> ();
			ld.m_prograss = add ("prograss").AddComponent<UISprite> ();
			ld.m_tip = add ("tip").AddComponent<UILabel> ();
		} else if (name == "login") {
			login lg = add ("login").AddComponent<login> ();
			lg.m_seting = add ("seting", null, false);
			lg.m_about = add ("about", null, false);
			lg.m_help = add ("help", null, false);
			lg.m_net_start = add ("net_start", null, false);
			lg.m_reward_panel = add ("reward_panel", null, false);
			// The day panels are children of the hidden reward_panel, so Find sees them only once
			// it is shown.
			for (int i = 0; i < 7; i++) {
				add ("day_" + i, lg.m_reward_panel).AddComponent<UIPanel> ();
			}
			lg.m_login_panel = add ("login_panel");
			lg.m_player_id = add ("player_id", lg.m_login_panel).AddComponent<UILabel> ();
		}
		// A scene named like an entry of the map table also gets the race objects.
		foreach (s_map map in sys.app.m_t_map) {
			if (map.m_name == name) build_race ();
		}
	}

	/// <summary>
	/// 比赛：赛场、地面、两名车手、道具、商店，以及 0 号车手发出、飞向 moto_1 的导弹。
	/// </summary>
	static void build_race () {
		// autodrome comes first: its Awake sets the instance that each rider's Start joins on the
		// next frame.
		autodrome ad = add ("autodrome").AddComponent<autodrome> ();
		ad.m_bomb_num = add ("bomb_num").AddComponent<UILabel> ();
		ad.m_missile_num = add ("missile_num").AddComponent<UILabel> ();
		ad.m_upspeed_num = add ("upspeed_num").AddComponent<UILabel> ();
		GameObject ground = add ("ground");
		// The box spans x -20..20 and z -100..300, and its top is at y 0.
		ground.transform.position = new Vector3 (0, -0.5f, 100);
		ground.AddComponent<Collider> ().size = new Vector3 (40, 1, 400);
		for (int i = 0; i < 2; i++) {
			moto rider = add ("moto_" + i).AddComponent<moto> ();
			rider.m_player_id = i;
			rider.m_speed = 100;
			rider.transform.position = new Vector3 (0, 0.8f, 60 * i);
			rider.gameObject.AddComponent<Collider> ().size = new Vector3 (1, 1.6f, 2);
		}
		add ("item").AddComponent<item_trigger> ().m_item_id = 4;
		item_shop shop = add ("shop").AddComponent<item_shop> ();
		shop.m_rmb = add ("rmb", shop.gameObject, false);
		shop.m_gold = add ("gold", shop.gameObject);
		item_missile missile = add ("missile").AddComponent<item_missile> ();
		missile.m_player_id = 0;
		// Owned by rider 0, the missile starts between the two riders and has no Collider.
		missile.transform.position = new Vector3 (0, 0.8f, 20);
	}
}
