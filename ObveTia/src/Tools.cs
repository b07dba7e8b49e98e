using System.Windows.Forms;

namespace ObveTia
{
    public static class Tools
    {
        /// <summary>
        /// Selects the item whose text equals value; the selection is left alone when none does.
        /// </summary>
        public static void CmbSetValue(ComboBox cmb, string value)
        {
            for (int i = 0; i < cmb.Items.Count; i++)
            {
                if (cmb.GetItemText(cmb.Items[i]) == value)
                {
                    cmb.SelectedIndex = i;
                    return;
                }
            }
        }
    }
}
