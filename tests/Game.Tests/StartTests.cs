using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The game starts from its first scene as the player starts it, and switches contents.</summary>
public class StartTests
{
	[Fact]
	public void StartOpensTheTitle()
	{
		Game.Start();
		Assert.True(EngineLoop.RunUntil(() => ContentManager.IsExistInstance && ContentManager.NowContentId == "TitleContent", 10f));
		Assert.True(Initializer.IsInitialized);
		Assert.Contains("content: TitleContent", PlayerScene.Show());
		// the resident prefabs of the scene: one map manager and one adventure manager under ResidentRoot
		Assert.Same(ResidentRoot.Instance.transform, MapManager.instance.transform.parent);
		Assert.Same(ResidentRoot.Instance.transform, AdventureManager.instance.transform.parent);
	}

	[Fact]
	public void PushedContentOpensOverTheStackAndPopsBack()
	{
		Game.Start();
		Assert.True(EngineLoop.RunUntil(() => ContentManager.IsExistInstance && ContentManager.NowContentId == "TitleContent", 10f));
		EngineLoop.Run(1f);

		IStandardContent title = ContentManager.NowContent;
		ContentManager.ReqPushContentFromClass(typeof(TitleContent));
		Assert.True(EngineLoop.RunUntil(() => ContentManager.NowContent != title && ContentManager.NowContent != null, 10f));
		Assert.True(ContentManager.CheckLastContentId("TitleContent"));
		Assert.False(((Component)title).gameObject.activeSelf);

		ContentManager.ReqPopContent(null, null);
		Assert.True(EngineLoop.RunUntil(() => ContentManager.NowContent == title, 10f));
		Assert.False(ContentManager.IsStacked);
		Assert.True(((Component)title).gameObject.activeSelf);
	}
}
