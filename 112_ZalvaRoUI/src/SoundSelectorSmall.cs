using System.Windows;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Small selector for a sound: one of the project's audio downloads, picked and shown like a
    /// DownloadSelectorSmall. SelectedUID is the download's object UID ("" for no sound); every
    /// change of it raises SelectedSoundChanged. Used by the navigation plug-ins' edit panels.
    /// </summary>
    public class SoundSelectorSmall : DownloadSelectorSmall
    {
        public static readonly RoutedEvent SelectedSoundChangedEvent = EventManager.RegisterRoutedEvent("SelectedSoundChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(SoundSelectorSmall));
        public event RoutedEventHandler SelectedSoundChanged { add { AddHandler(SelectedSoundChangedEvent, value); } remove { RemoveHandler(SelectedSoundChangedEvent, value); } }

        public SoundSelectorSmall()
        {
            Filter = "Audio (*.mp3;*.ogg;*.wav)|*.mp3;*.ogg;*.wav";
        }

        public string SelectedUID
        {
            get { return ObjectUID; }
            set { ObjectUID = value; }
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == ObjectUIDProperty)
                RaiseEvent(new RoutedEventArgs(SelectedSoundChangedEvent, this));
        }
    }
}
