using System;
using System.Windows.Media;
using System.Windows;
using System.Collections.ObjectModel;
using System.ComponentModel;


namespace ZalvaRo
{
    /// <summary>
    /// Zusammenfassung für NGContainerContainer
    /// </summary>
    public class NGParagraphContainerContainer : INotifyPropertyChanged
    {
        private string caption;
        /// <summary>
        /// Beschriftung
        /// </summary>
        public string Caption
        {
            get { return this.caption; }
            // Raises Caption only when the value differs, so assigning the same text sends no
            // notification.
            set { if (value != this.caption) { this.caption = value; OnPropertyChanged("Caption"); } }
        }

        /// <summary>
        /// Enthält alle Inhaltscontainer
        /// </summary>
        public ObservableCollection<NGParagraphContainer> Items { get; set; }
        /// <summary>
        /// Starts at 2 in the constructor; the setter applies no range check.
        /// </summary>
        private int level;
        /// <summary>
        /// für die Beschriftung, Validwerte 2 bis 6
        /// </summary>
        public int Level
        {
            get { return this.level; }
            set { if (value != this.level) { this.level = value; OnPropertyChanged("Level"); } }
        }

        /// <summary>
        /// Flag, ob der Container offen ist
        /// </summary>
        public bool IsOpen { get; set; }

        /// <summary>
        /// UID aus doisdi.site
        /// </summary>
        public string UID { get; set; }

        private Color captionColor;
        /// <summary>
        /// Überschriftsfarbe
        /// </summary>
        public Color CaptionColor
        {
            get { return this.captionColor; }
            set { if (value != this.captionColor) { this.captionColor = value; OnPropertyChanged("CaptionColor"); } }
        }

        private NGPluginParagraph.CaptionAligns captionAlign;
        /// <summary>
        /// Ausrichtung
        /// </summary>
        public NGPluginParagraph.CaptionAligns CaptionAlign
        {
            get { return this.captionAlign; }
            set { if (value != this.captionAlign) { this.captionAlign = value; OnPropertyChanged("CaptionAlign"); } }
        }

        /// <summary>
        /// der Container hat individuelle Styles, ansonsten kommen sie aus dem für den Plugin geltenden Styles
        /// </summary>
        public bool UseLocalSettings { get; set; }

        private DateTime visibleFrom;
        /// <summary>
        /// der Container ist nur zwischen diesem und dem nachfolgenden Datum sichtbar
        /// </summary>
        public DateTime VisibleFrom
        {
            get { return this.visibleFrom; }
            // Also raises TimedVisibility, because that value is derived from this date.
            set { if (this.visibleFrom != value) { this.visibleFrom = value; OnPropertyChanged("VisibleFrom"); OnPropertyChanged("TimedVisibility"); } }
        }

        private DateTime visibleTo;
        /// <summary>
        /// der Container ist nur zwischen diesem und dem nachfolgenden Datum sichtbar
        /// </summary>
        public DateTime VisibleTo
        {
            get { return this.visibleTo; }
            set { if (this.visibleTo != value) { this.visibleTo = value; OnPropertyChanged("VisibleTo"); OnPropertyChanged("TimedVisibility"); } }
        }

        private bool hide;
        /// <summary>
        /// der Inhalt wird immer unsichtbar gemacht
        /// </summary>
        public bool Hide
        {
            get { return this.hide; }
            set { if (this.hide != value) { this.hide = value; OnPropertyChanged("Hide"); OnPropertyChanged("TimedVisibility"); } }
        }

        /// <summary>
        /// benenn true wenn der Container nach einem Zeitplan angezeigt wird
        /// </summary>
        public bool TimedVisibility
        {
            // DateTime.MinValue in both dates means no schedule; Hide overrides it. Example: From
            // set, To MinValue, Hide false gives true; Hide true always gives false.
            get { return (this.visibleFrom != DateTime.MinValue || this.visibleTo != DateTime.MinValue) && !this.hide; }
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        public NGParagraphContainerContainer()
        {
            // Items must exist before any property or clone touches it; CloneTo clears and fills
            // it.
            this.Items = new ObservableCollection<NGParagraphContainer>();
            this.IsOpen = true;
            // Each new container gets its own UID; CloneTo does not copy the UID, so a clone keeps
            // the one made here.
            this.UID = NG.CreateLocalUIDLong();
            this.UseLocalSettings = false;
            this.Caption = "";
            this.Level = 2;
            this.CaptionAlign = NGPluginParagraph.CaptionAligns.Default;
            this.CaptionColor = Colors.Transparent;
            // MinValue for both dates makes TimedVisibility false on a new container.
            this.VisibleFrom = DateTime.MinValue;
            this.VisibleTo = DateTime.MinValue;
            this.Hide = false;
        }

        /// <summary>
        /// erstellt eine Kopie
        /// </summary>
        /// <param name="clone">Zielinstanz (wird erzeugt)</param>
        public virtual void CloneTo(NGParagraphContainerContainer clone)
        {
            // UID and UseLocalSettings are not copied here; the subclass Clone methods copy
            // UseLocalSettings themselves.
            clone.IsOpen = this.IsOpen;
            clone.Caption = this.Caption;
            clone.Level = this.Level;
            clone.CaptionAlign = this.CaptionAlign;
            clone.CaptionColor = this.CaptionColor;
            clone.VisibleFrom = this.VisibleFrom;
            clone.VisibleTo = this.VisibleTo;
            clone.Hide = this.Hide;
            // Clears the target first so existing children are not kept alongside the copies.
            clone.Items.Clear();
            foreach (NGParagraphContainer item in Items)
            {
                // Each child is cloned, so the copy shares no item instances with the source.
                clone.Items.Add(item.Clone());
            }
        }

        /// <summary>
        /// Subclasses override this to create their own type; calling CloneTo on a base instance
        /// copies no settings object.
        /// </summary>
        public virtual NGParagraphContainerContainer Clone()
        {
            NGParagraphContainerContainer clone = new NGParagraphContainerContainer();
            this.CloneTo(clone);
            return clone;
        }

        /// <summary>
        /// Event oPropertyChangedEvents
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// löst das PropertyChangedEvent aus
        /// </summary>
        /// <param name="propertyName">Name der Proeprty mit der Änderung</param>
        public void OnPropertyChanged(string propertyName)
        {
            // Skips raising when no handler is attached.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

    }
}
