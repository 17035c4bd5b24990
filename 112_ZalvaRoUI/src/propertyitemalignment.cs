using System.Windows.Controls;


namespace ZalvaRo.UI;

/// <summary>
/// Property item for a typography alignment (0/1/2/3).
/// </summary>
public class PropertyItemAlignment : PropertyItem
{
	/// <summary>
	/// Starts at the enum's zero value before the constructor assigns the default.
	/// </summary>
	private NGPluginTypographySettings.Alignments value;
	/// <summary>
	/// The initial value is saved in as default.
	/// </summary>
	public NGPluginTypographySettings.Alignments DefaultValue
	{
		get;
		set;
	}

	/// <summary>
	/// The value.
	/// </summary>
	public NGPluginTypographySettings.Alignments Value
	{
		get
		{
			return value;
		}
		set
		{
			if (value != this.value)
			{
				this.value = value;
				OnValueChanged();
			}
		}
	}

	/// <summary>
	/// Standard constructor.
	/// </summary>
	/// <param name="id"></param>
	/// <param name="caption"></param>
	/// <param name="category"></param>
	/// <param name="defaultValue"></param>
	/// <param name="valueChanged"></param>
	public PropertyItemAlignment(string id, string caption, string category, NGPluginTypographySettings.Alignments defaultValue, ValueChangedDelegate valueChanged)
	{
		this.id = id;
		this.caption = caption;
		this.category = category;
		DefaultValue = defaultValue;
		// Set after DefaultValue; any handler does not exist yet, so this first assignment raises
		// no callback.
		Value = defaultValue;
		// A null callback is allowed and simply leaves ValueChanged without this handler.
		if (valueChanged != null)
		{
			ValueChanged += valueChanged;
		}
	}

	/// <summary>
	/// The control for editing.
	/// </summary>
	public override Control EditControl
	{
		get
		{
			// Built lazily and cached, so every call returns the same control for this item.
			if (editControl == null)
			{
				editControl = new PropertyItemAlignmentControl(this);
			}
			return editControl;
		}
	}

	/// <summary>
	/// Reset to default value.
	/// </summary>
	public override void Reset()
	{
		// Goes through the Value setter, so a reset raises ValueChanged only when the value
		// actually differs.
		Value = DefaultValue;
	}

	/// <summary>
	/// Clone a given item.
	/// </summary>
	/// <param name="propertyItem"></param>
	public override void CloneFrom(PropertyItem propertyItem)
	{
		// Throws InvalidCastException when the given item is not an alignment item; only the value
		// is copied, not the id, caption or default.
		Value = ((PropertyItemAlignment)propertyItem).Value;
	}
}
