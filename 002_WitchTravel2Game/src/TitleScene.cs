using System.Windows.Media;
using System.Windows;
using System.Runtime.CompilerServices;

using WitchTravel2.Resource;

namespace WitchTravel2.Game
{
    /// <summary>
    /// タイトルシーンを表現したクラスです。 
    /// </summary>
    internal sealed class TitleScene : Scene
    {
        #region field
        private const int menuLength = 2; //メニューの個数
        private const int newGame = 0;    //新しく始める
        private const int loadGame = 1;   //ロードする
        /// <summary>
        /// The same wait bounds as SelectSceneBase, kept separately because TitleScene derives from
        /// Scene directly.
        /// </summary>
        private const int moveKeyWaitMin = 0;
        private const int moveKeyWaitMax = 5;

        /// <summary>
        /// Static, so a new TitleScene opens with the item that was selected last time rather than
        /// the new-game item.
        /// </summary>
        private static int selectMenuNum;
        private readonly Sprite title;
        private readonly TextWriter copyright;
        private readonly TextWriter[] menuArray;

        /// <summary>
        /// 選んだメニューの配列番号を取得および設定します。
        /// </summary>
        private static int SelectMenuNum
        {
            get
            {
                return selectMenuNum;
            }
            set
            {
                // Wraps over the two items, so 2 becomes 0 and -1 becomes 1.
                if (value > TitleScene.menuLength - 1)
                    value = TitleScene.newGame;
                else if (value < 0)
                    value = TitleScene.menuLength - 1;
                selectMenuNum = value;
            }
        }

        #endregion

        /// <summary>
        /// TitleSceneのインスタンスを初期化します。
        /// </summary>
        internal TitleScene()
        {
            this.title = this.CreateTitle();
            this.copyright = this.CreateCopyright();
            this.menuArray = this.CreateMenuArray();
            // Title music starts when the scene is constructed, not when it is first drawn.
            BGMPlayer.Instance.Play(BGMPlayer.BGMList.Title);
        }

        #region create method

        /// <summary>
        /// 画像を読み込んでタイトルのスプライトを生成します。
        /// </summary>
        private Sprite CreateTitle()
        {
            Sprite s = new Sprite(BitmapResource.List.Title);
            s.Location = new Point(90, 18);
            return s;
        }

        /// <summary>
        /// コピーライトのTextWriterを生成します。
        /// </summary>
        private TextWriter CreateCopyright()
        {
            TextWriter t = new TextWriter();
            t.Location = new Point(10, 420);
            t.Brush = Brushes.White;
            t.FontSize = 15;
            t.Text = Program.Copyright;
            return t;
        }

        /// <summary>
        /// スタートメニューのTextWriter配列を生成します。
        /// </summary>
        private TextWriter[] CreateMenuArray()
        {
            TextWriter[] tw = new TextWriter[TitleScene.menuLength];

            for (int i = 0; i < tw.Length; i++)
            {
                TextWriter t = new TextWriter();
                // Items sit 65 pixels apart: the new-game item at y 270 and the load item at y
                // 335.
                t.Location = new Point(200, 270 + i * 65);
                t.FontSize = 15;
                // The colors follow the static selection, so the first highlight matches whatever
                // was chosen last.
                this.InitSelectMenuColor(i, t);
                switch (i)
                {
                    case TitleScene.newGame:
                        t.Text = "はじめから";
                        break;
                    case TitleScene.loadGame:
                        t.Text = "つづきから";
                        break;
                }
                tw[i] = t;
            }
            return tw;
        }
        #endregion

        #region virtual method
        /// <summary>
        /// ゲーム画面を描画します。
        /// </summary>
        internal override void Draw(DrawingContext dc)
        {
            TextWriter[] _menuArray = this.menuArray;
            this.title.Draw(dc, new Point());
            this.copyright.Draw(dc, new Point());
            for (int i = 0; i < _menuArray.Length; i++)
                _menuArray[i].Draw(dc, new Point());
        }

