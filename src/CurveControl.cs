/*
 * Plots a caller-supplied function on a padded grid by sampling it at quarter-pixel steps in
 * Render. The properties only store ranges, steps, colours, captions and formats, and Render reads
 * them on every call. OnPaint draws over the whole control through Render(Graphics), and the
 * rectangle overload draws the same layout on any surface.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;

using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;

namespace CurveControl

{
    public partial class CurveControl : Control
    {

        /// <summary>
        /// A null result means x has no value, and Render draws no point there.
        /// </summary>
        public delegate double? Function(double x);

        private Function mFunction;

        private Color mGridColor;
        private Color mCurveColor;
        private double mXLow;
        private double mXHigh;
        private double mYLow;
        private double mYHigh;
        /// <summary>
        /// Number of grid intervals, which gives XSteps + 1 lines. Zero makes Render's long
        /// division throw into its catch, so only the captions get drawn.
        /// </summary>
        private uint mXSteps;
        private uint mYSteps;
        private string mXText;
        private string mYText;
        private string mXStrFormat;
        private string mYStrFormat;

        public CurveControl()
        {

            InitializeComponent();

            this.DoubleBuffered = true;

            SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            mGridColor = ForeColor;
            mXLow = 0;
            mYLow = 0;
            mXHigh = 100;
            mYHigh = 100;
            mXSteps = 6;
            mYSteps = 6;
            mGridColor = ForeColor;
            mCurveColor = ForeColor;
            mXStrFormat = "F0";
            mYStrFormat = "F0";
            mXText = "";
            mYText = "";

        }

        public event Function FunctionDelegate
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                // When several handlers are combined, the call in Render returns the last
                // handler's result. With none attached, the first sample throws into Render's
                // catch, so no curve appears.
                mFunction = (Function)System.Delegate.Combine(mFunction, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                mFunction = (Function)System.Delegate.Remove(mFunction, value);
            }
        }

        /// <summary>
        /// None of the setters invalidate, so a change shows only on the next paint.
        /// </summary>
        public Color GridColor
        {
            get { return mGridColor; }
            set { mGridColor = value; }
        }

        public Color CurveColor
        {
            get { return mCurveColor; }
            set { mCurveColor = value; }
        }

        public double XLow
        {
            get { return mXLow; }
            set { mXLow = value; }
        }
        public double XHigh
        {
            get { return mXHigh; }
            set { mXHigh = value; }
        }
        public double YLow
        {
            get { return mYLow; }
            set { mYLow = value; }
        }
        public double YHigh
        {
            get { return mYHigh; }
            set { mYHigh = value; }
        }
        public uint XSteps
        {
            get { return mXSteps; }
            set { mXSteps = value; }
        }
        public uint YSteps
        {
            get { return mYSteps; }
            set { mYSteps = value; }
        }

        public string XText
        {
            get { return mXText; }
            set { mXText = value; }
        }
        public string YText
        {
            get { return mYText; }
            set { mYText = value; }
        }

        public string XStrFormat
        {
            get { return mXStrFormat; }
            set { mXStrFormat = value; }
        }

        public string YStrFormat
        {
            get { return mYStrFormat; }
            set { mYStrFormat = value; }
        }

        public void Render(Graphics g)
        {
            // Lays out over the control's full size, starting at the origin.
            Render(g, new Rectangle(new Point(0, 0), Size));
        }

        public void Render(Graphics g, Rectangle r)
        {

            try
            {

                using StringFormat verticalFormat = new StringFormat();
                verticalFormat.FormatFlags = StringFormatFlags.DirectionVertical;

                using Pen gridPen = new Pen(GridColor);
                using Pen curvePen = new Pen(CurveColor);

                // Reserves one text row on each side. For example, Font.Height 13 gives 15, and r
                // = (0, 0, 200, 150) gives a plot spanning x 16..185 and y 16..135. The int and
                // uint operands mix to long, so a rectangle smaller than the padding goes negative
                // and Convert.ToUInt32 throws.
                uint xPadding = (uint)(Font.Height + 2);
                uint yPadding = (uint)(Font.Height + 2);

                uint xMax = Convert.ToUInt32(r.Width - xPadding + r.X);
                uint yMax = Convert.ToUInt32(r.Height - yPadding + r.Y);

                uint xMin = Convert.ToUInt32(xPadding + 1 + r.X);
                uint yMin = Convert.ToUInt32(yPadding + 1 + r.Y);

                using Brush axisBrush = new SolidBrush(ForeColor);

                //draw title
                g.DrawString(Text, Font, axisBrush, (xMax + xMin) / 2, r.Y);
                //draw x text
                g.DrawString(XText, Font, axisBrush, xMin, r.Y);
                //draw y text
                g.DrawString(YText, Font, axisBrush, r.X, yMin, verticalFormat);

                // Function units per pixel column and pixels per function unit: 100 / 170 ≈ 0.588
                // and 120 / 100 = 1.2 in the example.
                double xUnitsPerPixel = (mXHigh - mXLow) / (xMax - xMin + 1);
                double pixelsPerYUnit = (yMax - yMin + 1) / (mYHigh - mYLow);

                for (int i = 0; i <= mXSteps; i++)
                {
                    g.DrawLine(gridPen, xMin + (xMax - xMin) * i / mXSteps, yMin, xMin + (xMax - xMin) * i / mXSteps, yMax);
                    double textXStart = (xMin + (xMax - xMin) * i / mXSteps) - xPadding;
                    g.DrawString((((mXHigh - mXLow) * i / mXSteps) + mXLow).ToString(mXStrFormat), Font, axisBrush, (float)textXStart, yMax);

                }

                for (int i = 0; i <= mYSteps; i++)
                {
                    // Lines run from the top, so i = 0 is labelled YHigh and the values fall
                    // downwards. The labels are written vertically right of xMax.
                    g.DrawLine(gridPen, xMin, yMin + (yMax - yMin) * i / mYSteps, xMax, yMin + (yMax - yMin) * i / mYSteps);
                    if (i < mYSteps)
                    {//don't draw the lowest number on the y axis, it doesn't fit
                        double textYStart = (yMin + (yMax - yMin) * i / mYSteps) - yPadding;
                        g.DrawString((mYHigh - ((mYHigh - mYLow) * i / mYSteps)).ToString(mYStrFormat), Font, axisBrush, xMax, (float)textYStart, verticalFormat);
                    }
                }

                for (float x = xMin; x < xMax; x += 0.25f)
                {
                    double? yVal;
                    double xVal = ((x - xMin) * xUnitsPerPixel) + mXLow;

                    // Lifted comparisons are false for null. The upper bound is exclusive because
                    // YHigh would map to 135 - 120 = 15, above yMin.
                    if (((yVal = mFunction(xVal)) >= mYLow) && (yVal < mYHigh))
                    {
                        // A value of 50 maps to 135 - 50 * 1.2 = 75, and YLow maps onto yMax.
                        var yPixel = Convert.ToUInt32(yMax - ((yVal - mYLow) * pixelsPerYUnit));
                        g.DrawRectangle(curvePen, x, yPixel, 1, 1);
                    }

                }
            }
            catch
            { }//try inside a catch in case it's not done updating size

        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            Render(pe.Graphics);
            base.OnPaint(pe);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            // Layout derives from the size, so the whole control is repainted.
            this.Invalidate();
            base.OnSizeChanged(e);
        }

    }

}
