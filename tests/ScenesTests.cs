using UnityEngine;
using Xunit;

public class ScenesTests
{
	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	[InlineData(2)]
	[InlineData(3)]
	public void eachSceneLoadsThroughItsBuilderAndRunsFrames(int scene)
	{
		Harness.start(scene);
		Engine.Frames(300);
		Assert.Equal(scene == 2 ? 2 : scene, Engine.loadedScene);
	}
}
