/*
 * Holds the 24 equipment definitions, each made of a type name, a name, a message and an
 * acquisition condition taken from one record of the equipment data set. Array builds the table on
 * first read through Load and ResourceLoader.DataLoad, then returns the cached collection. Weapon,
 * Shot and Bomb group the positions by category through CreateRange. The List constants name each
 * position: 0 to 9 are weapons, 10 to 17 are shots and 18 to 23 are bombs.
 */
using System.Collections.ObjectModel;


namespace WitchTravel2.Resource
{
    //型名:EquipData
    //種類:クラス
    //説明:装備情報
    public sealed class EquipData
    {
        //型名:string
        //種類:フィールド定数
        //説明:データ名
        private const string dataName = "装備一覧";
        //型名:int
        //種類:フィールド定数
        //説明:配列の大きさ
        public const int Count = 24;

        //型名:int
        //種類:フィールド定数
        //説明:種類名が記された場所
        private const int typeNumber = 1;
        //型名:int
        //種類:フィールド定数
        //説明:名前が記された場所
        private const int nameNumber = 2;
        //型名:int
        //種類:フィールド定数
        //説明:メッセージが記された場所
        private const int messageNumber = 3;
        //型名:int
        //種類:フィールド定数
        //説明:入手条件が記された場所
        private const int getConditionNumber = 4;

        //型名:string
        //種類:フィールド
        //説明:種類名
        public readonly string Type;
        //型名:string
        //種類:フィールド
        //説明:名前
        public readonly string Name;
        //型名:string
        //種類:フィールド
        //説明:メッセージ
        public readonly string Message;
        //型名:string
        //種類:フィールド
        //説明:入手条件
        public readonly string GetCondition;

        //型名:EquipData
        //種類:コンストラクタ
        //説明:装備情報を生成する
        //コンストラクタ引数:string[]
        //コンストラクタ引数説明:装備情報
        private EquipData(string[] data)
        {
            // Fields 1 to 4 are type, name, message and acquisition condition, all kept as raw
            // text without conversion; field 0 is not read.
            this.Type = data[typeNumber];
            this.Name = data[nameNumber];
            this.Message = data[messageNumber];
            this.GetCondition = data[getConditionNumber];
        }
        //型名:ReadOnlyCollection<EquipData>
        //種類:クラスフィールド
        //説明:装備の一覧
        private static ReadOnlyCollection<EquipData> array;

        //型名:ReadOnlyCollection<EquipData>
        //種類:プロパティ
        //説明:装備の一覧
        //set入力値:ReadOnlyCollection<EquipData>
        //set入力値説明:装備の一覧
        //set返却値:無し
        //set返却値説明:無し
        //set機能:装備の一覧を設定する
        //get入力値:無し
        //get入力値説明:無し
        //get返却値:ReadOnlyCollection<EquipData>
        //get返却値説明:装備の一覧
        //get機能:装備の一覧を取得する
        public static ReadOnlyCollection<EquipData> Array
        {
            get
            {
                // The first read triggers Load, and the null check is the only guard, so the table
                // is built once and then shared by every reader.
                if (EquipData.array == null)
                {
                    EquipData.array = Load();
                }
                return EquipData.array;
            }
        }

        //型名:ReadOnlyCollection<EquipData>
        //種類:クラスメソッド
        //説明:装備情報の一覧の作成
        //メソッド引数:無し
        //メソッド引数説明:無し
        //メソッド返却値:ReadOnlyCollection<EquipData>
        //メソッド返却値説明:装備情報の一覧
        //メソッド機能:装備情報の一覧を作成する
        private static ReadOnlyCollection<EquipData> Load()
        {
            // Count sets the size at 24, the same span as the List constants 0 to 23, and any slot
            // that is not filled stays null.
            EquipData[] array = new EquipData[EquipData.Count];

            ResourceLoader.DataLoad(array.Length, dataName, (i,data) =>
            {
                // Each entry lands at the index the callback passes, not at a position based on
                // the order of the calls.
                array[i] = new EquipData(data);
            });

            // Callers can read entries through the returned wrapper but cannot replace them.
            return new ReadOnlyCollection<EquipData>(array);
        }

        //型名:ReadOnlyCollection<int>
        //種類:スタティックフィールド定数
        //説明:武器の番号一覧
        public static readonly ReadOnlyCollection<int> Weapon = ResourceLoader.CreateRange(0, 9);
        //型名:ReadOnlyCollection<int>
        //種類:スタティックフィールド定数
        //説明:弾の番号一覧
        public static readonly ReadOnlyCollection<int> Shot = ResourceLoader.CreateRange(10, 17);
        //型名:ReadOnlyCollection<int>
        //種類:スタティックフィールド定数
        //説明:爆弾の番号一覧
        public static readonly ReadOnlyCollection<int> Bomb = ResourceLoader.CreateRange(18, 23);

        //型名:List
        //種類:内部静的クラス
        //説明:静的にしてるので自分の好きな番号が指定できる
        public static class List
        {
            /// <summary>
            /// Weapons take positions 0 to 9, the same bounds passed to CreateRange for Weapon.
            /// </summary>
            public const int Knife = 0;
            public const int Sword = 1;
            public const int LongSword = 2;
            public const int SpinCutter = 3;
            public const int BarrierSword = 4;
            public const int SlashKnife = 5;
            public const int HolySword = 6;
            public const int FireSword = 7;
            public const int Hammer = 8;
            public const int DragonSlayer = 9;

            /// <summary>
            /// Shots start at 10, right after the last weapon, which matches the bounds given for
            /// Shot.
            /// </summary>
            public const int NormalShot = 10;
            public const int Boomerang = 11;
            public const int MetalBoomerang = 12;
            public const int DoubleShot = 13;
            public const int TripleShot = 14;
            public const int CrossShot = 15;
            public const int KillerVoice = 16;
            public const int LaserBeam = 17;


            /// <summary>
            /// Bombs take positions 18 to 23, the last six slots of the 24-entry table, which
            /// matches the bounds given for Bomb.
            /// </summary>
            public const int NormalBomb = 18;
            public const int SwitchBomb = 19;
            public const int MiniBomb = 20;
            public const int Nitro = 21;
            public const int BlackHole = 22;
            public const int ArsenalBazooka = 23;
        }
    }
}
