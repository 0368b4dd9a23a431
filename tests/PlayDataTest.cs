/*
 * Checks that the PlayData setters used here clamp values into 0 to 999, that Reset(false) keeps
 * StageClearCount, and that Reset(true) clears the enemy totals.
 */
using WitchTravel2.Game;
using Xunit;

namespace WitchTravel2.Tests
{
	public class PlayDataTest
	{
		[Fact]
		public void CountsStayBetween0And999()
		{
			var d = PlayData.Instance;
			d.StageClearCount = 1500;
			d.DefeatEnemyInBombTotal = -3;
			d.SetDefeatEnemiesTotal(0, 1000);
			Assert.Equal(999, d.StageClearCount);
			Assert.Equal(0, d.DefeatEnemyInBombTotal);
			Assert.Equal(999, d.GetDefeatEnemiesTotal(0));

			d.Reset(false);
			Assert.Equal(999, d.StageClearCount);
			d.Reset(true);
			Assert.Equal(0, d.GetDefeatEnemiesTotal(0));
		}
	}
}
