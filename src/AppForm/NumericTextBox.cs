using System.Windows.Forms;

namespace SyriFen.AppForm
{
    /// <summary>
    /// Casella di testo che accetta solo cifre (e spazi se AllowSpace)
    /// </summary>
    public class NumericTextBox : TextBox
    {
        public bool AllowSpace { get; set; }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            // Control characters pass so Backspace keeps working; setting Handled discards every
            // other non-digit key.
            if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar) && !(AllowSpace && e.KeyChar == ' '))
                e.Handled = true;
        }
    }
}
