/*
 * Checks in-race HUD parts and shared UI components against a running game. Most tests enter a
 * race through Race, find components with Object.FindObjectOfType, call them directly, and advance
 * time with Host.Step and Host.Run. Static switches a test changes are restored in finally blocks.
 * The tween test uses Host.Reset and builds its own objects, so it needs no game.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HudTests
{
	// A new run that starts the level through the loading scene, as career does.
	static void Race(int level)
	{
		TestGame.Start();
		// Sets season 0 and the level before the loading scene is loaded.
		ItemManager.Instance.StartLevel(0, level);
		Application.LoadLevel(GameHelper.SCENE_LOADING);
		Host.Run(0.2f);
	}

	[Fact]
	public void DialogClosesOnRealTimeAtTimeScaleZero()
	{
		Race(0);
		// With game time stopped, the dialog can only close if it runs on unscaled time.
		Time.timeScale = 0f;
		Singleton<UIStateManager>.Instance.ShowDialog(DialogSettings.DialogName);
		Host.Step();
		int finished = 0;
		Object.FindObjectOfType<DialogSettings>().SetOnFinished(new EventDelegate(() => finished++));
		// Both close clicks are accepted, but the finish callback must fire once. The dialog is
		// still shown at 0.18 s and gone by 0.20 s.
		Assert.True(Host.Click("btSettingClose") && Host.Click("btSettingClose"));
		Host.Step(0.18f);
		Assert.True(TestGame.Shown("DialogSetting"));
		Assert.Equal(0, finished);
		Host.Step(0.02f);
		Assert.False(TestGame.Shown("DialogSetting"));
		Host.Run(0.5f);
		Assert.Equal(1, finished);
	}

	[Fact]
	public void WarningFlickersAndKeeperSurvivesLoad()
	{
		Race(0);
		WarnDirection warn = Object.FindObjectOfType<WarnDirection>();
		// Each turn calls ShowDirectionWarning(true) again and samples at 0.15 s and 0.25 s. The
		// samples read shown then hidden, then hidden then shown, so a repeated call does not
		// restart the blink at its visible phase.
		warn.ShowDirectionWarning(true);
		bool[] seen = new bool[4];
		for (int i = 0; i < 4; i++)
		{
			Host.Step(0.15f);
			Assert.Equal(i % 2 == 0, TestGame.Shown("directionWarning"));
			Host.Step(0.1f);
			seen[i] = TestGame.Shown("directionWarning");
			warn.ShowDirectionWarning(true);
		}
		Assert.Equal(new[] { false, true, false, true }, seen);
		warn.ShowDirectionWarning(false);
		Host.Run(0.5f);
		Assert.False(TestGame.Shown("directionWarning"));

		// The DontDestroyed object outlives the garage load while GameScene goes. After Quit and a
		// step it compares equal to null, as destroyed Unity objects do.
		GameObject keeper = Host.Find("DontDestroyed");
		Application.LoadLevel(GameHelper.SCENE_GARAGE);
		Host.Step();
		Assert.False(TestGame.Shown("GameScene"));
		Assert.True(keeper != null && keeper == Host.Find("DontDestroyed"));
		Application.Quit();
		Host.Step();
		Assert.True(keeper == null);
	}

	[Theory]
	[InlineData(0, 0f)]
	[InlineData(1, 0.5f)]
	public void ArrowsFollowLevelDirection(int level, float offset)
	{
		Race(level);
		ArrowCollection arrows = Object.FindObjectOfType<ArrowCollection>();
		foreach (Renderer r in arrows.GetComponentsInChildren<Renderer>())
		{
			// Level 1 runs its arrows reversed, with texture offset y 0.5 and zhishiUVReverse
			// playing; level 0 uses offset 0.
			Assert.Equal(new Vector2(0f, offset), r.material.GetTextureOffset("_MainTex"));
		}
		Assert.Equal(offset > 0f, arrows.arrowAnimationArray[0].IsPlaying("zhishiUVReverse"));
		Assert.Equal(new Color(1f, 1f, 1f, 0.5f), Host.Find("vignette").GetComponent<GUITexture>().color);
	}

	[Fact]
	public void RanksMarkAiCarsInFront()
	{
		Race(0);
		XCarController[] cars = Object.FindObjectOfType<GameScene>().cars;
		CarRanker ranker = Object.FindObjectOfType<CarRanker>();
		// With three AI cars, the first three of the four markers are active.
		ranker.SetCarListCount(3);
		Assert.Equal(new[] { true, true, true, false }, ranker.carRank.Select(r => r.gameObject.activeSelf));
		cars[3].transform.position = new Vector3(0f, 0f, -20f);
		cars[1].transform.position = new Vector3(0f, 0f, 200f);
		// The ranking lists car ids front to back with car 2 first. Afterwards only markers 0 and
		// 3 remain active, and marker 0 sits on screen over car 2's rank point.
		ranker.UpdateRank(cars, new[] { 2, 0, 3, 1 }.Select(id => new PlayerRankInfo { playerId = id }).ToArray());
		Assert.Equal(new[] { true, false, false, true }, ranker.carRank.Select(r => r.gameObject.activeSelf));
		Vector3 want = Camera.main.WorldToScreenPoint(cars[2].GetCarRankPos());
		Vector3 got = ranker.uiCamera3D.WorldToScreenPoint(ranker.carRank[0].transform.position);
		Assert.Equal(want.x, got.x, 1);
		Assert.Equal(want.y, got.y, 1);
		// The expected scale, 1 − √145 / 80 × 0.8, works out to about 0.880. Marker 3 sits at 0.2.
		Assert.Equal(1f - Mathf.Sqrt(145f) / 80f * 0.8f, ranker.carRank[0].transform.localScale.x, 3);
		Assert.Equal(0.2f, ranker.carRank[3].transform.localScale.x, 3);
		ranker.HideAll();
		Assert.DoesNotContain(ranker.carRank, r => r.gameObject.activeSelf);
	}

	[Fact]
	public void EffectsSpawnFromPoolsOnGoodPhones()
	{
		Race(0);
		FXManager fx = Singleton<FXManager>.Instance;
		Assert.False(fx.particleSpeedLine.gameObject.activeSelf);
		fx.NOSGet(Vector3.one, "NOSBlue");
		fx.NOSGet(Vector3.one, "NOSRed");
		fx.NOSGet(Vector3.one, null);
		// Only "NOSBlue" lands in the blue pool, at the given point. The red and null requests add
		// nothing to the yellow pool.
		Assert.Equal(1, fx.nosParticleBluePooling.transform.childCount);
		Assert.Equal(Vector3.one, fx.nosParticleBluePooling.transform.GetChild(0).position);
		Assert.Equal(0, fx.nosParticleYellowPooling.transform.childCount);
		GameObject boom = fx.CarExplosion(Vector3.up);
		Assert.True(boom.activeSelf && boom.transform.position == Vector3.up);
		Host.Run(1.1f);
		// The explosion switches off within 1.1 s, and the next request hands back the same
		// object.
		Assert.False(boom.activeSelf);
		Assert.Same(boom, fx.CarExplosion(Vector3.zero));
		fx.ShowSpeedLine(true);
		Assert.True(fx.particleSpeedLine.gameObject.activeSelf && fx.particleSpeedLine.isPlaying);
		fx.ShowSpeedLine(false);
		Assert.False(fx.particleSpeedLine.gameObject.activeSelf || fx.particleSpeedLine.isPlaying);
		// With goodPhone off, no explosion is made and the speed line stays off.
		GlobalDefine.goodPhone = false;
		try
		{
			Assert.Null(fx.CarExplosion(Vector3.zero));
			fx.ShowSpeedLine(true);
			Assert.False(fx.particleSpeedLine.gameObject.activeSelf);
		}
		finally
		{
			GlobalDefine.goodPhone = true;
		}
	}

	[Fact]
	public void ButtonsShowPressAndRestore()
	{
		TestGame.Start();
		GameObject coin = Host.Find("TopBar/ui_TopMenu_Coin");
		UILabel text = coin.GetComponentInChildren<UILabel>();
		// Pressing swaps the sprite and blackens the label. Releasing restores the sprite and
		// Var.buttonDefaultColor.
		coin.SendMessage("OnPress", true);
		Assert.Equal("unknown", coin.GetComponent<UISprite>().spriteName);
		Assert.Equal(Color.black, text.color);
		coin.SendMessage("OnPress", false);
		Assert.Equal("ui_TopMenu_Coin", coin.GetComponent<UISprite>().spriteName);
		Assert.Equal(Var.buttonDefaultColor, text.color);

		Application.LoadLevel("Scene1_1");
		Host.Step();
		GameObject nitro = Host.Find("btNitro");
		UIWidget icon = Host.Find("btNitro/icon").GetComponent<UISprite>();
		nitro.SendMessage("OnPress", true);
		// Nitro grows to 1.1 while pressed and greys on release. A new press whitens its icon
		// again.
		Assert.Equal(Vector3.one * 1.1f, nitro.transform.localScale);
		nitro.SendMessage("OnPress", false);
		Assert.Equal(Vector3.one, nitro.transform.localScale);
		Assert.Equal(Color.grey, nitro.GetComponent<UITexture>().color);
		Assert.Equal(Color.grey, icon.color);
		nitro.SendMessage("OnPress", true);
		Assert.Equal(Color.white, icon.color);
	}

	[Fact]
	public void MoveTweenRunsItsPathAndFinishesOnce()
	{
		Host.Reset();
		Transform a = new GameObject("a").transform;
		Transform b = new GameObject("b").transform;
		b.position = new Vector3(10f, 0f, 0f);
		MoveTween tween = new GameObject("mover").AddComponent<MoveTween>();
		int finished = 0;
		tween.SetOnFinished(new EventDelegate(() => finished++));
		// Moving from the origin to x 10 in 1 s puts the mover at x 5 after half a second. Running
		// past the end fires the finish callback only once.
		tween.Reset(new[] { a, b }, 1f, 0f);
		Host.Step(0.5f);
		Assert.Equal(new Vector3(5f, 0f, 0f), tween.transform.position);
		Assert.Equal(0, finished);
		Host.Run(1f, 0.5f);
		Assert.Equal(b.position, tween.transform.position);
		Assert.Equal(1, finished);
	}
}
