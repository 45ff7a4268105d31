using System;
using System.Drawing;
using System.Windows.Forms;

namespace Westwind.WebMonitor
{
	/// <summary>
	/// About and shareware splash: shows the program's name and version and, while not unlocked,
	/// that it is unregistered. Closes itself after Timeout seconds.
	/// </summary>
	public class Splash : System.Windows.Forms.Form
	{
		/// <summary>
		/// Seconds until the splash closes itself.
		/// </summary>
		public int Timeout = 5;

		private System.Windows.Forms.Timer oTimer = new System.Windows.Forms.Timer();

		public Splash() : this(true)
		{
		}

		/// <summary>
		/// Shareware false leaves the unregistered notice off.
		/// </summary>
		public Splash(bool Shareware)
		{
			FormBorderStyle = FormBorderStyle.FixedToolWindow;
			StartPosition = FormStartPosition.CenterScreen;
			ShowInTaskbar = false;
			ClientSize = new Size(360, 120);
			Text = "Northpoint Web Monitor";

			Label lblName = new Label();
			lblName.Font = new Font("Tahoma", 14F, FontStyle.Bold);
			lblName.Text = "Northpoint Web Monitor";
			lblName.SetBounds(10, 15, 340, 30);

			Label lblVersion = new Label();
			lblVersion.Text = "Version " + typeof(Splash).Assembly.GetName().Version.ToString(2);
			lblVersion.SetBounds(10, 50, 340, 20);
			Controls.Add(lblName);
			Controls.Add(lblVersion);

			if (Shareware && !UnlockKey.Unlocked)
			{
				Label lblUnregistered = new Label();
				lblUnregistered.ForeColor = Color.DarkRed;
				lblUnregistered.Text = "Unregistered shareware version";
				lblUnregistered.SetBounds(10, 80, 340, 20);
				Controls.Add(lblUnregistered);
			}

			oTimer.Tick += new EventHandler(oTimer_Tick);
			Click += new EventHandler(oTimer_Tick);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			oTimer.Interval = Timeout * 1000;
			oTimer.Start();
		}

		private void oTimer_Tick(object sender, EventArgs e)
		{
			oTimer.Stop();
			Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				oTimer.Dispose();
			base.Dispose(disposing);
		}
	}
}
