/*
 * Round-trips the ConfigData singleton through Save and Load inside a TempFolder, so the file is
 * written to a fresh current folder that is removed afterwards.
 */
using System.Windows.Input;
using WitchTravel2.Config;
using Xunit;

namespace WitchTravel2.Tests
{
	public class ConfigDataTest
	{
		[Fact]
		public void SaveThenLoadGivesBackTheSettingsAndResetGivesTheDefaults()
		{
			using (new TempFolder())
			{
				var config = ConfigData.Instance;
				config.Reset();
				config.WindowSizePercent = 1.5;
				config.IsSoundPlay = true;
				config.BombShotKey = Key.Space;
				// config.txt が無いうちは、読み込んでも今の値のまま。
				config.Load();
				Assert.Equal(1.5, config.WindowSizePercent);
				config.Save();

				// Reset must give the defaults of 1.0, sound off and Key.C, so the next Load
				// visibly overwrites them.
				config.Reset();
				Assert.Equal(1.0, config.WindowSizePercent);
				Assert.False(config.IsSoundPlay);
				Assert.Equal(Key.C, config.BombShotKey);

				config.Load();
				Assert.Equal(1.5, config.WindowSizePercent);
				Assert.True(config.IsSoundPlay);
				Assert.Equal(Key.Space, config.BombShotKey);
				// PauseKey was never changed, so it comes back as its default Key.P.
				Assert.Equal(Key.P, config.PauseKey);
			}
		}
	}
}
