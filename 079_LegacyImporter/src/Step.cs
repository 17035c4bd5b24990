/*
 * Holds one step's caption and finished flag for data binding. It raises PropertyChanged only when
 * a value actually differs from the stored one.
 */
using System.ComponentModel;

namespace LegacyImporter
{
	public class Step : INotifyPropertyChanged
	{
		private bool finished = false;
		public bool Finished { get { return finished; } set { if (finished != value) { finished = value; OnPropertyChanged("Finished"); } } }

		public event PropertyChangedEventHandler PropertyChanged;
		private string caption = "";
		public string Caption { get { return caption; } set { if (caption != value) { caption = value; OnPropertyChanged("Caption"); } } }

		private void OnPropertyChanged(string propertyName)
		{
			// Nothing is raised when no handler is attached.
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
