using System.Windows.Forms;

namespace Stop_Automatic_Windows_Update
{
    // MessageBox-like call of AppMessage: the buttons and the icon are passed by their names
    public class MsgBox : AppMessage
    {
        public MsgBox(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, string image)
            : base(text, caption, buttons.ToString(), icon.ToString(), image)
        {
        }
    }
}
