/*
 * Turns the settings of the child ParagraphStreamInheritance controls into an "id=value&id=value"
 * string and back. The getter writes one pair per child in child order. The setter first resets
 * every child to "o", then applies each well-formed pair to the child with that id. For example,
 * "a=x&b" sets child a to x and leaves all other children at "o".
 */
using System.Text;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
    public partial class ParagraphStreamsInheritance : UserControl
    {
        public ParagraphStreamsInheritance()
        {
            this.InitializeComponent();
        }

        public string Value
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                // Every child of gridMain must be a ParagraphStreamInheritance control, since the
                // foreach casts each one.
                foreach (ParagraphStreamInheritance psi in this.gridMain.Children)
                {
                    if (sb.Length > 0)
                    {
                        sb.Append("&");
                    }
                    sb.AppendFormat("{0}={1}", psi.Id, psi.Value);
                }
                return sb.ToString();
            }
            set
            {
                // The value must not be null. An empty string yields one part with no '=', so it
                // only resets every child.
                string[] psis = value.Split('&');
                foreach (ParagraphStreamInheritance psi in this.gridMain.Children)
                {
                    // The reset keeps ids absent from the string from holding their old values.
                    psi.Value = "o";
                }
                foreach (string psi in psis)
                {
                    string[] pair = psi.Split('=');
                    // Parts without exactly one '=' are skipped; "a=b=c" splits into three pieces
                    // and is ignored. Ids that match no child change nothing.
                    if (pair.Length == 2)
                    {
                        foreach (ParagraphStreamInheritance psControl in this.gridMain.Children)
                        {
                            if (psControl.Id == pair[0])
                            {
                                psControl.Value = pair[1];
                            }
                        }
                    }
                }
            }
        }
    }
}
