using UnityEngine;
using Xunit;

public class MainMenuTests : GameTest
{
	[Fact]
	public void MenuStartsItsMusicWhenMusicIsOn()
	{
		MenuManager.audioPlay = true;
		Load("1_Main_Menu");

		AudioSource music = Find<AudioSource>("AudioManager");
		Assert.True(music.isPlaying);
		Assert.Equal(0.5f, music.volume);
		Assert.Contains("[sound] play menu music", Output);
	}
}
