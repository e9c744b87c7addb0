/*
 * Tests CurveControl by drawing it onto bitmaps and checking exact pixel colours. NewControl sets
 * a red curve and a blue grid so each drawn element can be told apart by colour. RenderOnWhite
 * calls Render over a white background, and Pixels gathers the coordinates of matching pixels.
 * Expected rows and columns come from the Padding formula, so they follow the control's font
 * height rather than fixed numbers.
 */
using System.Collections.Generic;
using System.Drawing;
using Xunit;

namespace CurveControl.Tests
{
    public class CurveControlTests
    {
        private static CurveControl NewControl()
        {
            return new CurveControl { Size = new Size(200, 150), CurveColor = Color.Red, GridColor = Color.Blue };
        }

        /// <summary>
        /// The caller owns and must dispose the returned bitmap; only the Graphics is disposed
        /// here.
        /// </summary>
        private static Bitmap RenderOnWhite(CurveControl c, Size bitmapSize, Rectangle r)
        {
            var bmp = new Bitmap(bitmapSize.Width, bitmapSize.Height);
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                c.Render(g, r);
            }
            return bmp;
        }

        private static List<Point> Pixels(Bitmap bmp, System.Func<Color, bool> match)
        {
            var found = new List<Point>();
            for (int y = 0; y < bmp.Height; y++)
                for (int x = 0; x < bmp.Width; x++)
                    if (match(bmp.GetPixel(x, y)))
                        found.Add(new Point(x, y));
            return found;
        }

        private static bool IsRed(Color p) { return p.ToArgb() == Color.Red.ToArgb(); }

        // The text row that Render reserves on each side: the plot spans Padding + 1 to size - Padding.
        private static int Padding(CurveControl c) { return c.Font.Height + 2; }

        [Fact]
        public void PaintDrawsTheAttachedFunctionAndNothingOnceDetached()
        {
            var c = NewControl();
            CurveControl.Function f = x => 50;
            c.FunctionDelegate += f;
            var bmp = new Bitmap(200, 150);
            c.DrawToBitmap(bmp, new Rectangle(0, 0, 200, 150));

            int yMin = Padding(c) + 1, yMax = 150 - Padding(c);
            // The row for the constant 50 is computed over a 0 to 100 value range; for example,
            // with a font height of 13, yMin is 16 and yMax is 135, so row = round(135 - 50 * 120
            // / 100) = 75, and the assertion also accepts 76 to allow for rounding.
            int row = (int)System.Math.Round(yMax - 50 * (yMax - yMin + 1) / 100.0);
            var red = Pixels(bmp, IsRed);
            Assert.NotEmpty(red);
            Assert.All(red, p => Assert.InRange(p.Y, row, row + 1));
            Assert.NotEmpty(Pixels(bmp, p => p.ToArgb() == Color.Blue.ToArgb()));

            // The same bitmap is reused, so this check also requires the repaint to overwrite the
            // earlier red line.
            c.FunctionDelegate -= f;
            c.DrawToBitmap(bmp, new Rectangle(0, 0, 200, 150));
            Assert.Empty(Pixels(bmp, IsRed));
        }

        [Fact]
        public void PaintAndResizeRaiseTheControlsEvents()
        {
            var c = NewControl();
            var raised = new List<string>();
            c.Paint += (s, e) => raised.Add("Paint");
            c.Resize += (s, e) => raised.Add("Resize");
            c.SizeChanged += (s, e) => raised.Add("SizeChanged");
            c.Size = new Size(300, 200);
            // DrawToBitmap goes through the control's paint path, which is what raises Paint;
            // Resize and SizeChanged come from the Size setter above.
            c.DrawToBitmap(new Bitmap(300, 200), new Rectangle(0, 0, 300, 200));

            Assert.Contains("Paint", raised);
            Assert.Contains("Resize", raised);
            Assert.Contains("SizeChanged", raised);
        }

        [Fact]
        public void RenderDrawsInsideTheGivenRectangleOnly()
        {
            var c = NewControl();
            c.Text = "T";
            c.XText = "x";
            c.FunctionDelegate += x => 50;
            var r = new Rectangle(50, 40, 200, 150);
            var bmp = RenderOnWhite(c, new Size(300, 250), r);

            Assert.NotEmpty(Pixels(bmp, IsRed));
            // Every non-white pixel counts here, captions and grid included, not just the curve.
            Assert.All(Pixels(bmp, p => p.ToArgb() != Color.White.ToArgb()), p => Assert.True(r.Contains(p), p.ToString()));
        }

        [Fact]
        public void RenderSkipsNullAndValuesOutsideYLowToYHigh()
        {
            var c = NewControl();
            // Only the last segment, the constant 0 from 75 on, is expected to appear, lying along
            // the bottom of the plot area.
            c.FunctionDelegate += x => x < 25 ? (double?)null : x < 50 ? 100 : x < 75 ? -1 : 0;
            var bmp = RenderOnWhite(c, new Size(200, 150), new Rectangle(0, 0, 200, 150));

            int xMin = Padding(c) + 1, xMax = 200 - Padding(c);
            // With a font height of 13, xMin is 16 and xMax is 185, so firstColumn = (int)(16 + 75
            // * 170 / 100.0) = 143.
            int firstColumn = (int)(xMin + 75 * (xMax - xMin + 1) / 100.0);
            var red = Pixels(bmp, IsRed);
            Assert.NotEmpty(red);
            Assert.All(red, p => Assert.True(p.X >= firstColumn && p.Y >= 150 - Padding(c), p.ToString()));
        }

        [Fact]
        public void RenderWithZeroXStepsDrawsCaptionsButNoGrid()
        {
            var c = NewControl();
            c.Text = "Title";
            c.XText = "x";
            c.XSteps = 0;
            var bmp = RenderOnWhite(c, new Size(200, 150), new Rectangle(0, 0, 200, 150));

            // With no x steps, no blue grid line may appear, yet the captions must still leave
            // non-white pixels.
            Assert.Empty(Pixels(bmp, p => p.ToArgb() == Color.Blue.ToArgb()));
            Assert.NotEmpty(Pixels(bmp, p => p.ToArgb() != Color.White.ToArgb()));
        }

        [Fact]
        public void RenderIntoARectangleSmallerThanThePaddingDrawsNothing()
        {
            var c = NewControl();
            c.Text = "Title";
            c.FunctionDelegate += x => 50;
            // A 10 by 10 rectangle is narrower than the padding on each side, so not even the
            // title may be drawn.
            var bmp = RenderOnWhite(c, new Size(50, 50), new Rectangle(0, 0, 10, 10));

            Assert.Empty(Pixels(bmp, p => p.ToArgb() != Color.White.ToArgb()));
        }
    }
}
