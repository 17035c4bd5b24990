/*
 * A TextBlock that shows an estimated time remaining, built from localized word properties. The
 * caller calls Start to record the start time, then sets Progress as a fraction where 1 means
 * done. Every few Progress changes, the elapsed time is extrapolated into EstimatedTimeRemaining.
 * Setting that property, or any text property, rebuilds Text.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace LegacyImporter
{
	public class TextBlockEstimatedTimeRemaining : System.Windows.Controls.TextBlock, INotifyPropertyChanged
	{
		string textHour;
		string textHours;
		string textMinute;
		string textMinutes;
		string textSeconds;
		string textRemaining;
		string textFew;

		TimeSpan etr;
		DateTime startTime;
		double progress;
		/// <summary>
		/// Counts Progress changes so the estimate is not recomputed on every change. From -30, the
		/// first estimate comes after 41 changes and each later one after 11.
		/// </summary>
		int progressProhibitor = -30;

		[Category("Common Properties")]
		public string TextHour
		{
			get { return textHour; }
			set
			{
				if (value != textHour)
				{
					textHour = value;

					OnPropertyChanged("TextHour");
					UpdateText();
				}
			}
		}

		[Category("Common Properties")]
		public string TextFew
		{
			get { return textFew; }
			set
			{
				if (value != textFew)
				{
					textFew = value;

					OnPropertyChanged("TextFew");
					UpdateText();
				}
			}
		}

		[Category("Common Properties")]
		public string TextHours
		{
			get { return textHours; }
			set
			{
				if (value != textHours)
				{
					textHours = value;

					OnPropertyChanged("TextHours");
					UpdateText();
				}
			}
		}

		[Category("Common Properties")]
		public string TextMinute
		{
			get { return textMinute; }
			set
			{
				if (value != textMinute)
				{
					textMinute = value;

					OnPropertyChanged("TextMinute");
					UpdateText();
				}
			}
		}

		[Category("Common Properties")]
		public string TextMinutes
		{
			get { return textMinutes; }
			set
			{
				if (value != textMinutes)
				{
					textMinutes = value;

					OnPropertyChanged("TextMinutes");
					UpdateText();
				}
			}
		}

		[Category("Common Properties")]
		public string TextSeconds
		{
			get { return textSeconds; }
			set
			{
				if (value != textSeconds)
				{
					textSeconds = value;

					OnPropertyChanged("TextSeconds");
					UpdateText();
				}
			}
		}

		[Category("Common Properties")]
		public string TextRemaining
		{
			get { return textRemaining; }
			set
			{
				if (value != textRemaining)
				{
					textRemaining = value;

					OnPropertyChanged("TextRemaining");
					UpdateText();
				}
			}
		}

		[Category("Common Properties")]
		public TimeSpan EstimatedTimeRemaining
		{
			get { return etr; }
			set
			{
				if (value != etr)
				{
					etr = value;

					OnPropertyChanged("EstimatedTimeRemaining");
					UpdateText();
				}
			}
		}

		[Category("Common Properties")]
		public double Progress
		{
			get { return progress; }
			set
			{
				if (progress != value)
				{
					progress = value;

					// The estimate is recomputed only once the counter passes 10, after which the
					// counter restarts at 0.
					progressProhibitor ++;
					if (progressProhibitor > 10)
					{
						UpdateEstimatedTimeRemaining();

						progressProhibitor = 0;
					}
				}
			}
		}

		public DateTime StartTime
		{
			get { return startTime; }
			private set
			{
				if (startTime != value)
				{
					startTime = value;

					// A new start time clears the old estimate, which also empties Text.
					EstimatedTimeRemaining = new TimeSpan();

					OnPropertyChanged("StartTime");
				}
			}
		}

		public TextBlockEstimatedTimeRemaining()
		{
			progress = 0;
			etr = new TimeSpan();
			startTime = DateTime.MinValue;
		}

		public void Start()
		{
			StartTime = DateTime.Now;
			// The counter resets so early, noisy progress values do not produce an estimate right
			// after the start.
			progressProhibitor = -30;
		}

		/// <summary>
		/// Updates the ETR based on the progress, if progress changed
		/// </summary>
		private void UpdateEstimatedTimeRemaining()
		{
			// Zero or negative progress gives no basis for a rate, so the estimate is cleared
			// instead of dividing by it.
			if (progress <= 0)
			{
				EstimatedTimeRemaining = new TimeSpan();
				return;
			}

			TimeSpan elapsed = DateTime.Now - StartTime;
			// Assumes a constant rate: with 60 s elapsed at progress 0.25, the total is 240 s and
			// 180 s remain.
			EstimatedTimeRemaining = TimeSpan.FromSeconds((elapsed.TotalSeconds / progress) * (1 - progress));
		}

		/// <summary>
		/// Updates the Text
		/// </summary>
		private void UpdateText()
		{
			Text = BuildText();
		}

		private string BuildText()
		{
			// A zero or negative estimate shows no text at all.
			if (EstimatedTimeRemaining <= new TimeSpan()) return "";

			// Round the seconds down to whole tens.
			int seconds = EstimatedTimeRemaining.Seconds / 10 * 10;

			// If less than ten seconds remain, for example 9 s, the text reads the TextFew word,
			// then TextSeconds and TextRemaining.
			if (seconds == 0 && EstimatedTimeRemaining.Minutes == 0 && EstimatedTimeRemaining.Hours == 0) return string.Format("{0} {1} {2}", textFew, TextSeconds, TextRemaining);

			StringBuilder sb = new StringBuilder();
			// Minutes are shown whenever hours are, even when zero. For example, 1 h 5 min 37 s
			// becomes "1" TextHour, "5" TextMinutes, then "30" TextSeconds TextRemaining.
			if (EstimatedTimeRemaining.Hours > 0) sb.AppendFormat("{0} {1}, ", EstimatedTimeRemaining.Hours, EstimatedTimeRemaining.Hours == 1 ? TextHour : TextHours);
			if (EstimatedTimeRemaining.Minutes > 0 || EstimatedTimeRemaining.Hours > 0) sb.AppendFormat("{0} {1}, ", EstimatedTimeRemaining.Minutes, EstimatedTimeRemaining.Minutes == 1 ? TextMinute : TextMinutes);
			sb.AppendFormat("{0} {1} {2}", seconds, TextSeconds, TextRemaining);

			return sb.ToString();
		}

		private void OnPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		public event PropertyChangedEventHandler PropertyChanged;
	}
}
