/*
 * Moves a one-of-three paragraph's data between the stored paragraph and the editor's controls.
 * WriteToControls fills listBoxCols with column objects and copies each style value into
 * listBoxCols.Settings, and ReadFromControls does the reverse. Columns travel as XML strings,
 * produced by OneOfThreeCol.ToXml on the way out and read back with ParseString on the way in.
 * Both methods copy the same settings field by field in the same groups, so a setting added in one
 * direction must also be added in the other, or it will not round-trip.
 */
using System;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Controls;

namespace NGPluginParagraphOneOfThreeNS
{
    /// <summary>
    /// Interaktionslogik für EditorControlDefault.xaml
    /// </summary>
    public partial class EditorControlDefault : ZalvaRo.NGPluginParagraphEditorControl
    {
        public EditorControlDefault(ZalvaRo.NGSession session)
        {
            InitializeComponent();
            // The session is stored on the base class after the controls are built, and the
            // constructor does nothing else with it.
            base.Session = session;
        }

        public override void ReadFromControls(ZalvaRo.NGPluginParagraph paragraph)
        {
            base.ReadFromControls(paragraph);
            // The paragraph must be an NGPluginParagraphOneOfThree, because the as-cast yields
            // null for any other type and the next line dereferences the result.
            NGPluginParagraphOneOfThree p = paragraph as NGPluginParagraphOneOfThree;

            // Clearing first makes Cols an exact copy of the list in its current order, so columns
            // removed or reordered in the editor are saved that way; DisableFormatting writes each
            // column's XML on one line without indentation.
            p.Cols.Clear();
            foreach (OneOfThreeCol col in this.listBoxCols.Items)
            {
                p.Cols.Add(col.ToXml().ToString(SaveOptions.DisableFormatting));
            }

            // Settings is read from listBoxCols and must be non-null here. The general column
            // style is copied first, then the matching set of values for the primary column.
            p.BackgroundColor = this.listBoxCols.Settings.BackgroundColor;
            p.ForegroundColor = this.listBoxCols.Settings.ForegroundColor;
            p.ColBorderColor = this.listBoxCols.Settings.ColBorderColor;
            p.BorderWidthTop = this.listBoxCols.Settings.BorderWidthTop;
            p.BorderWidthLeft = this.listBoxCols.Settings.BorderWidthLeft;
            p.BorderWidthRight = this.listBoxCols.Settings.BorderWidthRight;
            p.BorderWidthBottom = this.listBoxCols.Settings.BorderWidthBottom;
            p.BorderRadius = this.listBoxCols.Settings.BorderRadius;
            p.DropShadow = this.listBoxCols.Settings.DropShadow;

            p.BackgroundColorPrimary = this.listBoxCols.Settings.BackgroundColorPrimary;
            p.ForegroundColorPrimary = this.listBoxCols.Settings.ForegroundColorPrimary;
            p.ColBorderColorPrimary = this.listBoxCols.Settings.ColBorderColorPrimary;
            p.BorderWidthTopPrimary = this.listBoxCols.Settings.BorderWidthTopPrimary;
            p.BorderWidthLeftPrimary = this.listBoxCols.Settings.BorderWidthLeftPrimary;
            p.BorderWidthRightPrimary = this.listBoxCols.Settings.BorderWidthRightPrimary;
            p.BorderWidthBottomPrimary = this.listBoxCols.Settings.BorderWidthBottomPrimary;
            p.BorderRadiusPrimary = this.listBoxCols.Settings.BorderRadiusPrimary;
            p.DropShadowPrimary = this.listBoxCols.Settings.DropShadowPrimary;

            // Layout, background and panorama values follow, copied unchanged with no
            // interpretation in this method.
            p.Offset = this.listBoxCols.Settings.Offset;
            p.Spacing = this.listBoxCols.Settings.Spacing;
            p.VerticalPadding = this.listBoxCols.Settings.VerticalPadding;
            p.HorizontalPadding = this.listBoxCols.Settings.HorizontalPadding;
            p.BackgroundColorA = this.listBoxCols.Settings.BackgroundColorA;
            p.BackgroundColorB = this.listBoxCols.Settings.BackgroundColorB;
            p.BackgroundMode = this.listBoxCols.Settings.BackgroundMode;

            p.Panorma = this.listBoxCols.Settings.Panorma;
            p.PanoramaMaxWidth = this.listBoxCols.Settings.PanoramaMaxWidth;

            p.BiggerPrimary = this.listBoxCols.Settings.BiggerPrimary;
        }

