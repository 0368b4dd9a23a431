/*
 * Runs one area of a stage. The constructor builds the object layer and a pre-rendered background
 * from the current area of StageData, turns the light on, places the player, then sets the clip,
 * the action list, the scroll and the area BGM. While the state is Playing, each Updata runs the
 * action list and makes ViewPoint follow the player. Once OnStageEndFlag changes the state, Updata
 * only waits for the Okay key, then saves, resets the player and replaces the scene. Draw paints
 * the status frame, then both layers clipped to a 400×400 view.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using WitchTravel2.Resource;
using Rect = System.Windows.Rect;
using Point = System.Windows.Point;
using static WitchTravel2.Game.MapObjectState;
using static WitchTravel2.Game.AttackObjectState;

namespace WitchTravel2.Game
{
    /// <summary>
    /// ステージシーンです。
    /// </summary>
    internal sealed class StageScene : Scene
    {
        /// <summary>
        /// Per-frame game logic. It is created in DisplayInit after both layers exist and is run
        /// through Start on each Playing update.
        /// </summary>
        private StageSceneActionList act;
        /// <summary>
        /// Scroll offset added to the view origin in Draw. MapScrollX and MapScrollY recompute it
        /// from the player position.
        /// </summary>
        internal Point ViewPoint;
        #region Display用インナークラス

        /// <summary>
        /// プレイヤーのステータスを表示する画面部分のフレームです。
        /// </summary>
        sealed class PlayerStateViewFrame
        {
            /// <summary>
            /// Public so that OnStageEndFlag can replace the stage name with the game-over or clear
            /// message.
            /// </summary>
            public TextWriter StageName;
            /// <summary>
            /// A single "×" text, drawn three times in Draw, each time at its own point.
            /// </summary>
            TextWriter countMes;
            Sprite lifeIcon,weaponIcon,shotIcon,bombIcon;
            TextWriter lifeCount,shotCount,bombCount;
            /// <summary>
            /// One bar for each point of VitalityMax, counted when this frame was built.
            /// </summary>
            readonly Rect[] playerVitalityView;
            public PlayerStateViewFrame()
            {
                StageName = CreateStageName();
                countMes = CreateCountMes();
                lifeIcon = CreatePlayerLifeIcon();
                lifeCount = CreatePlayerLifeCount();
                weaponIcon = CreateWeaponIcon();
                shotIcon = CreateShotIcon();
                bombIcon = CreateBombIcon();
                shotCount = CreateShotCount();
                bombCount = CreateBombCount();
                playerVitalityView = CreatePlayerVitalityView();
            }
            TextWriter CreateStageName()
            {
                var txt = new TextWriter();
                System.Collections.ObjectModel.ReadOnlyCollection<int> list = null;
                // Picks the stage-ID list for the current level. A level that matches no case
                // leaves list null.
                switch (StageData.Instance.LevelNum)
                {
                    case StageSelectData.LevelList.Level1:
                        list = StageSelectData.StageList.Level1Stage;
                        break;
                    case StageSelectData.LevelList.Level2:
                        list = StageSelectData.StageList.Level2Stage;
                        break;
                    case StageSelectData.LevelList.Level3:
                        list = StageSelectData.StageList.Level3Stage;
                        break;
                    case StageSelectData.LevelList.Level4:
                        list = StageSelectData.StageList.Level4Stage;
                        break;
                    case StageSelectData.LevelList.Level5:
                        list = StageSelectData.StageList.Level5Stage;
                        break;
                    case StageSelectData.LevelList.Level6:
                        list = StageSelectData.StageList.Level6Stage;
                        break;
                    case StageSelectData.LevelList.Level7:
                        list = StageSelectData.StageList.Level7Stage;
                        break;
                    case StageSelectData.LevelList.Level8:
                        list = StageSelectData.StageList.Level8Stage;
                        break;
                    case StageSelectData.LevelList.CustomLevel:
                        list = StageSelectData.StageList.CustomStage;
                        break;
                }

                // Custom levels get no name. Other levels look up their entry through the level
                // list, so StageNum must be an index into that list: StageNum 2 reads list[2] and
                // uses that value as the index into StageSelectData.Array.
                if (!(StageData.Instance.LevelNum == StageSelectData.LevelList.CustomLevel))
                {
                    txt.Text = StageSelectData.Array[list[StageData.Instance.StageNum]].StageName;
                }
                txt.FontSize = 15;
                txt.Brush = Brushes.White;
                txt.Location = new Point(30, 3);
                return txt;
            }
            TextWriter CreateCountMes()
            {
                var txt = new TextWriter();
                txt.Text = "×";
                txt.FontSize = 15;
                txt.Brush = Brushes.White;
                return txt;
            }
            Rect[] CreatePlayerVitalityView()
            {
                var rt = new Rect[MapObjectState.Player.Instance.VitalityMax];
                for (int i=0;i<rt.Length;i++)
                {
                    // Bars are 9 wide with a 3-pixel gap, so bar 0 sits at x 32 and bar 2 at x 56.
                    rt[i] = new Rect(32 + (i * 12), 427, 9, 20);
                }
                return rt;
            }
            Sprite CreatePlayerLifeIcon()
            {
                var bm = new Sprite(BitmapResource.List.Life);
                bm.Location = new Point(170,427);
                return bm;
            }
            Sprite CreateWeaponIcon()
            {
                var bm = new Sprite(BitmapResource.List.WeaponEquipIcon);
                // Frame index relative to the first weapon ID, so the first entry of
                // EquipData.Weapon shows frame 0.
                bm.ShowNumber = MapObjectState.Player.Instance.WeaponID - EquipData.Weapon[0];
                bm.Location = new Point(250, 427);
                return bm;
            }
            Sprite CreateShotIcon()
            {
                var bm = new Sprite(BitmapResource.List.ShotEquipIcon);
                // Same offset rule as the weapon icon, measured from the first shot ID.
                bm.ShowNumber = MapObjectState.Player.Instance.ShotID - EquipData.Shot[0];
                bm.Location = new Point(280, 427);
                return bm;
            }
            Sprite CreateBombIcon()
            {
                var bm = new Sprite(BitmapResource.List.BombEquipIcon);
                bm.ShowNumber = MapObjectState.Player.Instance.BombID - EquipData.Bomb[0];
                bm.Location = new Point(345, 427);
                return bm;
            }
            TextWriter CreatePlayerLifeCount()
            {
                var txt = new TextWriter();
                txt.FontSize = 15;
                txt.Brush = Brushes.White;
                txt.Location = new Point(210, 430);
                return txt;
            }
            TextWriter CreateShotCount()
            {
                var txt = new TextWriter();
                txt.FontSize = 15;
                txt.Brush = Brushes.White;
                txt.Location = new Point(320,430);
                return txt;
            }
            TextWriter CreateBombCount()
            {
                var txt = new TextWriter();
                txt.FontSize = 15;
                txt.Brush = Brushes.White;
                txt.Location = new Point(385, 430);
                return txt;
            }
            void InitCountText(TextWriter txt, int countNum)
            {
                txt.Text = countNum.ToString();
            }

            public void Draw(DrawingContext dc)
            {
                StageName.Draw(dc);
                // The counts are rewritten on every Draw, so they follow the player's values with
                // no separate update call.
                InitCountText(lifeCount, MapObjectState.Player.Instance.LifeCount);
                InitCountText(shotCount, MapObjectState.Player.Instance.ShotLimit);
                InitCountText(bombCount, MapObjectState.Player.Instance.BombLimit);
                countMes.Draw(dc, new Point(192, 430));
                countMes.Draw(dc, new Point(302, 430));
                countMes.Draw(dc, new Point(367, 430));
                lifeIcon.Draw(dc);
                weaponIcon.Draw(dc);
                shotIcon.Draw(dc);
                bombIcon.Draw(dc);
                lifeCount.Draw(dc);
                shotCount.Draw(dc);
                bombCount.Draw(dc);
                // Fills only the first Vitality bars, so Vitality must stay between 0 and the
                // VitalityMax this frame was built with.
                for (int i = 0; i < MapObjectState.Player.Instance.Vitality; i++)
                {
                    dc.DrawRectangle(Brushes.Orange, null, playerVitalityView[i]);
                }
            }
        }

        /// <summary>
        /// ステージの背景要素を表示するインナークラスです。
        /// </summary>
        internal sealed class BackViewDisplay
        {
            /// <summary>
            /// The whole area background, rendered once at construction and never redrawn here.
            /// Width and Height expose its size for the scroll limits in MapScrollX and MapScrollY.
            /// </summary>
            RenderTargetBitmap bitmap;
            readonly StageScene scene;
            internal double Width => bitmap.Width;
            internal double Height => bitmap.Height;
            internal BackViewDisplay(StageScene scene)
            {
                this.scene = scene;
                bitmap = CreateBitmap();
            }
            Sprite[,] CreateBackView()
            {
                var stage = StageData.Instance;
                // The area comes from the player's NowAreaNumber at the moment this layer is
                // built.
                var area = stage.AreaDataList[MapObjectState.Player.Instance.NowAreaNumber];
                var mapData = area.MapObjectData;
                var map = BitmapResource.Array[BitmapResource.List.MapChips[area.UseMapChipNumber]];
                double mapX = map.Width, mapY = map.Height;
                // Indexed [x, y], with one sprite per map cell, each showing the frame stored in
                // BackData for that cell.
                var result = new Sprite[area.DataWidth, area.DataHeight];
                for (int datX = 0; datX < result.GetLength(0); datX++)
                {
                    for (int datY = 0; datY < result.GetLength(1); datY++)
                    {
                        var sp = new Sprite(BitmapResource.List.MapChips[area.UseMapChipNumber]);
                        sp.ShowNumber = mapData.BackData[datX, datY];
                        // Cells are spaced by the Width and Height of the map-chip resource entry.
                        // If those were 20, cell (3, 2) would land at (60, 40).
                        sp.Location = new Point(datX * mapX, datY * mapY);
                        result[datX, datY] = sp;
                    }
                }
                return result;
            }
            RenderTargetBitmap CreateBitmap()
            {
                var area = StageData.Instance.AreaDataList[MapObjectState.Player.Instance.NowAreaNumber];
                var back = CreateBackView();

                var dw = new DrawingVisual();
                // Sized to the area's MapWidth and MapHeight at 96 dpi, so one bitmap pixel equals
                // one device-independent unit.
                var rt = new RenderTargetBitmap(area.MapWidth, area.MapHeight, 96, 96, PixelFormats.Default);
                using (var dc = dw.RenderOpen())
                {
                    for (int datX = 0; datX < back.GetLength(0); datX++)
                    {
                        for (int datY = 0; datY < back.GetLength(1); datY++)
                        {
                            back[datX, datY].Draw(dc);
                        }
                    }
                }
                // The using block closes the drawing context before Render, and a DrawingVisual's
                // content is only committed once its context is closed.
                rt.Render(dw);
                return rt;
            }
            internal void Draw(DrawingContext dc,Point offset)
            {
                var rt = new Rect(offset.X, offset.Y, bitmap.Width, bitmap.Height);
                // When the light is off, the background is replaced by a black rectangle of the
                // same size, so the tiles are hidden rather than left blank.
                if (scene.IsLight)
                    dc.DrawImage(bitmap,rt);
                else
                    dc.DrawRectangle(Brushes.Black, null, rt);
            }
        }
        /// <summary>
        /// Holds the objects of the current area. Walls, items, enemies, traps, doors and goals are
        /// filled once from the area's MapObjectData, while shots, bombs and Blood start empty.
        /// </summary>
        internal sealed class MapObjectLayerDisplay
        {
            readonly StageScene scene;
            /// <summary>
            /// Reads the player's current area on every access, whereas the lists below are filled
            /// only once, in the constructor.
            /// </summary>
            internal StageData.AreaData NowAreaData => StageData.Instance.AreaDataList[Player.NowAreaNumber];
            StageData.MapObjectData nowMapObjectData => NowAreaData.MapObjectData;

            /// <summary>
            /// Captures the Player singleton when this layer is created.
            /// </summary>
            internal readonly MapObjectState.Player Player = MapObjectState.Player.Instance;
            internal readonly List<Enemy> Enemies = new List<Enemy>();
            internal readonly List<Trap> Trap = new List<Trap>();
            internal readonly List<Item> Item = new List<Item>();
            internal readonly List<Goal> Goal = new List<Goal>();
            internal readonly List<Door> Door = new List<Door>();
            internal readonly List<Shot> PlayerShot = new List<Shot>();
            internal readonly List<Shot> EnemyShot = new List<Shot>();
            internal readonly List<Bomb> Bomb = new List<Bomb>();
            /// <summary>
            /// Each wall from the area data is copied into a new Rect value.
            /// </summary>
            internal readonly List<System.Windows.Rect> Wall = new List<System.Windows.Rect>();
            /// <summary> 何もオブジェクトが置かれていない状態の、床の上にある要素を表すリストです。</summary>
            internal readonly List<Sprite> Blood = new List<Sprite>();

            internal MapObjectLayerDisplay(StageScene scene)
            {
                this.scene = scene;
                WallInit();
                ItemInit();
                EnemyInit();
                TrapInit();
                DoorInit();
                GoalInit();
            }
            void WallInit()
            {
                var wl = nowMapObjectData.Wall;
                for (int i = 0; i < wl.Count; i++)
                {
                    var rt = new System.Windows.Rect();
                    rt.X = wl[i].X; rt.Y = wl[i].Y;
                    rt.Width = wl[i].Width; rt.Height = wl[i].Height;
                    Wall.Add(rt);
                }
            }
            void EnemyInit()
            {
                var en = nowMapObjectData.EnemyPoint;
                for (int i = 0; i < en.Count; i++)
                {
                    var point = en[i];
                    var d = new Enemy(point.ID);
                    d.Point = new Point(point.X, point.Y);
                    // Enemies and traps take both position and direction from the data. Items,
                    // doors and goals take a position only.
                    d.Direction = point.Direction;
                    Enemies.Add(d);
                }
            }
            void TrapInit()
            {
                var tp = nowMapObjectData.TrapPoint;
                for (int i = 0; i < tp.Count; i++)
                {
                    var point = tp[i];
                    var d = new Trap(point.ID);
                    d.Point = new Point(point.X, point.Y);
                    d.Direction = point.Direction;
                    Trap.Add(d);
                }
            }
            void ItemInit()
            {
                var it = nowMapObjectData.ItemPoint;
                for (int i = 0; i < it.Count; i++)
                {
                    var point = it[i];
                    var d = new Item(point.ID);
                    d.Point = new Point(point.X, point.Y);
                    Item.Add(d);
                }
            }
            void DoorInit()
            {
                var dr = nowMapObjectData.NextAreaObjectPoint;
                for (int i = 0; i < dr.Count; i++)
                {
                    var point = dr[i];
                    var d = new Door();
                    d.Point = new Point(point.X, point.Y);
                    // Each door carries the area it leads to and the start point inside that area.
                    d.NextAreaNumber = point.NextAreaNumber;
                    d.NextStartPoint = point.NextPlayerStartPoint;
                    Door.Add(d);
                }
            }
            void GoalInit()
            {
                var gl = nowMapObjectData.GoalPoint;
                for (int i = 0; i < gl.Count; i++)
                {
                    var point = gl[i];
                    var d = new Goal();
                    d.Point = new Point(point.X, point.Y);
                    Goal.Add(d);
                }
            }

            /// <summary>
            /// Paint order decides stacking: later calls cover earlier ones, so the player, drawn
            /// last, is on top. In the dark, only goals, doors, light-switch traps, player shots
            /// and the player are drawn.
            /// </summary>
            internal void Draw(DrawingContext dc,Point offset)
            {
                var scene = this.scene;
                if(scene.IsLight)
                    for(int i=0;i<Blood.Count;i++)
                    {
                        Blood[i].Draw(dc, offset);
                    }
                if (scene.IsLight)
                    for (int i = 0; i < Item.Count; i++)
                    {
                        Item[i].Draw(dc, offset);
                    }
                for (int i = 0; i < Goal.Count; i++)
                {
                    Goal[i].Draw(dc, offset);
                }
                for (int i = 0; i < Door.Count; i++)
                {
                    Door[i].Draw(dc, offset);
                }
                if (scene.IsLight)
                    for (int i = 0; i < Enemies.Count; i++)
                    {
                        Enemies[i].Draw(dc, offset);
                    }
                for (int i = 0; i < Trap.Count; i++)
                {
                    // Light switches are the only traps still drawn while the light is off.
                    if (scene.IsLight || Trap[i].TrapID==TrapData.List.LightSwitch)
                        Trap[i].Draw(dc, offset);
                }
                for (int i = 0; i < PlayerShot.Count; i++)
                {
                    PlayerShot[i].Draw(dc, offset);
                }
                if (scene.IsLight)
                    for (int i = 0; i < EnemyShot.Count; i++)
                    {
                        EnemyShot[i].Draw(dc, offset);
                    }
                if (scene.IsLight)
                    for (int i = 0; i < Bomb.Count; i++)
                    {
                        Bomb[i].Draw(dc, offset);
                    }
                Player.Draw(dc, offset);
            }
        }

        #endregion

        #region コンストラクタ･メソッド
        /// <param name="areaStart">ステージ初期であれば <see langword="true"/>。それ以外であれば <see langword="false"/> を指定してください。</param>
        internal StageScene(bool areaStart = true)
        {
            // The layers are built before PlayerInit runs, so they use the player's NowAreaNumber
            // as it stands on entry.
            MapObjectLayer = new MapObjectLayerDisplay(this);
            AreaLayer = new BackViewDisplay(this);
            // Every new scene starts lit for 60 updates, even in a dark area.
            OnLight();
            PlayerInit(areaStart);
            DisplayInit();
        }
        void PlayerInit(bool areaStart)
        {
            var play = MapObjectLayer.Player;
            // When areaStart is false, the player keeps the area and point it already has, and
            // only its facing and motion values are reset.
            if (areaStart)
            {
                play.NowAreaNumber = play.StartAreaNumber;
                play.Point = play.StartPoint;
            }
            play.Direction = Resource.Sprite.SpriteDirection.Right;
            play.Pattern = 0;
            play.MovePattern = 0;
            play.ShowNumber = 0;
            play.JumpPower = 0;
            play.MoveX = 0;
            play.MoveY = 0;
        }
        void DisplayInit()
        {
            // The clip must exist before the first Draw. act is created only after both layers
            // exist, because it receives this scene.
            AreaDisplayClip();
            act = new StageSceneActionList(this);
            // Sets the initial ViewPoint, so the first frame is already scrolled to the player.
            MapScroll();

            GC.Collect();
            //ここでもBGMを再生しているのは、この処理がないと2ステージ目からBGM再生できないからです。
            //理由は、BGMを再生する前に行っている処理で例外が発生するためだと思われます。が、詳細は不明。
            BGMPlayer.Instance.Play(StageData.Instance.AreaDataList[MapObjectState.Player.Instance.NowAreaNumber].BGM);
        }
        void AreaDisplayClip()
        {
            var ra = new Rect(displayX, displayY, displayWidth, displayHeight);
            clip = new System.Windows.Media.RectangleGeometry(ra);
        }

        internal override void Draw(DrawingContext dc)
        {
            // Screen position of the area origin: the view origin (30, 22) plus the scroll. With
            // ViewPoint (-300, 0), the area is drawn from (-270, 22), and the clip shows its part
            // from x 300 to x 700.
            var off = new Point(displayX, displayY);
            off.X += ViewPoint.X;
            off.Y += ViewPoint.Y;
            playerStateView.Draw(dc);
            // A 2-pixel brown border around the 400×400 view at (30, 22).
            dc.DrawRectangle(Brushes.Brown, null, new Rect(28, 20, 404, 404));
            // Both layers are clipped to the view. The Pop below must pair with this PushClip.
            dc.PushClip(clip);
            AreaLayer.Draw(dc,off);
            MapObjectLayer.Draw(dc,off);
            dc.Pop();
        }
        internal override void Updata()
        {
            // Every state other than Playing only waits for the Okay key.
            switch (stagePlayStateNum)
            {
                case StagePlayState.Playing:
                    StagePlayingLoop();
                    break;
                default:
                    StageEndLoop();
                    break;
            }
        }

        void StagePlayingLoop()
        {
            act.Start();
            var light = MapObjectLayer.NowAreaData.IsLightArea;
            // In a light area lightTime is left unchanged. In a dark area it drops by one per
            // update from the 60 set by OnLight, so IsLight turns false after the 60th update, and
            // the count is then held at 0 instead of going negative.
            if(!light)
            {
                lightTime--;
                light = lightTime >= 0;
                if (!light) lightTime = 0;
            }

            // The scroll runs after the actions, so the view follows the position those actions
            // produced.
            MapScroll();
        }
        /// <summary>
        /// Reached only after OnStageEndFlag. The state is not reset here, because each branch
        /// replaces Display.Scene.
        /// </summary>
        void StageEndLoop()
        {
            if (CheckKeyPress(UseKey.OkayKey) == KeyPressState.OkayPress)
            {
                switch (stagePlayStateNum)
                {
                    case StagePlayState.Miss:
                        MissDisposal();
                        break;
                    case StagePlayState.GameOver:
                        GameOverDisposal();
                        break;
                    case StagePlayState.StageClear:
                        StageClearDisposal();
                        break;
                }
            }
        }

        /// <summary>
        /// マップのスクロール処理をします。
        /// </summary>
        void MapScroll()
        {
            MapScrollX();
            MapScrollY();
        }
        /// <summary>
        /// Keeps the player at x 200 of the 400-wide view while possible and clamps at the area
        /// edges. With an area 800 wide: X 500 gives ViewPoint.X -300, X 100 gives 0, and X 700
        /// exceeds 600 and gives -400, the right edge.
        /// </summary>
        void MapScrollX()
        {
            var play = MapObjectState.Player.Instance;
            if (play.X >=200 && play.X <= AreaLayer.Width-200)
            {
                ViewPoint.X = 200 - play.X;
            }
            else
            {
                var minViewX = 0;
                var maxViewX = AreaLayer.Width - displayWidth;
                if (play.X < 200)
                {
                    ViewPoint.X = minViewX * -1;
                }
                else if (play.X > maxViewX)
                {
                    ViewPoint.X = maxViewX * -1;
                }
            }
        }
        /// <summary>
        /// Same rule as MapScrollX on the vertical axis, using the area height and displayHeight.
        /// </summary>
        void MapScrollY()
        {
            var play = MapObjectState.Player.Instance;
            if (play.Y >= 200 && play.Y <= AreaLayer.Height - 200)
            {
                ViewPoint.Y = 200 - play.Y;
            }
            else
            {
                var minViewY = 0;
                var maxViewY = AreaLayer.Height - displayHeight;
                if (play.Y < 200)
                {
                    ViewPoint.Y = minViewY * -1;
                }
                else if (play.Y > maxViewY)
                {
                    ViewPoint.Y = maxViewY * -1;
                }
            }
        }
        /// <summary>
        /// When isReset is true, it also calls Player.Reset(false, true). In both cases the player
        /// returns to its start area and point with full vitality.
        /// </summary>
        void PlayerStageEndReset(bool isReset)
        {
            var play = MapObjectLayer.Player;
            if(isReset) play.Reset(false,true);
            play.NowAreaNumber = play.StartAreaNumber;
            play.Point = play.StartPoint;
            play.Vitality = play.VitalityMax;
        }
        /// <summary>
        /// Setting the state makes Updata run StageEndLoop instead of the play loop from its next
        /// call.
        /// </summary>
        internal void OnStageEndFlag(StagePlayState state)
        {
            stagePlayStateNum = state;

            // A miss leaves the stage name on the status line.
            switch (state)
            {
                case StagePlayState.GameOver:
                    playerStateView.StageName.Text = "ゲームオーバー";
                    break;
                case StagePlayState.StageClear:
                    PlayData.Instance.StageClearCount += 1;
                    playerStateView.StageName.Text = "ステージクリア";
                    break;
            }
            var player = MapObjectLayer.Player;
            // Checked for every end state, a miss included.
            if (player.BombLimit == 0)
            {
                PlayData.Instance.StageClearBombLimitZero = true;
            }

            // Runs before the per-stage usage counters below are set back to 0.
            AchievementData.Instance.Updata();
            PlayData.Instance.StageClearInUseBombCount = 0;
            PlayData.Instance.StageClearInUseShotCount = 0;
            PlayData.Instance.StageClearInUseWeaponCount = 0;
        }

        void MissDisposal()
        {
            // A miss saves without marking a clear and keeps StageData, StartAreaNumber and
            // StartPoint. The player only returns to that start point with full vitality.
            StageEndTimeRun(false);
            PlayerStageEndReset(false);
            Display.Scene = new StageSelectScene();
        }
        void GameOverDisposal()
        {
            // Clearing the start area and point first means PlayerStageEndReset then puts the
            // player in area 0 at the default point.
            MapObjectLayer.Player.StartAreaNumber = 0;
            MapObjectLayer.Player.StartPoint = default;
            StageEndTimeRun(false);
            StageData.Instance = null;
            PlayerStageEndReset(true);
            Display.Scene = new StageSelectScene();
        }
        void StageClearDisposal()
        {
            MapObjectLayer.Player.StartAreaNumber = 0;
            MapObjectLayer.Player.StartPoint = default;

            // Clearing a Level7 stage leads to the ending scene, and any other level returns to
            // stage select.
            if (StageData.Instance.LevelNum == StageSelectData.LevelList.Level7)
            {
                // Must run while StageData.Instance is still set, since it reads the level and
                // stage to mark as cleared.
                StageEndTimeRun(true);
                StageData.Instance = null;
                PlayerStageEndReset(true);
                Display.Scene = new EndingScene();
            }
            else
            {
                StageEndTimeRun(true);
                StageData.Instance = null;
                PlayerStageEndReset(true);
                Display.Scene = new StageSelectScene();
            }
        }
        void StageEndTimeRun(bool stageClear)
        {
            if (stageClear)
            {
                var sta = StageData.Instance;
                // Custom stages are not recorded in the clear table, though the save below still
                // happens.
                if (StageData.Instance.LevelNum != StageSelectData.LevelList.CustomLevel)
                {
                    StageClearData.Instance.Level[sta.LevelNum][sta.StageNum] = true;
                }
            }
            // Saves at every stage end, whether cleared or not.
            SaveDataLoader.Save();
        }
        #endregion

        #region フィールド･プロパティ
        /// <summary>
        /// Only Playing runs game logic. The other values are end states set through
        /// OnStageEndFlag.
        /// </summary>
        internal enum StagePlayState { Playing,Miss,GameOver,StageClear}
        private StagePlayState stagePlayStateNum = StagePlayState.Playing;
        /// <summary>
        /// The on-screen view rectangle. MapScroll keeps the player 200 units inside it on each
        /// axis while the area allows.
        /// </summary>
        const int displayX = 30, displayY = 22,displayWidth = 400,displayHeight = 400;

        /// <summary>
        /// Field initializers run before the constructor body, so this reads StageData and the
        /// player's equipment and VitalityMax before the layers are built.
        /// </summary>
        readonly PlayerStateViewFrame playerStateView = new PlayerStateViewFrame();

        internal enum ColorSwitchState { Red, Blue }
        /// <summary>
        /// Starts Red for each new scene.
        /// </summary>
        internal ColorSwitchState ColorSwitchPressing = ColorSwitchState.Red;

        /// <summary>
        /// ステージの背景を表すインスタンスです。
        /// </summary>
        internal readonly BackViewDisplay AreaLayer;
        /// <summary>
        /// ステージのオブジェクト要素を表すインスタンスです。
        /// </summary>
        internal readonly MapObjectLayerDisplay MapObjectLayer;

        /// <summary>
        /// Updates of light remaining. IsLight is true only while this is above 0.
        /// </summary>
        int lightTime = 0;
        internal bool IsLight { get { if (lightTime > 0) return true; else return false; } }
        internal void OnLight()
        {
            // 60 updates of light, which in a dark area is how long hidden objects stay visible.
            lightTime = 60;
        }
        System.Windows.Media.RectangleGeometry clip;
        #endregion
    }
}
