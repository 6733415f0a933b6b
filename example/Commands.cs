// The typed-command layer: one line as a player types it is run against the loaded scene, and what it
// printed (log lines as they came, then the command's own answer) is returned.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// Runs one typed line at a time and collects what it printed. The host's log lines and the
/// command's own answers share one buffer, which is emptied at the start of each Run.
/// </summary>
public class Commands
{
	/// <summary>
	/// The screen point where swipe and tap press. Swipes move from here along the chosen axis.
	/// </summary>
	static readonly Vector3 Centre = new Vector3(240, 400, 0);
	/// <summary>
	/// This is an optional echo. When null, printed lines go only into the buffer that Run returns.
	/// </summary>
	readonly TextWriter m_Out;
	/// <summary>
	/// Holds the lines printed since the current Run began, in the order they came. Run clears it
	/// first and returns its contents last.
	/// </summary>
	readonly StringBuilder m_Buf = new StringBuilder();

	public bool QuitRequested { get; private set; }

	public Commands(TextWriter output = null)
	{
		m_Out = output;
		// Points the host's log sink at this instance. Log lines raised while frames run then land
		// in the same buffer as the command's answers.
		Host.LogSink = Print;
	}

	void Print(string s)
	{
		m_Buf.AppendLine(s);
		if (m_Out != null)
			m_Out.WriteLine(s);
	}

	/// <summary>
	/// Parses with the invariant culture, so "0.5" reads the same on any locale. Unparsable text
	/// throws FormatException, which Run reports as bad arguments.
	/// </summary>
	static float F(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	public string Run(string line)
	{
		m_Buf.Clear();
		// Splits into at most three parts: the command, its first argument, and the rest kept
		// whole. For example, "type CDKey GOLD 500" yields the text "GOLD 500" for the type
		// command.
		string[] a = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0)
			return "";
		// A missing argument becomes "". Commands that parse it then throw, and the catch below
		// prints "bad arguments".
		string arg = a.Length > 1 ? a[1] : "";
		try
		{
			switch (a[0])
			{
				case "quit":
					// Quit is the only command that returns without running a frame.
					QuitRequested = true;
					return "";
				case "frames":
					// Always runs at least one frame, so "frames 0" or a negative count runs one.
					Host.Frames(Math.Max(1, int.Parse(arg)));
					break;
				case "wait":
					Wait(F(arg));
					break;
				case "click":
					Click(arg);
					break;
				case "swipe":
					// Maps the direction word to a unit vector. Any other word leaves zero, and
					// the FormatException then reports bad arguments.
					Vector3 d = arg == "left" ? Vector3.left : arg == "right" ? Vector3.right : arg == "up" ? Vector3.up : arg == "down" ? Vector3.down : Vector3.zero;
					if (d == Vector3.zero)
						throw new FormatException();
					// Held at the centre, moved past TouchScreenInput's 30 px over two frames, then let go.
					Host.SetMouse(true, Centre);
					Host.Frame();
					Host.SetMouse(true, Centre + d * 20);
					Host.Frame();
					Host.SetMouse(true, Centre + d * 60);
					Host.Frame();
					Host.SetMouse(false, Centre + d * 60);
					Host.Frame();
					break;
				// Press and release at the same point on two frames, so the touch never moves and
				// does not count as a swipe.
				case "tap":
					Host.SetMouse(true, Centre);
					Host.Frame();
					Host.SetMouse(false, Centre);
					Host.Frame();
					break;
				case "tilt":
					// Tilt takes x and an optional y; z is always 0. The value is set on the host
					// and not reset here.
					Host.Acceleration = new Vector3(F(arg), a.Length > 2 ? F(a[2]) : 0, 0);
					Host.Frame();
					break;
				case "focus":
					if (arg != "on" && arg != "off")
						throw new FormatException();
					Host.SetFocus(arg == "on");
					Host.Frame();
					break;
				case "key":
					// Key names are matched case-insensitively. An unknown name makes Enum.Parse
					// throw ArgumentException, which is reported as bad arguments.
					Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
					Host.Frame();
					break;
				case "slide":
					// When the slider is not found or not shown, Shown has already printed why and
					// a[2] is never read. A missing value only throws once a slider is found.
					UISlider s = Shown<UISlider>(arg);
					if (s != null)
						s.Drag(F(a[2]));
					Host.Frame();
					break;
				case "type":
					SpriteText t = Shown<SpriteText>(arg);
					// The text is the third part kept whole, so it may hold spaces. With no text
					// given, the field is emptied.
					if (t != null)
						t.Text = a.Length > 2 ? a[2] : "";
					Host.Frame();
					break;
				case "gui":
					// Everything after the three-letter word "gui" is passed on as the control's
					// label, spaces included.
					Host.ClickGui(line.Trim().Substring(3).Trim());
					Host.Frame();
					break;
				case "load":
					Host.LoadScene(arg);
					Host.Frame();
					break;
				case "look":
					// The frame runs first, so the report shows the scene after any change still
					// pending from earlier commands.
					Host.Frame();
					Print(Look());
					break;
				default:
					// Unknown commands still advance one frame. Apart from quit, every command
					// moves game time on.
					Print("unknown command: " + a[0]);
					Host.Frame();
					break;
			}
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException || e is OverflowException)
		{
			// Only these four kinds of exception count as bad input; any other kind propagates to
			// the caller. A frame still runs, so a failed command advances time like the others.
			Print("bad arguments: " + line.Trim());
			Host.Frame();
		}
		// The returned text is the log lines raised during the command's frames, interleaved in
		// order with its answers.
		return m_Buf.ToString();
	}

