/*
 * Lists every group of the session's group controller as a checkable entry, and exposes a user's
 * member groups and main group through Groups and MainGroup. Both values are cached in fields and
 * only copied to or from the entries while LoadState is Normal. When a load succeeds, the entries
 * are rebuilt from the controller and the cached values are written back onto them. Setting
 * Session moves the weak load listeners and the Items change handler to the new controller and
 * queues a load; Loaded and Unloaded re-attach and detach them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Specialized;

namespace ZalvaRo.UI
{
	public partial class ListBoxMemberGroups : UserControl, IWeakEventListener
	{
		public ListBoxMemberGroups()
		{
            MemberGroups = new ObservableCollection<NGSecurityPrincipalCheckable>();
		    this.InitializeComponent();
		}

        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register(
            "Session", typeof(NGSession), typeof(ListBoxMemberGroups), new UIPropertyMetadata(null,
                (sender, e) => ((ListBoxMemberGroups)sender).OnSessionChanged((NGSession)e.OldValue, (NGSession)e.NewValue)));
        [System.ComponentModel.Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        public event Action<NGObject.LoadStates> LoadStateChanged;

        public ObservableCollection<NGSecurityPrincipalCheckable> MemberGroups { get; set; }
        private NGObject.LoadStates loadState;
        /// <summary>
        /// The state is kept in a field as well as on the chrome, and LoadStateChanged fires on
        /// every set.
        /// </summary>
        public NGObject.LoadStates LoadState
        {
            get { return loadState; }
            set
            {
                loadState = value;
                loadStateChrome.LoadState = value;
                if (LoadStateChanged != null)
                    LoadStateChanged(value);
            }
        }

        private string mainGroup = "";
        /// <summary>
        /// While Normal, reading refreshes the field from the entries. In any other state the
        /// cached value is returned, so a value set during loading is kept until the entries exist.
        /// </summary>
        public string MainGroup
        {
            get
            {
                if (LoadState == NGObject.LoadStates.Normal)
                    ReadMainGroupFromControls();
                return mainGroup;
            }
            set
            {
                mainGroup = value;
                if (LoadState == NGObject.LoadStates.Normal)
                    WriteMainGroupToControls();
            }
        }

        private List<string> groups = new List<string>();
        /// <summary>
        /// Returns the cached list itself, and reading it while Normal clears and refills that
        /// list. A caller holding the list therefore sees it change. The setter also stores the
        /// caller's list, not a copy.
        /// </summary>
        public List<string> Groups
        {
            get
            {
                if (LoadState == NGObject.LoadStates.Normal)
                    ReadGroupsFromControls();
                return groups;
            }
            set
            {
                groups = value;
                if (LoadState == NGObject.LoadStates.Normal)
                    WriteGroupsToControls();
            }
        }

        private void WriteGroupsToControls()
        {
            foreach(NGSecurityPrincipalCheckable checkableGroup in MemberGroups)
                checkableGroup.IsChecked = groups.Contains(checkableGroup.ObjectUID);
        }

        /// <summary>
        /// The result follows the order of MemberGroups, not the order in which the groups were
        /// set.
        /// </summary>
        private void ReadGroupsFromControls()
        {
            groups.Clear();
            foreach (NGSecurityPrincipalCheckable checkableGroup in MemberGroups)
                if (checkableGroup.IsChecked)
                    groups.Add(checkableGroup.ObjectUID);
        }

        private void WriteMainGroupToControls()
        {
            foreach (NGSecurityPrincipalCheckable checkableGroup in MemberGroups)
                checkableGroup.IsDefault = checkableGroup.ObjectUID == mainGroup;
        }

        /// <summary>
        /// If several entries are marked default, the last one wins; if none is, the result is an
        /// empty string.
        /// </summary>
        private void ReadMainGroupFromControls()
        {
            mainGroup = "";
            foreach (NGSecurityPrincipalCheckable checkableGroup in MemberGroups)
                if (checkableGroup.IsDefault)
                    mainGroup = checkableGroup.ObjectUID;
        }

        private void OnSessionChanged(NGSession oldSession, NGSession newSession)
        {
            if (oldSession!=null)
                DetachEvents(oldSession);
            if (newSession!=null)
            {
                AttachEvents(newSession);
                LoadAll(false);
            }
        }

        private void AttachEvents(NGSession session)
        {
            LoadAllStartedEventManager<NGGroup>.AddListener(session.GroupController, this);
            LoadAllSuccessEventManager<NGGroup>.AddListener(session.GroupController, this);
            LoadAllErrorEventManager<NGGroup>.AddListener(session.GroupController, this);
            // This subscription is strong, unlike the weak load listeners, so DetachEvents has to
            // run before the controller stops referencing this control.
            session.GroupController.Items.CollectionChanged += OnGroupsChanged;
        }

        private void DetachEvents(NGSession session)
        {
            LoadAllStartedEventManager<NGGroup>.RemoveListener(session.GroupController, this);
            LoadAllSuccessEventManager<NGGroup>.RemoveListener(session.GroupController, this);
            LoadAllErrorEventManager<NGGroup>.RemoveListener(session.GroupController, this);
            session.GroupController.Items.CollectionChanged -= OnGroupsChanged;
        }

        public void LoadAll(bool forceRefresh)
		{
			if (Session!=null)
				Session.GroupController.QueueLoadAll(forceRefresh);
		}

		/// <summary>
		/// Rebuilds every entry from the controller. Unlike OnLoadAllSuccess, it does not re-apply
		/// the cached groups or main group.
		/// </summary>
		private void OnGroupsChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			MemberGroups.Clear();
			foreach (NGGroup group in Session.GroupController.Items)
				MemberGroups.Add(new NGSecurityPrincipalCheckable(group));
		}
		
		public void OnLoadAllStarted()
		{
			LoadState = NGObject.LoadStates.Loading;
		}

		/// <summary>
		/// The entries are rebuilt first, then the state becomes Normal, then the cached values are
		/// applied. The accessors therefore only start reading the entries once those entries
		/// reflect the cache.
		/// </summary>
		public void OnLoadAllSuccess()
		{
			MemberGroups.Clear();
			foreach (NGGroup group in Session.GroupController.Items)
				MemberGroups.Add(new NGSecurityPrincipalCheckable(group));
			LoadState = NGObject.LoadStates.Normal;
			WriteGroupsToControls();
			WriteMainGroupToControls();
		}

		public void OnLoadAllError(Exception ex)
		{
			LoadState = NGObject.LoadStates.Error;
			loadStateChrome.LoadExpection = ex;
		}

		private void loadStateChrome_RetryClicked()
		{
			LoadAll(true);
		}

		private void InnerListBox_RefreshClicked()
		{
			// Saves the current check marks into the cache before reloading, so the write-back
			// after a successful load restores them. Outside Normal, the cache already holds the
			// latest values.
			if (LoadState == NGObject.LoadStates.Normal)
			{
				ReadMainGroupFromControls();
				ReadGroupsFromControls();
			}
			LoadAll(true);
		}

		private void UserControl_Unloaded(object sender, RoutedEventArgs e)
		{
			if (Session!=null)
				DetachEvents(Session);
		}

		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			if (Session != null)
			{
				DetachEvents(Session);
				AttachEvents(Session);
			}
		}

		/// <summary>
		/// Returns true only for the three group load managers. The error case casts the arguments
		/// to ErrorEventArgs.
		/// </summary>
		public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
		{
			if (managerType == typeof(LoadAllStartedEventManager<NGGroup>))
			{
				OnLoadAllStarted();
				return true;
			}
			if (managerType == typeof(LoadAllSuccessEventManager<NGGroup>))
			{
				OnLoadAllSuccess();
				return true;
			}
			if (managerType == typeof(LoadAllErrorEventManager<NGGroup>))
			{
				OnLoadAllError(((ErrorEventArgs)e).Error);
				return true;
			}
			return false;
		}
	}
}
