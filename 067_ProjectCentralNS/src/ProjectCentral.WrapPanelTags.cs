/*
 * Shows a comma-separated Tags string as one TagBubble per tag, rebuilding its children whenever
 * Tags changes.
 */
using System;

namespace ProjectCentralNS
{
	public class WrapPanelTags : System.Windows.Controls.WrapPanel
	{
		public string Tags
		{
			get { return (string)GetValue(TagsProperty); }
			set { SetValue(TagsProperty, value); }
		}

		public static readonly System.Windows.DependencyProperty TagsProperty = System.Windows.DependencyProperty.Register("Tags", typeof(string), typeof(WrapPanelTags), new System.Windows.PropertyMetadata("", (s, e) => { ((WrapPanelTags)s).UpdateTags(); }));

		private void UpdateTags()
		{
			Children.Clear();

			// Empty pieces are skipped, so "a,,b," yields two bubbles; spaces stay part of the
			// tag.
			foreach (string tag in Tags.Split(','))
			{
				if (tag != "")
				{
					Children.Add(new TagBubble()
					{
						Text = tag
					});
				}
			}
		}
	}
}
