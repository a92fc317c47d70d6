// Stand-in for the Unity player that runs the game: it builds each scene by index as its scene file would, runs
// frames at 30 per second of game time, and turns typed commands into waits, button presses, text input, taps,
// swipes and keys. It draws nothing: `show` prints the active panels and the visible texts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public class Session
	{
		readonly TextWriter output;
		HashSet<string> panels = new HashSet<string>();

		public Session(TextWriter output)
		{
			this.output = output;
			Runtime.Reset(output);
			Runtime.buildScene = Build;
			Resources.prefabs.Clear();
			Resources.prefabs["token"] = Token(10);
			UnityEngine.SceneManagement.SceneManager.LoadScene(0);
			Runtime.EndOfFrame();
		}

		public bool Quit { get { return Application.quitRequested; } }

		public static void Main()
		{
			Session session = new Session(Console.Out);
			string line;
			while (!session.Quit && (line = Console.ReadLine()) != null) session.Do(line);
		}

		/// <summary>Carries out one typed command.</summary>
		public void Do(string line)
		{
			string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) return;
			try { Do(words, words.Length > 1 ? line.Trim().Substring(words[0].Length).Trim() : ""); }
			catch (Exception e) when (e is FormatException || e is InvalidCastException || e is IndexOutOfRangeException || e is ArgumentException)
			{
				output.WriteLine("Form: " + string.Join(", ", Forms.Where(form => form.Split(' ')[0] == words[0])));
			}
		}

		static readonly string[] Forms = { "wait SECONDS", "press METHOD [ARG]", "type FIELD TEXT", "tap X Y", "tap OBJECT", "swipe Y1 Y2", "key Escape", "show", "quit" };

		void Do(string[] words, string rest)
		{
			switch (words[0])
			{
				case "wait":
					for (int i = (int)Math.Round(Number(rest) * 30); i > 0 && !Quit; i--) Frame();
					break;
				case "press":
					Press(words[1], words.Length > 2 ? words[2] : null);
					break;
				case "type":
					GameObject field = GameObject.Find(words[1]);
					if (field && field.GetComponent<InputField>() != null) field.GetComponent<InputField>().text = words.Length > 2 ? words[2] : "";
					else output.WriteLine("No input field " + words[1]);
					break;
				case "tap":
					Vector3 point;
					if (words.Length > 2) point = new Vector3(Number(words[1]), Number(words[2]));
					else if (GameObject.Find(words[1])) point = Camera.main.WorldToScreenPoint(GameObject.Find(words[1]).transform.position);
					else { output.WriteLine("No object " + words[1]); break; }
					Mouse(point, point);
					break;
				case "swipe":
					Mouse(new Vector3(Camera.ScreenWidth / 2, Number(words[1])), new Vector3(Camera.ScreenWidth / 2, Number(words[2])));
					break;
				case "key":
					Input.key = Enum.Parse<KeyCode>(words[1]);
					Frame();
					break;
				case "show":
					Show();
					break;
				case "quit":
					Application.Quit();
					break;
				default:
					output.WriteLine("Commands: " + string.Join(", ", Forms));
					break;
			}
		}

		static float Number(string word) { return float.Parse(word, System.Globalization.CultureInfo.InvariantCulture); }

		void Frame()
		{
			// Unity paces frames by real time; this loop sleeps one frame's length only while web
			// requests are pending, so replies can arrive, and otherwise runs frames as fast as it
			// can.
			if (WWW.pending > 0) System.Threading.Thread.Sleep((int)(Runtime.FrameSeconds * 1000));
			Runtime.Frame();
		}

		/// <summary>
		/// Unlike a real pointer in Unity, which reports positions in between over many frames, the
		/// press and the release come on two consecutive frames and the pointer jumps straight from
		/// the down point to the up point.
		/// </summary>
		void Mouse(Vector3 down, Vector3 up)
		{
			Input.mousePosition = down;
			Input.mouseDown = true;
			Frame();
			Input.mousePosition = up;
			Input.mouseUp = true;
			Frame();
		}

		/// <summary>
		/// Unlike a Unity button, which calls the listeners set on its onClick, this calls the
		/// named public method on the first active MonoBehaviour whose type has it. The one typed
		/// argument is converted to each parameter's type, or null is passed when no argument was
		/// typed.
		/// </summary>
		void Press(string method, string argument)
		{
			foreach (MonoBehaviour m in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
			{
				MethodInfo info = m.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public);
				if (info == null) continue;
				ParameterInfo[] parameters = info.GetParameters();
				object[] values = parameters.Select(p => Convert.ChangeType(argument, p.ParameterType)).ToArray();
				try { info.Invoke(m, values); }
				catch (TargetInvocationException e) { UnityEngine.Debug.LogError(e.InnerException); }
				return;
			}
			output.WriteLine("No button " + method);
		}

		void Show()
		{
			foreach (GameObject g in UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject))
			{
				if (panels.Contains(g.name)) output.WriteLine("[" + g.name + "]");
				string text = g.GetComponent<Text>()?.text ?? g.GetComponent<InputField>()?.text;
				if (!string.IsNullOrEmpty(text)) output.WriteLine(g.name + ": " + text.Replace("\n", " | "));
			}
		}

		// ---- Scenes ----

		static readonly string[] SceneNames = { "Loader", "Menu", "Survival", "Versus", "Bottles", "Ragdoll" };

		string Build(int index)
		{
			panels.Clear();
			switch (index)
			{
				case 0:
					GameObject gameData = new GameObject("GameData");
					gameData.AddComponent<GameDataChilliConnect>();
					gameData.AddComponent<GameData>().enabled = false;
					new GameObject("LoadingScreen").AddComponent<LoadingScreen>();
					break;
				case 1:
					Sound("Click");
					Fill(new GameObject("Menu").AddComponent<Menu>(),
						"account_type_icons:2",
						"main_menu heroiclabs_panel wait_screen saving_text loading_text checking_text register_panel login_panel guest_panel " +
						"player_information_panel error_message_panel device_connected device_not_connected message_of_the_day_button " +
						"message_of_the_day mode_select settings statistics achievements leaderboards credits saving_loading_state",
						"heroiclabs_panel: register_panel login_panel guest_panel player_information_panel",
						"register_panel: registration_*", "login_panel: login_player_*", "guest_panel: guest_player_nickname",
						"player_information_panel: player_information_* logout_button", "error_message_panel: error_message_text",
						"message_of_the_day: message_of_the_day_text", "wait_screen: saving_text loading_text checking_text",
						"settings: *_settings_value", "statistics: level score wave deaths shots innocents kills",
						"leaderboards: leaderboards_* lifetime_leaderboard monthly_leaderboard waves_leaderboard",
						"achievements: achievements_list achievementsStatusText achievements_1 achievements_back_button",
						"main_menu: message_of_the_day_button achievements_button leaderboards_button versus_button quit_button vk_button twitter_button");
					break;
				default:
					Arena(index);
					break;
			}
			return SceneNames[index];
		}

		void Arena(int index)
		{
			GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
			camera.AddComponent<Camera>();
			camera.transform.position = new Vector3(7.5f, 5, -10);
			new GameObject("Music") { tag = "Music" }.AddComponent<AudioSource>();
			foreach (string sound in new[] { "Click", "Coin", "Cheer" }) Sound(sound);
			// The floor lies under the lowest decoration tokens (y = -3), so none of them touches it at the start.
			Box("Floor", "Floor", new Vector3(7.5f, -4), new Vector3(200, 1));

			Player player = Box("Player", "Player", new Vector3(0, 1.5f), new Vector3(1, 3)).AddComponent<Player>();
			player.Body = player.gameObject;
			player.muzzle = Part("muzzle", new Vector3(0.8f, 2.2f), player.gameObject);

			Rules rules = new GameObject("Rules").AddComponent<Rules>();
			rules.Player = player;
			rules.DrawTimer = rules.ResetTimer = rules.EnemyMissedTimer = rules.DeathScreenTimer = rules.InnocentTimer = 2;
			rules.SlomoTimer = rules.SlomoTimerReset = 1;
			rules.playerBullet = Prefab("P_Bullet", new Vector3(0.3f, 0.1f), typeof(Rigidbody2D), typeof(Collider2D), typeof(P_Bullet), typeof(TrailRenderer));
			rules.playerBullet.GetComponent<Rigidbody2D>().isKinematic = true;
			rules.pBullet = rules.playerBullet.GetComponent<P_Bullet>();
			foreach (string trail in new[] { "RainbowBullet", "HeartBullet", "ShadowBullet" })
				Add(Part(trail, Vector3.zero, rules.playerBullet), typeof(TrailRenderer)).gameObject.active = false;
			rules.GainLoss = Token(0);
			rules.GainLoss.SetActive(false);
			rules.PlayerFollowPart = Part("PlayerFollowPart", player.transform.position, player.gameObject);

			if (index == 2)
			{
				Enemy enemy = new GameObject("Enemy").AddComponent<Enemy>();
				enemy.transform.position = new Vector3(15, 1.5f);
				Part("E_Torso", new Vector3(15, 1.5f), enemy.gameObject, new Vector3(1, 2));
				Part("E_Head", new Vector3(15, 3), enemy.gameObject, new Vector3(0.8f, 0.8f));
				Part("E_Leg", new Vector3(15, 0.25f), enemy.gameObject, new Vector3(0.8f, 0.5f));
				Part("E_Hand", new Vector3(14.2f, 2.3f), enemy.gameObject, new Vector3(0.4f, 0.3f));
				Part("E_Pistol", new Vector3(13.8f, 2.6f), enemy.gameObject, new Vector3(0.5f, 0.3f));
				enemy.muzzle = Part("muzzle", new Vector3(13.4f, 2.6f), enemy.gameObject);
				enemy.bullet = Prefab("E_Bullet", new Vector3(0.3f, 0.1f), typeof(Rigidbody2D), typeof(Collider2D));
				enemy.bullet.GetComponent<Rigidbody2D>().isKinematic = true;
				rules.Enemy = enemy;
				rules.Enemies = Enumerable.Range(0, 4).Select(i => Part("Enemies" + i, enemy.transform.position, enemy.gameObject)).ToArray();
				foreach (GameObject skin in rules.Enemies) skin.active = false;
				rules.bulb = Box("Bulb", "Untagged", new Vector3(7.5f, 14), new Vector3(0.5f, 0.8f)).AddComponent<BulbBreak>();
			}
			if (index == 4)
			{
				ThrowingBottles thrower = new GameObject("ThrowingBottles").AddComponent<ThrowingBottles>();
				thrower.transform.position = new Vector3(30, 2);
				thrower.player = player;
				thrower.rules = rules;
				thrower.bottleToClone = Prefab("Bottle", new Vector3(1, 1), typeof(Rigidbody2D), typeof(Collider2D));
				thrower.bottleToClone.GetComponent<Rigidbody2D>().isKinematic = true;
				thrower.bottleToClone.GetComponent<Rigidbody2D>().gravityScale = BottleGravityScale;
				Fill(thrower, "", "repeat_canvas quit_button");
			}
			Fill(rules, "Backgrounds:6 CustomizeSprites:14 CustomizeSpritesDisabled:14 CustomizeSpritesEnabled:14",
				"Backgrounds* restartNotification DeathScreen DeathFade LevelUpScreen BulletShop shop Customize tutorial UnlockBack watchVideoForLives",
				"Canvas: DeulNum DeulNumSh Score Reaction Fame CurrentAmmoCounter CurrentAmmoName",
				"DeathScreen: DeathScreenScore BuyLifeText* Lifes* watchVideoForLives lives_counter_ds buylivesfametokens_deathscreen share_button_lose",
				"restartNotification: Level Difficulty share_button_win", "LevelUpScreen: UnlockText LvlNum UnlockBack",
				"BulletShop: FamePoints *Ammo Lock*");
			Func<string, GameObject> named = name => Runtime.objects.First(g => g.name == name);
			foreach (string name in new[] { "Fade", "LevelUpScreen", "Fame" }) named(name).AddComponent<Animator>();
			named("Fade").AddComponent<Image>().enabled = false;
			named("ExpBar").AddComponent<RectTransform>();
			foreach (string name in new[] { "Hearts", "expBarParticles", "expBarParticles2", "rainbowbul", "heartbul", "shadowbul" }) named(name).AddComponent<ParticleSystem>();
			foreach (string name in new[] { "elfEars", "ears", "pruzin", "santahat", "diadema", "horsemask", "witchhat", "goldfp1", "goldfp2", "totemmask", "aquamsk", "horns", "robot", "snakes" })
				named(name).AddComponent<SpriteRenderer>();
		}

		/// <summary>Bottles fall this many times faster than Unity's default gravity, as the bottle prefab sets it.</summary>
		const float BottleGravityScale = 12;

		static void Sound(string name) { new GameObject(name).AddComponent<AudioSource>(); }

		static GameObject Box(string name, string tag, Vector3 position, Vector3 size)
		{
			GameObject box = new GameObject(name) { tag = tag };
			box.transform.position = position;
			box.transform.localScale = size;
			box.AddComponent<Collider2D>();
			return box;
		}

		static GameObject Part(string name, Vector3 position, GameObject parent, Vector3? size = null)
		{
			GameObject part = size.HasValue ? Box(name, name, position, size.Value) : new GameObject(name);
			part.transform.position = position;
			part.transform.parent = parent.transform;
			return part;
		}

		/// <summary>A prefab: an object outside the scene that Instantiate clones.</summary>
		static GameObject Prefab(string tag, Vector3 size, params Type[] components)
		{
			GameObject prefab = new GameObject(tag) { tag = tag };
			prefab.transform.localScale = size;
			foreach (Type type in components) Add(prefab, type);
			// Taking the prefab out of the scene list keeps Find and FindObjectsOfType from
			// returning it, like a Unity prefab asset, which is not a scene object.
			Runtime.objects.Remove(prefab);
			return prefab;
		}

		static GameObject Token(int fame)
		{
			GameObject token = Prefab("token", new Vector3(0.5f, 0.5f), typeof(Rigidbody2D), typeof(Collider2D), typeof(TrailRenderer), typeof(Token));
			token.GetComponent<Token>().fame = fame;
			token.GetComponent<Token>().token_particles = Prefab("token_particles", new Vector3(1, 1), typeof(ParticleSystem));
			return token;
		}

		static Component Add(GameObject g, Type type)
		{
			return (Component)typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(g, null);
		}

		/// <summary>
		/// Fills every null inspector reference of a component with a new object named after its field (arrays get the
		/// sizes given as "field:size"), makes the named objects start inactive (a name ending in * takes every field
		/// it begins), and puts children under their panels ("panel: child child").
		/// </summary>
		void Fill(MonoBehaviour component, string sizes, string inactive, params string[] children)
		{
			Dictionary<string, int> size = sizes.Split(' ', StringSplitOptions.RemoveEmptyEntries).ToDictionary(s => s.Split(':')[0], s => int.Parse(s.Split(':')[1]));
			List<GameObject> made = new List<GameObject>();
			foreach (FieldInfo f in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				// In Unity an inspector reference that the scene never assigned stays null; here
				// each such public or SerializeField reference gets a newly made object instead,
				// so scripts that expect scene objects find them.
				if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null || f.GetValue(component) != null) continue;
				Type type = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
				if (type != typeof(GameObject) && type != typeof(VideoAdButton) && type.Namespace?.StartsWith("UnityEngine") != true) continue;
				if (f.FieldType.IsArray && !size.ContainsKey(f.Name)) continue;
				object[] items = Enumerable.Range(0, f.FieldType.IsArray ? size[f.Name] : 1).Select(i =>
				{
					if (type == typeof(Sprite)) return (object)new Sprite { name = f.Name + i };
					GameObject g = new GameObject(f.FieldType.IsArray ? f.Name + i : f.Name);
					made.Add(g);
					return type == typeof(GameObject) ? g : (object)Add(g, type);
				}).ToArray();
				if (!f.FieldType.IsArray) f.SetValue(component, items[0]);
				else
				{
					Array array = Array.CreateInstance(type, items.Length);
					Array.Copy(items, array, items.Length);
					f.SetValue(component, array);
				}
			}
			foreach (string rule in children)
			{
				string[] parts = rule.Split(':');
				Transform parent = made.First(g => g.name == parts[0]).transform;
				foreach (GameObject g in Matching(made, parts[1]).Where(g => g.transform != parent)) g.transform.parent = parent;
				panels.Add(parts[0]);
			}
			foreach (GameObject g in Matching(made, inactive)) { g.active = false; panels.Add(g.name); }
		}

		static IEnumerable<GameObject> Matching(List<GameObject> objects, string patterns)
		{
			return patterns.Split(' ', StringSplitOptions.RemoveEmptyEntries).SelectMany(p => objects.Where(g =>
				p.StartsWith("*") ? g.name.EndsWith(p.Substring(1)) : p.EndsWith("*") ? g.name.StartsWith(p.TrimEnd('*')) : g.name == p));
		}
	}
}
