using System.Windows.Media;
using System.Globalization;

using Point = System.Windows.Point;


namespace WitchTravel2.Resource
{
    //型名:TextWriter
    //種類:クラス
    //説明:文字を書く
    public sealed class TextWriter
    {
        //型名:string
        //種類:フィールド定数
        //説明:フォントのパス
        private const string fontPath = "みかちゃん.ttf";
        //型名:Typeface
        //種類:クラスフィールド
        //説明:フォントスタイル
        private static Typeface useFont = ResourceLoader.LoadFont(fontPath);

        //型名:FormattedText
        //種類:フィールド
        //説明:テキスト
        private FormattedText ft;
        //型名:bool
        //種類:フィールド
        //説明:内容が変わってるかどうか
        private bool isChange;
        //型名:double
        //種類:フィールド
        //説明:文字の大きさ
        private double fontSize;
        //型名:Brush
        //種類:フィールド
        //説明:色
        private Brush brush;
        //型名:Point
        //種類:フィールド
        //説明:位置
        public Point Location;

        //型名:FormattedText
        //種類:メソッド
        //説明:テキスト
        //メソッド引数:無し
        //メソッド引数説明:無し
        //メソッド返却値:FormattedText
        //メソッド返却値説明:テキスト
        //メソッド機能:表示文字列、ロケール情報、文字の流れ、Typeface、em 文字の高さ、および描画ブラシを設定する
        private FormattedText CreateText()
        {
            // The font is loaded once, in a static field, and shared by all instances.
            return new FormattedText(
                this.Text,
                CultureInfo.CurrentCulture,
                System.Windows.FlowDirection.LeftToRight,
                useFont,
                this.FontSize,
                this.Brush
                );
        }

        //型名:string
        //種類:プロパティ
        //説明:表示する文字列
        //set入力値:string
        //set入力値説明:表示する文字列
        //set返却値:無し
        //set返却値説明:無し
        //set機能:表示する文字列を設定する
        //get入力値:無し
        //get入力値説明:無し
        //get返却値:string
        //get返却値説明:表示する文字列
        //get機能:表示する文字列を取得する
        public string Text
        {
            private get;
            // Text has no change flag. Draw detects a new string by comparing it with the text
            // cached in ft.
            set;
        }
        //型名:double
        //種類:プロパティ
        //説明:文字の大きさ
        //set入力値:double
        //set入力値説明:文字の大きさ
        //set返却値:無し
        //set返却値説明:無し
        //set機能:文字の大きさを設定する
        //get入力値:無し
        //get入力値説明:無し
        //get返却値:double
        //get返却値説明:文字の大きさ
        //get機能:文字の大きさを取得する
        public double FontSize
        {
            private get
            {
                return this.fontSize;
            }
            set
            {
                this.fontSize = value;
                // Setting this flags the cached text, so Draw reapplies the size on its next call.
                this.isChange = true;
            }
        }
        //型名:Brush
        //種類:プロパティ
        //説明:文字の色
        //set入力値:Brush
        //set入力値説明:文字の色
        //set返却値:無し
        //set返却値説明:無し
        //set機能:文字の色を設定する
        //get入力値:無し
        //get入力値説明:無し
        //get返却値:Brush
        //get返却値説明:文字の色
        //get機能:文字の色を取得する
        public Brush Brush
        {
            private get
            {
                return this.brush;
            }
            set
            {
                this.brush = value;
                this.isChange = true;
            }
        }

        //型名:void
        //種類:メソッド
        //説明:文字を書く
        //メソッド引数:DrawingContext
        //メソッド引数説明:描画先
        //メソッド引数:Point
        //メソッド引数説明:オフセット値
        //メソッド返却値:無し
        //メソッド返却値説明:無し
        //メソッド機能:文字を書く
        public void Draw(DrawingContext dc, Point offset = default(Point))
        {
            FormattedText ft = this.ft;
            Point location = this.Location;
            string text = this.Text;

            // If the text is null, the size is zero or less, or the brush is null, nothing is
            // rebuilt and the last built text is drawn as it was.
            if (text != null && this.FontSize > 0 && this.Brush != null)
            {
                // The text object is rebuilt only when the string differs, so an unchanged string
                // keeps the cached object.
                if (ft == null || text != ft.Text) ft = CreateText();
                // A freshly built text already has the current size and brush. This branch covers
                // a size or brush change on a kept text object.
                if (this.isChange)
                {
                    ft.SetFontSize(this.FontSize);
                    ft.SetForegroundBrush(this.Brush);

                    this.isChange = false;
                }
                this.ft = ft;
            }

            // location is a copy, so the offset applies to this draw only and never builds up in
            // Location.
            location.X += offset.X;
            location.Y += offset.Y;

            dc.DrawText(ft, location);
        }
    }
}
