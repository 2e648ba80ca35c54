using UnityEngine;
using Xunit;

public class OwnClassTests
{
	[Fact]
	public void WindowStackPushesPopsAndRemovesBehindTheMap()
	{
		Scenes.Start(null, 0);
		Engine.Run(10f);
		WindowManager wm = WindowManager.Instance;
		WindowData loading = new WindowData("Temp_Loading");
		wm.Push(loading);
		wm.Push(new WindowData("Game_Type_01"));
		Assert.Equal("Game_Type_01", wm.Pop().level);
		Assert.Same(loading, wm.Peek());
		wm.RemoveBehind("StageSelection");
		Assert.Null(wm.Peek());
		wm.LoadLevel("StageSelection");
		Engine.Step();
		Assert.Equal("StageSelection", wm.Pop().level);
		Assert.Null(wm.Pop());
	}
}
