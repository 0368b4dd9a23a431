/*
 * Checks that achievement unlock flags follow the play counters. Each test resets the shared
 * PlayData and AchievementData singletons, changes counters, calls Updata and reads flags back
 * with GetData. The theory turns a rule name into a counter setter through Setter and probes one
 * value at the threshold and one past it. The fact walks the stage-clear flags through the shot,
 * weapon and bomb usage counts. Both tests end with PlayData.Reset(true) so later tests start from
 * zeroed counters.
 */
using System;
using WitchTravel2.Game;
using Xunit;

namespace WitchTravel2.Tests
{
	public class AchievementDataTest
	{
		/// <summary>
		/// 解放の規則ごとに、しきい値ちょうどでは閉じたまま、一つ越えると開くことを確かめる。
		/// </summary>
		[Theory]
		[InlineData("StageClearCount", 0, 1)]
		[InlineData("Enemy17", 49, 6)]
		[InlineData("ShotTotal", 9, 11)]
		[InlineData("Boomerang", 9, 12)]
		[InlineData("DoubleShot", 9, 14)]
		[InlineData("MetalBoomerang", 9, 16)]
		[InlineData("BombTotal", 49, 19)]
		[InlineData("BombTotal", 99, 22)]
		public void EachRuleOpensItsItemOnlyPastItsThreshold(string rule, int threshold, int index)
		{
			Action<int> set = Setter(rule);
			var achievement = AchievementData.Instance;
			PlayData.Instance.Reset(true);
			achievement.Reset();

			set(threshold);
			achievement.Updata();
			Assert.False(achievement.GetData(index));
			set(threshold + 1);
			achievement.Updata();
			Assert.True(achievement.GetData(index));
			PlayData.Instance.Reset(true);
		}

		private static Action<int> Setter(string rule)
		{
			var d = PlayData.Instance;
			switch (rule)
			{
				case "StageClearCount": return v => d.StageClearCount = v;
				case "ShotTotal": return v => d.DefeatEnemyInShotTotal = v;
				case "BombTotal": return v => d.DefeatEnemyInBombTotal = v;
				case "Boomerang": return v => d.DefeatEnemyInBoomerang = v;
				case "DoubleShot": return v => d.DefeatEnemyInDoubleShot = v;
				case "MetalBoomerang": return v => d.DefeatEnemyInMetalBoomerang = v;
				// Any other name is read as an enemy rule: Substring(5) drops the first five
				// characters, so "Enemy17" writes the total for enemy index 17.
				default: return v => d.SetDefeatEnemiesTotal(int.Parse(rule.Substring(5)), v);
			}
		}

		[Fact]
		public void StageClearRulesLookAtWhatTheStageUsed()
		{
			var d = PlayData.Instance;
			var achievement = AchievementData.Instance;
			d.Reset(true);
			achievement.Reset();
			// Straight after the resets, with every counter at zero, items 0, 10 and 18 are
			// expected to read as open already.
			Assert.True(achievement.GetData(0) && achievement.GetData(10) && achievement.GetData(18));

			// With a shot count of 1, item 15 stays closed while the weapon count is 1 and opens
			// once it is 0; item 21 is still closed at that point.
			d.StageClearInUseShotCount = 1;
			d.StageClearInUseWeaponCount = 1;
			achievement.Updata();
			Assert.False(achievement.GetData(15));
			d.StageClearInUseWeaponCount = 0;
			achievement.Updata();
			Assert.True(achievement.GetData(15));
			Assert.False(achievement.GetData(21));

			// With no shots and one bomb, item 21 opens, but item 20 stays closed until
			// StageClearBombLimitZero is also set.
			d.StageClearInUseShotCount = 0;
			d.StageClearInUseBombCount = 1;
			achievement.Updata();
			Assert.True(achievement.GetData(21));
			Assert.False(achievement.GetData(20));

			d.StageClearBombLimitZero = true;
			achievement.Updata();
			Assert.True(achievement.GetData(20));
			d.Reset(true);
		}
	}
}
