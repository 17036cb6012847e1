/*
 * Static helpers for WinForms combo boxes. SetCombo selects the first item whose trimmed text
 * equals find_value, case-sensitively, and leaves the selection alone when nothing matches.
 * CopyComboItems replaces the target's items with the text of the source items.
 */
using System;

namespace CWSystem2
{
	public class CWComboBox
	{
		public CWComboBox()
		{
		}

		public static void SetCombo(System.Windows.Forms.ComboBox combo, string find_value)
		{
			for (int x=0; x<combo.Items.Count; x++)
			{
				if (combo.Items[x].ToString().Trim()==find_value)
				{
					combo.SelectedIndex=x;
					return;
				}
			}
		}

		public static void CopyComboItems(System.Windows.Forms.ComboBox combo_from, System.Windows.Forms.ComboBox combo_to)
		{
			combo_to.Items.Clear();
			for (int x=0; x<combo_from.Items.Count; x++)
			{
				combo_to.Items.Add(combo_from.Items[x].ToString());
			}
		}
	}
}
