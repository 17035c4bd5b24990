/*
 * Shows the name and kind of the user or group whose ObjectUID is set, looking it up in the
 * session's loaded groups and users. Setting Session attaches weak listeners to both controllers
 * and queues a group load. A successful group load queues a user load, and a successful user load
 * sets the Normal state and fills the label. LoadState decides which of the four labels is
 * visible. An ObjectUID change redraws only once the state is Normal.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
	/// <summary>
	/// Interaction Logic for InfoLabelUserOrGroup.xaml
	/// </summary>
	public partial class InfoLabelUserOrGroup : IWeakEventListener
	{
		/// <summary>
		/// Backing field for LoadState, written only through its setter so label visibility stays
		/// in step with it.
		/// </summary>
		private NGObject.LoadStates loadState;

		/// <summary>
		/// Defaults to an empty string, which WriteToControls shows as Undefined.
		/// </summary>
		public static readonly DependencyProperty ObjectUIDProperty = DependencyProperty.Register("ObjectUID", typeof (string), typeof (InfoLabelUserOrGroup), new UIPropertyMetadata("", (s, e) => ((InfoLabelUserOrGroup) s).OnObjectUIDChanged((string)e.NewValue)));

		[Category("Common Properties")]
		public string ObjectUID {
			get { return (string) GetValue(ObjectUIDProperty); }
			set { SetValue(ObjectUIDProperty, value); }
		}

		/// <summary>
		/// The callback receives both the old and the new session so listeners can move from one to
		/// the other.
		/// </summary>
		public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(InfoLabelUserOrGroup), new UIPropertyMetadata(null, (s,e)=>((InfoLabelUserOrGroup)s).OnSessionChanged((NGSession)e.OldValue, (NGSession)e.NewValue)));

		[Category("Common Properties")]
		public NGSession Session {
			get { return (NGSession) GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}

		/// <summary>
		/// The order matters: detach from the old session, attach to the new, then queue the group
		/// load. The user load is chained from OnGroupsLoadAllSuccess. A null new session leaves
		/// the control with no listeners and starts no load.
		/// </summary>
		private void OnSessionChanged(NGSession oldSession, NGSession session)
		{
			if (oldSession != null) {
				//Detach old events
				DetachEvents(oldSession);
			}

			if (session == null) {
				return;
			}

			//Attach new events
			AttachEvents(session);

			//set property
			Session = session;

			//Load data
			Session.GroupController.QueueLoadAll(false);
		}

		/// <summary>
		/// Removes all six listeners that AttachEvents adds: started, success and error for each of
		/// the group and user controllers.
		/// </summary>
		private void DetachEvents(NGSession session)
		{
			LoadAllStartedEventManager<NGGroup>.RemoveListener(session.GroupController, this);
			LoadAllSuccessEventManager<NGGroup>.RemoveListener(session.GroupController, this);
			LoadAllErrorEventManager<NGGroup>.RemoveListener(session.GroupController, this);

			LoadAllStartedEventManager<NGUser>.RemoveListener(session.UserController, this);
			LoadAllSuccessEventManager<NGUser>.RemoveListener(session.UserController, this);
			LoadAllErrorEventManager<NGUser>.RemoveListener(session.UserController, this);
		}

		/// <summary>
		/// Weak event managers are used so the controllers do not keep this control alive through
		/// its handlers.
		/// </summary>
		private void AttachEvents(NGSession session)
		{
			LoadAllStartedEventManager<NGGroup>.AddListener(session.GroupController, this);
			LoadAllSuccessEventManager<NGGroup>.AddListener(session.GroupController, this);
			LoadAllErrorEventManager<NGGroup>.AddListener(session.GroupController, this);

			LoadAllStartedEventManager<NGUser>.AddListener(session.UserController, this);
			LoadAllSuccessEventManager<NGUser>.AddListener(session.UserController, this);
			LoadAllErrorEventManager<NGUser>.AddListener(session.UserController, this);
		}

		internal void OnGroupsLoadAllStarted()
		{
			LoadState = NGObject.LoadStates.Loading;
		}

		/// <summary>
		/// Loading users only after groups succeed means WriteToControls runs after both lists have
		/// finished loading.
		/// </summary>
		internal void OnGroupsLoadAllSuccess()
		{
			Session.UserController.QueueLoadAll(false);
		}

		internal void OnUsersLoadAllStarted()
		{
			LoadState = NGObject.LoadStates.Loading;
		}

		/// <summary>
		/// Normal is set first so the principal label is visible before its type and caption are
		/// filled.
		/// </summary>
		internal void OnUsersLoadAllSuccess()
		{
			LoadState = NGObject.LoadStates.Normal;
			WriteToControls();
		}

		/// <summary>
		/// The exception is not kept; only the error label is shown.
		/// </summary>
		internal void OnLoadAllError(Exception ex)
		{
			LoadState = NGObject.LoadStates.Error;
		}

		/// <summary>
		/// Before the state is Normal nothing is drawn; the current ObjectUID is picked up when the
		/// user load succeeds.
		/// </summary>
		public void OnObjectUIDChanged(string objectUID)
		{
			if (LoadState == NGObject.LoadStates.Normal) {
				WriteToControls();
			}
		}

		public InfoLabelUserOrGroup()
		{
			InitializeComponent();
		}

		private void UserControl_Unloaded(object sender, RoutedEventArgs e)
		{
			if (Session != null) {
				//Detach events
				DetachEvents(Session);
			}
		}

		/// <summary>
		/// Groups are searched before users, so a UID present in both lists shows as Group. An
		/// empty UID gives Undefined, and no match gives NotFound with the caption left as it was.
		/// </summary>
		private void WriteToControls()
		{
			if (ObjectUID == String.Empty) {
				labelSecurityPrincipal.SecurityPrincipalType = LabelSecurityPrincipal.SecurityPrincipalTypes.Undefined;
				return;
			}

			foreach (NGGroup group in Session.GroupController.Items) {
				if (group.ObjectUID == ObjectUID) {
					labelSecurityPrincipal.SecurityPrincipalType = LabelSecurityPrincipal.SecurityPrincipalTypes.Group;
					labelSecurityPrincipal.Caption = group.Name;
					return;
				}
			}
			foreach (NGUser user in Session.UserController.Items) {
				if (user.ObjectUID == ObjectUID) {
					labelSecurityPrincipal.SecurityPrincipalType = LabelSecurityPrincipal.SecurityPrincipalTypes.User;
					labelSecurityPrincipal.Caption = user.Name;
					return;
				}
			}

			labelSecurityPrincipal.SecurityPrincipalType = LabelSecurityPrincipal.SecurityPrincipalTypes.NotFound;



		}

		public NGObject.LoadStates LoadState {
			get {
				return loadState;
			}
			// Each handled state shows exactly one of the four labels; a value with no case
			// changes only the field.
			set {
				loadState = value;
				switch (loadState) {
					case NGObject.LoadStates.Loading:
						waitLabel.Visibility = Visibility.Visible;
						labelAccessDenied.Visibility = Visibility.Hidden;
						labelError.Visibility = Visibility.Hidden;
						labelSecurityPrincipal.Visibility = Visibility.Hidden;
						break;
					case NGObject.LoadStates.Normal:
						waitLabel.Visibility = Visibility.Hidden;
						labelAccessDenied.Visibility = Visibility.Hidden;
						labelError.Visibility = Visibility.Hidden;
						labelSecurityPrincipal.Visibility = Visibility.Visible;
						break;
					case NGObject.LoadStates.Error:
						waitLabel.Visibility = Visibility.Hidden;
						labelAccessDenied.Visibility = Visibility.Hidden;
						labelError.Visibility = Visibility.Visible;
						labelSecurityPrincipal.Visibility = Visibility.Hidden;
						break;
					case NGObject.LoadStates.AccessDenied:
						waitLabel.Visibility = Visibility.Hidden;
						labelAccessDenied.Visibility = Visibility.Visible;
						labelError.Visibility = Visibility.Hidden;
						labelSecurityPrincipal.Visibility = Visibility.Hidden;
						break;
				}
			}
		}

		/// <summary>
		/// Detaching first keeps the listeners from being registered twice when they were already
		/// attached by OnSessionChanged before loading.
		/// </summary>
		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			if (Session != null) {
				DetachEvents(Session);
				AttachEvents(Session);
			}
		}

		/// <summary>
		/// Dispatches on the manager type. Both error managers go to OnLoadAllError after casting
		/// the args to ErrorEventArgs. Returning false tells the weak event manager the event was
		/// not handled.
		/// </summary>
		public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
		{
			if (managerType == typeof(LoadAllStartedEventManager<NGUser>)) {
				OnUsersLoadAllStarted();
				return true;
			}
			
			if (managerType == typeof(LoadAllStartedEventManager<NGGroup>)) {
				OnGroupsLoadAllStarted();
				return true;
			}

			if (managerType == typeof(LoadAllSuccessEventManager<NGUser>)) {
				OnUsersLoadAllSuccess();
				return true;
			}

			if (managerType == typeof(LoadAllSuccessEventManager<NGGroup>)) {
				OnGroupsLoadAllSuccess();
				return true;
			}

			if (managerType == typeof(LoadAllErrorEventManager<NGUser>)) {
				OnLoadAllError(((ErrorEventArgs) e).Error);
				return true;
			}

			if (managerType == typeof(LoadAllErrorEventManager<NGGroup>)) {
				OnLoadAllError(((ErrorEventArgs) e).Error);
				return true;
			}

			return false;
		}
	}
}
