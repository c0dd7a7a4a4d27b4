using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts a scene through Play's host with a fresh save file, and runs typed commands.</summary>
public abstract class Driver : IDisposable
{
	private readonly string myPrefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");

	protected Driver()
	{
		PlayerPrefs.path = myPrefs;
		Timer.pause = false;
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
