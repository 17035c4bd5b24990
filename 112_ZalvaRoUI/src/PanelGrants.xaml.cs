/*
 * Edits which security principals (groups and users, keyed by UID) hold which access level for
 * each of five grant actions, each shown in its own sub-panel. Two load states decide what the
 * user sees. One tracks the group and user lists, which are needed to turn UIDs into names. The
 * other tracks the grant data. Setting a session subscribes to weak load events and queues a group
 * load. Group success queues a user load, and user success finally writes the cached grants into
 * the panels. The Grants getter reads the panels back first, so callers get the user's edits.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
	public partial class PanelGrants : IWeakEventListener
	{
		/// <summary>
		/// A new Session value goes to OnSessionChanged, which moves the subscriptions from the old
		/// session to the new one.
		/// </summary>
		public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(PanelGrants), new UIPropertyMetadata(null, delegate(DependencyObject s, DependencyPropertyChangedEventArgs e) { ((PanelGrants)s).OnSessionChanged((NGSession)e.OldValue, (NGSession)e.NewValue); }));
		/// <summary>
		/// State of the group and user lists; WriteGrantsToPanel resolves names from them, so the
		/// panels are only filled or read while this is Normal.
		/// </summary>
		private NGObject.LoadStates loadStateGroupsAndUsers;
		/// <summary>
		/// State of the grant data; it matters only once the groups/users state is Normal.
		/// </summary>
		private NGObject.LoadStates loadStateGrants;
		/// <summary>
		/// Cache keyed by action, then by principal UID; the panels and this cache are synced
		/// through ReadFromControls and WriteToControls.
		/// </summary>
		Dictionary<NGObject.GrantAction, Dictionary<string, NGObject.GrantAccess>> grants = new Dictionary<NGObject.GrantAction, Dictionary<string, NGObject.GrantAccess>>();

		public PanelGrants()
		{
			InitializeComponent();
		}

		public NGObject.LoadStates LoadState
		{
			get { return loadStateChrome.LoadState; }
			set
			{
				loadStateChrome.LoadState = value;
				// Any state other than Normal hides the grants view, leaving loadStateChrome to
				// show the status.
				if (value == NGObject.LoadStates.Normal) scrollViewerGrants.Visibility = System.Windows.Visibility.Visible; else scrollViewerGrants.Visibility = System.Windows.Visibility.Hidden;
			}
		}

		public Dictionary<NGObject.GrantAction, Dictionary<string, NGObject.GrantAccess>> Grants
		{
			get
			{
				// Reads back first so the result includes edits made in the panels, not just the
				// values last written.
				ReadFromControls();
				return grants;
			}
			set
			{
				NGObject.CopyGrants(value, grants);
				// Null marks the grants NotInitialized, and WriteToControls then shows that state
				// instead of the panels.
				loadStateGrants = (value == null) ? NGObject.LoadStates.NotInitialized : NGObject.LoadStates.Normal;
				WriteToControls();
			}
		}

		[System.ComponentModel.Category("Common Properties")]
		public NGSession Session
		{
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}

		public NGObject.LoadStates LoadStateGrants
		{
			get { return loadStateGrants; }
			set
			{
				loadStateGrants = value;
				// Lets a caller show Loading or Error for the grants without supplying data.
				WriteToControls();
			}
		}

		private void OnSessionChanged(NGSession oldSession, NGSession newSession)
		{
			if (oldSession != null)
				DetachEvents(oldSession);
			if (newSession != null)
			{
				AttachEvents(newSession);
				// Set before queueing so that OnGroupsLoadAllSuccess, which acts only while the
				// state is not Normal, goes on to load users.
				loadStateGroupsAndUsers = NGObject.LoadStates.Loading;
				Session.GroupController.QueueLoadAll(false);
			}
		}

		private void DetachEvents(NGSession session)
		{
			LoadAllStartedEventManager<NGGroup>.RemoveListener(session.GroupController, this);
			LoadAllErrorEventManager<NGGroup>.RemoveListener(session.GroupController, this);
			LoadAllSuccessEventManager<NGGroup>.RemoveListener(session.GroupController, this);

			LoadAllStartedEventManager<NGUser>.RemoveListener(session.UserController, this);
			LoadAllErrorEventManager<NGUser>.RemoveListener(session.UserController, this);
			LoadAllSuccessEventManager<NGUser>.RemoveListener(session.UserController, this);
		}

		private void AttachEvents(NGSession session)
		{
			LoadAllStartedEventManager<NGGroup>.AddListener(session.GroupController, this);
			LoadAllErrorEventManager<NGGroup>.AddListener(session.GroupController, this);
			LoadAllSuccessEventManager<NGGroup>.AddListener(session.GroupController, this);

			LoadAllStartedEventManager<NGUser>.AddListener(session.UserController, this);
			LoadAllErrorEventManager<NGUser>.AddListener(session.UserController, this);
			LoadAllSuccessEventManager<NGUser>.AddListener(session.UserController, this);
		}

		/// <summary>
		/// Reads the panels before switching to Loading, because ReadFromControls stops reading
		/// once the state leaves Normal, and later rewrites from the cache would drop those edits.
		/// </summary>
		internal void OnGroupsLoadAllStarted()
		{
			// записать реальные (не пустые) значения в панели:
			ReadFromControls();

			// перевести панели в состояние "грузим всё":
			loadStateGroupsAndUsers = NGObject.LoadStates.Loading;
			WriteToControls();
		}

		internal void OnGroupsLoadAllSuccess()
		{
			// запустить загрузку пользователей:
			if (loadStateGroupsAndUsers != NGObject.LoadStates.Normal)
			{
				// The chain continues in OnUsersLoadAllSuccess, which sets the state to Normal.
				Session.UserController.QueueLoadAll(false);

				// перевести панели опять в состояние "грузим всё":
				WriteToControls();
			}
		}

		internal void OnUsersLoadAllStarted()
		{
			// записать реальные (не пустые) значения в панели:
			ReadFromControls();

			// перевести панели в состояние "грузим всё":
			loadStateGroupsAndUsers = NGObject.LoadStates.Loading;
			WriteToControls();
		}

		internal void OnUsersLoadAllSuccess()
		{
			// Skipped when already Normal, so the panels are not rebuilt from the cache over edits
			// that were not read back.
			if (loadStateGroupsAndUsers != NGObject.LoadStates.Normal)
			{
				loadStateGroupsAndUsers = NGObject.LoadStates.Normal;
				WriteToControls();
			}
		}

		/// <summary>
		/// Group and user load errors both end here.
		/// </summary>
		internal void OnLoadAllError(Exception ex)
		{
			// перевести панели в состояние "ошибка":
			loadStateGroupsAndUsers = NGObject.LoadStates.Error;
			WriteToControls();
		}

		/// <summary>
		/// The groups/users state wins unless it is Normal. Example: groups/users Loading with
		/// grants Normal shows Loading; groups/users Normal with grants NotInitialized shows
		/// NotInitialized; both Normal fills the panels.
		/// </summary>
		private void WriteToControls()
		{
			if (loadStateGroupsAndUsers == NGObject.LoadStates.Normal)
			{
				if (loadStateGrants == NGObject.LoadStates.Normal)
				{
					LoadState = NGObject.LoadStates.Normal;
					WriteGrantsToControls();
				}
				else
				{
					LoadState = loadStateGrants;
				}
			}
			else
			{
				LoadState = loadStateGroupsAndUsers;
			}
		}

		private void ReadFromControls()
		{
			if (loadStateGroupsAndUsers == NGObject.LoadStates.Normal)
				ReadGrantsFromControls();
		}

		private void ReadGrantsFromControls()
		{
			// Each action entry is replaced by a fresh dictionary built from its panel.
			grants[NGObject.GrantAction.View] = ReadGrantsFromPanel(panelGrantsView);
			grants[NGObject.GrantAction.Modify] = ReadGrantsFromPanel(panelGrantsModify);
			grants[NGObject.GrantAction.Add] = ReadGrantsFromPanel(panelGrantsAdd);
			grants[NGObject.GrantAction.Delete] = ReadGrantsFromPanel(panelGrantsDelete);
			grants[NGObject.GrantAction.Admin] = ReadGrantsFromPanel(panelGrantsAdmin);
		}

		private Dictionary<string, NGObject.GrantAccess> ReadGrantsFromPanel(PanelGrantsForAction panelGrants)
		{
			Dictionary<string, NGObject.GrantAccess> gs = new Dictionary<string, NGObject.GrantAccess>();
			foreach (NGGrant g in panelGrants.listBoxGrants.Items)
				gs[g.ObjectUID] = g.Access;
			return gs;
		}

		private void WriteGrantsToControls()
		{
			WriteGrantsToPanel(grants[NGObject.GrantAction.View], panelGrantsView);
			WriteGrantsToPanel(grants[NGObject.GrantAction.Modify], panelGrantsModify);
			WriteGrantsToPanel(grants[NGObject.GrantAction.Add], panelGrantsAdd);
			WriteGrantsToPanel(grants[NGObject.GrantAction.Delete], panelGrantsDelete);
			WriteGrantsToPanel(grants[NGObject.GrantAction.Admin], panelGrantsAdmin);
		}

		private void WriteGrantsToPanel(Dictionary<string, NGObject.GrantAccess> grants, PanelGrantsForAction panelGrants)
		{
			// Each panel is rebuilt from scratch from the cache.
			panelGrants.Grants.Clear();
			foreach (KeyValuePair<string, NGObject.GrantAccess> g in grants)
			{
				// A UID found in neither list stays NotFound, with an empty name and grantable.
				LabelSecurityPrincipal.SecurityPrincipalTypes spt = LabelSecurityPrincipal.SecurityPrincipalTypes.NotFound;
				string spName = "";
				bool preventGrant = false;
				foreach (NGGroup g2 in Session.GroupController.Items)
				{
					if (g2.ObjectUID == g.Key)
					{
						spt = LabelSecurityPrincipal.SecurityPrincipalTypes.Group;
						spName = g2.Name;
						preventGrant = g2.PreventGrant;
					}
				}
				// Users are scanned after groups, so a UID matching both ends up typed as a user.
				foreach (NGUser u in Session.UserController.Items)
				{
					if (u.ObjectUID == g.Key)
					{
						spt = LabelSecurityPrincipal.SecurityPrincipalTypes.User;
						spName = u.Name;
						preventGrant = u.PreventGrant;
					}
				}
				// The grant is marked grantable unless the matched principal has PreventGrant.
				panelGrants.Grants.Add(new NGGrant(spName, spt, g.Value, g.Key, !preventGrant, panelGrants.Action));
			}
		}

		private void UserControl_Unloaded(object sender, RoutedEventArgs e)
		{
			// Unloading stops the weak managers delivering events to this panel; Loaded
			// reattaches.
			if (Session != null)
				DetachEvents(Session);
		}

		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			if (Session != null)
			{
				// Detaching first keeps a repeated Loaded from registering the listener twice.
				DetachEvents(Session);
				AttachEvents(Session);
			}
		}

		/// <summary>
		/// Routes weak events by manager type; returning false tells the manager that the event was
		/// not handled here.
		/// </summary>
		public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
		{
			if (managerType == typeof(LoadAllStartedEventManager<NGGroup>))
			{
				OnGroupsLoadAllStarted();
				return true;
			}
			if (managerType == typeof(LoadAllStartedEventManager<NGUser>))
			{
				OnUsersLoadAllStarted();
				return true;
			}
			if (managerType == typeof(LoadAllSuccessEventManager<NGGroup>))
			{
				OnGroupsLoadAllSuccess();
				return true;
			}
			if (managerType == typeof(LoadAllSuccessEventManager<NGUser>))
			{
				OnUsersLoadAllSuccess();
				return true;
			}
			if (managerType == typeof(LoadAllErrorEventManager<NGGroup>))
			{
				OnLoadAllError(((ErrorEventArgs)e).Error);
				return true;
			}
			if (managerType == typeof(LoadAllErrorEventManager<NGUser>))
			{
				OnLoadAllError(((ErrorEventArgs)e).Error);
				return true;
			}
			return false;
		}
	}
}
