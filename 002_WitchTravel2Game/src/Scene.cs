/*
 * Base class for every game screen: the display's main loop calls Updata and then Draw on
 * whichever Scene is current. It also turns the configured keys into press states. A static array
 * shared by all scenes records whether each key was already down, so one press reads as OkayPress
 * once and as Pressing after that.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Input;
using WitchTravel2.Config;
using WitchTravel2.Resource;

namespace WitchTravel2.Game
{
    /// <summary>
    /// ゲームのシーンを表現したクラスです。
    /// </summary>
    internal abstract class Scene
    {
        /// <summary>
        /// These indices must match the UseKey values and the size of checkKeyPressArray.
        /// </summary>
        private const int useKeyCount = 8; //使うキーの個数
        private const int upKeyNum = 0;
        private const int downKeyNum = 1;
        private const int rightKeyNum = 2;
        private const int leftKeyNum = 3;
        private const int okayKeyNum = 4;
        private const int cancelKeyNum = 5;
        private const int bombShotKeyNum = 6;
        private const int pauseKeyNum = 7;
        /// <summary>
        /// Static, so a key still held when one scene replaces another reports Pressing, not
        /// OkayPress, in the new scene.
        /// </summary>
        private static readonly bool[] checkKeyPressArray = new bool[Scene.useKeyCount];

        /// <summary>
        /// 指定したキーの入力状態
        /// </summary>
        internal enum KeyPressState
        {
            NoPress = 0, //キーが押されていない
            OkayPress = 1, //キーが押された
            Pressing = 2//キーが押され続けている
        }

        /// <summary>
        /// 使われる設定可能なキー
        /// </summary>
        internal enum UseKey
        {
            UpKey = 0,
            DownKey = 1,
            RightKey = 2,
            LeftKey = 3,
            OkayKey = 4,
            CancelKey = 5,
            BombShotKey = 6,
            PauseKey = 7
        }

        internal Scene()
        {
        }

        /// <summary>
        /// ディスプレイを取得します。
        /// </summary>
        internal Program.Display Display
        {
            get
            {
                return Program.Display.Instance;
            }
        }

        /// <summary>
        /// ディスプレイの設定された矩形の領域を取得します。
        /// </summary>
        internal Rect Rect
        {
            get
            {
                return this.Display.Rect;
            }
        }

        /// <summary>
        /// ゲームのデータを更新(変更)します。
        /// 表示されるキャラクターを移動させたり画面上から消滅させたりもします。
        /// </summary>
        internal abstract void Updata();

        /// <summary>
        ///ゲーム画面を描画します。
        /// </summary>
        /// <param name="dc">ビジュアルオブジェクトのコンテンツを描画するためのDrawingContext</param>
        internal abstract void Draw(DrawingContext dc);

        /// <summary>
        /// 移動キーを処理しないようにウェイトをかける
        /// </summary>
        protected virtual int MoveKeyWait { get; set; }

        /// <summary>
        /// 指定したキーの入力状態を確認します。
        /// </summary>
        /// <param name="key">対象のキー</param>
        /// <param name="keyNum">対象のキーの配列上の番号</param>
        private Scene.KeyPressState IsKeyPress(Key key, int keyNum)
        {
            bool[] array = checkKeyPressArray;

            if (Keyboard.IsKeyDown(key))
            {
                // The flag is set on the first poll that sees the key down, which is what
                // separates OkayPress from Pressing. It is cleared only when this same key is
                // polled while up.
                if (!array[keyNum])
                {
                    array[keyNum] = true;
                    return KeyPressState.OkayPress;
                }
                else return KeyPressState.Pressing;
            }
            if (Keyboard.IsKeyUp(key))
                array[keyNum] = false;
            return KeyPressState.NoPress;
        }

        /// <summary>
        /// 各行動のキーの入力状態を確認します。
        /// </summary>
        /// <param name="key">キーの種類</param>
        internal KeyPressState CheckKeyPress(UseKey key)
        {
            // Reads the bindings from ConfigData on every call rather than caching them.
            ConfigData config = ConfigData.Instance;

            switch (key)
            {
                case UseKey.UpKey:
                    return this.IsKeyPress(config.UpKey, Scene.upKeyNum);
                case UseKey.DownKey:
                    return this.IsKeyPress(config.DownKey, Scene.downKeyNum);
                case UseKey.LeftKey:
                    return this.IsKeyPress(config.LeftKey, Scene.leftKeyNum);
                case UseKey.RightKey:
                    return this.IsKeyPress(config.RightKey, Scene.rightKeyNum);
                case UseKey.OkayKey:
                    return this.IsKeyPress(config.OkayKey, Scene.okayKeyNum);
                case UseKey.CancelKey:
                    return this.IsKeyPress(config.CancelKey, Scene.cancelKeyNum);
                case UseKey.BombShotKey:
                    return this.IsKeyPress(config.BombShotKey, Scene.bombShotKeyNum);
                case UseKey.PauseKey:
                    return this.IsKeyPress(config.PauseKey, Scene.pauseKeyNum);
                default:
                    // Reached only for a value outside the eight defined UseKey members.
                    throw new ArgumentException(key + "は無効です");
            }
        }
    }
}
