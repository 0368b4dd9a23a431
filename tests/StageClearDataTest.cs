/*
 * Tests the unlock rule CheckLevelAdbentStage(level, stage) against the Level clear flags of the
 * StageClearData singleton. The constructor resets that singleton because xUnit builds a new test
 * class instance for each test, so every test starts with no stages cleared.
 */
using System;
using WitchTravel2.Game;
using Xunit;

namespace WitchTravel2.Tests
{
	public class StageClearDataTest
	{
		private readonly StageClearData data = StageClearData.Instance;

		public StageClearDataTest()
		{
			data.Reset();
		}

		[Fact]
		public void Level1OpensStageByStage()
		{
			// Stages open one by one, but stage 5 follows a count: with stages 0 and 1 cleared it
			// is closed, and once stage 2 is cleared it opens although stages 3 and 4 are not.
			Assert.True(data.CheckLevelAdbentStage(0, 0));
			Assert.False(data.CheckLevelAdbentStage(0, 1));
			data.Level[0][0] = true;
			Assert.True(data.CheckLevelAdbentStage(0, 1));
			Assert.False(data.CheckLevelAdbentStage(0, 2));
			data.Level[0][1] = true;
			Assert.False(data.CheckLevelAdbentStage(0, 5));
			data.Level[0][2] = true;
			Assert.True(data.CheckLevelAdbentStage(0, 3));
			Assert.True(data.CheckLevelAdbentStage(0, 5));
		}

		[Theory]
		[InlineData(1, 3)]
		[InlineData(2, 3)]
		[InlineData(3, 3)]
		[InlineData(4, 4)]
		[InlineData(5, 4)]
		public void LevelOpensAfterThePreviousBossAndItsBossAfterEnoughClears(int level, int needed)
		{
			// Clearing the previous level's stage 5 opens this level. Stage 5 here then needs the
			// first `needed` stages, for example level 4 needs 4: with stages 0 to 2 cleared it
			// stays closed, and clearing stage 3 opens it.
			Assert.False(data.CheckLevelAdbentStage(level, 0));
			data.Level[level - 1][5] = true;
			Assert.True(data.CheckLevelAdbentStage(level, 4));
			for (int i = 0; i < needed - 1; i++) data.Level[level][i] = true;
			Assert.False(data.CheckLevelAdbentStage(level, 5));
			data.Level[level][needed - 1] = true;
			Assert.True(data.CheckLevelAdbentStage(level, 5));
		}

		[Fact]
		public void LastLevelOpensAfterAllOfLevels1To7ThenInTurn()
		{
			for (int level = 0; level < 7; level++)
				for (int stage = 0; stage < data.Level[level].Length; stage++)
					data.Level[level][stage] = true;
			// With every stage of levels 0 to 6 cleared, level 7 stage 0 opens but stage 1 does
			// not, and un-clearing a single flag such as level 3 stage 2 closes level 7 again.
			Assert.True(data.CheckLevelAdbentStage(6, 0));
			Assert.True(data.CheckLevelAdbentStage(7, 0));
			Assert.False(data.CheckLevelAdbentStage(7, 1));
			data.Level[3][2] = false;
			Assert.False(data.CheckLevelAdbentStage(7, 0));
		}

		[Fact]
		public void UnknownLevelOrStageThrows()
		{
			// Out-of-range pairs throw ArgumentException: stage 6 of level 0, stage 1 of the
			// one-stage level 6, and level 8 stage 0.
			Assert.Throws<ArgumentException>(() => data.CheckLevelAdbentStage(0, 6));
			Assert.Throws<ArgumentException>(() => data.CheckLevelAdbentStage(6, 1));
			Assert.Throws<ArgumentException>(() => data.CheckLevelAdbentStage(8, 0));
		}
	}
}