        public override void WriteToControls(ZalvaRo.NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);
            NGPluginParagraphOneOfThree p = paragraph as NGPluginParagraphOneOfThree;

            // A paragraph with no stored columns is seeded with three default columns, and only
            // the item at index 1 is flagged as primary. Saving such a paragraph later writes
            // three XML strings to Cols.
            if (p.Cols.Count == 0)
            {
                this.listBoxCols.Items.Add(new OneOfThreeCol());
                this.listBoxCols.Items.Add(new OneOfThreeCol() { IsPrimary=true });
                this.listBoxCols.Items.Add(new OneOfThreeCol());
            }

            // Stored columns are appended in the order they were saved, so the list order matches
            // what ReadFromControls wrote; for a seeded paragraph this loop runs zero times.
            foreach (String colAsString in p.Cols)
            {
                OneOfThreeCol col = new OneOfThreeCol();
                col.ParseString(colAsString);
                this.listBoxCols.Items.Add(col);
            }

            // Settings are copied after the columns, using the same field groups as
            // ReadFromControls, so listBoxCols.Settings must already exist when this runs.
            this.listBoxCols.Settings.BackgroundColor=p.BackgroundColor;
            this.listBoxCols.Settings.ForegroundColor=p.ForegroundColor;
            this.listBoxCols.Settings.ColBorderColor=p.ColBorderColor;
            this.listBoxCols.Settings.BorderWidthTop=p.BorderWidthTop;
            this.listBoxCols.Settings.BorderWidthLeft=p.BorderWidthLeft;
            this.listBoxCols.Settings.BorderWidthRight=p.BorderWidthRight;
            this.listBoxCols.Settings.BorderWidthBottom=p.BorderWidthBottom;
            this.listBoxCols.Settings.BorderRadius=p.BorderRadius;
            this.listBoxCols.Settings.DropShadow=p.DropShadow;

            this.listBoxCols.Settings.BackgroundColorPrimary = p.BackgroundColorPrimary;
            this.listBoxCols.Settings.ForegroundColorPrimary = p.ForegroundColorPrimary;
            this.listBoxCols.Settings.ColBorderColorPrimary = p.ColBorderColorPrimary;
            this.listBoxCols.Settings.BorderWidthTopPrimary = p.BorderWidthTopPrimary;
            this.listBoxCols.Settings.BorderWidthLeftPrimary = p.BorderWidthLeftPrimary;
            this.listBoxCols.Settings.BorderWidthRightPrimary = p.BorderWidthRightPrimary;
            this.listBoxCols.Settings.BorderWidthBottomPrimary = p.BorderWidthBottomPrimary;
            this.listBoxCols.Settings.BorderRadiusPrimary = p.BorderRadiusPrimary;
            this.listBoxCols.Settings.DropShadowPrimary = p.DropShadowPrimary;

            this.listBoxCols.Settings.Offset = p.Offset;
            this.listBoxCols.Settings.Spacing=p.Spacing;
            this.listBoxCols.Settings.VerticalPadding=p.VerticalPadding;
            this.listBoxCols.Settings.HorizontalPadding=p.HorizontalPadding;
            this.listBoxCols.Settings.BackgroundColorA=p.BackgroundColorA;
            this.listBoxCols.Settings.BackgroundColorB=p.BackgroundColorB;
            this.listBoxCols.Settings.BackgroundMode=p.BackgroundMode;


            this.listBoxCols.Settings.Panorma = p.Panorma;
            this.listBoxCols.Settings.PanoramaMaxWidth = p.PanoramaMaxWidth;

            this.listBoxCols.Settings.BiggerPrimary = p.BiggerPrimary;
        }
    }
}
