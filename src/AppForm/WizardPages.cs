using System;
using System.Windows.Forms;

namespace SyriFen.AppForm
{
    /// <summary>
    /// TabControl per le procedure guidate: in esecuzione mostra solo le pagine, senza linguette
    /// </summary>
    public class WizardPages : TabControl
    {
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // Only at run time: in the designer the tabs stay visible so each page can still be
            // selected and edited.
            if (!DesignMode)
            {
                Appearance = TabAppearance.FlatButtons;
                // With a fixed one-pixel item height and zero width the tab strip takes no visible
                // space.
                ItemSize = new System.Drawing.Size(0, 1);
                SizeMode = TabSizeMode.Fixed;
            }
        }
    }
}
