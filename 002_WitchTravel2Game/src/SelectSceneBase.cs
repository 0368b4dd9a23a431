/*
 * Shared base for the menu screens. It builds a row of three tab titles with the current screen's
 * tab in lime, draws them, and keeps the key-repeat wait from going below zero. A derived scene
 * passes its own number to the constructor, and EquipChangeScene calls base.Draw before drawing
 * its own content.
 */
using WitchTravel2.Resource;
using TextWriter = WitchTravel2.Resource.TextWriter;
using System.Windows;

using System.IO;
using System.Windows.Media;

namespace WitchTravel2.Game
{
    /// <summary>
    /// セレクトシーン全体のメソッドやフィールドを持ったクラスです。
    /// </summary>
    internal abstract class SelectSceneBase : Scene
    {
        #region field

        /// <summary>
        /// These numbers are the tab indices in CreateTitle, so StageSelectNum must stay 0,
        /// EquipChangeNum 1 and PlayDataViewNum 2 for the right tab to be highlighted.
        /// </summary>
        protected const int StageSelectNum = 0; //ステージセレクトのシーン
        protected const int EquipChangeNum = 1; //装備変更のシーン
        protected const int PlayDataViewNum = 2;//プレイデータ表示のシーン
        protected const int MoveKeyWaitMin = 0;
        protected const int MoveKeyWaitMax = 5;
        private TextWriter[] title;

        #endregion

        /// <summary>
        /// SelectSceneBaseのインスタンスを初期化します。
        /// </summary>
        /// <param name="num">シーンの種類</param>
        protected SelectSceneBase(int num)
        {
            this.title = this.CreateTitle(num);
        }

        #region create method

        /// <summary>
        /// TextWriter配列を生成します。
        /// </summary>
        /// <param name="titleSelect">タイトルの種類を示す数</param>
        private TextWriter[] CreateTitle(int titleSelect)
        {
            TextWriter[] tw = new TextWriter[3];

            for (int i = 0; i < 3; i++)
            {
                TextWriter t = new TextWriter();
                // Only the tab whose index equals titleSelect gets the lime brush; the other two
                // are white.
                this.InitSelectMenuColor(i, titleSelect, t);
                t.FontSize = 15;
                // The tabs sit 120 pixels apart, at x 60, 180 and 300, all at y 10.
                t.Location = new Point(60 + i * 120, 10);
                switch (i)
                {
                    case 0:
                        t.Text = "ステージ選択";
                        break;
                    case 1:
                        t.Text = "装備変更";
                        break;
                    case 2:
                        t.Text = "プレイデータ";
                        break;
                }
                tw[i] = t;
            }
            return tw;
        }

        #endregion

        /// <summary>
        /// ゲーム画面を描画します。
        /// </summary>
        /// <param name="dc">ビジュアルオブジェクトのコンテンツを描画するためのDrawingContext</param>
        internal override void Draw(DrawingContext dc)
        {
            for (int i = 0; i < this.title.Length; i++)
                this.title[i].Draw(dc, new Point(0, 0));
        }

        #region property

        protected override int MoveKeyWait
        {
            get
            {
                return base.MoveKeyWait;
            }
            set
            {
                // Clamping at zero lets callers decrement the wait on every update without it
                // going negative, so a check for exactly 0 keeps working.
                if (value < MoveKeyWaitMin) value = MoveKeyWaitMin;
                base.MoveKeyWait = value;
            }
        }

        #endregion

        #region method

        /// <summary>
        /// メニュー選択時の色をセットします。
        /// </summary>
        /// <param name="num">メニューの配列番号</param>
        /// <param name="select">選んだメニュー</param>
        /// <param name="menu">色を変えるメニュー</param>
        protected void InitSelectMenuColor(int num, int select, TextWriter menu)
        {
            if (num == select)
                menu.Brush = Brushes.Lime;
            else
                menu.Brush = Brushes.White;
        }
        #endregion
    }
}
