/*
 * Checks PlayerPrefsManager's storage rules on a cleaned scene. Level star records round-trip, and
 * a never-stored level reads -1 once, then 0 on the next read. AddStars adds only the gain over
 * the stored best to the total: 2, then 1 adds nothing, then 3 adds 1. Missing mute keys read as
 * not muted, and GameSettings.SwitchSoundEffect flips both the stored flag and the tk2d UI audio
 * mute.
 */
using UnityEngine;
using Xunit;

public class PlayerPrefsManagerTests
{
	[Fact]
	public void LevelStarsRoundTripAndALevelNeverStoredHasMinusOne()
	{
		Scene.Clean();
		PlayerPrefsManager.SetLevel(1, 4, 3);
		var stat = PlayerPrefsManager.GetLevel(1, 4);
		Assert.Equal((1, 4, 3), (stat.WorldLevel, stat.NumberLevel, stat.Stars));
		Assert.Equal(-1, PlayerPrefsManager.GetLevel(2, 7).Stars);
		Assert.Equal(0, PlayerPrefsManager.GetLevel(2, 7).Stars);
	}

	[Fact]
	public void AddStarsCountsOnlyTheGainOverTheStoredBest()
	{
		Scene.Clean();
		PlayerPrefsManager.AddStars(0, 2, 2);
		Assert.Equal(2, PlayerPrefsManager.GetTotalStars());
		PlayerPrefsManager.AddStars(0, 2, 1);
		Assert.Equal(2, PlayerPrefsManager.GetTotalStars());
		PlayerPrefsManager.AddStars(0, 2, 3);
		Assert.Equal(3, PlayerPrefsManager.GetTotalStars());
		Assert.Equal(3, PlayerPrefsManager.GetLevel(0, 2).Stars);
	}

	[Fact]
	public void MutePrefsReadAMissingKeyAsNotMutedAndSwitchSoundEffectReachesTheUiAudio()
	{
		Scene.Clean();
		Assert.False(PlayerPrefsManager.GetIsMusicMute());
		Assert.False(PlayerPrefsManager.GetIsSoundEffectMute());
		PlayerPrefsManager.SetMusic(true);
		Assert.True(PlayerPrefsManager.GetIsMusicMute());

		GameSettings.SwitchSoundEffect();
		Assert.True(PlayerPrefsManager.GetIsSoundEffectMute());
		Assert.True(tk2dUIAudioManager.Instance.muteAudio);
		GameSettings.SwitchSoundEffect();
		Assert.False(PlayerPrefsManager.GetIsSoundEffectMute());
		Assert.False(tk2dUIAudioManager.Instance.muteAudio);
	}
}
