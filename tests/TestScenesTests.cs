/*
 * Clicks from Test1 to Test2 and back, then checks that exactly one TestSingleton exists and that
 * it is the first one.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TestScenesTests : Driver
{
	[Fact]
	public void SingletonSceneSwitchKeepsOneInstance()
	{
		Start("Test1");
		TestSingleton first = TestSingleton.Instance;
		Run("click 400 300");
		Run("wait 2");
		Assert.Equal("Test2", Run("scene"));
		Run("click 400 300");
		Run("wait 2");
		Assert.Equal("Test1", Run("scene"));
		TestSingleton[] kept = (TestSingleton[])Object.FindObjectsOfType(typeof(TestSingleton));
		Assert.Same(first, kept.Single());
	}
}
