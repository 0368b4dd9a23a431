/*
 * Shows the ending story as white text lines that scroll up one unit per update, then switches to
 * the stage select scene. The constructor reads an embedded text resource line by line, turns each
 * line into a TextWriter placed 20 units below the previous one starting at y 460, and starts the
 * ending music. Each Updata first scrolls every line and then checks the OK key. Either the last
 * line passing above y -5 or an OK press replaces Display.Scene with a new StageSelectScene.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using WitchTravel2.Resource;
using TextWriter = WitchTravel2.Resource.TextWriter;

namespace WitchTravel2.Game
{
    /// <summary>エンディングシーンクラスです</summary>
    sealed class EndingScene : Scene
    {
        /// <summary>
        /// Manifest resource name of the story text; each of its lines becomes one scrolling line
        /// of the ending.
        /// </summary>
        const string storyTextName = "WitchTravel2.Game.エンディング.txt";
        readonly List<TextWriter> storyArray = new List<TextWriter>();
        internal EndingScene()
        {
            using (Stream ms = Assembly.GetExecutingAssembly().GetManifestResourceStream(storyTextName))
            using (StreamReader sr = new StreamReader(ms))
            {
                int num = 0;
                // Peek returns -1 at end of stream, so every line becomes an entry, including
                // empty ones; num is its position and sets its starting height.
                while (sr.Peek() >= 0)
                {
                    TextWriter text = CreateStoryText(num, sr.ReadLine());
                    storyArray.Add(text);
                    num++;
                }
            }
            BGMPlayer.Instance.Play(BGMPlayer.BGMList.Ending);
        }
        private TextWriter CreateStoryText(int num, string text)
        {
            TextWriter tw = new TextWriter();
            tw.Text = text;
            tw.FontSize = 15;
            tw.Brush = Brushes.White;
            tw.Location = new Point(40, 460 + (num * 20));
            return tw;
        }
        internal override void Draw(DrawingContext dc)
        {
            List<TextWriter> list = storyArray;
            //Yが表示範囲より上になったら表示しない
            for (int i = 0; i < list.Count; i++)
            {
                TextWriter tw = list[i];
                double y = tw.Location.Y;
                // Lines at or above 0, or at or below the scene height, are skipped; a drawn line
                // uses its own Location with a zero offset.
                if (y > 0 && y < Rect.Height)
                {
                    tw.Draw(dc, new Point());
                }
            }
        }
        internal override void Updata()
        {
            MessageRoll();
            MessageSkip();
        }
        /// <summary>
        /// メッセージをスクロールさせる
        /// </summary>
        private void MessageRoll()
        {
            List<TextWriter> list = storyArray;
            int endNum = list.Count;
            for (int i = 0; i < list.Count; i++)
            {
                TextWriter tw = list[i];
                tw.Location.Y -= 1;
                //一番下の座標が画面外にでたら終わり
                if (i == endNum - 1 && tw.Location.Y < -5)
                {
                    MessageEnd();
                }
            }
        }
        /// <summary>
        /// メッセージをスキップする
        /// </summary>
        private void MessageSkip()
        {
            if (CheckKeyPress(UseKey.OkayKey) == KeyPressState.OkayPress)
            {
                MessageEnd();
            }
        }
        /// <summary>
        /// メッセージを終了させる
        /// </summary>
        private void MessageEnd()
        {
            Display.Scene = new StageSelectScene();
        }
    }
}