        //モード別updata
        internal override void Updata()
        {
            // The selection moves before the colors are refreshed, so the highlight changes in the
            // same update as the key press.
            this.ChangeSelectMenuNum();
            this.ChangeSelectMenuColor();
            this.SelectMenuAction();
        }
        #endregion

        #region property

        protected override int MoveKeyWait
        {
            get
            {
                return base.MoveKeyWait;
            }
            set
            {
                // The clamp lets ChangeSelectMenuNum decrement on every update while its check for
                // exactly 0 still works.
                if (value < TitleScene.moveKeyWaitMin) value = TitleScene.moveKeyWaitMin;
                base.MoveKeyWait = value;
            }
        }

        #endregion

        /// <summary>
        /// 色の選択を行います。
        /// number == SelectMenuNum →  Brush = Color.Lime
        /// number != SelectMenuNum → Brush = Color.White
        /// </summary>
        private void InitSelectMenuColor(int select, TextWriter menu)
        {
            if (select == TitleScene.SelectMenuNum)   //今選んでいるメニューの色を変える
                menu.Brush = Brushes.Lime;
            else
                menu.Brush = Brushes.White;
        }

        /// <summary>
        /// メニュー選択を行います。
        /// </summary>
        private void SelectMenuAction()
        {
            // Only a fresh press acts, so an Okay key still held from the previous scene does not
            // trigger a menu item here.
            if (this.CheckKeyPress(UseKey.OkayKey) == KeyPressState.OkayPress)
            {
                    switch (TitleScene.SelectMenuNum)
                    {
                    case TitleScene.newGame :
                       
                        this.NewGameAction();
                        break;
                    case TitleScene.loadGame:
                        this.LoadGameAction();
                        break;
                }
                
            }
        }

        private void NewGameAction()
        {
            // All progress stores are reset before the scene switch, so stage select opens on the
            // reset state with only the starting equipment unlocked.
            AchievementData.Instance.Reset(); //実績データを初期値に戻す
            PlayData.Instance.Reset(true); //プレイデータを初期値に戻す
            StageClearData.Instance.Reset(); //ステージクリアデータを初期値に戻す
            MapObjectState.Player.Instance.Reset(true, true); //プレイヤーのデータを初期値に戻す
            this.Display.Scene = new StageSelectScene(); //ステージ選択画面に移る
        }

        private void LoadGameAction()
        {
            // When Load returns false, nothing changes and the title screen stays active.
            if (SaveDataLoader.Load())
            {
                // Player data is reset after loading too, with the same arguments a new game uses.
                MapObjectState.Player.Instance.Reset(true, true); //プレイヤーのデータを初期値に戻す
                this.Display.Scene = new StageSelectScene(); //ステージ選択シーンに移る
            }
        }

        #region move

        /// <summary>
        /// メニュー移動
        /// MoveKeyWait = 0 のとき
        /// down → SelectMenuNum += 1, MoveKeyWait = 5
        /// up → SelectMenuNum -= 1, MoveKeyWait = 5
        /// その後 MoveKeyWait -= 1
        /// </summary>
        private void ChangeSelectMenuNum()
        {
            if (this.MoveKeyWait == 0)
            {
                // Down is checked first, so if Up and Down are both held the selection moves down.
                if (this.CheckKeyPress(UseKey.DownKey) != KeyPressState.NoPress)
                {
                    TitleScene.SelectMenuNum++;
                    this.MoveKeyWait = TitleScene.moveKeyWaitMax;
                }
                else if (this.CheckKeyPress(UseKey.UpKey) != KeyPressState.NoPress)
                {
                    TitleScene.SelectMenuNum--;
                    this.MoveKeyWait = TitleScene.moveKeyWaitMax;
                }
            }
            // The wait is set to 5 and decremented here at once, so a held key moves the selection
            // again five updates later.
            this.MoveKeyWait--;
        }

        #endregion


        private void ChangeSelectMenuColor()
        {
            TextWriter[] _menuArray = this.menuArray;
            
                for (int i = 0; i < _menuArray.Length; i++)
                {
                    // Recolors every item on every update, so exactly one item is lime.
                    this.InitSelectMenuColor(i, _menuArray[i]);
                }
            
        }
    }
}
