using System.ComponentModel;

using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;

namespace CurveControl
{
	public partial class CurveControl : Control
	{

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		#region Component Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			//
			// CurveControl
			//
			this.ResumeLayout(false);
		}

		#endregion
	}
}
