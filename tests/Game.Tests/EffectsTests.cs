/*
 * Starting the cup flow scrolls the main texture offset of the material it was given, each frame,
 * and stopping it freezes the offset.
 */
using UnityEngine;
using Xunit;

public class EffectsTests
{
	[Fact]
	public void CupFlowScrollsItsSharedMaterialAndWrapsAfterOneTexture()
	{
		using (Run run = new Run())
		{
			Material liquid = new Material();
			Engine.BeginLoading();
			GameObject cup = new GameObject("Cup");
			backCupFlow flow = cup.AddComponent<backCupFlow>();
			flow._materials = liquid;
			Engine.EndLoading();
			flow.StartFlowCup();
			run.Frames(30);
			Vector2 offset = liquid.GetTextureOffset("_MainTex");
			// Thirty frames at 1/60 a frame give 0.5, with x moving the opposite way.
			Assert.Equal(-0.5f, offset.x, 3);
			Assert.Equal(0.5f, offset.y, 3);
			// Past one texture height the offset starts again from zero.
			run.Frames(32);
			// 62 frames give 1/60 here, not the 2/60 that subtracting one whole texture would
			// leave.
			Assert.Equal(1f / 60f, liquid.GetTextureOffset("_MainTex").y, 3);
			flow.StopFlowCup();
			run.Frames(3);
			Assert.Equal(1f / 60f, liquid.GetTextureOffset("_MainTex").y, 3);
			Assert.Empty(run.Errors);
		}
	}
}
