using UnityEngine;
using Xunit;

public class SmokeTests : GameTest {

	[Fact]
	public void RegularLevelCanBeEntered () {
		EnterLevel (0, 1);
		Assert.True (GameplayManager.gameStarted);
		Assert.Equal ((int)Modes.regular, GameplayManager.gameplayManager.gameMode);
	}
}
