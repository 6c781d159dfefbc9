// Stand-in only (no such class in the real engine): the driver the host and the tests use to play the
// engine's part (scenes, prefabs, frames, printed output), plus Time and the coroutine types
// (Coroutine, WaitForSeconds, WaitForEndOfFrame) that the frame loop runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Engine
	{
		public static Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		public static Dictionary<string, Object> Assets = new Dictionary<string, Object>();
		public static float FrameStep = 0.02f;
		public static bool QuitRequested;
		public static TextWriter Out = Console.Out;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
		internal static readonly List<AsyncOperation> loadOps = new List<AsyncOperation>();
		internal static readonly List<MovieTexture> movies = new List<MovieTexture>();
		internal static bool building;
		internal static string pendingLoad;
		internal static double time, fixedTime, realtime;
		internal static int frame;

		internal static void Print(string line) { Out.WriteLine(line); }

		internal static void Report(Exception e)
		{
			string at = (e.StackTrace ?? "").Split('\n')[0].Trim();
			Debug.LogError(e.GetType().Name + ": " + e.Message + (at.Length > 0 ? " (" + at + ")" : ""));
		}

		/// Marks go and its children as an asset: out of the scene, no lifecycle, kept by scene loads.
		public static GameObject Prefab(GameObject go)
		{
			go.asset = true;
			foreach (var c in go.components)
			{
				c.live = false;
				if (c is MonoBehaviour mb) StopCoroutines(mb);
			}
			foreach (Transform child in go.transform.children) Prefab(child.go);
			return go;
		}

		public static void LoadScene(string name)
		{
			foreach (var go in objects.ToArray())
				if (go.InScene && go.transform.parent == null) DestroyNow(go);
			destroys.Clear();
			Application.loadedLevelName = name;
			if (Scenes.TryGetValue(name, out var builder))
			{
				building = true;
				try { builder(); }
				finally { building = false; }
				foreach (var c in components.ToArray()) c.Refresh();
			}
			else Debug.LogWarning("Scene " + name + " is not registered");
			Print("Loaded scene " + name);
		}

		public static void Frame()
		{
			frame++;
			// Each frame advances by the fixed FrameStep scaled by timeScale, unlike Unity, where
			// deltaTime measures the real length of the frame.
			float dt = FrameStep * Time.timeScale;
			time += dt;
			realtime += FrameStep;
			Time.deltaTime = dt;
			foreach (var mb in Scripts()) if (mb.live && !mb.started) { mb.started = true; mb.Call("Start", null, false); }
			double frameTime = time;
			while (fixedTime + Time.fixedDeltaTime <= frameTime + 1e-6)
			{
				fixedTime += Time.fixedDeltaTime;
				time = fixedTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Send("FixedUpdate");
			}
			time = frameTime;
			Time.deltaTime = dt;
			Send("Update");
			RunCoroutines(false);
			Send("LateUpdate");
			foreach (var c in components.ToArray())
			{
				if (c is Animation a && a.live) a.Advance(dt);
				else if (c is AudioSource s && s.isPlaying) s.Advance();
			}
			foreach (var m in movies.ToArray()) m.Advance();
			RunCoroutines(true);
			foreach (var d in destroys.ToArray())
			{
				if (d.Value > time + 1e-6) continue;
				destroys.Remove(d);
				DestroyNow(d.Key);
			}
			if (pendingLoad != null)
			{
				string name = pendingLoad;
				pendingLoad = null;
				LoadScene(name);
				foreach (var op in loadOps) op.isDone = true;
				loadOps.Clear();
			}
			Input.EndFrame();
		}

		public static void Frames(int n)
		{
			for (int i = 0; i < n; i++) Frame();
		}

		/// Frames until that much unscaled time has passed.
		public static void Wait(float seconds)
		{
			double end = realtime + seconds;
			while (realtime + 1e-6 < end) Frame();
		}

		/// For tests: destroys everything (keeps Scenes), clears Assets, time, input; reseeds Random; reloads PlayerPrefs.
		public static void Reset()
		{
			foreach (var go in objects.ToArray())
				if (go.InScene && go.transform.parent == null) DestroyNow(go);
			foreach (var go in objects) go.destroyed = true;
			foreach (var c in components) c.destroyed = true;
			objects.Clear();
			components.Clear();
			coroutines.Clear();
			destroys.Clear();
			loadOps.Clear();
			movies.Clear();
			Assets.Clear();
			pendingLoad = null;
			building = false;
			time = fixedTime = realtime = 0;
			frame = 0;
			Time.timeScale = 1;
			Time.deltaTime = 0;
			Input.Clear();
			Random.Seed(0);
			PlayerPrefs.Load();
			Application.loadedLevelName = "";
			QuitRequested = false;
		}

		/// One line per active scene object with an enabled renderer: path, x, y, material (and a TextMesh's text).
		public static List<string> Screen()
		{
			var lines = new List<string>();
			foreach (var go in objects.ToArray())
				if (go.InScene && go.transform.parent == null) ScreenLines(go, "", lines);
			return lines;
		}

		static void ScreenLines(GameObject go, string path, List<string> lines)
		{
			path += go.name;
			var r = go.renderer;
			if (go.ownActive && r != null && r.enabled)
			{
				Vector3 p = go.transform.position;
				string line = path + " " + Round(p.x) + " " + Round(p.y) + " " + (r.sharedMaterial != null ? r.sharedMaterial.name : "-");
				var text = go.GetComponent<TextMesh>();
				if (text != null) line += " \"" + text.text + "\"";
				lines.Add(line);
			}
			foreach (Transform child in go.transform.children) ScreenLines(child.go, path + "/", lines);
		}

		static string Round(float v) { return (Math.Round(v, 2) + 0.0).ToString(CultureInfo.InvariantCulture); }

		static IEnumerable<MonoBehaviour> Scripts() { return components.OfType<MonoBehaviour>().ToArray(); }

		static void Send(string message)
		{
			foreach (var mb in Scripts()) if (mb.live && mb.started) mb.Call(message, null, false);
		}

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			var go = o as GameObject;
			var comp = o as Component;
			if ((go ?? comp?.go)?.asset == true)
			{
				Debug.LogError("Destroying assets is not permitted to avoid data loss.");
				return;
			}
			if (comp is Transform) go = comp.go;
			if (go == null)
			{
				if (comp != null) DestroyComponent(comp);
				else o.destroyed = true;
				return;
			}
			foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.go);
			foreach (var c in go.components.ToArray()) c.SetLive(false);
			foreach (var c in go.components.ToArray()) DestroyComponent(c);
			go.transform.SetParentLocal(null);
			objects.Remove(go);
			go.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			c.SetLive(false);
			if (c.awoken) c.Hook("OnDestroy");
			c.destroyed = true;
			c.go.components.Remove(c);
			components.Remove(c);
			if (c is MonoBehaviour mb) StopCoroutines(mb);
		}

		internal static void StopCoroutines(MonoBehaviour mb)
		{
			foreach (var c in coroutines) if (c.owner == mb) c.done = true;
		}

		/// Runs a coroutine until its next yield; a finished coroutine resumes those that wait on it.
		internal static void Step(Coroutine c)
		{
			while (!c.done)
			{
				bool more;
				try { more = c.routine.MoveNext(); }
				catch (Exception e)
				{
					Report(e);
					more = false;
				}
				if (c.done) return;
				if (!more)
				{
					c.done = true;
					foreach (var w in c.waiters) Step(w);
					return;
				}
				c.wait = c.routine.Current;
				c.frame = frame;
				if (c.wait is WaitForSeconds s) c.until = time + s.seconds;
				if (c.wait is Coroutine child)
				{
					if (child.done) continue;
					child.waiters.Add(c);
				}
				return;
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (var c in coroutines.ToArray())
			{
				if (c.done || c.wait is Coroutine || (c.wait is WaitForEndOfFrame) != endOfFrame) continue;
				// A coroutine waiting on a WWW blocks the whole frame until the request ends or 30
				// seconds pass, unlike Unity, whose frames keep running while the download is
				// pending.
				if (c.wait is WWW w) w.task.Wait(TimeSpan.FromSeconds(30));
				if (!endOfFrame && (c.frame >= frame || (c.wait is WaitForSeconds && time + 1e-5 < c.until)
					|| (c.wait is AsyncOperation op && !op.isDone) || (c.wait is WWW www && !www.isDone))) continue;
				Step(c);
			}
			coroutines.RemoveAll(c => c.done);
		}
	}

	public static class Time
	{
		public static float time { get { return (float)Engine.time; } }
		public static float deltaTime { get; internal set; }
		/// <summary>
		/// This stub returns the unsmoothed deltaTime, unlike Unity, which smooths it over recent
		/// frames.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1;
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal int frame;
		internal double until;
		internal bool done;
		internal readonly List<Coroutine> waiters = new List<Coroutine>();
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }
}