	// Runs the frames of that many seconds. While the redeem dialog waits on the server (the game's only
	// network call) a frame takes at least its 1/30 s of the clock, so the reply arrives in game time as
	// it would on a device; otherwise frames run as fast as they can.
	static void Wait(float seconds)
	{
		System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
		// This is the number of frames covering the seconds, at least one. The -1e-4 keeps float
		// error from adding a frame. With FrameTime at 1/30, "wait 0.5" gives 15 frames and "wait
		// 0.01" gives 1.
		int n = Math.Max(1, (int)Math.Ceiling(seconds / Host.FrameTime - 1e-4));
		for (int i = 0; i < n; i++)
		{
			Host.Frame();
			GameUIController gui = GameUIController.m_pIns;
			// This is the milliseconds left of this frame's share of real time after the frame's
			// own work. The sleep happens only while the redeem dialog is shown.
			int ahead = (int)(Host.FrameTime * 1000 - clock.ElapsedMilliseconds);
			if (gui != null && gui.RedeemGiftTip != null && gui.RedeemGiftTip.activeInHierarchy && ahead > 0)
				System.Threading.Thread.Sleep(ahead);
			// Restarting after the sleep means each frame is measured from the end of the previous
			// one's wait.
			clock.Restart();
		}
	}

	// Drawn: active, with its renderer (if any) on; a touch reaches it only if its collider (if any) is on too.
	static bool Drawn(GameObject g, bool touch = false)
	{
		// A missing renderer or collider counts as switched on. Without touch, the collider is not
		// checked.
		Renderer r = g.GetComponent<Renderer>();
		Collider c = g.GetComponent<Collider>();
		return g.activeInHierarchy && (r == null || r.enabled) && (!touch || c == null || c.enabled);
	}

	// The control of that name that the player can see and touch, or null after saying why not.
	T Shown<T>(string name) where T : Component
	{
		// Set when an object of that name with a T exists but is not drawn. It lets the message
		// say "is not shown" instead of "no T".
		bool seen = false;
		foreach (GameObject g in Host.AllObjects)
		{
			// The first matching object in AllObjects order that can be touched wins.
			if (g == null || g.name != name || g.GetComponent<T>() == null)
				continue;
			if (Drawn(g, true))
				return g.GetComponent<T>();
			seen = true;
		}
		Print(seen ? name + " is not shown" : "no " + typeof(T).Name + " " + name);
		return null;
	}

	void Click(string name)
	{
		// Every matching object is scanned, so the last touchable match in AllObjects order is
		// pressed. On one object, a UIButton is preferred over a UIRadioBtn.
		Component c = null;
		foreach (GameObject g in Host.AllObjects)
			if (g != null && g.name == name && Drawn(g, true) && (g.GetComponent<UIButton>() != null || g.GetComponent<UIRadioBtn>() != null))
				c = g.GetComponent<UIButton>() ?? (Component)g.GetComponent<UIRadioBtn>();
		// When nothing matched, Shown is called only for its explanation. When the invincible
		// button's blocker object is active, that press is refused with a message instead.
		if (c == null)
			Shown<UIButton>(name);
		else if (name == "_invoke_Invincible" && GameUIController.m_pIns.m_BtnDisable.activeInHierarchy)
			Print(name + " is covered by " + GameUIController.m_pIns.m_BtnDisable.name);
		else if (c is UIButton)
			((UIButton)c).Press();
		else
			((UIRadioBtn)c).Press();
		// A frame runs whether or not anything was pressed.
		Host.Frame();
	}

