using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
    /// <summary>
    /// edit grants
    /// </summary>
    public partial class EditorGrants : UserControl
	{
		#region Public properties

		/// <summary>
		/// access to all grants
		/// </summary>
		public Dictionary<NGObject.GrantAction,Dictionary<string,NGObject.GrantAccess>> Grants
		{
			// Passes straight through to the grants panel, which holds the data. There is no copy
			// here.
			get {return panelGrants.Grants;}
			set {panelGrants.Grants=value;}
		}

		/// <summary>
		/// get/set the owner
		/// </summary>
		public string Owner
		{
			// Owner and OwnerGroup are UIDs held by the info labels. Setting one only changes
			// which user or group the label shows.
			get {return infoLabelOwner.ObjectUID;}
			set {infoLabelOwner.ObjectUID=value;}
		}
		
		/// <summary>
		/// get/set the owning group
		/// </summary>
		public string OwnerGroup
		{
			get {return infoLabelOwnerGroup.ObjectUID;}
			set {infoLabelOwnerGroup.ObjectUID=value;}
		}

		#region Session

		/// <summary>
		/// Identifies the Session dependency property.
		/// </summary>
		public static readonly DependencyProperty SessionProperty = DependencyProperty.Register ("Session",
			typeof(NGSession),typeof(EditorGrants),
				new UIPropertyMetadata (null));
		/// <summary>
		/// access to the sess property
		/// </summary>
		[System.ComponentModel.Category ("Common Properties")]
		public NGSession Session
		{
			get { return(NGSession)GetValue (SessionProperty); }
			set { SetValue (SessionProperty,value); }
		}

		#endregion

		#endregion

		#region Construction and destruction

		/// <summary>
		/// default constructor
		/// </summary>
		public EditorGrants()
		{
			this.InitializeComponent();
		}

        #endregion

        /// <summary>
        /// Makes the signed-in user and that user's main group the owners. Session must be set
        /// before this button is used, or the access throws.
        /// </summary>
        private void buttonChangeOwner_Click(object sender, RoutedEventArgs e)
        {
            infoLabelOwner.ObjectUID = Session.UserUID;
            infoLabelOwnerGroup.ObjectUID = Session.MainGroupUID;
        }
    }

}
