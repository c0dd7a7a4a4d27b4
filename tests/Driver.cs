using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts a scene through Play's host with a fresh save file, and runs typed commands.</summary>
public abstract class Driver : IDisposable
{
	/// <summary>
	/// Each test object gets its own save file, so no test reads another's saved progress.
	/// </summary>
	private readonly string myPrefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");

	private static Dictionary<FieldInfo, object> ourStartValues;

	/// <summary>
	/// Each test is a new run of the game: a fresh save file, the same seed of Random (the RANDOM_SEED setting), nobody
	/// listening for messages, and the game's static flags, counters and settings as they were at the first test's start.
	/// </summary>
	protected Driver()
	{
		PlayerPrefs.path = myPrefs;
		// A fixed seed gives every test the same random sequence.
		Environment.SetEnvironmentVariable("RANDOM_SEED", "12345");
		if (ourStartValues == null)
		{
			ourStartValues = new Dictionary<FieldInfo, object>();
			foreach (Type type in typeof(Timer).Assembly.GetTypes())
			{
				foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				{
					// Only plain values and strings are recorded; reference-type statics are not
					// reset. Consts and readonly fields cannot be set again, and open generic
					// types have no static values to read.
					if (!f.IsLiteral && !f.IsInitOnly && !type.IsGenericTypeDefinition && (f.FieldType.IsValueType || f.FieldType == typeof(string)))
					{
						ourStartValues[f] = f.GetValue(null);
					}
				}
			}
		}
		// Puts every recorded static back and drops all message listeners, so listeners added by
		// an earlier test never fire in this one.
		foreach (KeyValuePair<FieldInfo, object> start in ourStartValues) start.Key.SetValue(null, start.Value);
		((IDictionary)typeof(Messenger).GetField("messagesAndListeners", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
	}

	protected void Start(string scene)
	{
		Assert.True(Host.Start(scene), "no scene " + scene);
	}

	protected string Run(string command)
	{
		return Host.Run(command);
	}

	public void Dispose()
	{
		Assert.Empty(Engine.errors);
		File.Delete(myPrefs);
	}
}
