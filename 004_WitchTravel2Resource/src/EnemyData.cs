/*
 * Holds the table of 33 enemy definitions, each made of a name, a maximum life and a defeat
 * message read from one record of the enemy data set. Array loads the table on first read through
 * Load. Load lets ResourceLoader.DataLoad call back once per record with an index and that
 * record's fields. Every later read returns the same collection. The nested List constants name
 * the positions 0 to 32, and the boss entries come last.
 */
using System.Collections.ObjectModel;

namespace WitchTravel2.Resource
{
    //型名:EnemyData
    //種類:クラス
    //説明:敵情報
    public sealed class EnemyData
    {
        //型名:string
        //種類:フィールド定数
        //説明:データ名
        private const string dataName = "敵一覧";
        //型名:int
        //種類:フィールド定数
        //説明:配列の大きさ
        public const int Count = 33;

        //型名:int
        //種類:フィールド定数
        //説明:名前が記された場所
        private const int nameNumber = 1;
        //型名:int
        //種類:フィールド定数
        //説明:体力が記された場所
        private const int lifeNumber = 2;
        //型名:int
        //種類:フィールド定数
        //説明:メッセージが記された場所
        private const int messageNumber = 3;

        //型名:string
        //種類:フィールド
        //説明:敵の名前
        public readonly string Name;
        //型名:int
        //種類:フィールド
        //説明:体力の最大値
        public readonly int Life;
        //型名:string
        //種類:フィールド
        //説明:体力を0にしたときのメッセージ
        public readonly string Message;

        //型名:EnemyData
        //種類:コンストラクタ
        //説明:敵情報を生成する
        //コンストラクタ引数:string[]
        //コンストラクタ引数説明:敵情報
        private EnemyData(string[] data)
        {
            // Fields 1 to 3 hold name, life and message; field 0 is not read.
            this.Name = data[nameNumber];
            // Life must be integer text, and int.Parse throws FormatException for anything else,
            // for example 12.5.
            this.Life = int.Parse(data[lifeNumber]);
            this.Message = data[messageNumber];
        }
        //型名:ReadOnlyCollection<EnemyData>
        //種類:クラスフィールド
        //説明:敵の一覧
        private static ReadOnlyCollection<EnemyData> array;

        //型名:ReadOnlyCollection<EnemyData>
        //種類:プロパティ
        //説明:敵の一覧
        //set入力値:ReadOnlyCollection<EnemyData>
        //set入力値説明:敵の一覧
        //set返却値:無し
        //set返却値説明:無し
        //set機能:敵の一覧を設定する
        //get入力値:無し
        //get入力値説明:無し
        //get返却値:ReadOnlyCollection<EnemyData>
        //get返却値説明:敵の一覧
        //get機能:敵の一覧を取得する
        public static ReadOnlyCollection<EnemyData> Array
        {
            get
            {
                // Load runs only while the cached field is null; after that every read returns the
                // same collection.
                if (EnemyData.array == null)
                {
                    EnemyData.array = Load();
                }
                return EnemyData.array;
            }
        }

        //型名:ReadOnlyCollection<EnemyData>
        //種類:クラスメソッド
        //説明:敵の一覧の作成
        //メソッド引数:無し
        //メソッド引数説明:無し
        //メソッド返却値:ReadOnlyCollection<EnemyData>
        //メソッド返却値説明:敵情報の一覧
        //メソッド機能:敵情報の一覧を作成する
        private static ReadOnlyCollection<EnemyData> Load()
        {
            // Count fixes the table at 33 entries, which matches the List constants 0 to 32, and
            // any slot the callback never fills stays null.
            EnemyData[] array = new EnemyData[EnemyData.Count];

            ResourceLoader.DataLoad(array.Length, dataName, (i, data) =>
            {
                // The callback index i is used directly as the array position, so it must be below
                // Count or the assignment throws IndexOutOfRangeException.
                array[i] = new EnemyData(data);
            });

            return new ReadOnlyCollection<EnemyData>(array);
        }

        //型名:List
        //種類:内部静的クラス
        //説明:静的にしてるので自分の好きな番号が指定できる
        public static class List
        {
            /// <summary>
            /// Each constant is an integer usable as an index, so for example
            /// Array[EnemyData.List.Maid] reads entry 9.
            /// </summary>
            public const int Jumper = 0;
            public const int Rat = 1;
            public const int FatCat = 2;
            public const int Orc = 3;
            public const int Bird = 4;
            public const int NeedleRat = 5;
            public const int SpearMan = 6;
            public const int Slime = 7;
            public const int WormMan = 8;
            public const int Maid = 9;
            public const int BlueDragon = 10;
            public const int SwordWoman = 11;
            public const int LadyKnight = 12;
            public const int DashGirl = 13;
            public const int MiniGirl = 14;
            public const int RuinGirls = 15;
            public const int BomberMan = 16;
            public const int Zombie = 17;
            public const int Banshee = 18;
            public const int FireSourl = 19;
            public const int Vomiter = 20;
            public const int Stoker = 21;
            public const int WheelMan = 22;
            public const int Gunner = 23;
            public const int MetalGuardian = 24;
            public const int Golem = 25;
            /// <summary>
            /// Entries 26 to 32 are the boss enemies and fill the last seven slots of the table.
            /// </summary>
            public const int BossJumper = 26;
            public const int BossCanon = 27;
            public const int BossShield = 28;
            public const int BossSwordWoman = 29;
            public const int BossRuinRobot = 30;
            public const int BossDropHammer = 31;
            public const int BossDemon = 32;
        }
    }
}
