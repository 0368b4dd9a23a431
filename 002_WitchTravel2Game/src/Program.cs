/*
 * Starts the game. Main hands the opening scene to a single Display, which hosts a WPF
 * DrawingVisual inside a fixed-size Windows Forms window scaled by the configured window size.
 * While the window is open, every second WPF rendering callback tells the current scene to update
 * and then redraws it into the visual. Scenes switch by assigning Display.Scene. Any exception
 * that reaches Main is shown in an error message box.
 */
using System;
using System.Windows;                  //Pointとかを使うため
using System.Windows.Controls;
using System.Windows.Forms;            //Formとか
using System.Windows.Media;            //ビジュアルオブジェクトとか
using System.Drawing;
using System.Windows.Interop;          //画面を出すため

using WitchTravel2.Config;

namespace WitchTravel2.Game
{
    internal static class Program
    {
        internal const bool DebugMode = false;
        /// <summary>
        /// Used as the window caption.
        /// </summary>
        private const string name = "魔法少女は再び旅に出る";
        /// <summary>
        /// TitleScene shows this at the bottom of the title screen.
        /// </summary>
        internal const string Copyright = "(C) ほしぞら工房 2015";

        [STAThread]
        private static void Main()
        {
            try
            {
                Program.Run(new OpeningScene());
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "エラー",
                    System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// プログラムを実行します。
        /// </summary>
        /// <param name="scene">実行したいシーン</param>
        private static void Run(Scene scene)
        {
            Display d = Display.Instance;
            // The scene must be set before Show, because the main loop reads Scene on its first
            // callback and the backing field starts out null.
            d.Scene = scene;
            d.Show();
        }

        /// <summary>
        /// ディスプレイ画面を表現したクラスです。
        /// </summary>
        internal sealed class Display
        {
            /// <summary>
            /// Displayの既定のインスタンスを取得します。
            /// </summary>
            internal static readonly Display Instance = new Display();
            private const int windowWidth = 450;
            private const int windowHeight = 450;
            private readonly Form form;
            private readonly DrawingVisual content;
            private Scene scene;
            private int frameCount;

            /// <summary>
            /// 現在表示しているシーンを取得および設定します。
            /// </summary>
            internal Scene Scene
            {
                private get
                {
                    return this.scene;
                }
                set
                {
                    // Rejecting null here means that, once a scene has been set, the main loop
                    // cannot later find none.
                    if (value == null)
                        throw new ArgumentNullException();
                    this.scene = value;
                }
            }

            /// <summary>
            /// ディスプレイの矩形領域を取得します。
            /// </summary>
            internal Rect Rect
            {
                get
                {
                    // The logical area that scenes draw in, 450 by 450 whatever the window scale.
                    return new Rect(0, 0, Program.Display.windowWidth, Program.Display.windowHeight);
                }
            }

            /// <summary>
            /// Displayのインスタンスを初期化します。
            /// </summary>
            private Display()
            {
                ConfigData config = ConfigData.Instance;
                this.content = this.CreateContent(config);
                this.form = this.CreateForm(config);
            }

            /// <summary>
            /// ビジュアルオブジェクトを生成します。
            /// </summary>
            /// <param name="config">コンフィグデータ</param>
            private DrawingVisual CreateContent(ConfigData config)
            {
                DrawingVisual content = new DrawingVisual();
                // The same factor scales the drawing here and the form in CreateForm, so scenes
                // can draw in 450×450 units. With a factor of 1.5 the client area is 675×675
                // pixels.
                content.Transform = new ScaleTransform(config.WindowSizePercent, config.WindowSizePercent);
                return content;
            }

            /// <summary>
            /// formを生成します。
            /// </summary>
            /// <param name="config">コンフィグデータ</param>
            private Form CreateForm(ConfigData config)
            {
                int formWidth = (int)(Program.Display.windowWidth * config.WindowSizePercent);
                int formHeight = (int)(Program.Display.windowHeight * config.WindowSizePercent);
                Form form = new Form();
                form.Text = Program.name;
                // Takes the icon associated with the running executable.
                form.Icon = System.Drawing.Icon.ExtractAssociatedIcon(typeof(Program).Assembly.Location);
                form.ClientSize = new System.Drawing.Size(formWidth, formHeight);
                // A fixed border and no maximize box keep the window at the computed size.
                form.FormBorderStyle = FormBorderStyle.FixedSingle;
                form.MaximizeBox = false;
                return form;
            }

            /// <summary>
            /// ビジュアルオブジェクトをウィンドウで表示して、メインループを実行して待機状態を作ります。
            /// </summary>
            internal void Show()
            {
                // ShowWindow blocks inside ShowDialog until the window closes, so the handler runs
                // for the window's whole lifetime and is detached only afterwards.
                CompositionTarget.Rendering += this.MainLoop;
                this.ShowWindow();
                CompositionTarget.Rendering -= this.MainLoop;
            }

            /// <summary>
            /// ビジュアルオブジェクトをウィンドウで表示します。
            /// </summary>
            private void ShowWindow()
            {
                System.Drawing.Size size = this.form.ClientSize;
                HwndSourceParameters param = new HwndSourceParameters(null, size.Width, size.Height);
                HwndSource source = null;

                    // The HwndSource is created with the form's handle as its parent, so the WPF
                    // content renders inside the form's client area at the client size read above.
                    param.ParentWindow = this.form.Handle;
                    param.WindowStyle = 0x40000000 | 0x10000000;
                    source = new HwndSource(param);
                    source.RootVisual = this.content;
                    this.form.ShowDialog(); 
                
            }

            /// <summary>
            /// メインループです。
            /// </summary>
            /// <param name="sender">イベントが発生したイベントハンドラー</param>
            /// <param name="e">イベント引数</param>
            private void MainLoop(object sender, EventArgs e)
            {
                Scene scene = this.Scene;
                // frameCount alternates between 0 and 1, so the scene is updated and drawn only on
                // every second Rendering event.
                if (this.frameCount == 0)
                {
                    // Draw renders this.Scene rather than the local variable, so if Updata
                    // replaced the scene, the new scene is drawn once before its own first Updata.
                    scene.Updata();
                    this.Draw(scene);
                    this.frameCount = 1;
                }
                else
                {
                    this.frameCount--;
                }
            }

            /// <summary>
            /// ビジュアルオブジェクトにシーンを提示してコンテンツを描画します。
            /// </summary>
            /// <param name="scene">コンテンツを提示するシーン</param>
            private void Draw(Scene scene)
            {
                DrawingVisual content = this.content;

                // RenderOpen replaces the visual's previous content, and disposing the context at
                // the end of the using block commits the new drawing.
                using (DrawingContext context = content.RenderOpen())
                {
                    this.Scene.Draw(context);
                }
            }
        }
    }
}
