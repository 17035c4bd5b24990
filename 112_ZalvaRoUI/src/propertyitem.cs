/*
 * Abstract base for one editable setting that a PropertyGrid can show. Subclasses set id, caption
 * and category in their constructors, create their edit control, and raise ValueChanged through
 * OnValueChanged when their value changes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ZalvaRo.UI
{
	public abstract class PropertyItem : DependencyObject
	{

		public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(PropertyItem), new UIPropertyMetadata(null));

		public delegate void ValueChangedDelegate(PropertyItem changedItem);

		protected Control editControl;

		protected string caption, category, id;

		public abstract Control EditControl { get; }
 
		public abstract void Reset();
		public abstract void CloneFrom(PropertyItem propertyItem);

		public event ValueChangedDelegate ValueChanged;

		public string Caption { get { return (caption); } }
		public string Category { get { return (category); } }
		public string Id { get { return (id); } }
		
		public NGSession Session
		{
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}
		
		protected void OnValueChanged()
		{
			if (ValueChanged != null)
				ValueChanged(this);
		}

		/// <summary>
		/// Binds this item's Session to the Session property of source, so it follows that object's
		/// changes instead of holding a copy.
		/// </summary>
		public void BindSession(DependencyObject source)
		{
			Binding binding = new Binding("Session");
			binding.Source = source;
			BindingOperations.SetBinding(this, PropertyItem.SessionProperty, binding);
		}
	}
}
