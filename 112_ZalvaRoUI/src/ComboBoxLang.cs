/*
 * An editable combo box, prefilled with two-letter language codes taken from one space-separated
 * constant and styled with the flatEditableComboBox resource.
 */
using System.Windows.Controls;

namespace ZalvaRo.UI
{
	public class ComboBoxLang : ComboBox
	{
		#region Constants

		private const string codes = "aa ab af am an ar as ay az ba be bg bh bi bn bo br ca co cs cy da de dz el en eo es et eu fa fi fj fo fr fy ga gd gl gn gu gv ha he hi hr ht hu hy ia id ie ii ik io is it iu ja jv ka kk kl km kn ko ks ku ky la li ln lo lt lv mg mi mk ml mn mo mr ms mt my na ne nl no oc om or pa pl ps pt qu rm rn ro ru rw sa sd sg sh si sk sl sm sn so sq sr ss st su sv sw ta te tg th ti tk tl tn to tr ts tt tw ug uk ur uz vi vo wa wo xh yi yo zh zh zu";

		#endregion
		#region Constructor

		public ComboBoxLang()
		{
			// Each space-separated token becomes one string item, in the order it appears in the
			// constant.
			foreach (string code in codes.Split(' ')) this.Items.Add(code);
			// FindResource throws if the key cannot be found, so this style must be reachable when
			// the constructor runs.
			Style = (System.Windows.Style)FindResource("flatEditableComboBox");
		}

		#endregion
	}
}
