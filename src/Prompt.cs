using System.Drawing;
using System.Windows.Forms;

namespace Stop_Automatic_Windows_Update
{
    // Small input dialog: returns the typed text, or "" when cancelled
    public static class Prompt
    {
        public static string ShowDialog(string text)
        {
            using (Form prompt = new Form())
            {
                prompt.Width = 420;
                prompt.Height = 160;
                prompt.FormBorderStyle = FormBorderStyle.FixedDialog;
                prompt.StartPosition = FormStartPosition.CenterScreen;
                prompt.Text = text;
                Label textLabel = new Label { Left = 20, Top = 15, Width = 370, Text = text };
                TextBox textBox = new TextBox { Left = 20, Top = 45, Width = 370, UseSystemPasswordChar = true };
                Button confirmation = new Button { Text = "OK", Left = 290, Width = 100, Top = 80, DialogResult = DialogResult.OK };
                prompt.Controls.Add(textLabel);
                prompt.Controls.Add(textBox);
                prompt.Controls.Add(confirmation);
                prompt.AcceptButton = confirmation;
                return prompt.ShowDialog() == DialogResult.OK ? textBox.Text : "";
            }
        }
    }
}
