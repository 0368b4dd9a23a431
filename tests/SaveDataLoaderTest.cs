/*
 * Saves stage clears, play counts and unlocks to data.txt inside a TempFolder, clears all three
 * singletons with ResetAll, and checks that SaveDataLoader.Load returns true and brings every
 * value back. A folder without data.txt makes Load return false.
 */
using System.IO;
using WitchTravel2.Game;
using Xunit;

namespace WitchTravel2.Tests
{
	public class SaveDataLoaderTest
	{
		/// <summary>
		/// Clears the three shared singletons so no test sees stage clears, counts or unlocks left
		/// by another.
		/// </summary>
		private static void ResetAll()
		{
			StageClearData.Instance.Reset();
			PlayData.Instance.Reset(true);
			AchievementData.Instance.Reset();
		}

		[Fact]
		public void SaveThenLoadRestoresClearsCountsAndUnlocks()
		{
			using (new TempFolder())
			{
				ResetAll();
				StageClearData.Instance.Level[2][4] = true;
				PlayData.Instance.StageClearCount = 12;
				PlayData.Instance.SetDefeatEnemiesTotal(32, 3);
				// ブーメランの撃破数は保存されないので、この解放はファイルからしか戻らない。
				PlayData.Instance.DefeatEnemyInBoomerang = 10;
				AchievementData.Instance.Updata();
				SaveDataLoader.Save();

				ResetAll();
				Assert.True(SaveDataLoader.Load());
				Assert.True(StageClearData.Instance.Level[2][4]);
				// Only the cleared stage comes back; its neighbour in the same level stays
				// uncleared.
				Assert.False(StageClearData.Instance.Level[2][3]);
				Assert.Equal(12, PlayData.Instance.StageClearCount);
				Assert.Equal(3, PlayData.Instance.GetDefeatEnemiesTotal(32));
				Assert.True(AchievementData.Instance.GetData(12));
				Assert.True(AchievementData.Instance.GetData(9));

				// 読むだけなので、ほかで読み取り専用に開かれていても続きから始められる。
				using (File.Open("data.txt", FileMode.Open, FileAccess.Read, FileShare.Read))
				{
					Assert.True(SaveDataLoader.Load());
				}
			}
			// Runs again after the temporary folder is gone so the loaded values don't leak into
			// later tests.
			ResetAll();
		}

		[Fact]
		public void LoadWithoutDataFileIsFalse()
		{
			using (new TempFolder())
			{
				Assert.False(SaveDataLoader.Load());
			}
		}
	}
}
