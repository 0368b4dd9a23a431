/*
 * Draws one frame of a bitmap sprite sheet whose frames are stacked vertically, each as tall as
 * the resource's Height. Callers set ShowNumber, Location, Direction and IsMaskImage, then call
 * Draw. Draw clips to the frame's area, mirrors it horizontally when facing left, and paints
 * either the image or a white shape masked by it.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace WitchTravel2.Resource
{
    /// <summary>
    /// 画像データ（PNG等）
    /// 画像リソースを切り抜いて描画する
    /// </summary>
    public sealed class Sprite
    {
        /// <summary>
        /// geometry and scale are reused and overwritten on every Draw, which pushes frozen copies
        /// of them, so each draw keeps its own clip and flip centre.
        /// </summary>
        private readonly BitmapResource resource;
        private readonly RectangleGeometry geometry;
        private readonly ScaleTransform scale;

        /// <summary>
        /// マスク画像（背景透過等）を使うかどうか
        /// </summary>
        public bool IsMaskImage;

        /// <summary>
        /// リソースについている番号
        /// </summary>
        public readonly int ResourceNum;

        /// <summary>
        /// 切り抜く位置
        /// </summary>
        public int ShowNumber;

        /// <summary>
        /// 描画する位置
        /// </summary>
        public Point Location;

        /// <summary>
        /// 幅
        /// </summary>
        public double Width { get { return resource.Width; } }

        /// <summary>
        /// 高さ
        /// </summary>
        public double Height { get { return resource.Height; } }

        /// <summary>
        /// 範囲
        /// </summary>
        public Rect Rect { get { return new Rect(Location, new Size(Width, Height)); } }

        public enum SpriteDirection
        {
            Left, Right
        }

        private SpriteDirection direction;

        /// <summary>
        /// SpriteDirectionを描画スプライトの向きに変更する
        /// </summary>
        public SpriteDirection Direction
        {
            get { return direction; }
            set
            {
                // Left sets a horizontal mirror that Draw centres on the sprite. A value outside
                // the enum leaves the scale as it was but is still stored.
                switch (value)
                {
                    case SpriteDirection.Left:
                        scale.ScaleX = -1d;
                        break;

                    case SpriteDirection.Right:
                        scale.ScaleX = 1d;
                        break;
                }
                direction = value;
            }
        }

        /// <summary>
        /// リソース番号を渡して初期化する
        /// </summary>
        /// <param name="resourceNum"></param>
        public Sprite(int resourceNum)
        {
            try
            {
                ResourceNum = resourceNum;
                resource = BitmapResource.Array[resourceNum];

                geometry = new RectangleGeometry();
                scale = new ScaleTransform(1, 1);
                // Must come after scale is created, since the setter writes to it.
                Direction = SpriteDirection.Right;
            }
            catch
            {
                // Any exception in the block, such as an out-of-range index into
                // BitmapResource.Array, is replaced by this ArgumentException.
                throw new ArgumentException(resourceNum + "番の画像リソースはありません");
            }
        }

        /// <summary>
        /// 描画する（第二引数で描画する位置を指定できる、マップが動くとき用）
        /// </summary>
        public void Draw(DrawingContext dc, Point offset = default(Point))
        {
            var showNumber = ShowNumber;
            // A negative ShowNumber draws nothing.
            if (showNumber >= 0)
            {
                var dwidth = resource.Width;
                var dheight = resource.Height;
                var dlocation = Location;

                var x = dlocation.X + offset.X;
                var y = dlocation.Y + offset.Y;

                var image = resource.Image;
                var geo = geometry;
                // The whole image is shifted up by ShowNumber frame heights so the wanted frame
                // lands on the clip; with Height 32, ShowNumber 2 and y 100 the image starts at y
                // 36 and its rows 64 to 95 show at 100 to 131.
                var rect = new Rect(x, y - showNumber * resource.Height, image.PixelWidth, image.PixelHeight);

                geo.Rect = new Rect(x, y, dwidth, dheight);
                // Flipping around the frame's horizontal centre keeps a mirrored sprite in place
                // instead of reflecting it across x = 0.
                scale.CenterX = x + resource.Width / 2;

                dc.PushClip((Geometry)geo.GetAsFrozen());
                dc.PushTransform((Transform)scale.GetAsFrozen());

                if (IsMaskImage)
                {
                    // The image's alpha becomes an opacity mask over a white rectangle, so only
                    // the shape of the image is painted, in white.
                    dc.PushOpacityMask(resource.Brush);
                    dc.DrawRectangle(Brushes.White, null, rect);
                    dc.Pop();
                }
                else
                    dc.DrawRectangle(resource.Brush, null, rect);

                // Pops the transform, then the clip, in reverse of their push order.
                dc.Pop();
                dc.Pop();
            }
        }
    }
}
