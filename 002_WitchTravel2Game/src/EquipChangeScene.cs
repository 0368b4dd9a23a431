/*
 * Shows the equipment screen: three columns of icons for weapons, shots and bombs, a cursor, a
 * description of the highlighted item and a list of what the player has equipped. Each update
 * reads the arrow keys to move a column index and a row index, both of which wrap around. A fresh
 * Okay press equips the highlighted item if its flag is unlocked, and Cancel switches to the play
 * data scene. The cursor sprite is moved last. The two text panels are rebuilt only when the
 * selection or the equipment changes, not every frame.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;
using WitchTravel2.Resource;

namespace WitchTravel2.Game
{
    /// <summary>
    /// 装備変更シーンを表現したクラスです。
    /// </summary>
    internal sealed class EquipChangeScene : SelectSceneBase
    {
        #region field

        //装備の種類
        private const int weaponType = 0; //武器
        /// <summary>
        /// These values are the order of allSelectMenu's columns and of the cases in
        /// SetEquipNameMessageText and SetEquip, so they must stay 0, 1 and 2 in that order.
        /// </summary>
        private const int shotType = 1;    //ショット
        private const int bombType = 2;    //ボム
        /// <summary>
        /// One sprite array per column, indexed first by the type constants and then by the row
        /// within EquipData.Weapon, Shot or Bomb.
        /// </summary>
        private Sprite[][] allSelectMenu;
        private int equipSelectMenuNum;
        private int typeSelectMenuNum;
        private Sprite cursor;
        private TextWriter equipNameMessage; //装備のメッセージ
        private TextWriter equipListMessage; //装備中の装備メッセージ

        /// <summary>
        /// 装備選択カーソルの位置を取得および設定します。
        /// </summary>
        private int EquipSelectMenuNum
        {
            get
            {
                return this.equipSelectMenuNum;
            }
            set
            {
                // The wrap limit comes from the column chosen by TypeSelectMenuNum, so the column
                // must be set before the row. With a column of 9 entries, -1 becomes 8 and 9
                // becomes 0.
                int maxCount = this.allSelectMenu[this.TypeSelectMenuNum].Length - 1;

                if (value < 0) value = maxCount;
                else if (value > maxCount) value = 0;
                this.equipSelectMenuNum = value;
            }
        }

        /// <summary>
        /// 装備種選択カーソルの位置を取得および設定します。
        /// </summary>
        private int TypeSelectMenuNum
        {
            get
            {
                return this.typeSelectMenuNum;
            }
            set
            {
                // Wraps over the three columns, so -1 becomes 2 and 3 becomes 0.
                int maxCount = this.allSelectMenu.Length - 1;

                if (value < 0) value = maxCount;
                else if (value > maxCount) value = 0;
                this.typeSelectMenuNum = value;
            }
        }

        #endregion

        /// <summary>
        /// EquipChangeSceneのインスタンスを初期化します。
        /// </summary>
        internal EquipChangeScene() : base(EquipChangeNum)
        {
            // Must be filled before anything reads the selection properties, because both setters
            // and ChangeCursorLocation index into it. The numbers are each column's x position, 60
            // pixels apart.
            this.allSelectMenu = new Sprite[][]
            {
                this.CreateSpriteMenu(EquipData.Weapon, BitmapResource.List.WeaponEquipIcon, 30),
                this.CreateSpriteMenu(EquipData.Shot, BitmapResource.List.ShotEquipIcon, 90),
                this.CreateSpriteMenu(EquipData.Bomb, BitmapResource.List.BombEquipIcon, 150)
            };
            this.cursor = new Sprite(BitmapResource.List.Cursor);
            // Places the cursor on row 0 of column 0 before the first frame is drawn.
            this.ChangeCursorLocation();

            this.equipNameMessage = this.CreateEquipNameMessage();
            this.equipListMessage = this.CreateEquipListMessage();

            // Both panels are filled once here because after this they change only on key input.
            this.SetEquipNameMessageText();
            this.SetEquipListMessageText();
        }

        #region create method

        /// <summary>
        /// 装備インデックスのTextWriterを生成します。
        /// </summary>
        private TextWriter CreateEquipNameMessage()
        {
            TextWriter textWriter = new TextWriter();
            textWriter.Location = new Point(30, 350);
            textWriter.FontSize = 15;
            textWriter.Brush = Brushes.White;
            return textWriter;
        }

        /// <summary>
        /// 装備中インデックスのTextWriterを生成します。
        /// </summary>
        private TextWriter CreateEquipListMessage()
        {
            TextWriter textWriter = new TextWriter();
            textWriter.Location = new Point(260, 60);
            textWriter.FontSize = 15;
            textWriter.Brush = Brushes.White;
            return textWriter;
        }

        /// <summary>
        /// 装備アイコンのスプライトを生成します。
        /// </summary>
        /// <param name="equipData">装備のデータ</param>
        /// <param name="iconNum">アイコンの画像番号</param>
        /// <param name="dx">x位置</param>
        private Sprite[] CreateSpriteMenu(ReadOnlyCollection<int> equipData, int iconNum, int dx)
        {
            // Holds one sprite per ID in the category, in the same order as the ID list, so a row
            // index maps straight back to an equipment ID.
            Sprite[] sprite = new Sprite[equipData.Count];

            for (int i = 0; i < sprite.Length; i++)
            {
                Sprite s = null;
                // A locked entry gets the NoIcon image instead of the category icon, but its row
                // is still present and can be selected.
                if (AchievementData.Instance.GetData(equipData[i]))
                {
                    s = new Sprite(iconNum);
                    s.ShowNumber = i;
                }
                else
                {
                    s = new Sprite(BitmapResource.List.NoIcon);
                }
                // Rows are 30 pixels apart starting at y 42, so row 3 sits at y 132.
                s.Location = new Point(dx, 42 + i * 30);
                sprite[i] = s;
            }
            return sprite;
        }

        #endregion

        /// <summary>
        /// EquipNameMessageのテキストをセットします。
        /// </summary>
        private void SetEquipNameMessageText()
        {
            ReadOnlyCollection<int> category = null;

            switch (this.TypeSelectMenuNum)
            {
                case EquipChangeScene.weaponType:
                    category = EquipData.Weapon;
                    break;
                case EquipChangeScene.shotType:
                    category = EquipData.Shot;
                    break;
                case EquipChangeScene.bombType:
                    category = EquipData.Bomb;
                    break;
            }
            // The row index picks an ID from the category list, and that ID indexes
            // EquipData.Array. Details and the unlock condition are shown for locked items as
            // well.
            EquipData equip = EquipData.Array[category[this.EquipSelectMenuNum]];
            // The full-width spaces pad the shorter labels so they line up with the four-character
            // label on the last line.
            string message = "　　名称　" + equip.Name + "\n";
            message += "　　分類　" + equip.Type + "\n\n";
            message += "　　特徴　" + equip.Message + "\n";
            message += "入手条件　" + equip.GetCondition + "\n";

            this.equipNameMessage.Text = message;
        }

        /// <summary>
        /// EquipListMessageのテキストをセットします。
        /// </summary>
        private void SetEquipListMessageText()
        {
            // Reads the three current IDs from the player state and joins their type and name
            // pairs in weapon, shot, bomb order.
            string message = this.GetEquipString(MapObjectState.Player.Instance.WeaponID);
            message += this.GetEquipString(MapObjectState.Player.Instance.ShotID);
            message += this.GetEquipString(MapObjectState.Player.Instance.BombID);

            this.equipListMessage.Text = message;
        }

        /// <summary>
        /// 装備タイプと名前の文字列を入手します。
        /// </summary>
        /// <param name="id">装備のID</param>
        private string GetEquipString(int id)
        {
            // id is used directly as an index into EquipData.Array, so player IDs must be
            // valid indices into it.
            string str = "・装備中の" + EquipData.Array[id].Type + "\n";
            str = str + EquipData.Array[id].Name + "\n\n";
            return str;
        }

        #region virtual method
        /// <summary>
        /// ゲーム画面を描画します。
        /// </summary>
        internal override void Draw(DrawingContext dc)
        {
            // The base class draws the three tab titles before this scene's own sprites and text.
            base.Draw(dc);
            this.cursor.Draw(dc, new Point(0, 0));
            this.equipNameMessage.Draw(dc, new Point(0, 0));
            this.equipListMessage.Draw(dc, new Point(0, 0));
            // Every icon in every column is drawn each frame, not only the selected column.
            for (int i = 0; i < this.allSelectMenu.Length; i++)
            {
                for (int j = 0; j < this.allSelectMenu[i].Length; j++)
                    this.allSelectMenu[i][j].Draw(dc, new Point(0, 0));
            }
        }

        /// <summary>
        /// ChangeMenuSelect()
        /// SetEquip()
        /// NextMenu()
        /// ChangeCursorLocation()
        /// </summary>
        internal override void Updata()
        {
            this.ChangeMenuSelect();
            this.SetEquip();
            this.NextMenu();
            this.ChangeCursorLocation();
        }
        #endregion

        /// <summary>
        /// メニューの選択を変更します。
        ///MoveKeyWait != 0 → 何もしない
        ///Up → EquipSelectMenuNum -= 1 , MoveKeyWait = 5
        ///Down → EquipSelectMenuNum += 1 ,MoveKeyWait = 5
        ///Right → TypeSelectMenuNum += 1, MoveKeyWait = 5
        ///Left → TypeSelectMenuNum -= 1,MoveKeyWait = 5
        ///MoveKeyWait -= 1
        /// </summary>
        private void ChangeMenuSelect()
        {
            // Any state other than NoPress counts, so holding a direction repeats the move. The
            // wait set here is decremented in this same call, so after one move the next is
            // accepted five updates later.
            if (this.MoveKeyWait == 0)
            {
                if (this.CheckKeyPress(UseKey.UpKey) != KeyPressState.NoPress)
                {
                    this.EquipSelectMenuNum -= 1;
                    this.MoveKeyWait = MoveKeyWaitMax;
                    this.SetEquipNameMessageText();
                }
                else if (this.CheckKeyPress(UseKey.DownKey) != KeyPressState.NoPress)
                {
                    this.EquipSelectMenuNum += 1;
                    this.MoveKeyWait = MoveKeyWaitMax;
                    this.SetEquipNameMessageText();
                }
                else if (this.CheckKeyPress(UseKey.RightKey) != KeyPressState.NoPress)
                {
                    this.TypeSelectMenuNum += 1;
                    // Resetting the row after changing column keeps it in range when the columns
                    // have different lengths.
                    this.EquipSelectMenuNum = 0;
                    this.MoveKeyWait = MoveKeyWaitMax;
                    this.SetEquipNameMessageText();
                }
                else if (this.CheckKeyPress(UseKey.LeftKey) != KeyPressState.NoPress)
                {
                    this.TypeSelectMenuNum -= 1;
                    this.EquipSelectMenuNum = 0;
                    this.MoveKeyWait = MoveKeyWaitMax;
                    this.SetEquipNameMessageText();
                }
            }
            // SelectSceneBase clamps this at zero, so it counts down to 0 and stays there.
            this.MoveKeyWait -= 1;
        }

        /// <summary>
        /// Locationプロパティを現在選択中のメニューのLocationプロパティにセットします。
        /// </summary>
        private void ChangeCursorLocation()
        {
            Sprite[] menu = this.allSelectMenu[this.TypeSelectMenuNum];
            // Every icon in a column shares the x of the column's first icon, so that x is used
            // together with the y of the selected row.
            this.cursor.Location = new Point(menu[0].Location.X - 24, menu[this.EquipSelectMenuNum].Location.Y);
        }

        /// <summary>
        /// 今の選択している名前を装備propにセットします。
        /// </summary>
        private void SetEquip()
        {
            // Only a fresh press (OkayPress) equips, so holding the key does not repeat the
            // action.
            if (this.CheckKeyPress(UseKey.OkayKey) == KeyPressState.OkayPress)
            {
                switch (this.TypeSelectMenuNum)
                {
                    case weaponType:
                        // A locked item leaves the current equipment unchanged.
                        if (this.CheckEquip(EquipData.Weapon))
                        {
                            MapObjectState.Player.Instance.WeaponID =
                                this.GetEquipNum(EquipData.Weapon);
                        }
                        break;
                    case shotType:
                        if (this.CheckEquip(EquipData.Shot))
                        {
                            MapObjectState.Player.Instance.ShotID =
                                this.GetEquipNum(EquipData.Shot);
                        }
                        break;
                    case bombType:
                        if (this.CheckEquip(EquipData.Bomb))
                        {
                            MapObjectState.Player.Instance.BombID =
                                this.GetEquipNum(EquipData.Bomb);
                        }
                        break;
                }
                // Refreshed on every fresh Okay press, even when the selected item was locked and
                // nothing changed.
                this.SetEquipListMessageText();
            }
        }

        /// <summary>
        /// 選択中の装備が実績で解放されていて装備可能かどうかを返します。
        /// </summary>
        /// <param name="ary">カテゴリー別の装備配列</param>
        private bool CheckEquip(ReadOnlyCollection<int> ary)
        {
            return AchievementData.Instance.GetData(ary[this.EquipSelectMenuNum]);
        }

        /// <summary>
        /// 装備カテゴリー名から選択中の装備の装備番号を入手します
        /// </summary>
        /// <param name="ary">装備番号配列</param>
        private int GetEquipNum(ReadOnlyCollection<int> ary)
        {
            return ary[this.EquipSelectMenuNum];
        }

        /// <summary>
        ///CancelKey → Display.Scene = new PlayDataViewScene() 
        /// </summary>
        private void NextMenu()
        {
            // Compares against OkayPress, so only a fresh press of Cancel switches scenes, not a
            // key that is still held.
            if (this.CheckKeyPress(UseKey.CancelKey) == KeyPressState.OkayPress)
            {
                this.Display.Scene = new PlayDataViewScene();
            }
        }
    }
}
