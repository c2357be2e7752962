/*
 * Builds both scenes in code. Scene 0 is the terms screen and splash. Scene 1 holds services,
 * opponent data, the court, the object pools, the managers and the whole menu and popup UI. Every
 * object made through Go is recorded in built, and every button with a wired click goes into
 * Buttons, which Program.Press searches by "Type.Method". BuildMain clears both lists, assigns
 * explicit references, and runs Fill last, so only fields still null receive generated children.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using UnityEngine;
using UnityEngine.SceneManagement;

// Builds scene 0 (terms and splash) and scene 1 (menus and the court) the way the engine loads them.
public static class Scenes
{
	/// <summary>
	/// One wired button: the button, the behaviour its click calls, and that method's name, which
	/// Press matches against the typed "Type.Method".
	/// </summary>
	public class Wired
	{
		public UIButton Button;
		public MonoBehaviour Target;
		public string Method;
	}

	/// <summary>
	/// Shared with Program.Press. It is cleared at the start of each scene build, so it lists only
	/// the current scene's buttons.
	/// </summary>
	public static readonly List<Wired> Buttons = new List<Wired>();

	public static void Register()
	{
		Buttons.Clear();
		// This only registers the builders; they run when SceneManager loads scene 0 or 1.
		SceneManager.Register(0, BuildSplash);
		SceneManager.Register(1, BuildMain);
	}

	/// <summary>
	/// Holds every object Go created since the last BuildMain, in creation order. BuildMain's final
	/// pass fills the components found on these objects.
	/// </summary>
	static readonly List<GameObject> built = new List<GameObject>();

	static GameObject Go(string name, Transform parent, float x = 0, float y = 0, float z = 0)
	{
		GameObject g = new GameObject(name);
		built.Add(g);
		// With worldPositionStays false, the position set next is relative to the parent. A null
		// parent makes a root object.
		if (parent != null) g.transform.SetParent(parent, false);
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	static T Add<T>(string name, Transform parent, float x = 0, float y = 0, float z = 0) where T : Component
	{
		return Go(name, parent, x, y, z).AddComponent<T>();
	}

	static UILabel Label(string name, Transform parent)
	{
		return Add<UILabel>(name, parent);
	}

	// A button on the screen whose tap runs target.method (a public parameterless method).
	static PadButton Btn(string name, Transform parent, MonoBehaviour target, string method)
	{
		PadButton b = Add<PadButton>(name, parent);
		b.gameObject.AddComponent<UI2DSprite>();
		Wire(b, target, method);
		return b;
	}

	/// <summary>
	/// Only public, parameterless instance methods are bound, and the delegate is bound to target.
	/// A null or unknown name leaves onClick empty and keeps the button out of Buttons.
	/// </summary>
	static void Wire(UIButton b, MonoBehaviour target, string method)
	{
		MethodInfo m = method == null ? null : target.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null);
		if (m == null) return;
		b.onClick.Add(new EventDelegate((Action)Delegate.CreateDelegate(typeof(Action), target, m)));
		Buttons.Add(new Wired { Button = b, Target = target, Method = method });
	}

	// Inspector fields of UI and engine types still unset get a child named after the field; a
	// PadButton field BtnX is wired to ClickX. Every other public ClickX method gets a button BtnX.
	static void Fill(MonoBehaviour c)
	{
		Transform t = c.transform;
		HashSet<string> wired = new HashSet<string>();
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			// Fields hidden from the inspector, marked NonSerialized, or already set are left
			// alone, so the builders' explicit assignments always win.
			if (f.IsDefined(typeof(HideInInspector), true) || f.IsNotSerialized || f.GetValue(c) != null) continue;
			Type ft = f.FieldType;
			object v = null;
			if (ft == typeof(GameObject)) v = Go(f.Name, t);
			else if (ft == typeof(Transform)) v = Go(f.Name, t).transform;
			else if (ft == typeof(Sprite)) v = new Sprite();
			else if (typeof(UIButton).IsAssignableFrom(ft))
			{
				UIButton b = (UIButton)Go(f.Name, t).AddComponent(ft);
				b.gameObject.AddComponent<UI2DSprite>();
				// A field BtnPlay is wired to ClickPlay, and a button field without the Btn prefix
				// gets no click. The name goes into wired either way, so the method scan below
				// adds no second button for it.
				string method = f.Name.StartsWith("Btn") ? "Click" + f.Name.Substring(3) : null;
				Wire(b, c, method);
				wired.Add(method);
				v = b;
			}
			else if (ft.Assembly == typeof(UIWidget).Assembly && typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract)
				v = Go(f.Name, t).AddComponent(ft);
			if (v != null) f.SetValue(c, v);
		}
		// DeclaredOnly limits the scan to the class's own methods, so inherited ClickX methods get
		// no button. A declared public ClickFoo with no parameters and no button becomes a child
		// button named BtnFoo.
		foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
		{
			// A method named exactly "Click" is skipped, as is any method with parameters.
			if (!m.Name.StartsWith("Click") || m.Name == "Click" || m.GetParameters().Length > 0 || wired.Contains(m.Name)) continue;
			bool has = false;
			// Buttons the builder wired earlier count too, so a method already wired through Btn
			// is not given a duplicate button.
			foreach (Wired w in Buttons) if (w.Target == c && w.Method == m.Name) has = true;
			if (!has) Btn("Btn" + m.Name.Substring(5), t, c, m.Name);
		}
	}

	static T Menu<T>(string name, Transform parent, MenuLogic logic) where T : MonoBehaviour
	{
		T menu = Add<T>(name, parent);
		// Types that are not MenuBase are added without a MenuLogic link.
		MenuBase mb = menu as MenuBase;
		if (mb != null) mb.MenuLogic = logic;
		return menu;
	}

	static void BuildSplash()
	{
		// Buttons is cleared but built is not, so scene 0 objects stay in built until BuildMain
		// resets it. Fill does not run here.
		Buttons.Clear();
		GameObject terms = Go("Terms", null);
		TermsTennis tt = terms.AddComponent<TermsTennis>();
		tt.Logo = Go("Logo", terms.transform);
		tt.Loading = Go("Loading", terms.transform);
		tt.LoadingDots = tt.Loading.AddComponent<Loading>();
		tt.LoadingDots.TxtDots = Label("Dots", tt.Loading.transform);
		Add<SplashBeh>("Splash", null);
	}

	// Opponents.json: { "Players": [PlayerData...], "Machines": [MachineData...] }.
	static void LoadOpponents(TournamentLogic tl)
	{
		// IncludeFields lets Deserialize fill field-based types inside each value.
		JsonSerializerOptions o = new JsonSerializerOptions { IncludeFields = true };
		// The file is read from Resources next to the running assembly. A missing file, or a
		// missing Players or Machines property, throws and stops the build.
		using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Opponents.json"))))
		{
			foreach (JsonElement e in doc.RootElement.GetProperty("Players").EnumerateArray())
				tl.Players.Add(FromJson(ScriptableObject.CreateInstance<PlayerData>(), e, o));
			foreach (JsonElement e in doc.RootElement.GetProperty("Machines").EnumerateArray())
				tl.Machines.Add(FromJson(ScriptableObject.CreateInstance<MachineData>(), e, o));
		}
	}

	/// <summary>
	/// Copies each JSON property onto the public field of the same name in T, matched
	/// case-sensitively. Unknown properties are ignored, and fields absent from the JSON keep their
	/// defaults.
	/// </summary>
	static T FromJson<T>(T target, JsonElement e, JsonSerializerOptions o)
	{
		foreach (JsonProperty p in e.EnumerateObject())
		{
			FieldInfo f = typeof(T).GetField(p.Name);
			if (f != null) f.SetValue(target, p.Value.Deserialize(f.FieldType, o));
		}
		return target;
	}

	/// <summary>
	/// Returns n distinct new sprites, so no entry in these arrays is null.
	/// </summary>
	static Sprite[] Sprites(int n)
	{
		Sprite[] a = new Sprite[n];
		for (int i = 0; i < n; i++) a[i] = new Sprite();
		return a;
	}

	static void BuildMain()
	{
		// Both lists are reset so that the final Fill pass touches only this scene's objects and
		// Press sees only this scene's buttons.
		Buttons.Clear();
		built.Clear();
		// Services and data
		UpsightIntegration upsight = Add<UpsightIntegration>("UpsightIntegration", null);
		Add<GMSLogic>("GMSLogic", null).UpSightIng = upsight;
		IAPurchase iap = Add<IAPurchase>("IAPurchase", null);
		iap.ObjInside = Go("Inside", iap.transform);
		iap.widget = iap.gameObject.AddComponent<UIWidget>();
		TournamentLogic tl = Add<TournamentLogic>("TournamentLogic", null);
		// The endless and multiplayer player entries are built in code with only a Name. Opponents
		// come from the JSON.
		tl.PlayerEndless = ScriptableObject.CreateInstance<PlayerData>();
		tl.PlayerEndless.Name = "Endless";
		tl.PlayerMulti = ScriptableObject.CreateInstance<PlayerData>();
		tl.PlayerMulti.Name = "Multi";
		LoadOpponents(tl);
		ServerMultiLogic sml = Add<ServerMultiLogic>("ServerMultiLogic", null);
		sml.connectionLabel = Label("ConnectionLabel", sml.transform);
		sml.ScrWaitInvitation = Go("ScrWaitInvitation", sml.transform);
		sml.ScrWaitSearching = Go("ScrWaitSearching", sml.transform);
		SearchingAnim sa = sml.ScrWaitSearching.AddComponent<SearchingAnim>();
		sa.TabSprite = Sprites(4);
		sa.SprBall = Add<UI2DSprite>("SprBall", sml.ScrWaitSearching.transform);
		sml.CancelButton = Btn("BtnCancel", sml.transform, sml, "ClickCancel");

		SpriteKeeper sk = Add<SpriteKeeper>("SpriteKeeper", null);
		sk.SprFieldsWhite = new Sprite();
		sk.SprFields = Sprites(11);
		sk.SprBanners = Sprites(11);
		sk.SprBg = Sprites(3);
		sk.SprTribuneBack = Sprites(11);
		sk.SprTribuneFront = Sprites(11);
		sk.SprTribuneChair = Sprites(11);
		sk.SprTribuneSide = Sprites(11);
		sk.SprFaces = Sprites(88);
		sk.SprFaceMachine = new Sprite();
		sk.SprGift = new Sprite();
		sk.SprMultiFlags = Sprites(11);

		// Court
		Add<Camera>("CamBall", null);
		GameLogic logic = Add<GameLogic>("GameLogic", null);
		MindBeh mind = Add<MindBeh>("MindBeh", null);
		Add<ParticleSystem>("RocketFx", mind.transform);
		// The field corners sit at x ±3.5 and z ±8. The players stand at z 9 and -9, just beyond
		// those corners.
		mind.FieldLeftDown = Go("FieldLeftDown", mind.transform, -3.5f, 0, -8f).transform;
		mind.FieldRightUp = Go("FieldRightUp", mind.transform, 3.5f, 0, 8f).transform;
		mind.TxtNetInfo = Add<TextMesh>("TxtNetInfo", mind.transform);
		mind.PlayerUp = Add<Player>("PlayerUp", mind.transform, 0, 0, 9f);
		mind.PlayerDown = Add<Player>("PlayerDown", mind.transform, 0, 0, -9f);
		mind.PlayerMachine = Add<PlayerMachine>("PlayerMachine", mind.transform, 0, 0, 9f);
		mind.FieldMan = Add<FieldManager>("FieldManager", mind.transform);
		BezierBall bb = Add<BezierBall>("BezierBall", null);
		bb.CurneIn = Add<BezierCurve>("CurneIn", bb.transform);
		bb.CurneOut = Add<BezierCurve>("CurneOut", bb.transform);
		bb.CurneIn.points = new Vector3[4];
		bb.CurneOut.points = new Vector3[4];

		// Ball pool: the prefab carries Shadow and BallChild, found by name.
		Pool marks = Add<Pool>("MarkPool", null);
		// The mark and effect prefabs are deactivated, and Size is 10 for each pool.
		marks.Prefab = Go("BallMark", null);
		marks.Prefab.AddComponent<BallMark>();
		marks.Prefab.AddComponent<SpriteRenderer>();
		marks.Prefab.SetActive(false);
		marks.Size = 10;
		Pool fx = Add<Pool>("FxPool", null);
		fx.Prefab = Go("BallFx", null);
		fx.Prefab.AddComponent<Item>();
		fx.Prefab.SetActive(false);
		fx.Size = 10;
		BasicPool poolBall = Add<BasicPool>("PoolBall", null);
		GameObject ball = Go("Ball", poolBall.transform);
		BallLogic bl = ball.AddComponent<BallLogic>();
		// Finds the CamBall camera added above, which is the only Camera created in this scene so
		// far.
		bl.CamBall = UnityEngine.Object.FindObjectOfType<Camera>();
		bl.MarkPool = marks;
		bl.FxPool = fx;
		bl.BallFire = Go("BallFire", ball.transform);
		GameObject child = Go("BallChild", ball.transform);
		child.AddComponent<SpriteRenderer>();
		bl.BallChild = child.transform;
		bl.BallTrail = child.AddComponent<TrailRenderer>();
		bl.AnimBlink = child.AddComponent<Animator>();
		Add<SpriteRenderer>("Shadow", ball.transform);
		// The ball prefab is the Ball object itself, left active and parented under its pool.
		poolBall.PrefabObj = ball;
		poolBall.Size = 9;
		mind.PoolBall = poolBall;

		// Timer pool: rect, line, texts and blur.
		BasicPool poolTimer = Add<BasicPool>("PoolTimer", null);
		GameObject tgo = Go("Timer", poolTimer.transform);
		Timer timer = tgo.AddComponent<Timer>();
		timer.Logic = logic;
		timer.PlayerDown = mind.PlayerDown;
		timer.TxtPerfect = Go("TxtPerfect", tgo.transform);
		timer.TxtPerfect.AddComponent<TextMesh>();
		timer.TransLine = Go("Line", tgo.transform).transform;
		timer.TransRect = Go("Rect", tgo.transform).transform;
		// The sprites array holds the renderers of the line, the rect and a separate Bar, in that
		// order.
		timer.sprites = new SpriteRenderer[] { timer.TransLine.gameObject.AddComponent<SpriteRenderer>(), timer.TransRect.gameObject.AddComponent<SpriteRenderer>(), Add<SpriteRenderer>("Bar", tgo.transform) };
		timer.AnimBlur = Add<Animator>("Blur", tgo.transform);
		poolTimer.PrefabObj = tgo;
		poolTimer.Size = 11;
		mind.PoolTimer = poolTimer;

		// Managers
		Add<WeatherManager>("WeatherManager", null);
		Add<BirdManager>("BirdManager", null);
		Add<CloudManager>("CloudManager", null);
		Add<View>("View", null);
		Add<SndManager>("SndManager", null);
		Add<InputController>("InputController", null);

		// UI
		GameObject root = Go("UI Root", null);
		Transform ui = root.transform;
		// UICamera lives on the UI Root. Press refuses to act while any UICamera uses 2D events.
		root.AddComponent<UICamera>();
		MenuLogic ml = Add<MenuLogic>("MenuLogic", ui);
		ml.GameLogic = logic;
		ml.UpsightInt = upsight;
		ml.GooglePlayIcon = new Sprite();
		Hud hud = Add<Hud>("Hud", ui);
		hud.Pause = Add<MenuPause>("Pause", hud.transform);
		// The pause menu starts hidden under the Hud.
		hud.Pause.gameObject.SetActive(false);
		mind.Hud = hud;
		// MindBeh and MenuLogic share this one Hud.
		ml.Hud = hud;
		ml.Fade = Add<FadeMenu>("Fade", ui);
		Add<TutorialBeh>("Tutorial", ui);
		Add<PlayerPreview>("PlayerPreview", ui).TxtLook = Label("TxtLook", ui);

		MenuMain mm = Menu<MenuMain>("MenuMain", ui, ml);
		Transform mt = mm.transform;
		mm.BtnPlay = Btn("BtnPlay", mt, mm, "ClickPlay");
		mm.BtnMulti = Btn("BtnMulti", mt, mm, "ClickMultiplayer");
		mm.BtnShop = Btn("BtnShop", mt, mm, "ClickShop");
		mm.BtnRandom = Btn("BtnRandom", mt, mm, "ClickRandom");
		mm.BtnSettings = Btn("BtnSettings", mt, mm, "ClickSettings");
		mm.BtnChallenge = Btn("BtnChallenge", mt, mm, "ClickChallenge");
		mm.BtnHeadLeft = Btn("BtnHeadLeft", mt, mm, "ClickHeadLeft");
		mm.BtnHeadRight = Btn("BtnHeadRight", mt, mm, "ClickHeadRight");
		mm.BtnTShirtLeft = Btn("BtnTShirtLeft", mt, mm, "ClickTShirtLeft");
		mm.BtnTShirtRight = Btn("BtnTShirtRight", mt, mm, "ClickTShirtRight");
		mm.BtnShortsLeft = Btn("BtnShortsLeft", mt, mm, "ClickShortsLeft");
		mm.BtnShortsRight = Btn("BtnShortsRight", mt, mm, "ClickShortsRight");
		// BtnPlay is shown explicitly, while BtnChallenge and the achievements button start
		// hidden. Press cannot reach a hidden wired button.
		mm.BtnPlay.SetActive(true);
		mm.MultiOff = Go("MultiOff", mt);
		mm.ChallengeOff = Go("ChallengeOff", mt);
		mm.BtnFB = Btn("BtnFB", mt, mm, "ClickFB").gameObject;
		mm.BtnGC = Btn("BtnGC", mt, mm, "ClickGC").gameObject;
		mm.BtnGC.transform.localPosition = new Vector3(40, -90, 0);
		mm.BtnGooglePlayAchievments = Btn("BtnGooglePlayAchievments", mt, mm, "ClickGP_Achievments").gameObject;
		mm.BtnGooglePlayAchievments.SetActive(false);
		mm.BtnChallenge.gameObject.SetActive(false);
		mm.field = Go("Field", mt);

		MenuEndless me = Menu<MenuEndless>("MenuEndless", ui, ml);
		Transform et = me.transform;
		// The scroll view sits under an extra Scroll object and the grid under the scroll view, so
		// PlayerRow ends up as a grid child.
		me.ScrollView = Add<UIScrollView>("ScrollView", Go("Scroll", et).transform);
		me.Grid = Add<UIGrid>("Grid", me.ScrollView.transform);
		me.TxtScore = Label("TxtScore", et);
		SliderResize sr = Add<SliderResize>("Slider", et);
		me.Slider = sr.gameObject;
		sr.MainWidget = sr.gameObject.AddComponent<UIWidget>();
		sr.ForeWidget = Add<UIWidget>("Fore", sr.transform);
		sr.BackWidget = Add<UIWidget>("Back", sr.transform);
		sr.ForeBox = sr.ForeWidget.gameObject.AddComponent<BoxCollider>();
		sr.BackBox = sr.BackWidget.gameObject.AddComponent<BoxCollider>();
		me.FBInfo = Go("FBInfo", et);
		me.BtnFBInvite = Btn("BtnFBInvite", et, me, "ClickFBInvite").gameObject;
		me.Timer = Add<TimerBeh>("Timer", et);
		// Each of BoxH, BoxM and BoxS gets Value and Txt labels, which are not assigned to any
		// field here.
		foreach (string box in new[] { "BoxH", "BoxM", "BoxS" })
		{
			GameObject b = Go(box, me.Timer.transform);
			Label("Value", b.transform);
			Label("Txt", b.transform);
		}
		me.BtnPlay = Btn("BtnPlay", et, me, "ClickPlay");
		me.BtnExit = Btn("BtnExit", et, me, "ClickExit");
		me.BtnGC = Btn("BtnGameServices", et, me, "ClickGC");
		me.BtnFBAddFriends = Btn("BtnFBAddFriends", et, me, "ClickFB");
		// The PlayerRow template is a live child of the grid and also serves as PlayerPrefab.
		PlayerEndless row = Add<PlayerEndless>("PlayerRow", me.Grid.transform);
		row.TxtRank = Label("TxtRank", row.transform);
		row.TxtName = Label("TxtName", row.transform);
		row.TxtScore = Label("TxtScore", row.transform);
		me.PlayerPrefab = row.gameObject;

		MenuCreadits mc = Menu<MenuCreadits>("MenuCredits", ui, ml);
		mc.BtnExit = Btn("BtnExit", mc.transform, mc, "ClickExit");
		// BtnDebug is created only for its wiring and is not stored in any field.
		Btn("BtnDebug", mc.transform, mc, "ClickDebug");
		ScrollCreditsAnim sca = Add<ScrollCreditsAnim>("Scroll", mc.transform);
		sca.container = Go("Container", sca.transform);
		sca.speedVec = new Vector3(0, 40f, 0);
		MenuDebug md = Add<MenuDebug>("MenuDebug", mc.transform);
		mc.MenuDebug = md;
		md.TxtBtnPlayMode = Add<UnityEngine.UI.Text>("TxtBtnPlayMode", md.transform);
		md.TxtBtnChallengeMode = Add<UnityEngine.UI.Text>("TxtBtnChallengeMode", md.transform);
		// Fill runs on MenuDebug here and again in the final pass. The second time, its set fields
		// are skipped and its wired Click methods are already in Buttons.
		Fill(md);

		ml.MenuMain = mm;
		ml.MenuEndless = me;
		ml.MenuCredits = mc;
		ml.MenuTournament = Menu<MenuTournament>("MenuTournament", ui, ml);
		ml.MenuTable = Menu<MenuTable>("MenuTable", ui, ml);
		ml.MenuSettings = Menu<MenuSettings>("MenuSettings", ui, ml);
		ml.MenuAbout = Menu<MenuAbout>("MenuAbout", ui, ml);
		ml.MenuCharacter = Menu<MenuCharacter>("MenuCharacter", ui, ml);
		ml.MenuChallenge = Menu<MenuChallenge>("MenuChallenge", ui, ml);
		// ChallengeNotify is parented to the main menu's challenge button, so it is hidden along
		// with that button.
		ml.MenuChallenge.ChallenegNotify = Go("ChallengeNotify", mm.BtnChallenge.transform);
		ml.MenuMultiplayer = Menu<MenuMultiplayer>("MenuMultiplayer", ui, ml);
		ml.MenuTableMultiplayer = Menu<MenuTableMultiplayer>("MenuTableMultiplayer", ui, ml);

		// Popups and tips
		ml.PopupPromo = Add<PopupPromo>("PopupPromo", ui);
		Btn("BtnClose", ml.PopupPromo.transform, ml.PopupPromo, "Close");
		ml.PopupWon = Add<PopupWon>("PopupWon", ui);
		// PopupWon's method is named exactly "Click", which Fill's scan skips, so it is wired
		// here.
		ml.PopupWon.BtnPlay = Btn("BtnPlay", ml.PopupWon.transform, ml.PopupWon, "Click");
		ml.PopupCharacter = Add<PopupCharacter>("PopupCharacter", ui);
		ml.PopupInfo = Add<PopupInfo>("PopupInfo", ui);
		ml.PopupSave = Add<PopupSave>("PopupSave", ui);
		ml.PopupLanguage = Add<PopupLanguage>("PopupLanguage", ui);
		ml.PopupQuestion = Add<PopupQuestion>("PopupQuestion", ui);
		ml.PopupQuit = Add<PopupQuit>("PopupQuit", ui);
		ml.PopupQuestion2Season = Add<PopupQuestion2Season>("PopupQuestion2Season", ui);
		Add<PopupRateUs>("PopupRateUs", ui);
		Add<PopupFBDisclaimer>("PopupFBDisclaimer", ui);
		TipChallenge tip = Add<TipChallenge>("TipChallenge", ui);
		PadButton tipClose = Add<PadButton>("BtnClose", tip.transform);
		// This close button uses a lambda rather than Wire, so it is added to Buttons by hand for
		// Press to find as TipChallenge.Close.
		tipClose.onClick.Add(new EventDelegate(() => tip.Close()));
		Buttons.Add(new Wired { Button = tipClose, Target = tip, Method = "Close" });
		Add<TipNewSeason>("TipNewSeason", ui);
		Add<TipRanking>("TipRanking", ui);
		Add<TipMultiplayer>("TipMultiplayer", ui);
		// Only these popups start hidden. PopupWon, PopupSave and the tips stay active.
		foreach (MonoBehaviour p in new MonoBehaviour[] { ml.PopupPromo, ml.PopupCharacter, ml.PopupInfo, ml.PopupLanguage, ml.PopupQuestion, ml.PopupQuit, ml.PopupQuestion2Season })
			p.gameObject.SetActive(false);

		// Every component from MenuLogic's assembly on an object built in this scene gets its
		// empty fields filled. ToArray takes a snapshot because Fill adds to built, so children
		// Fill creates are not visited.
		foreach (GameObject g in built.ToArray())
			foreach (MonoBehaviour c in g.GetComponents<MonoBehaviour>())
				if (c.GetType().Assembly == typeof(MenuLogic).Assembly) Fill(c);
	}
}
