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

	[Fact]
	public void WindowDataOverwritesKeysAndGivesNullForMissingOnes()
	{
		WindowData data = new WindowData("Temp_Loading");
		data.Add("iLevelIndex", 1);
		data.Add("iLevelIndex", 2);
		Assert.Equal(2, data.GetValue("iLevelIndex"));
		Assert.Null(data.GetValue("sMapPath"));
	}

	[Fact]
	public void SkillDataIsLoadedAtStartUpWithItsGroupsAndSprites()
	{
		Scenes.Start(null, 0);
		Engine.Run(10f);
		SkillDataXml skills = XmlSerializeCollection.Get("skill") as SkillDataXml;
		Assert.NotNull(skills);
		for (int i = 1; i <= 4; i++)
		{
			SkillGroup group = skills[i.ToString()];
			Assert.NotNull(group.GetSkillData("0"));
			Assert.False(string.IsNullOrEmpty(group["img_sprite"]));
		}
		Assert.Null(skills["5"]);
		Assert.Null(XmlSerializeCollection.Get("none"));
	}

	[Fact]
	public void TimeToStringShowsMinutesSecondsAndHundredths()
	{
		Assert.Equal("01:05.12", Utils.TimeToString(6512));
	}
}
