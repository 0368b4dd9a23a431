/*
 * Exposes a fixed table of five items read once from an embedded CSV. The first read of Array
 * calls Load, which has ResourceLoader.DataLoad hand each data row to the private constructor, and
 * the filled array is cached as a read-only collection. The List constants are indices into that
 * collection.
 */
using System;
using System.Collections.ObjectModel;

namespace WitchTravel2.Resource
{
    /// <summary>
    /// アイテムデータ
    /// </summary>
    public sealed class ItemData
    {
        private const string dataName = "アイテム一覧";

        private const int count = 5;

        /// <summary>
        /// Column indices in each comma-split row. Column 0 is never read, so a row needs at least
        /// three columns or the constructor throws.
        /// </summary>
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

        public static class List
        {
            public const int LifeHeel = 0;
            public const int OneUp = 1;
            public const int RestartPoint = 2;
            public const int GetShot = 3;
            public const int GetBomb = 4;
        }

        /// <summary>
        /// アイテムデータのインスタンス
        /// </summary>
        private ItemData(string[] data)
        {
            Name = data[nameNumber];
            Message = data[messageNumber];
        }

        private static ReadOnlyCollection<ItemData> array;

        public static ReadOnlyCollection<ItemData> Array
        {
            get
            {
                if (array == null)
                {
                    array = Load();
                }
                return array;
            }
        }

        private static ReadOnlyCollection<ItemData> Load()
        {
            var array = new ItemData[count];

            ResourceLoader.DataLoad(array.Length, dataName, (i, data) =>
            {
                array[i] = new ItemData(data);
            });

            return new ReadOnlyCollection<ItemData>(array);
        }
    }
}
