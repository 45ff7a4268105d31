// Stand-in for the licence check, which is not part of these sources. It never unlocks: the
// registration type stays Basic and every code typed into its registration form is refused.
using System.Windows.Forms;

namespace Westwind.WebMonitor
{
	public class UnlockKey
	{
		public static bool Unlocked
		{
			get { return false; }
		}

		public static RegTypes RegType
		{
			get { return RegTypes.Basic; }
		}

		/// <summary>
		/// Asks for a registration code and refuses it.
		/// </summary>
		public static void ShowRegForm(string Product)
		{
			Form RegForm = new Form();
			RegForm.Text = "Register " + Product;
			RegForm.FormBorderStyle = FormBorderStyle.FixedDialog;
			RegForm.StartPosition = FormStartPosition.CenterScreen;
			RegForm.ClientSize = new System.Drawing.Size(320, 80);

			Label Prompt = new Label();
			Prompt.Text = "Registration code:";
			Prompt.SetBounds(10, 14, 110, 20);
			TextBox Code = new TextBox();
			Code.SetBounds(120, 10, 190, 20);
			Button Ok = new Button();
			Ok.Text = "Ok";
			Ok.DialogResult = DialogResult.OK;
			Ok.SetBounds(150, 45, 75, 25);
			Button Cancel = new Button();
			Cancel.Text = "Cancel";
			Cancel.DialogResult = DialogResult.Cancel;
			Cancel.SetBounds(235, 45, 75, 25);

			RegForm.Controls.AddRange(new Control[] { Prompt, Code, Ok, Cancel });
			RegForm.AcceptButton = Ok;
			RegForm.CancelButton = Cancel;

			if (RegForm.ShowDialog() == DialogResult.OK)
				MessageBox.Show("The registration code is not valid.", Product,
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			RegForm.Dispose();
		}
	}
}