	public static string Look()
	{
		// The report is one line per section: scene, panel, texts, controls, tips, sounds,
		// effects, and when present hero and road. Without a game UI, only the scene line is
		// given.
		StringBuilder s = new StringBuilder("scene: " + Host.CurrentScene);
		GameUIController gui = GameUIController.m_pIns;
		if (gui == null)
			return s.ToString();
		UIPanel panel = gui.m_PanelManager.CurrentPanel;
		s.Append("\npanel: ").Append(panel != null ? panel.name : "-").Append("\ntexts:");
		// Only drawn objects with non-empty text are listed, as name=text.
		foreach (GameObject g in Host.AllObjects)
		{
			SpriteText t = g != null && Drawn(g) ? g.GetComponent<SpriteText>() : null;
			if (t != null && !string.IsNullOrEmpty(t.Text))
				s.Append(' ').Append(g.name).Append('=').Append(t.Text);
		}
		s.Append("\ncontrols:");
		// Controls need only be active, not drawn. Radio buttons appear only when on; sliders
		// always appear, with up to two decimals.
		foreach (GameObject g in Host.AllObjects)
		{
			if (g == null || !g.activeInHierarchy)
				continue;
			UIRadioBtn r = g.GetComponent<UIRadioBtn>();
			UISlider sl = g.GetComponent<UISlider>();
			if (r != null && r.Value)
				s.Append(' ').Append(g.name).Append("=on");
			if (sl != null)
				s.Append(' ').Append(g.name).Append('=').Append(sl.Value.ToString("0.##", CultureInfo.InvariantCulture));
		}
		s.Append("\ntips:");
		// Tips are active, drawn containers whose names contain Tip, Dialog or DeathPic. Buttons
		// and texts with such names are left to the other sections.
		foreach (GameObject g in Host.AllObjects)
		{
			if (g == null || !g.activeInHierarchy || !(g.name.Contains("Tip") || g.name.Contains("Dialog") || g.name.Contains("DeathPic")) || g.GetComponent<UIButton>() != null || g.GetComponent<SpriteText>() != null)
				continue;
			if (Drawn(g))
				s.Append(' ').Append(g.name);
		}
		s.Append("\nsounds:");
		// Lists every playing source on an active object as clip=volume, with " muted" added when
		// muted.
		foreach (GameObject g in Host.AllObjects)
			foreach (AudioSource a in g != null && g.activeInHierarchy ? g.GetComponents<AudioSource>() : new AudioSource[0])
				if (a.isPlaying)
					s.Append(' ').Append(a.clip.name).Append('=').Append(a.volume.ToString("0.##", CultureInfo.InvariantCulture)).Append(a.mute ? " muted" : "");
		// The effects are the clones of the effect factory's prefabs and of the lightning.
		s.Append("\neffects:");
		// Holds the clone names of each public EffectFactory field's object and each lightning
		// prefab. The casts assume every such field holds a GameObject.
		List<string> kinds = new List<string>();
		if (EffectFactory.m_pInstance != null)
			foreach (FieldInfo f in typeof(EffectFactory).GetFields(BindingFlags.Instance | BindingFlags.Public))
				kinds.Add(((GameObject)f.GetValue(EffectFactory.m_pInstance)).name + "(Clone)");
		if (PrefabInterface.m_pIns != null)
			foreach (GameObject e in PrefabInterface.m_pIns.m_EffectList)
				kinds.Add(e.name + "(Clone)");
		foreach (GameObject g in Host.AllObjects)
			if (g != null && g.activeInHierarchy && kinds.Contains(g.name))
				s.Append(' ').Append(g.name.Substring(0, g.name.Length - 7));
		// Needs both the hero's control and logic singletons. The distance is cut to whole metres.
		if (RoleControl.m_pIns != null)
			s.Append("\nhero: distance=").Append((int)gui.m_Distance).Append(" hp=").Append(RoleLogic.m_pIns.m_HP)
				.Append(" state=").Append(RoleControl.m_pIns.getCharacterState()).Append(RoleControl.m_pIns.m_bDead ? " dead" : "");
		CreateRoadInfo road = SceneBuilder.m_pIns != null ? SceneBuilder.m_pIns.GetCurrentRoad() : null;
		if (road != null && road.m_Obj != null)
		{
			// What lies ahead on the road the hero is on, as the player sees it.
			RoadInfo info = RoadInfoManager.GetSingleton().GetRoadInfo(road.m_ID);
			// This is the hero's position along the current road, measured in the road's own
			// space.
			float z = road.m_Obj.transform.InverseTransformPoint(RoleControl.m_pIns.transform.position).z;
			// "turn in" is the road's length left after z, in whole metres.
			s.Append("\nroad: ").Append(info.m_ID).Append(' ').Append(info.m_type).Append(" turn in ").Append((int)(info.GetLength() - z)).Append('m');
			for (int i = 0; i < info.m_SectionList.Count; i++)
				if (info.m_SectionList[i].m_bBlock && (i + 0.5f) * RoadInfo.SECTION_LENGTH > z)
					s.Append(", block in ").Append((int)((i + 0.5f) * RoadInfo.SECTION_LENGTH - z)).Append('m');
			for (int i = 0; i < info.m_SectionList.Count; i++)
			{
				SectionType t = info.m_SectionList[i].m_type;
				// A broken section is listed until the hero passes its end. Its distance is to the
				// section's start, so it turns negative while the hero is on it.
				if ((t == SectionType.SECTION_NORMAL_LEFT_BROKEN || t == SectionType.SECTION_NORMAL_RIGHT_BROKEN) && (i + 1) * RoadInfo.SECTION_LENGTH > z)
					s.Append(t == SectionType.SECTION_NORMAL_LEFT_BROKEN ? ", broken left in " : ", broken right in ").Append((int)(i * RoadInfo.SECTION_LENGTH - z)).Append('m');
			}
			foreach (float m in info.m_MonsterPosList)
				if (m > z)
					s.Append(", monster in ").Append((int)(m - z)).Append('m');
		}
		return s.ToString();
	}
}
