/*
 * Renders the current eyecatcher value on a Stage and re-parses the property value whenever it
 * changes or the control is resized. The constructor gives the session to the stage before the
 * first Update sets Data, because the stage passes the session to the items it creates from Data.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ZalvaRo.UI;

namespace NGPluginEyecatcherPictureTextNS
{
    #region Class PreviewControl

    public partial class PreviewControl : UserControl
    {
        public PropertyItemEyecatcher PropertyItem { get; private set; }
        private NGValuePictureText currentValue;

        public PreviewControl()
        {
            InitializeComponent();
        }

        public PreviewControl(PropertyItemEyecatcher propertyItem): this()
        {
            this.PropertyItem = propertyItem;
            stage.Session = propertyItem.Session;
            propertyItem.ValueChanged += new PropertyItem.ValueChangedDelegate(propertyItem_ValueChanged);
            Update();
        }

        private void propertyItem_ValueChanged(PropertyItem changedItem)
        {
            Update();
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            Update();
        }

        private void Update()
        {
            if (PropertyItem.Value.StartsWith("NGPluginEyecatcherPictureText"))
            {
                currentValue = new NGValuePictureText(PropertyItem.Value);
                stage.Scale = currentValue.Scale;
                // The stage width follows the control's actual width, cut to an int; for example,
                // 412.7 becomes 412.
                stage.StageWidth = (int)this.ActualWidth;
                stage.PictureUID = currentValue.PictureUID;
                stage.Data = currentValue.Data;
            }
        }
    }
    #endregion
}
