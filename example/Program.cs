/*
 * Hosts a CurveControl in a window, or with a file path as its one argument renders the same
 * plot into a Bitmap and saves it as PNG.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace CurveControlExample
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            var curve = new CurveControl.CurveControl();
            curve.Text = "Damped wave";
            curve.XText = "t [s]";
            curve.YText = "amplitude";
            curve.XLow = 0;
            curve.XHigh = 10;
            curve.YLow = -1;
            curve.YHigh = 1;
            curve.XSteps = 10;
            curve.YSteps = 4;
            curve.GridColor = Color.LightGray;
            curve.CurveColor = Color.Red;
            curve.XStrFormat = "F0";
            curve.YStrFormat = "F1";
            // No value between 4 and 5, so the curve shows a gap there.
            curve.FunctionDelegate += x => x >= 4 && x < 5 ? (double?)null : Math.Exp(-x / 4) * Math.Sin(2 * x);

            if (args.Length == 1)
            {
                using (var bitmap = new Bitmap(640, 480))
                using (var g = Graphics.FromImage(bitmap))
                {
                    g.Clear(curve.BackColor);
                    curve.Render(g, new Rectangle(0, 0, bitmap.Width, bitmap.Height));
                    bitmap.Save(args[0], ImageFormat.Png);
                }
                return;
            }

            var form = new Form();
            form.Text = "CurveControl example";
            form.ClientSize = new Size(640, 480);
            curve.Dock = DockStyle.Fill;
            form.Controls.Add(curve);
            Application.Run(form);
        }
    }
}
