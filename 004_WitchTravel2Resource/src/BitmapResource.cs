/*
 * Holds the game's images as a fixed table of 100 entries, each built from one text record that
 * gives a folder, a file name and a display size. The first read of Array calls Load, which asks
 * ResourceLoader.DataLoad for the records of the named data set and places each built entry at the
 * index the callback receives; later reads return that same collection. The nested List class
 * gives names to table positions, with single constants for one-off images and CreateRange
 * collections for groups such as enemies, traps and shots.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;


namespace WitchTravel2.Resource
{
    //型名:BitmapResource
    //種類:クラス
    //説明:画像リソース
    public sealed class BitmapResource
    {
        //型名:string
        //種類:フィールド定数
        //説明:データ名
        private const string dataName = "画像リソース一覧";
        //型名:int
        //種類:フィールド定数
        //説明:配列の大きさ
        private const int count = 100;

        //型名:int
        //種類:フィールド定数
        //説明:フォルダ名が記された場所
        private const int folderNumber = 1;
        //型名:int
        //種類:フィールド定数
        //説明:画像のファイル名が記された場所
        private const int imageNameNumber = 2;
        //型名:int
        //種類:フィールド定数
        //説明:幅が記された場所
        private const int widthNumber = 3;
        //型名:int
        //種類:フィールド定数
        //説明:高さが記された場所
        private const int heightNumber = 4;

        //型名:BitmapImage
        //種類:フィールド
        //説明:画像
        internal readonly BitmapImage Image;
        //型名:ImageBrush
        //種類:フィールド
        //説明:Brush
        internal readonly ImageBrush Brush;
        //型名:double
        //種類:フィールド
        //説明:幅
        public readonly double Width;
        //型名:double
        //種類:フィールド
        //説明:高さ
        public readonly double Height;

        //型名:BitmapResource
        //種類:コンストラクタ
        //説明:画像リソースを生成する
        //コンストラクタ引数:string[]
        //コンストラクタ引数説明:画像リソース情報
        private BitmapResource(string[] data)
        {
            // Fields 1 to 4 of the record are folder, file name, width and height; field 0 is not
            // read here.
            string imageFolder = data[folderNumber];
            string imageName = data[imageNameNumber];
            // For folder A and name B the path is 外部リソース/画像/A/B.png, and it is resolved as a
            // relative URI.
            string path = "外部リソース/画像/" + imageFolder + "/" + imageName + ".png";

            this.Image = new BitmapImage(new Uri(path, UriKind.Relative));
            // The brush wraps the same BitmapImage object, so Image and Brush share one image.
            this.Brush = new ImageBrush(this.Image);
            // Width and Height come from the record text, not from the pixel size of the image
            // file.
            this.Width = double.Parse(data[widthNumber]);
            this.Height = double.Parse(data[heightNumber]);
        }
        //型名:ReadOnlyCollection<BitmapResource>
        //種類:クラスフィールド
        //説明:画像リソースの一覧
        private static ReadOnlyCollection<BitmapResource> array;

        //型名:ReadOnlyCollection<BitmapResource>
        //種類:プロパティ
        //説明:画像リソースの一覧
        //set入力値:ReadOnlyCollection<BitmapResource>
        //set入力値説明:画像リソースの一覧
        //set返却値:無し
        //set返却値説明:無し
        //set機能:画像リソースの一覧を設定する
        //get入力値:無し
        //get入力値説明:無し
        //get返却値:ReadOnlyCollection<BitmapResource>
        //get返却値説明:画像リソースの一覧
        //get機能:画像リソースの一覧を取得する
        public static ReadOnlyCollection<BitmapResource> Array
        {
            get
            {
                // Loading is put off until the first read, and a null field is the only sign that
                // it has not run yet.
                if (BitmapResource.array == null)
                {
                    BitmapResource.array = BitmapResource.Load();
                }
                return BitmapResource.array;
            }
        }

        //型名:ReadOnlyCollection<BitmapResource>
        //種類:クラスメソッド
        //説明:画像リソースの一覧の作成
        //メソッド引数:無し
        //メソッド引数説明:無し
        //メソッド返却値:ReadOnlyCollection<BitmapResource>
        //メソッド返却値説明:画像リソースの一覧
        //メソッド機能:画像リソースの一覧を作成する
        private static ReadOnlyCollection<BitmapResource> Load()
        {
            // The array is sized by count, not by how many records DataLoad supplies, and any slot
            // that no callback fills stays null.
            BitmapResource[] array = new BitmapResource[BitmapResource.count];

            ResourceLoader.DataLoad(array.Length, dataName, (i, data) =>
            {
                array[i] = new BitmapResource(data);
            });

            // The wrapper lets callers read entries through Array but not replace them.
            return new ReadOnlyCollection<BitmapResource>(array);
        }

        //型名:List
        //種類:内部静的クラス
        //説明:静的にしてるので自分の好きな番号が指定できる
        public static class List
        {
            /// <summary>
            /// These values are plain integers and nothing here ties them to Array, so each one
            /// picks the intended image only if it matches the index at which that record is
            /// loaded.
            /// </summary>
            public const int Title = 0;
            public const int Life = 1;
            public const int MapPlayer = 2;

            //型名:ReadOnlyCollection<int>
            //種類:スタティックメンバ
            //説明:敵と紐づいてる数
            public static readonly ReadOnlyCollection<int> Enemies = ResourceLoader.CreateRange(3, 35);


            /// <summary>
            /// Single constants resume after the upper bound of the preceding range, for example
            /// Blood is 36 and follows Enemies, which ends at 35.
            /// </summary>
            public const int Blood = 36;

            //型名:ReadOnlyCollection<int>
            //種類:スタティックメンバ
            //説明:マップチップと紐づいてる数
            public static readonly ReadOnlyCollection<int> MapChips = ResourceLoader.CreateRange(37, 43);
            //型名:ReadOnlyCollection<int>
            //種類:スタティックメンバ
            //説明:罠と紐づいてる数
            public static readonly ReadOnlyCollection<int> Traps = ResourceLoader.CreateRange(44, 59);
            //型名:ReadOnlyCollection<int>
            //種類:スタティックメンバ
            //説明:爆弾と紐づいてる数
            public static readonly ReadOnlyCollection<int> Bombs = ResourceLoader.CreateRange(60, 65);
            //型名:ReadOnlyCollection<int>
            //種類:スタティックメンバ
            //説明:敵の弾と紐づいてる数
            public static readonly ReadOnlyCollection<int> EnemyShots = ResourceLoader.CreateRange(66, 70);


            /// <summary>
            /// EnemyWeapon at 71 sits between EnemyShots, which ends at 70, and Explosions, which
            /// starts at 72.
            /// </summary>
            public const int EnemyWeapon = 71;

            //型名:ReadOnlyCollection<int>
            //種類:スタティックメンバ
            //説明:爆発と紐づいてる数
            public static readonly ReadOnlyCollection<int> Explosions = ResourceLoader.CreateRange(72, 73);

            //型名:ReadOnlyCollection<int>
            //種類:スタティックメンバ
            //説明:プレイヤーの弾と紐づいてる数
            public static readonly ReadOnlyCollection<int> PlayerShots = ResourceLoader.CreateRange(74, 81);
            //型名:ReadOnlyCollection<int>
            //種類:スタティックメンバ
            //説明:プレイヤーの武器と紐づいてる数
            public static readonly ReadOnlyCollection<int> PlayerWeapon = ResourceLoader.CreateRange(82, 91);


            /// <summary>
            /// The icons and Cursor fill positions 92 through 99, so Cursor takes the last slot of
            /// the 100-entry table.
            /// </summary>
            public const int ItemIcon = 92;
            public const int WeaponEquipIcon = 93;
            public const int ShotEquipIcon = 94;
            public const int BombEquipIcon = 95;
            public const int DoorIcon = 96;
            public const int GoalIcon = 97;
            public const int NoIcon = 98;
            public const int Cursor = 99;
        }
    }
}
