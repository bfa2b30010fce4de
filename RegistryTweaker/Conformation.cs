/*
 * A fixed-size modal dialog asks whether to apply the selected registry changes, with a check box
 * offering a restore point first; the caller reads CheckBox1 once ShowDialog returns OK.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Tweaks
{
	public class Conformation : Form
	{
		internal CheckBox CheckBox1 = new CheckBox();
		internal Button OK_Button = new Button();
		internal Button Cancel_Button = new Button();

		public Conformation()
		{
			Label label = new Label();
			label.Text = "Apply the selected registry changes?";
			label.SetBounds(12, 12, 300, 20);
			CheckBox1.Text = "Create a restore point first";
			CheckBox1.SetBounds(12, 38, 300, 20);
			OK_Button.Text = "OK";
			// Setting DialogResult makes each button close the dialog and become ShowDialog's
			// return value; Enter and Esc map to the same two results.
			OK_Button.DialogResult = DialogResult.OK;
			OK_Button.SetBounds(156, 70, 75, 26);
			Cancel_Button.Text = "Cancel";
			Cancel_Button.DialogResult = DialogResult.Cancel;
			Cancel_Button.SetBounds(237, 70, 75, 26);
			Controls.AddRange(new Control[] { label, CheckBox1, OK_Button, Cancel_Button });
			AcceptButton = OK_Button;
			CancelButton = Cancel_Button;
			ClientSize = new Size(324, 108);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Confirm";
		}
	}
}
