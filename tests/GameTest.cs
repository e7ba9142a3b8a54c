using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine is static state: tests run one at a time, each on a fresh engine.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: a fresh engine with its own PlayerPrefs file. Start() opens the game as the
/// host does; Restart() quits and opens it again on the same save.
/// </summary>
public abstract class GameTest : IDisposable {
	protected readonly string PrefsPath = Path.Combine (Path.GetTempPath (), "prefs-" + Guid.NewGuid ().ToString ("N") + ".txt");

	protected GameTest() {
		Engine.Reset ();
	}

	protected void Start() {
		Host.Start (PrefsPath);
	}

	protected void Restart() {
		Host.Execute ("quit");
		Start ();
	}

	/// <summary>Runs typed commands, one a line, and returns what they printed.</summary>
	protected string Play(params string[] Lines) {
		string Printed = string.Empty;
		foreach (string Line in Lines) {
			Printed += Host.Execute (Line);
		}
		return Printed;
	}

	/// <summary>The text of the active label on the object of that name, as `screen` shows it.</summary>
	protected string Label(string Name) {
		GameObject Found = GameObject.Find (Name);
		return Found == null ? null : Found.GetComponent<UILabel> ().text;
	}

	protected static T Instance<T>() where T : UnityEngine.Object {
		return UnityEngine.Object.FindObjectOfType<T> ();
	}

	public void Dispose() {
		// An exception inside a callback is logged by the engine, not thrown: none may have happened
		Assert.Empty (Debug.Errors);
		Engine.Reset ();
		File.Delete (PrefsPath);
	}
}
