using GameContent;
using UnityEngine;
using Xunit;

/// <summary>
/// Job 9: the player's special ability, triggered and cancelled through PlayerControl. The scene's
/// player holds the bush morph; the other abilities are put in its place as the game would.
/// </summary>
public class AbilitiesTest : RunTest
{
	void Hold(SpecialAbility ability)
	{
		Player.m_SpecialAbility = ability;
	}

	[Fact]
	public void TheBushHidesThePlayerForItsTimeAndCancelEndsItAtOnce()
	{
		StartRun();
		Player.TriggerSpecialAbility();
		Host.Run(1f);
		Assert.True(Player.IsHidden());
		Host.Run(Abilities.Duration);
		Assert.False(Player.IsHidden());
		Assert.False(Player.m_SpecialAbility.gameObject.activeSelf);

		Player.TriggerSpecialAbility();
		Host.Run(1f);
		Player.CancelSpecialAbility();
		Assert.False(Player.IsHidden());
		Assert.DoesNotContain("You must override this", Output);
		Assert.Equal(0, Host.ExceptionCount);
	}

	[Fact]
	public void SlowTimeSlowsTheGameButNotThePlayerUntilCancelled()
	{
		StartRun();
		Hold(Abilities.SlowTime(Player));
		Player.TriggerSpecialAbility();
		Host.Run(1f);
		Assert.Equal(TimeManager.Instance.SlowedTimeScale, Time.timeScale);
		Assert.Equal(TimeManager.Instance.SlowedTimeScale, Player.MovementMultiplier);

		Player.CancelSpecialAbility();
		Host.Run(1f);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(1f, Player.MovementMultiplier);
		Assert.DoesNotContain("You must override this", Output);
	}

	[Fact]
	public void MorphEnemyDisguisesThePlayerForItsTime()
	{
		StartRun();
		Hold(Abilities.MorphEnemy(Player));
		Player.TriggerSpecialAbility();
		Host.Run(1f);
		Assert.True(Player.IsHidden());
		Assert.False(Player.m_Costume.gameObject.activeSelf);

		Host.Run(Abilities.Duration);
		Assert.False(Player.IsHidden());
		Assert.True(Player.m_Costume.gameObject.activeSelf);
		Assert.Equal(0, Host.ExceptionCount);
	}

	[Fact]
	public void TeleportAimsCancelsAndMovesThePlayerToTheTappedCase()
	{
		StartRun();
		Hold(Abilities.Teleport(Player));
		Player.TriggerSpecialAbility();
		Host.Run(0.5f);
		Assert.True(Player.m_SpecialAbility.Targeting);
		Assert.False(Player.m_Body.activeSelf);
		Player.CancelSpecialAbility();
		Host.Run(1f);
		Assert.False(Player.m_SpecialAbility.Targeting);
		Assert.True(Player.m_Body.activeSelf);
		Assert.Equal(1f, Time.timeScale);

		Player.TriggerSpecialAbility();
		Host.Run(0.5f);
		TapAt(GridElement.GetRealWorldPositionFromGridCase(-1, 0, 4)); // from (0, 3): one left, one up
		Host.Run(1.5f);
		Assert.Equal(new Vector3(-1, 0, 4), Player.CurrentGridCase);
		Assert.DoesNotContain("You must override this", Output);
		Assert.Equal(0, Host.ExceptionCount);
	}

	[Fact]
	public void ThrowBombBlowsTheTappedCase()
	{
		StartRun();
		Hold(Abilities.ThrowBomb(Player));
		string blast = null;
		Bomb.OnDetonation += (x, y, z, r) => blast = x + " " + z + " " + r;
		Player.TriggerSpecialAbility();
		Host.Run(0.5f);
		TapAt(GridElement.GetRealWorldPositionFromGridCase(0, 0, 5)); // two cases ahead
		Host.Run(1f);
		Assert.Equal("0 5 2", blast);
		Assert.Equal(new Vector3(0, 0, 3), Player.CurrentGridCase);
	}
}
