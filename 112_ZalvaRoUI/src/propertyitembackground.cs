/*
 * Holds a background setting with its default and the AllowTransparent and AllowStretch flags, and
 * creates a PropertyItemBackgroundControl to edit it. Changes to Value raise ValueChanged, which
 * both the control and the constructor's callback listen to.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
	public class PropertyItemBackground : PropertyItem
	{
		public static readonly DependencyProperty AllowTransparentProperty = DependencyProperty.Register("AllowTransparent", typeof(bool), typeof(PropertyItemBackground), new UIPropertyMetadata(false));
		public static readonly DependencyProperty AllowStretchProperty = DependencyProperty.Register("AllowStretch", typeof(bool), typeof(PropertyItemBackground), new UIPropertyMetadata(false));

		NGBackground value;

		public NGBackground DefaultValue { get; set; }

		public NGBackground Value
		{
			get { return (value); }
			set
			{
				// Equal values raise nothing, so calling Reset when the value is already at its
				// default is silent.
				if (!value.Equals(this.value))
				{
					this.value = value;
					OnValueChanged();
				}
			}
		}

		public bool AllowTransparent
		{
			get { return (bool)GetValue(AllowTransparentProperty); }
			set { SetValue(AllowTransparentProperty, value); }
		}

		public bool AllowStretch
		{
			get { return (bool)GetValue(AllowStretchProperty); }
			set { SetValue(AllowStretchProperty, value); }
		}

		public PropertyItemBackground(string id, string caption, string category, NGBackground defaultValue, PropertyItem.ValueChangedDelegate valueChanged, DependencyObject sessionObject, bool allowTransparent, bool allowStretch)
		{
			this.id = id;
			this.caption = caption;	
			this.category = category;

			this.DefaultValue = defaultValue;
			// Value is set before the callback is subscribed, so the caller's handler is not
			// invoked for the initial default.
			this.Value = defaultValue;
			AllowTransparent = allowTransparent;
			AllowStretch = allowStretch;

			BindSession(sessionObject);

			if (valueChanged != null)
				this.ValueChanged += valueChanged;
		}

		public override Control EditControl
		{
			get
			{
				// Created on first use and then reused, so every caller gets the same control
				// instance.
				if (editControl == null)
					editControl = new PropertyItemBackgroundControl(this);

				return (editControl);
			}
		}

		public override void Reset()
		{
			Value = DefaultValue;
		}

		public override void CloneFrom(PropertyItem propertyItem)
		{
			// Throws InvalidCastException if given a different PropertyItem subclass.
			Value =  ((PropertyItemBackground)propertyItem).Value;
		}
	}
}
