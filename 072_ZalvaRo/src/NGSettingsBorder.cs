using System;

namespace ZalvaRo
{
    /// <summary>
    /// Not mapped under its own name; the attribute lives on the base class.
    /// </summary>
    public class NGSettingsBorder : NGSettingsBorderStandard
    {
        /// <summary>
        /// Border braucht mehr Style-Infos als die anderen Felder. Ich habe deshalb eine Erweiterung eingebaut,
        /// die die neuen "Standards" dazu nutzt, wenn nötig. Wird BorderStyle als Local-Standard überschrieben,
        /// werden die in der NGSettigsBorderStandard-Klasse definierten Felder übernommen. FXStyle wird aus
        /// Kompatibilitätsgründen nicht benutzt.
        /// </summary>
        public enum BorderStyles { None=0, GlobalStandard, LocalStandard, FX };
        private BorderStyles borderStyle;
        public BorderStyles BorderStyle
        {
            get { return this.borderStyle; }
            set
            {
                // The value is stored either way; the notification fires only on an actual change.
                bool changed = value != this.borderStyle;
                this.borderStyle = value;
                if (changed) OnPropertyChanged("BorderStyle");
            }
        }

        /// <summary>
        /// String-ID des zugeordneten FX (Glanz-Schatten-Rahmen aus den Internet-Plugins)
        /// </summary>
        public String FXStyle { get; set; }

        /// <summary>
        /// Konstruktor
        /// </summary>
        public NGSettingsBorder() : base()
        {
            // Sets the field directly, so construction raises no notification.
            this.borderStyle = BorderStyles.None;
            this.FXStyle = "default";
        }

        public override NGObjectMapped Clone()
        {
            NGSettingsBorder newSettings = new NGSettingsBorder();
            this.CloneTo(newSettings);
            return newSettings;
        }

        /// <summary>
        /// Base copy first, then the two extra fields; a target that is not NGSettingsBorder gets
        /// only the base fields.
        /// </summary>
        public override void CloneTo(NGObjectMapped targetObject)
        {
            base.CloneTo(targetObject);
            NGSettingsBorder NGSettingsBorderTargetObject = targetObject as NGSettingsBorder;
            if (NGSettingsBorderTargetObject != null)
            {
                // Goes through the property, so the target raises BorderStyle when the value
                // differs.
                NGSettingsBorderTargetObject.BorderStyle = this.BorderStyle;
                NGSettingsBorderTargetObject.FXStyle = this.FXStyle;
            }

        }

    }
}
