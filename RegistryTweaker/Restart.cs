/*
 * A fixed-size modal dialog asks whether to restart Windows now; its OK or Cancel result decides
 * whether the caller schedules the restart.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Tweaks
{
	public class Restart : Form
	{
		internal Button OK_Button = new Button();
		internal Button Cancel_Button = new Button();

		public Restart()
		{
			Label label = new Label();
			label.Text = "Restart Windows now so the changes take effect?";
			label.SetBounds(12, 12, 300, 36);
			OK_Button.Text = "OK";
			// Each button closes the dialog with its own DialogResult, and Enter and Esc give the
			// same two results.
			OK_Button.DialogResult = DialogResult.OK;
			OK_Button.SetBounds(156, 56, 75, 26);
			Cancel_Button.Text = "Cancel";
			Cancel_Button.DialogResult = DialogResult.Cancel;
			Cancel_Button.SetBounds(237, 56, 75, 26);
			Controls.AddRange(new Control[] { label, OK_Button, Cancel_Button });
			AcceptButton = OK_Button;
			CancelButton = Cancel_Button;
			ClientSize = new Size(324, 94);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Restart";
		}
	}
}
