/*
 * Scrolls a story text upward as an opening crawl, one text line per line of the story file, and
 * switches to the title scene once the last line has left the top or the Okay key is pressed. The
 * constructor builds every line and starts the opening BGM. Each Updata moves the lines and checks
 * the key, and Draw paints only the lines inside the scene height.
 */
using WitchTravel2.Resource;
using System.Windows;
using System.Windows.Media;

namespace WitchTravel2.Game
{
    /// <summary>
    /// オープニングシーンです。
    /// </summary>
    internal sealed class OpeningScene : Scene
    {
        /// <summary>
        /// A relative path, so File.ReadAllLines resolves it against the process working directory.
        /// </summary>
        private const string storyTextName = "ストーリー.txt";
        private readonly TextWriter[] storyArray;

        internal OpeningScene()
        {
            var mes = System.IO.File.ReadAllLines(storyTextName);
            TextWriter[] strs = new TextWriter[mes.Length];
            for (int i = 0; i < strs.Length; i++)
            {
                strs[i] = CreateStoryText(i, mes[i]);
            }
            storyArray = strs;
            BGMPlayer.Instance.Play(BGMPlayer.BGMList.Opening);
        }
        TextWriter CreateStoryText(int num, string text)
        {
            var tw = new TextWriter();
            tw.Text = text;
            tw.FontSize = 15;
            tw.Brush = Brushes.White;
            tw.Location = new Point(40, 460 + (num * 20));
            return tw;
        }

        internal override void Draw(DrawingContext dc)
        {
            foreach(var t in storyArray)
            {
                var y = t.Location.Y;
                if(y>0 && y<Rect.Height)
                {
                    t.Draw(dc);
                }
            }
        }
        internal override void Updata()
        {
            MessageRoll();
            MessageSkip();
        }
        void MessageRoll()
        {
            var st = storyArray;
            var stl = st.Length;
            for (int i = 0; i < st.Length; i++)
            {
                var t = st[i];
                t.Location.Y -= 1;
                // Only the last line ends the scene. With 10 lines it starts at 640 and passes -5
                // after 646 updates. With an empty story file this check never runs, so only the
                // Okay key leaves.
                if (i== stl - 1 && t.Location.Y<-5)
                {
                    MessageEnd();
                }
            }
        }
        void MessageSkip()
        {
            if (CheckKeyPress(UseKey.OkayKey) == KeyPressState.OkayPress)
            {
                MessageEnd();
            }
        }
        void MessageEnd()
        {
            Display.Scene = new TitleScene();
        }
    }
}
