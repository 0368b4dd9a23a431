/*
 * Exposes the sixteen traps read once from an embedded CSV, using the same pattern as the item
 * table. Array loads lazily on first access, DataLoad feeds rows in file order to the private
 * constructor, and the result is cached read-only. The List constants index into Array, so their
 * values must match the row order of the data file.
 */
using System;
using System.Collections.ObjectModel;

namespace WitchTravel2.Resource
{
    /// <summary>
    /// 仕掛けデータ
    /// </summary>
    public sealed class TrapData
    {
        private const string dataName = "仕掛け一覧";

        /// <summary>
        /// Exactly this many rows are read after the header. The file must have at least sixteen
        /// data rows, and any extra rows are ignored.
        /// </summary>
        private const int count = 16;

        private const int nameNumber = 1;
        private const int messageNumber = 2;

        /// <summary>
        /// 名前
        /// </summary>
        public readonly string Name;

        /// <summary>
        /// 説明
        /// </summary>
        public readonly string Message;

        /// <summary>
        /// 仕掛け番号一覧
        /// </summary>
        public static class List
        {
            public const int BreakingWall = 0;
            public const int HorizonMoveLift = 1;
            public const int VerticalMoveLift = 2;
            public const int DropDownLift = 3;
            public const int LightSwitch = 4;
            public const int BlueAndRedSwitch = 5;
            public const int RedWall = 6;
            public const int BlueWall = 7;
            public const int EnemyWall = 8;
            public const int LightBlock = 9;
            public const int BeltConveyor = 10;
            public const int WallSkirter = 11;
            public const int Needle = 12;
            public const int Burner = 13;
            public const int DropHammer = 14;
            public const int Cannon = 15;
        }

        /// <summary>
        /// 仕掛けデータのインスタンス
        /// </summary>
        private TrapData(string[] data)
        {
            Name = data[nameNumber];
            Message = data[messageNumber];
        }

        private static ReadOnlyCollection<TrapData> array;

        public static ReadOnlyCollection<TrapData> Array
        {
            get
            {
                // Null only before the first access; after that the same cached collection is
                // returned each time.
                if (array == null)
                {
                    array = Load();
                }
                return array;
            }
        }

        private static ReadOnlyCollection<TrapData> Load()
        {
            var array = new TrapData[count];

            ResourceLoader.DataLoad(array.Length, dataName, (i, data) =>
            {
                array[i] = new TrapData(data);
            });

            return new ReadOnlyCollection<TrapData>(array);
        }
    }
}
