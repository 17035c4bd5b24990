/*
 * Shows advanced properties as a list grouped by category, built from definition categories plus a
 * string dictionary of stored values keyed by definition id. Setting either the categories or the
 * AdvancedProperties dictionary rebuilds Items through UpdateItems, which waits until both are
 * present. Reading AdvancedProperties refills that same dictionary from the items, keeping only
 * values that differ from their defaults. The template selector picks the editor template for each
 * item by its property subtype.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.Windows.Data;
using System.ComponentModel;

namespace ZalvaRo.UI
{
    public partial class EditorAdvancedProperties : UserControl
    {
        public static readonly DependencyProperty ItemsProperty = DependencyProperty.Register("Items", typeof(ObservableCollection<NGAdvancedProperty>), typeof(EditorAdvancedProperties), new UIPropertyMetadata(null));
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(EditorAdvancedProperties), new UIPropertyMetadata(null));

        /// <summary>
        /// The change callback rebuilds the list whenever the categories object is replaced;
        /// assigning null leaves Items untouched because UpdateItems returns early.
        /// </summary>
        public static readonly DependencyProperty AdvancedPropertyDefinitionCategoriesProperty =
            DependencyProperty.Register("AdvancedPropertyDefinitionCategories", typeof(NGAdvancedPropertyDefinitionCategories), typeof(EditorAdvancedProperties),
                new UIPropertyMetadata(null,
                    delegate (DependencyObject s, DependencyPropertyChangedEventArgs e) {
                        ((EditorAdvancedProperties)s).UpdateItems();
                    }));

        public ObservableCollection<NGAdvancedProperty> Items { get { return (ObservableCollection<NGAdvancedProperty>)GetValue(ItemsProperty); } set { SetValue(ItemsProperty, value); } }

        /// <summary>
        /// Holds the reference last given to the AdvancedProperties setter, not a copy, so the
        /// getter rewrites the caller's own dictionary; it must be assigned before the getter is
        /// read.
        /// </summary>
        Dictionary<string, string> advancedProperties;

        public Dictionary<string, string> AdvancedProperties
        {
            get
            {
                // Clearing first drops ids that no current item carries and values reset to
                // default, e.g. {"a":"1","x":"2"} with only "a" defined and changed yields just
                // "a".
                advancedProperties.Clear();

                // Only items whose definition id appears in the current categories are written, so
                // the result follows the definitions rather than the raw item list.
                foreach (var category in AdvancedPropertyDefinitionCategories)
                    foreach (var definition in category.Items)
                        foreach (var p in Items)
                            if (p.Definition.Id == definition.Id)
								// skip storing it if it is default
								if (! p.HasDefaultValue)
									advancedProperties[p.Definition.Id] = p.ValueAsString;

                return advancedProperties;
            }

            set
            {
                advancedProperties = value;
                UpdateItems();
            }
        }

        public NGSession Session { get { return (NGSession)GetValue(SessionProperty); } set { SetValue(SessionProperty, value); } }
        public NGAdvancedPropertyDefinitionCategories AdvancedPropertyDefinitionCategories { get { return (NGAdvancedPropertyDefinitionCategories)GetValue(AdvancedPropertyDefinitionCategoriesProperty); } set { SetValue(AdvancedPropertyDefinitionCategoriesProperty, value); } }

        /// <summary>
        /// Items exists from construction, grouped by its "Category" property so the list can show
        /// category headers.
        /// </summary>
        public EditorAdvancedProperties()
        {
            InitializeComponent();

            // instantiate
            Items = new ObservableCollection<NGAdvancedProperty>();

            (CollectionViewSource.GetDefaultView(Items) as CollectionView).GroupDescriptions.Add(new PropertyGroupDescription("Category"));
        }

        /// <summary>
        /// Replaces every item, discarding unsaved edits, so it runs only when the categories or
        /// the dictionary are newly assigned.
        /// </summary>
        void UpdateItems()
        {
            // Either input may arrive first; the first assignment returns here and the second one
            // builds the list.
            if (null == AdvancedPropertyDefinitionCategories)
                return;
            if (null == advancedProperties)
                return;

            // fill
            Items.Clear();
            // Each definition gets a new property object tagged with its category caption, and a
            // definition with no stored value receives null.
            foreach (var category in AdvancedPropertyDefinitionCategories)
                foreach (var definition in category.Items)
                    Items.Add(
                        NGAdvancedProperty.Create(
                            definition,
                            category.Caption,
                            advancedProperties.ContainsKey(definition.Id) ? advancedProperties[definition.Id] : null));
        }

        /// <summary>
        /// The clicked button's Tag must hold the row's property object for the reset to reach it.
        /// </summary>
        private void buttonReset_Click(object sender, RoutedEventArgs e)
        {
            (((Button)sender).Tag as NGAdvancedProperty).ResetToDefault();
        }

		/// <summary>
		/// Resets every listed property; a later read of AdvancedProperties then omits any property
		/// that now reports its default value.
		/// </summary>
		internal void ResetAll()
		{
            foreach (var prop in Items)
                prop.ResetToDefault();
		}
	}





    public class EditorAdvancedPropertiesDataTemplatesSelector : DataTemplateSelector
    {
        /// <summary>
        /// Each subtype maps to a template resource looked up from the container; a type not listed
        /// returns null.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            FrameworkElement layout = container as FrameworkElement;
            if (item is NGAdvancedPropertyString)
                return layout.FindResource("templateString") as DataTemplate;
            if (item is NGAdvancedPropertyInt)
                return layout.FindResource("templateInt") as DataTemplate;
            if (item is NGAdvancedPropertyFloat)
                return layout.FindResource("templateFloat") as DataTemplate;
            if (item is NGAdvancedPropertyBool)
                return layout.FindResource("templateBool") as DataTemplate;
            if (item is NGAdvancedPropertySelect)
                return layout.FindResource("templateSelect") as DataTemplate;
            if (item is NGAdvancedPropertyColor)
                return layout.FindResource("templateColor") as DataTemplate;
            if (item is NGAdvancedPropertyPicture)
                return layout.FindResource("templatePicture") as DataTemplate;
            if (item is NGAdvancedPropertyDownload)
                return layout.FindResource("templateDownload") as DataTemplate;
            if (item is NGAdvancedPropertyPage)
                return layout.FindResource("templatePage") as DataTemplate;
            if (item is NGAdvancedPropertyTopic)
                return layout.FindResource("templateTopic") as DataTemplate;
            return null;
        }
    }
}
