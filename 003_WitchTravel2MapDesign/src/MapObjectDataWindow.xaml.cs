/*
 * A standalone dialog program that lists enemy, item and trap data in three list boxes. When a row
 * is picked, it draws the matching bitmap over a wheat background, shows that entry's description,
 * and shows the bitmap's width and height. Each init method adds a SelectionChanged handler and
 * then fills its list, one row per array entry. The handlers use the selected row index directly
 * as the index into both the data array and the bitmap list, so row order must match array order.
 */
#region 使用した名前空間

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using WitchTravel2.Resource;

#endregion

namespace WitchTravel2.MapDesign
{
    /// <summary>
    /// マップオブジェクトデータのウィンドウ
    /// </summary>
    internal sealed partial class MapObjectDataWindow
    {
        #region メソッド

        /// <summary>
        /// 実行
        /// </summary>
        [STAThread]
        private static void Main()
        {
            var window = new MapObjectDataWindow();
            window.ShowDialog();
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private MapObjectDataWindow()
        {
            // Must come first, because EnemyList, ItemList and TrapList are created here and the
            // init calls below use them.
            InitializeComponent();

            InitEnemyDataList();
            InitItemDataList();
            InitTrapDataList();
        }

        /// <summary>
        /// データリストボックスの初期化
        /// </summary>
        /// <typeparam name="T">データ型</typeparam>
        /// <param name="dataArray">データ配列</param>
        /// <param name="itemList">リストボックスのアイテムリスト</param>
        /// <param name="func">リスト要素のパラメータに使用する関数</param>
        private void InitDataListBox<T>(IList<T> dataArray, ItemCollection itemList, Func<int, string> func)
        {
            for (var i = 0; i < dataArray.Count; i++)
            {
                string index = null;          // インデックスの値

                // インデックスが2桁以上でないなら、0を付ける
                if (i > 9)
                    index = i.ToString();
                else
                    index = "0" + i;

                // リストボックスに追加
                index = index + "　" + func(i);
                // Rows are added in array order, so row i always describes dataArray[i], which the
                // selection handlers rely on.
                itemList.Add(index);
            }
        }

        /// <summary>
        /// 敵リストボックスの初期化
        /// </summary>
        private void InitEnemyDataList()
        {
            var listBox = EnemyList;                    // リストボックス
            var array = EnemyData.Array;                // 要素
            var itemList = listBox.Items;               // アイテムリスト
            listBox.SelectionChanged +=
                (sender, e) =>
                {
                    // SelectedIndex is -1 when nothing is selected, so the guard below skips
                    // drawing in that case.
                    var i = listBox.SelectedIndex;
                    if (i < 0)
                        return;
                    // Each enemy has its own bitmap, so BitmapResource.List.Enemies needs at least
                    // as many entries as EnemyData.Array.
                    this.ShowImage(BitmapResource.List.Enemies[i],
                                   EnemyData.Array[i].Message);
                };
            this.InitDataListBox(array, itemList, i => array[i].Name);
        }

        /// <summary>
        /// アイテムリストボックスの初期化
        /// </summary>
        private void InitItemDataList()
        {
            var listBox = ItemList;                    // リストボックス
            var array = ItemData.Array;                // 要素
            var itemList = listBox.Items;               // アイテムリスト
            listBox.SelectionChanged +=
                (sender, e) =>
                {
                    var i = listBox.SelectedIndex;
                    if (i < 0)
                        return;
                    // All items share the single ItemIcon bitmap, and the row index is passed as
                    // the frame number to draw, so row 4 shows frame 4 of that image.
                    this.ShowImage(BitmapResource.List.ItemIcon, i, ItemData.Array[i].Message);
                };
            this.InitDataListBox(array, itemList, i => array[i].Name);
        }

        /// <summary>
        /// 罠リストボックスの初期化
        /// </summary>
        private void InitTrapDataList()
        {
            var listBox = TrapList;                    // リストボックス
            var array = TrapData.Array;                // 要素
            var itemList = listBox.Items;               // アイテムリスト
            listBox.SelectionChanged +=
                (sender, e) =>
                {
                    var i = listBox.SelectedIndex;
                    if (i < 0)
                        return;
                    // Like enemies, each trap has its own bitmap, so Traps must be at least as
                    // long as TrapData.Array.
                    this.ShowImage(BitmapResource.List.Traps[i],
                                   TrapData.Array[i].Message);
                };
            this.InitDataListBox(array, itemList, i => array[i].Name);
        }

        /// <summary>
        /// 画像を枝数指定で表示
        /// </summary>
        /// <param name="imageNum">表示する画像の番号</param>
        /// <param name="showNum">表示する枝数</param>
        /// <param name="message">説明文</param>
        private void ShowImage(int imageNum, int showNum, string message)
        {
            var bitmap = BitmapResource.Array[imageNum];                // 画像リソース
            // The drawing context is closed when the using block ends, which commits the
            // background and sprite as the new image.
            using (var dc = this.ImageDrawing.Open())
            {
                var sprite = new Sprite(imageNum);                      // 画像
                var viewer = this.ImageViewer;                          // 画像表示部

                // 背景を作成し、画像を表示
                dc.DrawRectangle(Brushes.Wheat, null, new Rect(0, 0, viewer.Width, viewer.Height));
                // Selects which frame of the sprite is drawn at the origin; the two-argument
                // overload passes 0.
                sprite.ShowNumber = showNum;
                sprite.Draw(dc, new Point());
            }

            // 説明文を表示
            this.Message.Text = message;

            // 画像の大きさを表示
            this.ImageWidth.Text = bitmap.Width.ToString();
            // These are the dimensions of the whole bitmap resource, not of the single frame
            // drawn.
            this.ImageHeight.Text = bitmap.Height.ToString();
        }

        /// <summary>
        /// 画像を表示
        /// </summary>
        /// <param name="imageNum">表示する画像の番号</param>
        /// <param name="message">説明文</param>
        private void ShowImage(int imageNum, string message)
        {
            // Shows frame 0, for images that hold one picture per entry.
            this.ShowImage(imageNum, 0, message);
        }

        #endregion
    }
}
