/*
 * A control holding a stack of SequenceItem children. When StandardPageId changes, the item with
 * that PageId is promoted from Default to Active, or from End to ActiveEnd. That promotion makes
 * the item load its standard-page state. Session and ParagraphUID are stored without callbacks.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
	/// <summary>
	/// Interaction Logic for ShopSequence.xaml
	/// </summary>
	public partial class ShopSequence : UserControl
	{
		public static readonly DependencyProperty SessionProperty = DependencyProperty.Register(
			"Session",
			typeof(NGSession),
			typeof(ShopSequence),
			new UIPropertyMetadata(null));

		public NGSession Session
		{
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}

		public static readonly DependencyProperty ParagraphUIDProperty = DependencyProperty.Register(
			"ParagraphUID",
			typeof(string),
			typeof(ShopSequence),
			new UIPropertyMetadata(""));

		public string ParagraphUID
		{
			get { return (string)GetValue(ParagraphUIDProperty); }
			set { SetValue(ParagraphUIDProperty, value); }
		}

		public static readonly DependencyProperty StandardPageIdProperty = DependencyProperty.Register(
			"StandardPageId",
			typeof(string),
			typeof(ShopSequence),
			new UIPropertyMetadata(
				"",
				(s, e) => { ((ShopSequence)s).updateStandardPageId(); }));

		public string StandardPageId
		{
			get { return (string)GetValue(StandardPageIdProperty); }
			set { SetValue(StandardPageIdProperty, value); }
		}

		private void updateStandardPageId()
		{
			// The foreach casts each child to SequenceItem, so any other child type throws
			// InvalidCastException.
			foreach(SequenceItem item in stackPanelSequence.Children)
			{
				if(item.PageId == StandardPageId)
				{
					// Items are only ever promoted here. An item made active by an earlier
					// StandardPageId stays active after the id changes.
					if(item.ContainerStyle == SequenceItemContainerStyles.Default)
						item.ContainerStyle = SequenceItemContainerStyles.Active;
					// The two checks run in order, but an item just set to Active fails the End
					// test, so it moves only one step.
					if(item.ContainerStyle == SequenceItemContainerStyles.End)
						item.ContainerStyle = SequenceItemContainerStyles.ActiveEnd;
				}
			}
		}

		public ShopSequence()
		{
			InitializeComponent();
		}
	}
}
