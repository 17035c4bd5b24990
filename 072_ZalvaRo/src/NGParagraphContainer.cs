/*
 * Holds a captioned, collapsible group of NGPluginParagraph items with a visibility time window
 * and a hide flag. Setting VisibleFrom, VisibleTo or Hide also raises PropertyChanged for the
 * derived TimedVisibility, so bindings to it refresh. Clone creates a new container and CloneTo
 * copies state onto it; subclasses override Clone to keep their own type.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.ComponentModel;

namespace ZalvaRo
{
	public class NGParagraphContainer : INotifyPropertyChanged
	{
		string caption;

		DateTime visibleFrom;
		DateTime visibleTo;
		bool hide;

		public string Caption
		{
			get { return caption; }
			set { caption = value; OnPropertyChanged(nameof(Caption)); }
		}

		public DateTime VisibleFrom
		{
			get { return visibleFrom; }
			set { if (visibleFrom != value) { visibleFrom = value; OnPropertyChanged(nameof(VisibleFrom)); OnPropertyChanged(nameof(TimedVisibility)); } }
		}

		public DateTime VisibleTo
		{
			get { return visibleTo; }
			set { if (visibleTo != value) { visibleTo = value; OnPropertyChanged(nameof(VisibleTo)); OnPropertyChanged(nameof(TimedVisibility)); } }
		}

		public bool Hide
		{
			get { return hide; }
			set { if (hide != value) { hide = value; OnPropertyChanged(nameof(Hide)); OnPropertyChanged(nameof(TimedVisibility)); } }
		}

		public bool TimedVisibility
		{
			// True when at least one bound differs from DateTime.MinValue and the container is not
			// hidden. For example, VisibleFrom set with Hide false gives true, while both bounds
			// at MinValue gives false.
			get { return (visibleFrom != DateTime.MinValue || visibleTo != DateTime.MinValue) && !hide; }
		}

		public bool IsOpen { get; set; }

		public string UID { get; set; }

		public ObservableCollection<NGPluginParagraph> Items { get; set; }

		public NGParagraphContainer()
		{
			Items = new ObservableCollection<NGPluginParagraph>();
			Caption = "";
			IsOpen = true;
			UID = NG.CreateLocalUIDLong();

			// Visibility
			VisibleFrom = DateTime.MinValue;
			VisibleTo = DateTime.MinValue;
			Hide = false;
		}

		public void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Copies caption, open state, time window, hide flag and item references, but not UID, so
		/// the clone keeps its own generated UID. The clone's Items list holds the same paragraph
		/// objects, not copies.
		/// </summary>
		public virtual void CloneTo(NGParagraphContainer clone)
		{
			clone.Caption = Caption;
			clone.IsOpen = IsOpen;
			// Visibility
			clone.VisibleFrom = VisibleFrom;
			clone.VisibleTo = VisibleTo;
			clone.Hide = Hide;
			clone.Items.Clear();

			foreach (var paragraph in Items)
			{
				clone.Items.Add(paragraph);
			}

		}

		public virtual NGParagraphContainer Clone()
		{
			NGParagraphContainer clone = new NGParagraphContainer();
			CloneTo(clone);
			return clone;
		}

	}

}
