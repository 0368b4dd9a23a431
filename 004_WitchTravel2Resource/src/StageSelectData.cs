/*
 * Lazily loads the named stage table into a cached read-only collection of 42 entries, each
 * holding a stage ID and name parsed from fixed columns of its row. StageList groups stage indices
 * into level groups, and LevelList gives those groups' numbers in the same order.
 */
namespace WitchTravel2.Resource
{
	public sealed class StageSelectData
	{
		const string dataName = "ステージ一覧";
		/// <summary>
		/// Number of rows read, so Array holds 42 entries indexed 0 to 41.
		/// </summary>
		const int count = 42;

		#region Column
		/// <summary>
		/// Zero-based positions of the fields within each row's string array.
		/// </summary>
		const int stageIDNumber = 2;
		const int stageNameNumber = 3;
		#endregion

		/// <summary>
		/// Matches the nine groups in StageList and the constants 0 through 8 in LevelList.
		/// </summary>
		public const int StageLevelCount = 9;	// ステージを区分けしている数

		static System.Collections.ObjectModel.ReadOnlyCollection<StageSelectData> array;
        public static System.Collections.ObjectModel.ReadOnlyCollection<StageSelectData> Array
		{
			get
			{
                // Built on first access and cached, so later reads return the same collection.
                if ( array == null )
				{
					var ary = new StageSelectData[count];
                    // DataLoad passes each row index and its fields to the callback, which fills
                    // that slot of the array.
                    ResourceLoader.DataLoad(count, dataName, (i, data) => ary[i] = new StageSelectData(data));
                    array = new System.Collections.ObjectModel.ReadOnlyCollection<StageSelectData>(ary);
				}
				return array;
			}
		}

		/// <summary>
		/// Each field holds the stage indices of one level group, built from the two bounds passed
		/// to ResourceLoader.CreateRange.
		/// </summary>
		public static class StageList
		{
            public static readonly System.Collections.ObjectModel.ReadOnlyCollection<int> Level1Stage = ResourceLoader.CreateRange(0, 5);
            public static readonly System.Collections.ObjectModel.ReadOnlyCollection<int> Level2Stage = ResourceLoader.CreateRange(6, 11);
            public static readonly System.Collections.ObjectModel.ReadOnlyCollection<int> Level3Stage = ResourceLoader.CreateRange(12, 17);
            public static readonly System.Collections.ObjectModel.ReadOnlyCollection<int> Level4Stage = ResourceLoader.CreateRange(18, 23);
            public static readonly System.Collections.ObjectModel.ReadOnlyCollection<int> Level5Stage = ResourceLoader.CreateRange(24, 29);
            public static readonly System.Collections.ObjectModel.ReadOnlyCollection<int> Level6Stage = ResourceLoader.CreateRange(30, 35);
            public static readonly System.Collections.ObjectModel.ReadOnlyCollection<int> Level7Stage = ResourceLoader.CreateRange(36, 36);
            public static readonly System.Collections.ObjectModel.ReadOnlyCollection<int> Level8Stage = ResourceLoader.CreateRange(37, 41);
            public static readonly System.Collections.ObjectModel.ReadOnlyCollection<int> CustomStage = ResourceLoader.CreateRange(42, 51);  // カスタムステージの設定
		}

		/// <summary>
		/// Level group numbers, in the same order as the fields of StageList.
		/// </summary>
		public static class LevelList
		{
			public const int Level1 = 0;
			public const int Level2 = 1;
			public const int Level3 = 2;
			public const int Level4 = 3;
			public const int Level5 = 4;
			public const int Level6 = 5;
			public const int Level7 = 6;
			public const int Level8 = 7;
			public const int CustomLevel = 8;
		}

		public readonly int StageID;
		public readonly string StageName;

		private StageSelectData(string[] data)
		{
			// int.Parse throws if the ID column is not an integer, which stops the load inside
			// DataLoad.
			StageID = int.Parse(data[stageIDNumber]);
			StageName = data[stageNameNumber];
		}
	}
}
