using System;
using GameContent;
using UnityEngine;
using Xunit;

/// <summary>
/// Job 9: the player's special ability, the one the setting GAME_SPECIAL_ABILITY names when the scene
/// builds the player, triggered and cancelled through PlayerControl as the ability button does.
/// </summary>
public class AbilitiesTest : RunTest
{
	/// <summary>The game started again with the setting naming the ability, and the run begun.</summary>
	void StartRunHolding(string ability)
	{
		Environment.SetEnvironmentVariable("GAME_SPECIAL_ABILITY", ability);
		Restart();
		GameManager.Instance.StartSession();
		Host.Run(1f);
	}

	/// <summary>A tap where the case shows through the scene's camera, which must be on the screen.</summary>
	static void TapOnScreen(int x, int z)
	{
		Vector3 screen = Camera.main.WorldToScreenPoint(GridElement.GetRealWorldPositionFromGridCase(x, 0, z));
		Assert.InRange(screen.x, 0, Screen.width);
		Assert.InRange(screen.y, 0, Screen.height);
		TapAt(GridElement.GetRealWorldPositionFromGridCase(x, 0, z));
	}

	[Fact]
	public void EachAbilityTheSettingNamesPlaysFromTheButton()
	{
		try
		{
			StartRunHolding(null);
			Player.TriggerSpecialAbility();
			Host.Run(1f);
			Assert.True(Player.IsHidden());
			Host.Run(Abilities.Duration);
			Assert.False(Player.IsHidden());
			Player.TriggerSpecialAbility();
			Host.Run(1f);
			Player.CancelSpecialAbility();
			Assert.False(Player.IsHidden());

			StartRunHolding("MorphEnemy");
			Player.TriggerSpecialAbility();
			Host.Run(1f);
			Assert.True(Player.IsHidden());
			Assert.False(Player.m_Costume.gameObject.activeSelf);
			Host.Run(Abilities.Duration);
			Assert.False(Player.IsHidden());
			Assert.True(Player.m_Costume.gameObject.activeSelf);

			StartRunHolding("SlowTime");
			Player.TriggerSpecialAbility();
			Host.Run(1f);
			Assert.Equal(TimeManager.Instance.SlowedTimeScale, Time.timeScale);
			Assert.Equal(TimeManager.Instance.SlowedTimeScale, Player.MovementMultiplier);
			Host.Run(Abilities.Duration);
			Assert.Equal(1f, Time.timeScale);
			Assert.Equal(1f, Player.MovementMultiplier);

			StartRunHolding("Teleport");
			Player.TriggerSpecialAbility();
			Host.Run(0.5f);
			Assert.False(Player.m_Body.activeSelf);
			Player.CancelSpecialAbility();
			Host.Run(1f);
			Assert.True(Player.m_Body.activeSelf);
			Assert.Equal(1f, Time.timeScale);
			Player.TriggerSpecialAbility();
			Host.Run(0.5f);
			TapOnScreen(-1, 4); // from (0, 3): one left, one up
			Host.Run(1.5f);
			Assert.Equal(new Vector3(-1, 0, 4), Player.CurrentGridCase);

			StartRunHolding("ThrowBomb");
			string blast = null;
			Bomb.OnDetonation += (x, y, z, r) => blast = x + " " + z + " " + r;
			Player.TriggerSpecialAbility();
			Host.Run(0.5f);
			TapOnScreen(0, 5); // two cases ahead
			Host.Run(1f);
			Assert.Equal("0 5 2", blast);
			Assert.Equal(new Vector3(0, 0, 3), Player.CurrentGridCase);
			Assert.Equal(0, Host.ExceptionCount);
		}
		finally { Environment.SetEnvironmentVariable("GAME_SPECIAL_ABILITY", null); }
	}

	[Fact]
	public void TheSlowMotionOfABrokenWallEasesBackToNormalSpeed()
	{
		StartRun();
		WalkTo(Cases.Lane, Cases.BreakableZ - 1);
		Host.Touch(540, 900); Host.Step();
		Host.Drag(540, 1200); Host.Step();
		Host.Release();
		for (int i = 0; i < 30 && Time.timeScale == 1f; i++) Host.Step(); // the wall breaks

		Host.Run(1.1f); // the slowdown lasts 1 s of real time
		Assert.InRange(Time.timeScale, TimeManager.Instance.SlowedTimeScale, 0.9f);
		Host.Run(0.5f);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(0, Host.ExceptionCount);
	}

	[Fact]
	public void AnUnknownSettingKeepsTheBush()
	{
		try
		{
			StartRunHolding("Fly");
			Assert.IsType<SA_MorphBush>(Player.m_SpecialAbility);
			Assert.Contains("GAME_SPECIAL_ABILITY=Fly is no special ability", Output);
		}
		finally { Environment.SetEnvironmentVariable("GAME_SPECIAL_ABILITY", null); }
	}
}
