using UnityEngine;

public static partial class Scenes
{
	/// <summary>Test1: a TestSingleton, kept across loads; a click goes to Test2.</summary>
	private static void Test1()
	{
		Obj("Singleton").AddComponent<TestSingleton>();
	}

	/// <summary>Test2: a second TestSingleton, which destroys itself when one is already kept.</summary>
	private static void Test2()
	{
		Obj("Singleton").AddComponent<TestSingleton>();
	}
}
