/*
 * Holds the position, size, facing and image frame of each object placed on a map: enemies, the
 * player, items, traps, the goal and doors. An object is one or more Sprite images stacked top to
 * bottom. Setting Point, X or Y moves all of them together, while ShowNumber and the base Draw act
 * only on the first. The base constructor is private, so only the nested classes can derive from
 * it, and each of their constructors fills sprite and Size before anything reads them. Chara adds
 * clamped hit points, movement fields, a weapon sprite and a damage timer, and Enemy and Player
 * build on it.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;
using WitchTravel2.Resource;

namespace WitchTravel2.Game
{
    /// <summary>マップオブジェクトを管理するクラスです</summary>
    abstract class MapObjectState
    {
        /// <summary>本体の画像</summary>
        Sprite[] sprite;
        /// <summary>敵を倒した時の番号など( 表示用 )</summary>
        internal int Pattern;
        /// <summary>本体の方向</summary>
        internal virtual Sprite.SpriteDirection Direction
        {
            get
            {
                // The first sprite stands for the whole body; the setter turns every sprite so
                // stacked segments face the same way.
                return sprite[0].Direction;
            }
            set
            {
                for (int i = 0; i < sprite.Length; i++)
                {
                    sprite[i].Direction = value;
                }
            }
        }
        /// <summary>本体の座標</summary>
        internal Point Point
        {
            get
            {
                return sprite[0].Location;
            }
            set
            {
                for (int i = 0; i < sprite.Length; i++)
                {
                    // Sprite i is placed i heights of the first sprite below the new point: with a
                    // height of 20 and Point (100, 50), sprite 2 goes to (100, 90).
                    sprite[i].Location = Point.Add(value, new Vector(0, i * sprite[0].Height));
                }
            }
        }
        /// <summary>本体の大きさ</summary>
        internal Size Size { get; private set; }
        /// <summary>本体の座標+大きさ</summary>
        internal Rect Rect
        {
            get
            {
                // Point is the first sprite's top-left; Size is set by each derived constructor to
                // span all stacked sprites.
                return new Rect(Point, Size);
            }
        }
        /// <summary>本体の描画番号</summary>
        internal int ShowNumber
        {
            get
            {
                return sprite[0].ShowNumber;
            }
            set
            {
                // Only the first sprite's frame changes; Enemy sets the other segments' frames
                // directly.
                sprite[0].ShowNumber = value;
            }
        }
        /// <summary>本体のX座標</summary>
        internal virtual double X
        {
            get
            {
                return Point.X;
            }
            set
            {
                // Both coordinates go back through the Point setter, so every stacked sprite
                // moves, not only the first.
                Point = new Point(value, Y);
            }
        }
        /// <summary>本体のY座標</summary>
        internal virtual double Y
        {
            get
            {
                return Point.Y;
            }
            set
            {
                Point = new Point(X, value);
            }
        }
        /// <summary>キャラクタを描画する</summary>
        /// <param name="dc">描画に使用するDrawingContext オブジェクト。</param>
        /// <param name="offset">スクロールするオフセット。</param>
        internal virtual void Draw(DrawingContext dc, Point offset)
        {
            // Only the first sprite is drawn here; Enemy draws all WormMan segments itself.
            sprite[0].Draw(dc, offset);
        }
        /// <summary>
        /// Private, so only the nested classes of this type can derive from it.
        /// </summary>
        private MapObjectState()
        {
        }
        /// <summary>キャラクタ系コンパイルエラーを防ぐためのクラスです</summary>
        internal abstract class Chara : MapObjectState
        {
            /// <summary>最大HP</summary>
            internal int VitalityMax;
            private int vitality;
            /// <summary>HP</summary>
            internal int Vitality
            {
                get
                {
                    return vitality;
                }
                set
                {
                    // Clamps to 0..VitalityMax, so VitalityMax must be set first. With VitalityMax
                    // 10, setting 12 stores 10 and -3 stores 0; while VitalityMax is still 0, any
                    // value stores 0.
                    if (value < 0) value = 0;
                    else if (value > VitalityMax) value = VitalityMax;
                    vitality = value;
                }
            }
            /// <summary>X軸移動方向</summary>
            internal double MoveX;
            /// <summary>Y軸移動方向</summary>
            internal double MoveY;
            /// <summary>武器の画像</summary>
            internal Sprite Weapon;
            /// <summary>武器が可視状態か</summary>
            internal bool IsWeaponVisible;
            /// <summary>マスク画像を使用するかどうか</summary>
            internal bool IsUseMask
            {
                get
                {
                    return sprite[0].IsMaskImage;
                }
                set
                {
                    // Mask mode is set on every body sprite and on the weapon when there is one,
                    // keeping them in the same state.
                    for (int i = 0; i < sprite.Length; i++)
                    {
                        sprite[i].IsMaskImage = value;
                    }
                    if (Weapon != null) Weapon.IsMaskImage = value;
                }
            }
            private int damageTime;
            /// <summary>点滅用のtime</summary>
            internal int DamageTime
            {
                get
                {
                    return damageTime;
                }
                set
                {
                    // DamageTime stops at 0, so a countdown can keep subtracting without going
                    // negative.
                    if (value < 0) value = 0;
                    damageTime = value;
                }
            }
            //主人公、敵用
            //判定が緩いため、一部オーバーライドして使う
            /// <summary>Bombがぶつかった時の処理で使うかも</summary>
            internal int MovePattern;
            //主人公、プレイヤー用
            /// <summary>ジャンプ中かどうか</summary>
            internal bool IsJump;
            /// <summary>0になるとジャンプ終了</summary>
            internal int JumpPower;
            /// <summary>HPが0かどうか</summary>
            internal bool IsDead
            {
                get
                {
                    // Vitality never goes below 0, so damage of any size that empties it counts as
                    // dead.
                    return Vitality == 0;
                }
            }
            protected Chara()
            {
            }
            internal override void Draw(DrawingContext dc, Point offset)
            {
                // The weapon is drawn before the body so the body appears over it; a null or
                // hidden weapon is skipped.
                if (Weapon != null)
                {
                    if (IsWeaponVisible)
                    {
                        Weapon.Draw(dc, offset);
                    }
                }
                base.Draw(dc, offset);
            }
        }
        /// <summary>敵を管理するクラスです</summary>
        internal sealed class Enemy : Chara
        {
            /// <summary>
            /// WormMan is built from this many stacked sprites, which also sets its height.
            /// </summary>
            private const int wormManHeightMulti = 4;
            internal readonly int EnemyID;
            /// <summary>
            /// Index of the sprite whose rectangle WeakRect returns: 1 for WormMan, 0 for the rest.
            /// </summary>
            private int weakNum;
            internal AttackObjectState.Bomb HasBomb;
            internal override double X
            {
                get
                {
                    return base.X;
                }
                set
                {
                    if (Weapon != null)
                    {
                        // The weapon first takes the body's current facing. It then sits 20 left
                        // of the new X when facing left, and at X when facing right; for X 100
                        // that is 80 or 100.
                        Weapon.Direction = Direction;
                        switch (Direction)
                        {
                            case Sprite.SpriteDirection.Left:
                                Weapon.Location.X = value - 20;
                                break;
                            case Sprite.SpriteDirection.Right:
                                Weapon.Location.X = value;
                                break;
                        }
                    }
                    base.X = value;
                }
            }
            internal override double Y
            {
                get
                {
                    return base.Y;
                }
                set
                {
                    if (Weapon != null)
                    {
                        // The weapon's top follows the body's top.
                        Weapon.Location.Y = value;
                    }
                    base.Y = value;
                }
            }
            internal Rect WeakRect
            {
                get
                {
                    // For WormMan this is the second segment's rectangle; for other enemies it is
                    // the single body sprite's.
                    return sprite[weakNum].Rect;
                }
            }
            internal double PrevX;
            internal Enemy(int enemyID)
            {
                EnemyID = enemyID;
                // VitalityMax comes from the enemy table before Vitality is assigned, because the
                // Vitality setter clamps to it; the enemy starts at full life.
                VitalityMax = EnemyData.Array[enemyID].Life;
                Vitality = VitalityMax;
                // WormMan gets four sprites with the second as the weak one. Other enemies get one
                // sprite, and SpearMan and LadyKnight also get a visible weapon sprite.
                if (EnemyID == EnemyData.List.WormMan)
                {
                    sprite = new Sprite[wormManHeightMulti];
                    weakNum = 1;
                }
                else
                {
                    switch (EnemyID)
                    {
                        case EnemyData.List.SpearMan:
                        case EnemyData.List.LadyKnight:
                            IsWeaponVisible = true;
                            Weapon = new Sprite(BitmapResource.List.EnemyWeapon);
                            break;
                    }
                    sprite = new Sprite[1];
                    weakNum = 0;
                }
                for (int i = 0; i < sprite.Length; i++)
                {
                    // Every segment uses the enemy's image. For WormMan the weak segment shows
                    // frame 1 and the others keep the frame a new Sprite starts with.
                    sprite[i] = new Sprite(BitmapResource.List.Enemies[enemyID]);
                    if (i == weakNum)
                    {
                        if (enemyID == EnemyData.List.WormMan)
                        {
                            sprite[i].ShowNumber = 1;
                        }
                    }
                }
                // The height covers all stacked sprites: a WormMan with 20-high sprites is 80
                // high, while other enemies are one sprite high.
                Size = new Size(sprite[0].Width, sprite[0].Height * sprite.Length);
            }
            //敵が死んだ時にまとめてさせちゃう用のメソッド
            private bool checkEnemyDeadTimeMethod;
            /// <summary>
            /// The flag lets the work run only on the first call for this enemy. Calling it every
            /// frame after death counts the defeat once and sets the defeat frame once.
            /// </summary>
            internal void EnemyDeadTimeAction()
            {
                if (!checkEnemyDeadTimeMethod)
                {
                    checkEnemyDeadTimeMethod = true;
                    DefeatCountPlus();
                    // Each enemy type switches its first sprite to a fixed defeated frame number;
                    // WormMan instead swaps frames on all its segments.
                    switch (EnemyID)
                    {
                        case EnemyData.List.Jumper: ShowNumber = 2; break;//やりムレッツ
                        case EnemyData.List.Rat: ShowNumber = 2; break;//パンクロシャークン
                        case EnemyData.List.FatCat: ShowNumber = 2; break;//ムレスペアプレーン
                        case EnemyData.List.Orc: ShowNumber = 2; break;//ムレルモス
                        case EnemyData.List.Bird: ShowNumber = 2; break;//かになまこ
                        case EnemyData.List.NeedleRat: ShowNumber = 2; break;//マグマグマン
                        case EnemyData.List.SpearMan: ShowNumber = 2; break;//きりきりまい
                        case EnemyData.List.Slime: ShowNumber = 4; break;//ビッグクラブ
                        case EnemyData.List.WormMan://ものかわみみず
                            // Segments on frame 0 switch to 2 and the weak segment on frame 1
                            // switches to 3. Size becomes 80 by 20 to match the segments laid out
                            // in a row by Draw.
                            for (int i = 0; i < sprite.Length; i++)
                            {
                                switch (sprite[i].ShowNumber)
                                {
                                    case 0: sprite[i].ShowNumber = 2; break;
                                    case 1: sprite[i].ShowNumber = 3; break;
                                }
                            }
                            Size = new Size(80, 20);
                            break;
                        case EnemyData.List.Maid: ShowNumber = 3; break;//ブーメランマン
                        case EnemyData.List.BlueDragon: ShowNumber = 3; break;//クラッキー
                        case EnemyData.List.SwordWoman: ShowNumber = 3; break;//ラリモーツ
                        case EnemyData.List.LadyKnight: ShowNumber = 2; break;//さばくん
                        case EnemyData.List.DashGirl: ShowNumber = 3; break;//パンチャーキング
                        case EnemyData.List.MiniGirl: ShowNumber = 3; break;//メタルガードマン
                        case EnemyData.List.RuinGirls: ShowNumber = 4; break;//ビッグエレファント
                        case EnemyData.List.BomberMan: ShowNumber = -1; break;//ゼロクラウニス
                        case EnemyData.List.Zombie: ShowNumber = 2; break;//マッキー
                        case EnemyData.List.Banshee: ShowNumber = 3; break;//ブランキー
                        case EnemyData.List.FireSourl: ShowNumber = 1; break;//スウィートチャネルティ
                        case EnemyData.List.Vomiter: ShowNumber = 3; break;//ダブルクラウン
                        case EnemyData.List.Stoker: ShowNumber = 3; break;//シャドウマン
                        case EnemyData.List.WheelMan: ShowNumber = 2; break;//キャットルンバ
                        case EnemyData.List.Gunner: ShowNumber = 2; break;//トムプソン
                        case EnemyData.List.Golem: ShowNumber = 2; break;//バジリス
                        case EnemyData.List.BossJumper: ShowNumber = 2; break;//ダークグレムリン
                        case EnemyData.List.BossCanon: ShowNumber = 2; break;//プランター
                        case EnemyData.List.BossShield: ShowNumber = 3; break;//ファイアーバルカン
                        case EnemyData.List.BossSwordWoman: ShowNumber = 2; break;//ブラックキー
                        case EnemyData.List.BossRuinRobot: ShowNumber = 3; break;//デーモンチャネルティ
                        case EnemyData.List.BossDropHammer: ShowNumber = 2; break;//クイーンクラウニス
                        case EnemyData.List.BossDemon: ShowNumber = 3; break;//ナイトメアガーディアン
                    }
                }
            }
            private void DefeatCountPlus()
            {
                // Adds one to this enemy type's count in the shared PlayData; its setter stops the
                // count at 999.
                int enemyDefeatNum = PlayData.Instance.GetDefeatEnemiesTotal(EnemyID) + 1;
                PlayData.Instance.SetDefeatEnemiesTotal(EnemyID, enemyDefeatNum);
            }
            internal override void Draw(DrawingContext dc, Point offset)
            {
                // A living WormMan draws every stacked segment at its own location.
                if (EnemyID == EnemyData.List.WormMan)
                {
                    if (!IsDead)
                    {
                        for (int i = 0; i < sprite.Length; i++)
                        {
                            sprite[i].Draw(dc, offset);
                        }
                    }
                    else
                    {
                        // After death the segments are laid in a row starting at Rect.X, 20 apart,
                        // all at Rect.Y. Facing left puts segment i at i * 20, so with Rect.X 100
                        // they land at 100, 120, 140 and 160; facing right fills the row from the
                        // other end.
                        for (int i = 0; i < sprite.Length; i++)
                        {
                            //やられた後のみずらし状態
                            switch (Direction)
                            {
                                case Sprite.SpriteDirection.Left:
                                    sprite[i].Location.X = Rect.X + (i * 20);
                                    break;
                                case Sprite.SpriteDirection.Right:
                                    sprite[i].Location.X = Rect.X + ((sprite.Length - 1 - i) * 20);
                                    break;
                            }
                            sprite[i].Location.Y = Rect.Y;
                        }
                        for (int i = 0; i < sprite.Length; i++)
                        {
                            sprite[i].Draw(dc, offset);
                        }
                    }
                }
                else base.Draw(dc, offset);
            }
        }
        /// <summary>プレイヤーを管理するクラスです</summary>
        internal sealed class Player : Chara
        {
            /// <summary>
            /// Caps: ShotLimit 30, BombLimit 10 (15 with MiniBomb), LifeCount 0..10, and 10 is also
            /// VitalityMax.
            /// </summary>
            const int shotLimitMax = 30;
            const int bombLimitMax = 10;
            const int lifeCountMin = 0;
            const int lifeCountMax = 10;
            /// <summary>
            /// Single shared player created by the static field initializer and kept between
            /// stages; Reset restores it instead of building a new one.
            /// </summary>
            internal static readonly Player Instance = new Player();
            int weaponID;
            internal int WeaponID
            {
                get
                {
                    return weaponID;
                }
                set
                {
                    // Validated against EquipData.Weapon; an ID outside its range throws
                    // ArgumentException and keeps the previous ID.
                    weaponID = SettingID(EquipData.Weapon, value);
                }
            }
            int shotID;
            internal int ShotID
            {
                get
                {
                    return shotID;
                }
                set
                {
                    shotID = SettingID(EquipData.Shot, value);
                }
            }
            int bombID;
            internal int BombID
            {
                get
                {
                    return bombID;
                }
                set
                {
                    bombID = SettingID(EquipData.Bomb, value);
                }
            }
            /// <summary>
            /// 装備データをセットする
            /// </summary>
            /// <param name="ary">装備データ配列</param>
            /// <param name="value">代入する値</param>
            /// <returns><paramref name="value"/></returns>
            private int SettingID( ReadOnlyCollection<int> ary,int value)
            {
                // Only the first and last entries bound the value, so a value between them is
                // accepted whether or not it appears in the collection. An empty collection makes
                // the indexing throw.
                int min = ary[0];
                int max = ary[ary.Count - 1];
                if (value < min)
                {
                    throw new ArgumentException("引数" + value + "が、最小値" + min + "より小さいです");
                }
                if (value > max)
                {
                    throw new ArgumentException("引数" + value + "が、最大値" + max + "より大きいです");
                }
                return value;
            }
            int shotLimit;
            internal int ShotLimit
            {
                get
                {
                    return shotLimit;
                }
                set
                {
                    shotLimit = SetLimit(value, shotLimitMax);
                }
            }
            int bombLimit;
            internal int BombLimit
            {
                get
                {
                    return bombLimit;
                }
                set
                {
                    int max = bombLimitMax;
                    // MiniBomb raises the cap by half: 10 + 10 / 2 = 15. The cap uses BombID at
                    // the time of assignment, so changing BombID later does not re-clamp an
                    // existing limit.
                    if (BombID == EquipData.List.MiniBomb) max += max / 2;
                    bombLimit = SetLimit(value, max);
                }
            }
            /// <summary>
            /// プロパティのセットリミット
            /// </summary>
            /// <param name="value">代入する値</param>
            /// <param name="max">最大値</param>
            /// <returns><paramref name="value"/></returns>
            private int SetLimit(int value, int max)
            {
                // Clamps into 0..max: with max 30, 45 becomes 30 and -2 becomes 0.
                if (value < 0) value = 0;
                else if (value > max)  value = max;
                return value;
            }
            int lifeCount;
            internal int LifeCount
            {
                get
                {
                    return lifeCount;
                }
                set
                {
                    if (value < lifeCountMin) value = lifeCountMin;
                    else if (value > lifeCountMax) value = lifeCountMax;
                    lifeCount = value;
                }
            }
            private Player()
            {
                // The player's hit points share the life count cap of 10; VitalityMax must be set
                // before Reset assigns Vitality.
                VitalityMax = lifeCountMax;
                sprite = new Sprite[1];
                sprite[0] = new Sprite(BitmapResource.List.MapPlayer);
                Size = sprite[0].Rect.Size;
                // Reset runs after the sprite exists because it sets ShowNumber on the first
                // sprite.
                Reset(true, true);
            }
            internal int StartAreaNumber;
            internal Point StartPoint;
            internal int NowAreaNumber;
            /// <summary>
            /// Returns the player to starting values without touching position or area numbers.
            /// limitCheck false keeps the current shot and bomb counts, and equipCheck true also
            /// restores the first weapon, shot and bomb of each EquipData list. IsJump starts true
            /// with JumpPower 0.
            /// </summary>
            internal void Reset(bool equipCheck, bool limitCheck = true)
            {
                if (limitCheck)
                {
                    ShotLimit = shotLimitMax;
                    // BombLimit is set before BombID may change below; 10 fits under both caps, so
                    // the order does not alter the result.
                    BombLimit = bombLimitMax;
                }
                // LifeCount and Vitality are refilled on every reset, whatever the flags.
                LifeCount = lifeCountMax;
                Vitality = VitalityMax;
                ShowNumber = 0;
                Pattern = 0;
                JumpPower = 0;
                IsJump = true;
                MovePattern = 0;
                if (equipCheck)
                {
                    WeaponID = EquipData.Weapon[0];
                    ShotID = EquipData.Shot[0];
                    BombID = EquipData.Bomb[0];
                }
            }
        }
        /// <summary>アイテムを管理するクラスです</summary>
        internal sealed class Item : MapObjectState
        {
            internal readonly int ItemID;
            internal Item(int itemID)
            {
                ItemID = itemID;
                sprite = new Sprite[1];
                sprite[0] = new Sprite(BitmapResource.List.ItemIcon);
                // The item ID doubles as the frame of the shared item icon image.
                sprite[0].ShowNumber = itemID;
                Size = sprite[0].Rect.Size;
            }
        }
        /// <summary>トラップを管理するクラスです</summary>
        internal sealed class Trap : MapObjectState
        {
            internal readonly int TrapID;
            /// <summary>
            /// 壁シルエットかどうか
            /// </summary>
            internal bool IsWall;
            /// <summary>
            /// 上下に動くトラップのどれか
            /// </summary>
            internal readonly bool IsLift;
            private Sprite.SpriteDirection direction;
            /// <summary>
            /// Stores the facing for every trap, but only the four listed trap types turn their
            /// sprite. The rest keep drawing with the sprite's own facing while Direction reports
            /// the stored value.
            /// </summary>
            internal override Sprite.SpriteDirection Direction
            {
                get
                {
                    return direction;
                }
                set
                {
                    switch (TrapID)
                    {
                        case TrapData.List.HorizonMoveLift:
                        case TrapData.List.BeltConveyor:
                        case TrapData.List.Burner:
                        case TrapData.List.Cannon: base.Direction = value; break;
                    }
                    direction = value;
                }
            }
            internal Trap(int trapID)
            {
                TrapID = trapID;
                sprite = new Sprite[1];
                sprite[0] = new Sprite(BitmapResource.List.Traps[trapID]);
                Size = sprite[0].Rect.Size;
                switch (TrapID)
                {
                    // Sorts trap types into walls and lifts; other types leave both flags false.
                    // IsWall is not readonly and may be changed later, while IsLift is fixed here.
                    case TrapData.List.BreakingWall: case TrapData.List.EnemyWall: case TrapData.List.Burner: IsWall = true; break;
                    case TrapData.List.HorizonMoveLift: case TrapData.List.VerticalMoveLift: case TrapData.List.DropDownLift: case TrapData.List.LightBlock: case TrapData.List.BeltConveyor: IsLift = true; break;
                }
            }
        }
        /// <summary>ゴールを管理するクラスです</summary>
        internal sealed class Goal : MapObjectState
        {
            internal Goal()
            {
                sprite = new Sprite[1];
                sprite[0] = new Sprite(BitmapResource.List.GoalIcon);
                Size = sprite[0].Rect.Size;
            }
        }
        /// <summary>ステージを移動するドアを管理するクラスです</summary>
        internal sealed class Door : MapObjectState
        {
            internal int NextAreaNumber;
            internal int NextStartPoint;
            /// <summary>
            /// Goal and Door are single-sprite objects sized from their icon; Door also carries the
            /// area and start entry it leads to.
            /// </summary>
            internal Door()
            {
                sprite = new Sprite[1];
                sprite[0] = new Sprite(BitmapResource.List.DoorIcon);
                Size = sprite[0].Rect.Size;
            }
        }
    }
}
