/*
 * Loads stages through StageData(level, stage) and checks their areas and object data. The first
 * test walks every built-in stage using the per-level stage counts, checks where each door leads,
 * and gathers the enemy, trap and item IDs placed anywhere. The other tests write a small map CSV
 * and TMX into a TempFolder through LoadCustom, filling the map template with string.Format, load
 * them as level 8 stage 3, and check either the parsed values or an XmlException.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using WitchTravel2.Resource;
using Xunit;

namespace WitchTravel2.Tests
{
	public class StageDataTest
	{
		[Fact]
		public void EveryBuiltInStageLoadsAndItsDoorsLeadSomewhere()
		{
			int[] stageCounts = { 6, 6, 6, 6, 6, 6, 1, 5 };
			var enemies = new HashSet<int>();
			var traps = new HashSet<int>();
			var items = new HashSet<int>();
			for (int level = 0; level < stageCounts.Length; level++)
			{
				for (int stage = 0; stage < stageCounts[level]; stage++)
				{
					var areas = new StageData(level, stage).AreaDataList;
					Assert.NotEmpty(areas[0].MapObjectData.PlayerStartPoint);
					Assert.Contains(areas, a => a.MapObjectData.GoalPoint.Count > 0);
					foreach (var area in areas.Select(a => a.MapObjectData))
					{
						foreach (var door in area.NextAreaObjectPoint)
						{
							Assert.InRange(door.NextAreaNumber, 0, areas.Count - 1);
							// A door's NextPlayerStartPoint indexes the start points of the area
							// it leads to, so it must fall inside that area's list, not the
							// current one's.
							Assert.InRange(door.NextPlayerStartPoint, 0, areas[door.NextAreaNumber].MapObjectData.PlayerStartPoint.Count - 1);
						}
						enemies.UnionWith(area.EnemyPoint.Select(p => p.ID));
						traps.UnionWith(area.TrapPoint.Select(p => p.ID));
						items.UnionWith(area.ItemPoint.Select(p => p.ID));
					}
				}
			}
			// Comparing each sorted set with a full range means every enemy ID from 0 to
			// EnemyData.Count - 1, trap IDs 0 to 15 and item IDs 0 to 4 each appear in some stage,
			// and no other ID appears.
			Assert.Equal(Enumerable.Range(0, EnemyData.Count), enemies.OrderBy(i => i));
			Assert.Equal(Enumerable.Range(0, 16), traps.OrderBy(i => i));
			Assert.Equal(Enumerable.Range(0, 5), items.OrderBy(i => i));
		}

		/// <summary>
		/// Format slots: {0} is the width in tiles, {1} the background CSV, {2} the name of the
		/// layer holding the single wall rectangle, {3} and {5} the name and type of the second
		/// object, and {4} its dir property. The height is fixed at 20 tiles.
		/// </summary>
		private const string map =
			"<?xml version=\"1.0\" encoding=\"UTF-8\"?>" +
			"<map width=\"{0}\" height=\"20\"><tileset firstgid=\"1\" name=\"mapChip2\"/>" +
			"<layer name=\"背景\"><data encoding=\"csv\">{1}</data></layer>" +
			"<objectgroup name=\"{2}\"><object x=\"0\" y=\"380\" width=\"800\" height=\"20\"/></objectgroup>" +
			"<objectgroup name=\"オブジェ\"><object name=\"player\" type=\"0\" x=\"20\" y=\"360\"/>" +
			"<object name=\"{3}\" type=\"{5}\" x=\"300\" y=\"360\"><properties><property name=\"dir\" value=\"{4}\"/></properties></object>" +
			"</objectgroup></map>";

		private static StageData LoadCustom(int width = 40, string wallLayer = "壁", string name = "enemy", string dir = "right", string type = "3")
		{
			Directory.CreateDirectory("外部リソース/マップデータ");
			// The CSV starts with a byte order mark and a header row, then one area row: area 0,
			// BGM 7, not lit, map file 試し.
			File.WriteAllText("外部リソース/マップデータ/8-3.csv", "\ufeffエリア,BGM,明るさ,ファイル名\n0,7,false,試し\n");
			// The background layer needs width times 20 values, so the default width of 40 gives
			// 800 ones.
			var back = string.Join(",", Enumerable.Repeat("1", width * 20));
			File.WriteAllText("外部リソース/マップデータ/試し.tmx", string.Format(map, width, back, wallLayer, name, dir, type));
			return new StageData(8, 3);
		}

		[Fact]
		public void CustomStageLoadsFromTheProgramFolder()
		{
			using (new TempFolder())
			{
				var stage = LoadCustom();
				Assert.Equal("自作ステージ 3", stage.Name);
				var area = stage.AreaDataList.Single();
				Assert.False(area.IsLightArea);
				Assert.Equal(7, area.BGM);
				// The tileset named mapChip2 is expected to give chip number 2, and the 40-tile
				// width gives a MapWidth of 800.
				Assert.Equal(2, area.UseMapChipNumber);
				Assert.Equal(800, area.MapWidth);
				// Background tile value 1 is expected to read back as 0 in the last cell, at
				// column 39, row 19.
				Assert.Equal(0, area.MapObjectData.BackData[39, 19]);
				Assert.Equal(380, area.MapObjectData.Wall.Single().Y);
				Assert.Equal(Sprite.SpriteDirection.Right, area.MapObjectData.EnemyPoint.Single().Direction);
				Assert.Equal(3, area.MapObjectData.EnemyPoint.Single().ID);

				// 読むだけなので、ほかで読み取り専用に開かれていても読める。
				using (File.Open("外部リソース/マップデータ/8-3.csv", FileMode.Open, FileAccess.Read, FileShare.Read))
				using (File.Open("外部リソース/マップデータ/試し.tmx", FileMode.Open, FileAccess.Read, FileShare.Read))
				{
					Assert.Single(new StageData(8, 3).AreaDataList);
				}
			}
		}

		/// <summary>
		/// Each row changes only the template values it lists from the working defaults of
		/// LoadCustom: a width of 19, a wall layer named 床, the object names boss or trap with
		/// these values, or an item whose type is "a".
		/// </summary>
		[Theory]
		[InlineData(19, "壁", "enemy", "right")]
		[InlineData(40, "床", "enemy", "right")]
		[InlineData(40, "壁", "boss", "right")]
		[InlineData(40, "壁", "trap", "up")]
		[InlineData(40, "壁", "item", "right", "a")]
		public void BadCustomMapThrowsXmlException(int width, string wallLayer, string name, string dir, string type = "3")
		{
			using (new TempFolder())
			{
				Assert.Throws<XmlException>(() => LoadCustom(width, wallLayer, name, dir, type));
			}
		}
	}
}
