using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>J1, J2: the game starts from its first scene as the player starts it.</summary>
public class StartTests
{
	[Fact]
	public void StartOpensTheTitle()
	{
		Game.Start();
		Assert.True(EngineLoop.RunUntil(() => ContentManager.IsExistInstance && ContentManager.NowContentId == "TitleContent", 10f));
		Assert.Contains("content: TitleContent", PlayerScene.Show());
	}
}
