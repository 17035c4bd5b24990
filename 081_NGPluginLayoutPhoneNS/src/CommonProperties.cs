/*
 * Holds the common settings that every phone layout carries: resolution, background and padding.
 * Each is a property item built in the constructor with a default value and a callback. The
 * callback sends every item's value change on through this object's single ValueChanged event. The
 * session is a WPF dependency property, so it can be set or bound from the outside.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginLayoutPhoneNS
{
    #region Class CommonProperties
	public class CommonProperties : DependencyObject, IPropertyItemContainer
	{
		//---------------------------------------------------------
        #region Member variables, properties and events
        public readonly static DependencyProperty SessionProperty =
            DependencyProperty.Register("Session",
            typeof(NGSession),
            typeof(CommonProperties),
            new UIPropertyMetadata(null));
                
        /// <summary>
        /// Filled once in the constructor. Its order (resolution, background, padding) is the order
        /// callers get from PropertyItems.
        /// </summary>
        private List<PropertyItem> propertyItems;
        private PluginResources pluginResources = new PluginResources();
		#endregion
		
		
		//---------------------------------------------------------
        #region Construction and Inialization
        public CommonProperties(NGSession session)
        {
            // The container starts out unselected.
            this.IsSelected = Selectable.Types.None;
            this.propertyItems = new List<PropertyItem>();

            // The background defaults to solid white. Like the other two items, it gets
            // HandleValueChanged as its callback, so any edit reaches ValueChanged subscribers.
            this.PropertyItemBackground = new PropertyItemBackground("backgroundmain", pluginResources["background"] as string, pluginResources["categoryCommon"] as string, NGBackground.CreateSolidColor(Colors.White), HandleValueChanged, this, false, true);
            this.PropertyItemPadding = new PropertyItemMargin("paddingmain", pluginResources["padding"] as string, pluginResources["categoryCommon"] as string, new NGMargin(0), HandleValueChanged);
            // The resolution item starts at 480.
            this.PropertyItemResolution = new PropertyItemResolution("resolution", pluginResources["resolution"] as string, pluginResources["categoryCommon"] as string, 480, HandleValueChanged);

            // The order of these Add calls decides the order of PropertyItems, so resolution comes
            // first even though it is created last.
            this.propertyItems.Add(this.PropertyItemResolution);
            this.propertyItems.Add(this.PropertyItemBackground);
            this.propertyItems.Add(this.PropertyItemPadding);
        }
		#endregion
			
		
		//---------------------------------------------------------
        #region Public Methods
        private Binding createSessionBinding()
        {
            // Builds a binding whose source is this object's own Session dependency property.
            return new Binding("Session") { Source = this };
        }
        #endregion


        //---------------------------------------------------------
        #region Event handlers, and Event raisers
        public event PropertyItem.ValueChangedDelegate ValueChanged;
        
        /// <summary>
        /// Each property item calls this with itself, so a subscriber can tell which of the three
        /// settings changed.
        /// </summary>
        public void HandleValueChanged(PropertyItem item)
        {
            // If nothing has subscribed, the change is dropped without an error.
            if (ValueChanged != null) { ValueChanged(item); }
        }
		#endregion
		
		
		//---------------------------------------------------------
        #region Public properties

        public Selectable.Types IsSelected { get; set; }

        public PropertyItemBackground PropertyItemBackground {get; private set;}
        public PropertyItemMargin PropertyItemPadding { get; private set; }     // margin left/top is padding for layout
        public PropertyItemResolution PropertyItemResolution {get; private set;}

        /// <summary>
        /// Backed by SessionProperty, so its value is null until it is set or bound. The session
        /// passed to the constructor is not assigned here.
        /// </summary>
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        public bool Visible { get { return true; } }
        /// <summary>
        /// Returns the internal list itself, not a copy, so a caller that changes it changes this
        /// container's items.
        /// </summary>
        public List<PropertyItem> PropertyItems { get { return this.propertyItems; } }
        public string Caption { get { return pluginResources["common"] as string; } }
        #endregion
    }
    #endregion

    //=====================================================================
    #region Class Selectable
    public class Selectable
    {
        public enum Types { None, Selected, SelectedPrimary }
    }
    #endregion
}
