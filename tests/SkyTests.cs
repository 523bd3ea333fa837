/*
 * Steps the scene's MobileSkySystem and checks how the time of day picks and blends sky textures,
 * how a new day brings new clouds, and how the demo GUI hides and shows the sky.
 */
using UnityEngine;
using Xunit;

public class SkyTests
{
	readonly Scene _scene = Scene.Build();

	[Theory]
	[InlineData(0.1f, 0.4f, "night", "morning")]
	[InlineData(0.3f, 0.8f, "afternoon", "morning")]
	[InlineData(0.6f, 0.4f, "afternoon", "evening")]
	[InlineData(0.9f, 0.4f, "night", "evening")]
	public void EachQuarterOfTheDayBlendsItsTwoSkies(float time, float blend, string main, string second)
	{
		_scene.sky.time = time;
		// A huge day interval keeps the time nearly still for the frame.
		_scene.sky.dayInterval = 1e9f;
		Host.Frame();
		Material material = _scene.sky.clearSkyMesh.renderer.material;
		// The cases fit a blend taken through the time's quarter of the day, counted from the
		// start of the first and third quarters and from the end of the others: 0.1 gives 0.4,
		// while 0.3 gives 0.8.
		Assert.Equal(blend, material.GetFloat("_Blend"), 3);
		Assert.Equal(main, material.GetTexture("_MainTex").name);
		Assert.Equal(second, material.GetTexture("_Texture2").name);
	}

	[Fact]
	public void ANewDayStartsAtMidnightWithNewClouds()
	{
		Host.Frame();
		Material clouds = _scene.sky.cloudsMesh.renderer.material;
		Assert.Null(clouds.GetTexture("_MainTex"));
		// The next frame wraps the time to 0 and puts one of the cloud textures on the clouds.
		_scene.sky.time = 0.9999f;
		Host.Frame();
		Assert.Equal(0f, _scene.sky.time);
		Assert.Contains(clouds.GetTexture("_MainTex"), _scene.sky.clouds);
	}

	[Fact]
	public void DemoGuiShowsTheGameTimeAndHidesAndShowsTheSky()
	{
		MobileSkySystem sky = _scene.sky;
		sky.dayInterval = 1800f;
		Host.Frame();
		Assert.Equal(new[] { "Game Time: 09:36:00", "Day Duration: 1800", "[Disable Sky]" }, Host.drawn);
		Host.Press("Disable Sky");
		Host.Frame();
		Assert.False(sky.clearSkyMesh.gameObject.activeSelf);
		// Disabling hides the sky mesh and the sun billboard but keeps the direct light on.
		Assert.False(sky.sunBillboard.gameObject.activeSelf);
		Assert.True(sky.sunDirectLight.gameObject.activeSelf);
		Assert.Contains("[Enable Sky]", Host.drawn);
		Host.Press("Enable Sky");
		Host.Frame();
		Assert.True(sky.cloudsMesh.gameObject.activeSelf);
		Assert.True(sky.moonBillboard.gameObject.activeSelf);
	}
}
