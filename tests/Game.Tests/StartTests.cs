/*
 * Boots with no save, runs ten seconds, and checks the map scene is loaded and tops the window
 * stack.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartTests
{
	[Fact]
	public void BootReachesTheMapOnTopOfTheWindowStack()
	{
		Scenes.Start(null, 0);
		Engine.Run(10f);
		Assert.Equal("StageSelection", Engine.loadedScene);
		Assert.Equal("StageSelection", WindowManager.Instance.Peek().level);
	}
}
