// Starts the game exactly as the start program does (example/: same scene table, same frame loop, same input
// commands) for the job tests. The engine stand-in is one per process, so one harness runs at a time: the
// constructor waits for the previous one to be disposed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Example;
using UnityEngine;

public sealed class GameHarness : IDisposable
{
	/// <summary>
	/// One game at a time; released in Dispose, or at once if the constructor fails.
	/// </summary>
	static readonly SemaphoreSlim oneAtATime = new SemaphoreSlim(1, 1);
	readonly bool ownsDir;
	bool disposed;

	public Game Game { get; }
	public string DataDir { get; }

	// A new game in a fresh data folder (or the given one, to continue a saved game). setPrefs runs before the
	// first frame with the data folder's PlayerPrefs, e.g. to skip the story: () => PlayerPrefs.SetInt("PlayedStory", 1).
	public GameHarness(string dataDir = null, int seed = 1, Action setPrefs = null)
	{
		oneAtATime.Wait();
		try
		{
			// Only a folder made here is deleted on Dispose; a given one is left for the next
			// game.
			ownsDir = dataDir == null;
			DataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(DataDir);
			if (setPrefs != null)
			{
				// The data path is set first so setPrefs writes into this folder; Save makes the
				// prefs readable by Game.Start.
				UnityHost.SetDataPath(DataDir);
				setPrefs();
				PlayerPrefs.Save();
			}
			Game = Game.Start(DataDir, seed);
		}
		catch
		{
			// Dispose never runs after a throwing constructor, so the slot is given back here.
			oneAtATime.Release();
			throw;
		}
	}

	// A game that has skipped the story and shows the level map.
	public static GameHarness AtMap(int seed = 1, Action setPrefs = null)
	{
		// The story flag is set before the caller's prefs, so they can override it.
		var h = new GameHarness(null, seed, () => { PlayerPrefs.SetInt("PlayedStory", 1); setPrefs?.Invoke(); });
		h.Wait(3f);
		return h;
	}

	// Input commands, one per string, as the start program reads them (wait, key, hold, tap, swipe, drag, click).
	public GameHarness Run(params string[] commands)
	{
		foreach (string c in commands) Game.Run(c);
		return this;
	}

	public GameHarness Wait(float seconds)
	{
		Game.Wait(seconds);
		return this;
	}

	// Runs frames until done holds, for at most the given game seconds; says whether it came.
	public bool WaitUntil(Func<bool> done, float seconds)
	{
		// At most seconds / Step frames, checking before each. done is checked once more so a
		// condition met on the last frame counts.
		for (int i = 0; i < seconds / Example.Game.Step && !done(); i++) Game.Frame();
		return done();
	}

	// Calls Type.method [args] on the scene's object of that type, as a button's onClick would.
	public object Click(string typeAndMethod, params string[] args) => Game.Click(typeAndMethod, args);

	public IReadOnlyList<string> Output => Game.Output;
	public IReadOnlyList<string> Logs => Game.Logs;
	public IReadOnlyList<string> Scenes => Game.ScenesLoaded;
	public IReadOnlyDictionary<string, string> Texts => Game.Texts;
	public string Text(string objectName) => Game.Texts.TryGetValue(objectName, out string t) ? t : null;
	public IEnumerable<string> Exceptions
	{
		get { foreach (string l in Game.Logs) if (l.StartsWith("Exception")) yield return l; }
	}

	// The scene's object of a type (an active one first).
	public T Find<T>() where T : UnityEngine.Object => Game.Find<T>();

	public void Dispose()
	{
		// A second Dispose returns here; releasing the one-slot semaphore twice would throw.
		if (disposed) return;
		disposed = true;
		try
		{
			// A folder that can't be deleted doesn't fail the test, and the slot is released
			// either way.
			if (ownsDir) try { Directory.Delete(DataDir, true); } catch (IOException) { }
		}
		finally { oneAtATime.Release(); }
	}
}
