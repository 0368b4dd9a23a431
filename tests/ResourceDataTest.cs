/*
 * Checks the data the game reads at run time: the static table arrays, the CreateRange helper, the
 * rows of the image list read through ResourceLoader.DataLoad, files expected beside the test
 * output, and a text resource embedded in the game assembly. Paths are built from
 * AppDomain.CurrentDomain.BaseDirectory, so these tests pass only when the build copies those
 * files next to the test binaries.
 */
using System;
using System.IO;
using WitchTravel2.Game;
using WitchTravel2.Resource;
using Xunit;

namespace WitchTravel2.Tests
{
	public class ResourceDataTest
	{
		[Fact]
		public void TablesLoadEveryRow()
		{
			Assert.All(EnemyData.Array, d => Assert.NotEmpty(d.Name));
			Assert.All(ItemData.Array, d => Assert.NotEmpty(d.Message));
			Assert.All(TrapData.Array, d => Assert.NotEmpty(d.Message));
			Assert.All(EquipData.Array, d => Assert.NotEmpty(d.GetCondition));
			Assert.All(StageSelectData.Array, d => Assert.NotEmpty(d.StageName));
			// Row 41 must carry stage ID 41, so array index and ID agree at least there.
			Assert.Equal(41, StageSelectData.Array[41].StageID);
			Assert.InRange(EnemyData.Array[EnemyData.List.BossDemon].Life, 10, 30);
		}

		[Fact]
		public void CreateRangeHoldsBothEndsAndRejectsAReversedRange()
		{
			// Both ends are included, so 3 to 5 gives three values, and a one-stage level such as
			// Level7Stage holds a single element.
			Assert.Equal(new[] { 3, 4, 5 }, ResourceLoader.CreateRange(3, 5));
			Assert.Equal(new[] { 36 }, StageSelectData.StageList.Level7Stage);
			Assert.Throws<ArgumentException>(() => ResourceLoader.CreateRange(5, 3));
		}

		[Fact]
		public void EveryImageRowNamesAPngInTheOutput()
		{
			int rows = 0;
			// DataLoad is asked for 100 rows; the callback gets a row index and the row's fields,
			// where field 1 names a subfolder, field 2 a file name without .png, and fields 3 and
			// 4 must parse as positive numbers.
			ResourceLoader.DataLoad(100, "画像リソース一覧", (i, data) =>
			{
				var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "外部リソース", "画像", data[1], data[2] + ".png");
				Assert.True(File.Exists(path), path);
				Assert.True(double.Parse(data[3]) > 0 && double.Parse(data[4]) > 0);
				rows++;
			});
			Assert.Equal(100, rows);
		}

		[Fact]
		public void StoryIsBesideTheBuiltGame()
		{
			var folder = AppDomain.CurrentDomain.BaseDirectory;
			Assert.True(File.Exists(Path.Combine(folder, "WitchTravel2Game.exe")));
			Assert.NotEmpty(File.ReadAllLines(Path.Combine(folder, "ストーリー.txt")));
		}

		[Fact]
		public void GameAssemblyHoldsTheEnding()
		{
			using (var stream = typeof(SaveDataLoader).Assembly.GetManifestResourceStream("WitchTravel2.Game.エンディング.txt"))
			using (var reader = new StreamReader(stream))
			{
				Assert.NotEmpty(reader.ReadLine());
			}
		}
	}
}
