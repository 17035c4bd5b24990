/*
 * Edits a project's settings in a tabbed dialog that works both as a step-by-step setup wizard and
 * as a plain editor. The constructor clones the project, and Window_Loaded copies the clone's
 * values into the controls. Accept validates and then writes the control values straight into the
 * original project, after which buttonOK_Click sets the dialog result from
 * editedProject.IsEqual(originalProject). Validation methods run silently to draw the tab check
 * marks, or with messages to switch tabs, focus the offending field and warn. The FTP and database
 * steps upload an embedded PHP probe through the chosen upload connector on a worker thread, fetch
 * it back over the server URL and compare a random token before moving on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;
using SoltaTia;
using NGUpload;
using NGUpload.ConnectorFile;
using NGUpload.ConnectorFTP;
using NGUpload.ConnectorSFTP;
using ZalvaRo;
using ZalvaRo.UI;
using ZalvaRo.UI.Project;

namespace ProjectCentralNS
{
	/// <summary>
	/// Interaction logic for WindowProject.xaml
	/// </summary>
	public partial class WindowProject : Window
	{
		/// <summary>
		/// Each name is used twice: as the suffix of the embedded resource that holds the probe
		/// template, and as the file name the probe is uploaded under and fetched from.
		/// </summary>
		private const string FileFTPTest = "ngftptest.php";
		private const string FileMySQLTest = "ngmysqltest.php";

		/// <summary>
		/// Keys of the replacement dictionary that VerifyProbeFile passes to ParseFilePHP along
		/// with the probe template text, so the uploaded probe carries the database settings and
		/// the random token.
		/// </summary>
		private const string ValueDatabaseHost = "DatabaseHost";
		private const string ValueDatabaseUser = "DatabaseUser";
		private const string ValueDatabasePassword = "DatabasePassword";
		private const string ValueDatabaseSchema = "DatabaseSchema";
		private const string ValueDatabasePort = "DatabasePort";
		private const string ValueDatabaseTablePrefix = "DatabaseTablePrefix";
		private const string ValueDatabaseEngine = "DatabaseEngine";
		private const string ValueProbe = "Probe";
		private const string ValueDatabaseCharset = "Charset";

		/// <summary>
		/// Permission names looked up in App.AppPermissionsController; if either has a current
		/// value above zero, the users advanced expander is shown and joins allExpanders.
		/// </summary>
		private const string PermissionMaxUsers = "maxusers";
		private const string PermissionUnlimitedUsers = "unlimitedusers";

		/// <summary>
		/// Built from the project in WriteToControls, replaced only when WindowMail.Show returns a
		/// value, and copied field by field back into the project in ReadFromControls.
		/// </summary>
		private WindowMail.MailSettings mailSettings;

		/// <summary>
		/// Static, so the expanded state of each advanced section carries over to the next
		/// WindowProject opened in the same process; WriteToControls reads them and
		/// ReadFromControls stores them, so they change only when the dialog is accepted.
		/// </summary>
		internal static bool ShowCommonAdvanced;
		internal static bool ShowFTPAdvanced;
		internal static bool ShowUsersAdvanced;
		internal static bool ShowDatabaseAdvanced;

		/// <summary>
		/// Chooses the tab SetInitialTab selects when the window loads.
		/// </summary>
		public enum Tabs
		{
			Common,
			FTP,
			Database,
			Users,
			Template,
			Backup
		}
		private Tabs initialTab;

		/// <summary>
		/// Clone shown in the controls; it is not written back, and previewImage edits its Preview
		/// and Url.
		/// </summary>
		private NGProject editedProject;
		/// <summary>
		/// The caller's project, which ReadFromControls overwrites; also the instance excluded by
		/// reference from the duplicate URL and backup folder checks.
		/// </summary>
		private NGProject originalProject;
		/// <summary>
		/// Set by ConfigureUploadConnector and used only by SelectBaseURL; VerifyProbeFile builds
		/// its own destination instead.
		/// </summary>
		private IUploadDestination uploadConnector;
		/// <summary>
		/// The expanders that checkBoxAllAdvanced opens or closes and that expanderChanged counts;
		/// it leaves out the users expander when neither user permission is granted.
		/// </summary>
		private Expander[] allExpanders;
		private bool busy;
		/// <summary>
		/// The setter acts only on a real change: true shows the loading indicator, disables the
		/// accept buttons and sets the wait cursor; false reverses all three. The probe steps set
		/// it before starting the worker thread and clear it in the success or error callback on
		/// the UI thread.
		/// </summary>
		public bool Busy
		{
			get
			{
				return busy;
			}
			set
			{
				if (value != busy)
				{
					busy = value;
					if (busy)
					{
						loadStateVerify.LoadState = NGObject.LoadStates.Loading;
						loadStateVerify.Visibility = Visibility.Visible;
						stackPanelAccept.IsEnabled = false;
						Cursor = Cursors.Wait;
					}
					else
					{
						loadStateVerify.LoadState = NGObject.LoadStates.Normal;
						loadStateVerify.Visibility = Visibility.Collapsed;
						stackPanelAccept.IsEnabled = true;
						Cursor = null;
					}
				}
			}
		}

		/// <summary>
		/// These have no control of their own: they are edited through the htaccess and custom
		/// install sub-dialogs and copied back in ReadFromControls.
		/// </summary>
		private string htAccess = "";
		private string packageIdsToSkip = "";

		/// <summary>
		/// Only lists and visibility are set up here; the controls get their values later in
		/// Window_Loaded. The clone is taken first so later edits never reach the caller's project
		/// until Accept runs.
		/// </summary>
		public WindowProject(NGProject project, Tabs initialTab)
		{
			originalProject = project;
			editedProject = project.Clone();
			this.initialTab = initialTab;
			InitializeComponent();
			comboBoxDatabaseEngine.ItemsSource = new List<KeyValuePair<NGProject.DatabaseEngines, string>>()
			{
				new KeyValuePair<NGProject.DatabaseEngines, string>(NGProject.DatabaseEngines.MyISAM, (string)Resources["databaseEngineMyISAM"]),
				new KeyValuePair<NGProject.DatabaseEngines, string>(NGProject.DatabaseEngines.InnoDB, (string)Resources["databaseEngineInnoDB"])
			};
			// Plain strings, so SelectedValue is the charset text itself and ReadFromControls
			// casts it to string.
			comboBoxDatabaseCharset.ItemsSource = new List<string>() { "utf8mb4", "utf8" };
			comboBoxSameSite.ItemsSource = new List<KeyValuePair<NGProject.SameSiteModes, string>>()
			{
				new KeyValuePair<NGProject.SameSiteModes, string>(NGProject.SameSiteModes.None, (string)Resources["None"]),
				new KeyValuePair<NGProject.SameSiteModes, string>(NGProject.SameSiteModes.Lax, (string)Resources["Lax"]),
				new KeyValuePair<NGProject.SameSiteModes, string>(NGProject.SameSiteModes.Strict, (string)Resources["Strict"])
			};

			// With neither permission above zero the users expander is collapsed and left out of
			// allExpanders, so the all-advanced check box does not count or toggle it.
			if (App.AppPermissionsController[PermissionMaxUsers].CurrentValue > 0 || App.AppPermissionsController[PermissionUnlimitedUsers].CurrentValue > 0)
			{
				allExpanders = new Expander[] { expanderCommonAdvanced, expanderFTPAdvanced, expanderUsersAdvanced, expanderDatabaseAdvanced };
			}
			else
			{
				allExpanders = new Expander[] { expanderCommonAdvanced, expanderFTPAdvanced, expanderDatabaseAdvanced };
				expanderUsersAdvanced.Visibility = Visibility.Collapsed;
			}
		}

		#region Externally callable methods

		/// <summary>
		/// Returns true only when DialogResult ends as true: FinishBackup sets it after a
		/// successful Accept, and buttonOK_Click sets it only if the edited and original projects
		/// differ.
		/// </summary>
		public static bool Show(NGProject project, Tabs initialTab)
		{
			WindowProject window = new WindowProject(project, initialTab);
			window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			return window.ShowDialog() == true;
		}

		public static bool Show(NGProject project, Tabs initialTab, Window owner)
		{
			WindowProject window = new WindowProject(project, initialTab);
			window.Owner = owner;
			window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			return window.ShowDialog() == true;
		}

		/// <summary>
		/// Resolves the window that hosts the control and centres the dialog on it.
		/// </summary>
		public static bool Show(NGProject project, Tabs initialTab, Control owner)
		{
			return Show(project, initialTab, NGUI.GetParentWindow(owner));
		}

		#endregion

		/// <summary>
		/// Validates with messages first; on failure nothing is written, so the original project
		/// keeps its old values.
		/// </summary>
		private bool Accept()
		{
			if (Validate(true))
			{
				ReadFromControls();
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Runs once from Window_Loaded. UpdateCheckMarks comes after every field is filled because
		/// it validates the controls themselves, and the title and tab are set last.
		/// </summary>
		private void WriteToControls()
		{
			textBoxServerURL.Text = editedProject.Url;
			textBoxSSLURL.Text = editedProject.SSLUrl;
			textBoxCaption.Text = editedProject.Caption;
			textBoxSummary.Text = editedProject.Summary;
			// Shown with ", " between tags; ReadFromControls stores them with a bare comma.
			textBoxTags.Text = CleanUpTags(editedProject.Tags, true);
			previewImage.Project = editedProject;
			checkBoxRedirectSSL.IsChecked = editedProject.RedirectSSL;
			checkBoxForceURL.IsChecked = editedProject.ForceURL;
			UpdateTextBlockEmptyVisibility();
			checkBoxVanityURLs.IsChecked = editedProject.VanityUrls;
			checkBoxAcceptPHPExtension.IsChecked = editedProject.AcceptPHPExtension;
			checkBoxUseContent.IsChecked = editedProject.UseContent;
			textBoxFTPHostName.Text = editedProject.FTPHostName;
			textBoxFTPPort.Text = editedProject.FTPPort.ToString();
			textBoxFTPLogin.Text = editedProject.FTPLogin;
			passwordBoxFTPPassword.Password = editedProject.FTPPassword;
			textBoxFTPBaseURL.Text = editedProject.FTPBaseUrl;
			// The enum value is used as the index, so the combo box items must stay in the order
			// of NGProject.ConnectionModes; ReadFromControls casts the index back the same way.
			comboBoxFTPConnectionType.SelectedIndex = (int)editedProject.FTPConnectionType;
			checkBoxFTPCHMOD.IsChecked = editedProject.FTPChmod;
			if (editedProject.FTPPassive)
			{
				radioButtonFTPPassive.IsChecked = true;
			}
			else
			{
				radioButtonFTPActive.IsChecked = true;
			}
			textBoxDatabaseHost.Text = editedProject.DatabaseHost;
			textBoxDatabasePort.Text = NG.IntToString(editedProject.DatabasePort);
			textBoxDatabaseUser.Text = editedProject.DatabaseUser;
			passwordBoxDatabasePassword.Password = editedProject.DatabasePassword;
			textBoxDatabaseSchema.Text = editedProject.DatabaseSchema;
			textBoxDatabaseTablePrefix.Text = editedProject.DatabaseTablePrefix;
			comboBoxDatabaseEngine.SelectedValue = editedProject.DatabaseEngine;
			comboBoxDatabaseCharset.SelectedValue = editedProject.DatabaseCharset;
			checkBoxDatabaseSqlBigSelects.IsChecked = editedProject.DatabaseSqlBigSelects;
			// Each password goes into both the box and its repeat box so that the stored values
			// pass the match check in ValidateUsers without retyping.
			passwordBoxAdminPassword.Password= editedProject.AdminPassword;
			passwordBoxAdminPasswordRepeat.Password = editedProject.AdminPassword;
			passwordBoxSystemPassword.Password = editedProject.SystemPassword;
			passwordBoxSystemPasswordRepeat.Password = editedProject.SystemPassword;
			checkBoxAskForSystem.IsChecked = editedProject.AskForSystem;
			passwordBoxUserPassword.Password = editedProject.UserPassword;
			passwordBoxUserPasswordRepeat.Password = editedProject.UserPassword;
			pathSelectorBackupFolder.SelectedPath = editedProject.BackupFolder;
			templatePicker.SelectedProjectTemplateId = editedProject.ProjectTemplate;
			htAccess = editedProject.HtAccess;
			packageIdsToSkip = editedProject.PackageIdsToSkip;
			mailSettings = new WindowMail.MailSettings()
			{
				UseSMTP = editedProject.MailUseSMTP,
				SMTPHost = editedProject.MailSMTPHost,
				SMTPPort = editedProject.MailSMTPPort,
				SMTPAuth = editedProject.MailSMTPAuth,
				SMTPUserName = editedProject.MailSMTPUserName,
				SMTPPassword = editedProject.MailSMTPPassword,
				SMTPSecure = editedProject.MailSMTPSecure
			};
			checkBoxForwardMissingTrailingSlash.IsChecked = editedProject.ForwardMissingTrailingSlash;
			// An HSTS of zero means off: the box is unchecked and the text shows 0.
			// ReadFromControls reverses this, writing 0 whenever the box is unchecked, whatever
			// the text holds.
			if (editedProject.HSTS == 0)
			{
				checkBoxHSTS.IsChecked = false;
				textBoxHSTS.Text = "0";
			}
			else
			{
				checkBoxHSTS.IsChecked = true;
				textBoxHSTS.Text = NG.IntToString(editedProject.HSTS);
			}
			comboBoxSameSite.SelectedValue = editedProject.SameSite;
			UpdateCheckMarks();
			textBoxServerURL.Focus();
			expanderCommonAdvanced.IsExpanded = ShowCommonAdvanced;
			expanderFTPAdvanced.IsExpanded = ShowFTPAdvanced;
			expanderUsersAdvanced.IsExpanded = ShowUsersAdvanced;
			expanderDatabaseAdvanced.IsExpanded = ShowDatabaseAdvanced;
			SetInitialTab();
			// An empty DisplayCaption keeps the default title; the same test in SetDefaultButton
			// decides whether the Next buttons become default buttons.
			if (editedProject.DisplayCaption != "")
			{
				Title = string.Format((string)FindResource("title"), editedProject.DisplayCaption);
			}
			// The template tab is hidden, so FinishUsers skips to the backup tab.
			tabItemTemplate.Visibility = Visibility.Collapsed;
		}

		private void SetInitialTab()
		{
			switch (initialTab)
			{
				case Tabs.Common:
					tabControlMain.SelectedItem = tabItemCommon;
					break;
				case Tabs.FTP:
					tabControlMain.SelectedItem = tabItemFTPServer;
					break;
				case Tabs.Database:
					tabControlMain.SelectedItem = tabItemDatabaseServer;
					break;
				case Tabs.Users:
					tabControlMain.SelectedItem = tabItemUsers;
					break;
				case Tabs.Backup:
					tabControlMain.SelectedItem = tabItemBackup;
					break;
				case Tabs.Template:
					tabControlMain.SelectedItem = tabItemTemplate;
					break;
			}
		}

		/// <summary>
		/// Writes into originalProject directly, not into the clone. The preview comes from
		/// previewImage.Project, which is the clone, so a preview created in this dialog reaches
		/// the original here.
		/// </summary>
		private void ReadFromControls()
		{
			originalProject.Url = textBoxServerURL.Text;
			originalProject.SSLUrl = textBoxSSLURL.Text;
			originalProject.Caption = textBoxCaption.Text;
			originalProject.Summary = textBoxSummary.Text;
			// Stored without spaces after commas, e.g. "a, b" becomes "a,b".
			originalProject.Tags = CleanUpTags(textBoxTags.Text, false);
			originalProject.Preview = previewImage.Project.Preview;
			originalProject.RedirectSSL = checkBoxRedirectSSL.IsChecked == true;
			originalProject.ForceURL = checkBoxForceURL.IsChecked == true;
			originalProject.VanityUrls = checkBoxVanityURLs.IsChecked == true;
			originalProject.AcceptPHPExtension = checkBoxAcceptPHPExtension.IsChecked == true;
			originalProject.UseContent = checkBoxUseContent.IsChecked == true;
			originalProject.FTPHostName = textBoxFTPHostName.Text;
			// Port text goes through NG.StringToInt; Validate has checked the range before this
			// point unless the user chose to save incomplete settings.
			originalProject.FTPPort = NG.StringToInt(textBoxFTPPort.Text);
			originalProject.FTPLogin = textBoxFTPLogin.Text;
			originalProject.FTPPassword = passwordBoxFTPPassword.Password;
			originalProject.FTPBaseUrl = textBoxFTPBaseURL.Text;
			originalProject.FTPConnectionType = (NGProject.ConnectionModes)comboBoxFTPConnectionType.SelectedIndex;
			originalProject.FTPChmod = checkBoxFTPCHMOD.IsChecked == true;
			originalProject.FTPPassive = radioButtonFTPPassive.IsChecked == true;
			originalProject.DatabaseHost = textBoxDatabaseHost.Text;
			originalProject.DatabasePort = NG.StringToInt(textBoxDatabasePort.Text);
			originalProject.DatabaseUser = textBoxDatabaseUser.Text;
			originalProject.DatabasePassword = passwordBoxDatabasePassword.Password;
			originalProject.DatabaseSchema = textBoxDatabaseSchema.Text;
			originalProject.DatabaseTablePrefix = textBoxDatabaseTablePrefix.Text;
			originalProject.DatabaseEngine = (NGProject.DatabaseEngines)comboBoxDatabaseEngine.SelectedValue;
			originalProject.DatabaseCharset = (string)comboBoxDatabaseCharset.SelectedValue;
			originalProject.DatabaseSqlBigSelects = checkBoxDatabaseSqlBigSelects.IsChecked == true;
			originalProject.AdminPassword = passwordBoxAdminPassword.Password;
			originalProject.SystemPassword = passwordBoxSystemPassword.Password;
			originalProject.AskForSystem = checkBoxAskForSystem.IsChecked == true;
			originalProject.BackupFolder = pathSelectorBackupFolder.SelectedPath;
			originalProject.ProjectTemplate = templatePicker.SelectedProjectTemplateId;
			originalProject.UserPassword = passwordBoxUserPassword.Password;
			originalProject.UserPassword = passwordBoxUserPasswordRepeat.Password;
			originalProject.HtAccess = htAccess;
			originalProject.PackageIdsToSkip = packageIdsToSkip;
			originalProject.MailUseSMTP = mailSettings.UseSMTP;
			originalProject.MailSMTPHost = mailSettings.SMTPHost;
			originalProject.MailSMTPPort = mailSettings.SMTPPort;
			originalProject.MailSMTPAuth = mailSettings.SMTPAuth;
			originalProject.MailSMTPUserName = mailSettings.SMTPUserName;
			originalProject.MailSMTPPassword = mailSettings.SMTPPassword;
			originalProject.MailSMTPSecure = mailSettings.SMTPSecure;
			originalProject.SameSite = (NGProject.SameSiteModes)comboBoxSameSite.SelectedValue;
			if (checkBoxHSTS.IsChecked == true)
			{
				originalProject.HSTS = NG.StringToInt(textBoxHSTS.Text);
			}
			else
			{
				originalProject.HSTS = 0;
			}
			originalProject.ForwardMissingTrailingSlash = checkBoxForwardMissingTrailingSlash.IsChecked == true;
			// Remembered for the next window only now, on accept.
			ShowCommonAdvanced = expanderCommonAdvanced.IsExpanded;
			ShowFTPAdvanced = expanderFTPAdvanced.IsExpanded;
			ShowUsersAdvanced = expanderUsersAdvanced.IsExpanded;
			ShowDatabaseAdvanced = expanderDatabaseAdvanced.IsExpanded;
			// With no preview yet, the selected template's big preview is copied into the project
			// store under a new short unique name ending in .jpg, and only that file name is kept
			// in Preview. Nothing is copied if no template matches, its path is empty or the file
			// is missing.
			if (originalProject.Preview == "")
			{
				NGProjectTemplate projectTemplate = NGProjectTemplateController.Instance.Templates.Find(t => (t.Id == templatePicker.SelectedProjectTemplateId));
				if (projectTemplate != null && projectTemplate.PreviewBigPath != "" && File.Exists(projectTemplate.PreviewBigPath))
				{
					string filename = NG.CreateLocalUIDShort() + ".jpg";
					string filenameLocal = Path.Combine(NGProjectController.Instance.ProjectStoreFolder, filename);
					File.Copy(projectTemplate.PreviewBigPath, filenameLocal);
					originalProject.Preview = filename;
				}
			}
		}

		/// <summary>
		/// Normalizes tags, removing duplicates
		/// </summary>
		/// <param name="tags">comma separated list of tags</param>
		/// <param name="beautify">Add simple space after commas to make it more readable</param>
		/// <returns>Normalized list of tags</returns>
		private string CleanUpTags(string tags, bool beautify)
		{
			// Splits on commas and semicolons, trims each part, drops empty parts and drops any
			// tag equal to an earlier one ignoring case, keeping the first spelling. Example: "a;
			// B ,b,,c" splits into "a", " B ", "b", "", "c"; "b" matches "B" and "" is empty, so
			// with beautify the result is "a, B, c".
			string[] splitTags = tags.Split(new char[] { ',', ';' });
			List<string> cleanTags = new List<string>();
			foreach (string cleanUpTag in splitTags)
			{
				string cleanTag = cleanUpTag.Trim();
				if (cleanTag != "" && !cleanTags.Contains(cleanTag, StringComparer.CurrentCultureIgnoreCase))
				{
					cleanTags.Add(cleanTag);
				}
			}
			return string.Join(beautify ? ", " : ",", cleanTags);
		}

		/// <summary>
		/// Two phases. The common URL check and the backup folder uniqueness check always block.
		/// When showing errors, the tab on screen is then validated with messages so the user sees
		/// its specific problem first. After that every other tab is checked silently, and the
		/// captions of failing tabs are collected for one summary question.
		/// </summary>
		private bool Validate(bool displayErrors)
		{
			StringBuilder unSupportedTabs = new StringBuilder();
			if (!ValidateCommon(displayErrors))
			{
				return false;
			}
			if (!ValidateBackupUnique(displayErrors))
			{
				return false;
			}
			if (displayErrors)
			{
				if (tabControlMain.SelectedItem == tabItemFTPServer)
				{
					if (!ValidateFTP(true))
					{
						return false;
					}
				}
				if (tabControlMain.SelectedItem == tabItemDatabaseServer)
				{
					if (!ValidateDatabase(true))
					{
						return false;
					}
				}
				if (tabControlMain.SelectedItem == tabItemUsers)
				{
					if (!ValidateUsers(true))
					{
						return false;
					}
				}
				if (tabControlMain.SelectedItem == tabItemBackup)
				{
					if (!ValidateBackup(true))
					{
						return false;
					}
				}
			}
			// Silent checks: each failing tab adds its caption line to the list shown to the user.
			if (!ValidateFTP(false))
			{
				unSupportedTabs.AppendLine(textBlockTabFTPServer.Text);
			}
			if (!ValidateDatabase(false))
			{
				unSupportedTabs.AppendLine(textBlockSQLServer.Text);
			}
			if (!ValidateUsers(false))
			{
				unSupportedTabs.AppendLine(textBlockTabUsers.Text);
			}
			if (!ValidateBackup(false))
			{
				unSupportedTabs.AppendLine(textBlockTabBackup.Text);
			}
			if (unSupportedTabs.ToString() != "")
			{
				if (displayErrors)
				{
					// The default answer is No. Yes accepts the incomplete settings and Validate
					// returns true.
					if (MessageBox.Show(string.Format((string)FindResource("notComplete"), Environment.NewLine + Environment.NewLine + unSupportedTabs + Environment.NewLine), Title, MessageBoxButton.YesNo, MessageBoxImage.Warning, MessageBoxResult.No) == MessageBoxResult.Yes)
					{
						return true;
					}
					// After No, the checks run again in order so that the first failing one
					// switches to its tab; here only the common and FTP checks show messages, and
					// the method returns false whichever check fails.
					if (!ValidateCommon(true))
					{
						return false;
					}
					if (!ValidateFTP(true))
					{
						return false;
					}
					if (!ValidateDatabase(false))
					{
						return false;
					}
					if (!ValidateUsers(false))
					{
						return false;
					}
					ValidateBackup(false);
					return false;
				}
				else
				{
					// In silent mode any incomplete tab counts as a failure.
					return false;
				}
			}
			return true;
		}

		private bool ValidateCommon(bool displayErrors)
		{
			if (!ValidateUrl(displayErrors))
			{
				return false;
			}
			return true;
		}

		private bool ValidateUrl(bool showError)
		{
			// Validate URL

			textBoxServerURL.Text = NGUI.ValidateURL(textBoxServerURL.Text);
			if (textBoxServerURL.Text != "" && !textBoxServerURL.Text.EndsWith("/"))
			{
				textBoxServerURL.Text += "/";
			}

			textBoxSSLURL.Text = NGUI.ValidateURL(textBoxSSLURL.Text);
			if (textBoxSSLURL.Text != "" && !textBoxSSLURL.Text.EndsWith("/"))
			{
				textBoxSSLURL.Text += "/";
			}

			if (textBoxServerURL.Text == "")
			{
				if (showError)
				{
					tabControlMain.SelectedItem = tabItemCommon;
					MessageBox.Show((string)FindResource("illegalUrl"), Title, MessageBoxButton.OK, MessageBoxImage.Warning);
					textBoxServerURL.Focus();
				}
				return false;
			}

			// Every other project counts, compared by reference against originalProject, so the
			// project being edited never clashes with itself.
			foreach (NGProject nextProject in NGProjectController.Instance.Projects)
			{
				if ((nextProject != originalProject) && nextProject.Url.Equals(textBoxServerURL.Text, StringComparison.InvariantCultureIgnoreCase) )
				{
					if (showError)
					{
						tabControlMain.SelectedItem = tabItemCommon;
						MessageBox.Show(string.Format((string)FindResource("duplicateUrl"), nextProject.DisplayCaption, textBoxServerURL.Text), Title, MessageBoxButton.OK, MessageBoxImage.Warning);
						textBoxServerURL.Focus();
					}
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// In FileSystem mode only the base URL (the target folder) is required. In the other modes
		/// host, port, login and password must all be filled in, checked in that order, and the
		/// first failure decides the message.
		/// </summary>
		private bool ValidateFTP(bool displayErrors)
		{
			if (comboBoxFTPConnectionType.SelectedIndex == (int)NGProject.ConnectionModes.FileSystem)
			{
				// FileCopy
				if (!ValidateTextBox(textBoxFTPBaseURL, displayErrors))
				{
					return false;
				}
			}
			else
			{
				//Validate FTP server
				if (!ValidateTextBox(textBoxFTPHostName, displayErrors))
				{
					return false;
				}
				if (!ValidatePortBox(textBoxFTPPort, displayErrors))
				{
					return false;
				}
				if (!ValidateTextBox(textBoxFTPLogin, displayErrors))
				{
					return false;
				}
				if (!ValidatePasswordBox(passwordBoxFTPPassword, displayErrors))
				{
					return false;
				}

				// See if port number matches SFTP

				if (displayErrors)
				{
					int iPort = NG.StringToInt(textBoxFTPPort.Text);
					if (comboBoxFTPConnectionType.SelectedIndex == (int)NGProject.ConnectionModes.SSHFTP && iPort != 22)
					{
						switch (MessageBox.Show((string)FindResource("errorPortSFTP"), Title, MessageBoxButton.YesNoCancel, MessageBoxImage.Question))
						{
							case MessageBoxResult.Cancel:
								return false;
							case MessageBoxResult.Yes:
								textBoxFTPPort.Text = NG.IntToString(22);
								break;
						}
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Host, port, user, password and schema are required, checked in this order; the table
		/// prefix may stay empty.
		/// </summary>
		private bool ValidateDatabase(bool displayErrors)
		{
			// validating database
			if (!ValidateTextBox(textBoxDatabaseHost, displayErrors))
			{
				return false;
			}
			if (!ValidatePortBox(textBoxDatabasePort, displayErrors))
			{
				return false;
			}
			if (!ValidateTextBox(textBoxDatabaseUser, displayErrors))
			{
				return false;
			}
			if (!ValidatePasswordBox(passwordBoxDatabasePassword, displayErrors))
			{
				return false;
			}
			if (!ValidateTextBox(textBoxDatabaseSchema, displayErrors))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// The folder must be set and exist, and no other project may use it.
		/// </summary>
		private bool ValidateBackup(bool displayErrors)
		{
			// validating backup folder
			if (!ValidatePathSelector(pathSelectorBackupFolder, displayErrors))
			{
				return false;
			}
			if (!ValidateBackupUnique(displayErrors))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// An empty path passes here, since ValidatePathSelector reports it. The comparison is
		/// exact string equality, so paths differing only in case or a trailing separator count as
		/// different.
		/// </summary>
		private bool ValidateBackupUnique(bool displayErrors)
		{
			// Make sure there are no duplicate backup folders
			if (pathSelectorBackupFolder.SelectedPath != "")
			{
				foreach (NGProject nextProject in NGProjectController.Instance.Projects)
				{
					if ((nextProject != originalProject) && (nextProject.BackupFolder == pathSelectorBackupFolder.SelectedPath))
					{
						if (displayErrors)
						{
							tabControlMain.SelectedItem = tabItemBackup;
							MessageBox.Show(string.Format((string)FindResource("duplicateBackup"), nextProject.DisplayCaption, pathSelectorBackupFolder.SelectedPath), Title, MessageBoxButton.OK, MessageBoxImage.Warning);
						}
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Admin and system passwords must be non-empty and match their repeat boxes; the user
		/// password may be empty but must still match its repeat.
		/// </summary>
		private bool ValidateUsers(bool displayErrors)
		{
			// validating users
			if (!ValidatePasswordBox(passwordBoxAdminPassword, passwordBoxAdminPasswordRepeat, true, displayErrors))
			{
				return false;
			}
			if (!ValidatePasswordBox(passwordBoxSystemPassword, passwordBoxSystemPasswordRepeat, true, displayErrors))
			{
				return false;
			}
			if (!ValidatePasswordBox(passwordBoxUserPassword, passwordBoxUserPasswordRepeat, false, displayErrors))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Only checks for an empty password and reports it through ComplainAboutPasswordBox.
		/// </summary>
		private bool ValidatePasswordBox(PasswordBox passwordBoxToCheck, bool displayErrors)
		{
			// Validate first passwordbox not empty
			if (passwordBoxToCheck.Password == "")
			{
				if (displayErrors)
				{
					ComplainAboutPasswordBox(passwordBoxToCheck, "missingPassword");
				}
				return false;
			}
			return true;
		}

		/// <summary>
		/// The empty check runs first, so a missing password is reported before a mismatch.
		/// </summary>
		private bool ValidatePasswordBox(PasswordBox passwordBoxToCheck, PasswordBox repeatPasswordBoxToCheck, bool checkNotEmpty, bool displayErrors)
		{
			// Validate first passwordbox not empty
			if (checkNotEmpty && !ValidatePasswordBox(passwordBoxToCheck, displayErrors))
			{
				return false;
			}

			// See that passwordboxes match
			if (passwordBoxToCheck.Password != repeatPasswordBoxToCheck.Password)
			{
				if (displayErrors)
				{
					ComplainAboutPasswordBox(passwordBoxToCheck, "passwordsMismatch");
				}
				return false;
			}

			return true;
		}

		/// <summary>
		/// Trims the box's text in place, even in silent mode, so a value of only spaces becomes
		/// empty and fails.
		/// </summary>
		private bool ValidateTextBox(TextBox textBoxToCheck, bool displayErrors)
		{
			// Validate common textbox

			// Trim off whitespace first
			textBoxToCheck.Text = textBoxToCheck.Text.Trim();

			if (textBoxToCheck.Text == "")
			{
				if (displayErrors)
				{
					ComplainAboutTextBox(textBoxToCheck, "missingValue");
				}
				return false;
			}
			return true;
		}

		/// <summary>
		/// An empty path, a folder that does not exist, or a path DirectoryInfo rejects with an
		/// exception all fail. Unlike the other checks, the message does not switch tabs or move
		/// focus.
		/// </summary>
		private bool ValidatePathSelector(PathSelector pathSelector, bool displayErrors)
		{
			bool isOk = true;
			if (pathSelector.SelectedPath == "")
			{
				isOk = false;
			}
			else
			{
				try
				{
					isOk = new DirectoryInfo(pathSelector.SelectedPath).Exists;
				}
				catch (Exception)
				{
					isOk = false;
				}
			}
			if (!isOk)
			{
				if (displayErrors)
				{
					MessageBox.Show((string)FindResource("missingPath"), Title, MessageBoxButton.OK, MessageBoxImage.Warning);
				}
				return false;
			}
			return true;
		}

		/// <summary>
		/// Accepts whole numbers from 1 to 65535; "0", "70000" or "abc" all fall to the -1 marker
		/// and fail.
		/// </summary>
		private bool ValidatePortBox(TextBox textBoxToCheck, bool displayErrors)
		{
			int portNumber = -1;
			if (int.TryParse(textBoxToCheck.Text, out portNumber))
			{
				if (portNumber < 1 || portNumber > 65535)
				{
					portNumber = -1;
				}
			}
			else
			{
				portNumber = -1;
			}
			if (portNumber == -1)
			{
				if (displayErrors)
				{
					ComplainAboutTextBox(textBoxToCheck, "illegalPortNumber");
				}
				return false;
			}
			return true;
		}

		/// <summary>
		/// Switches to the tab that contains the box at once, but selects, focuses and shows the
		/// message later at ContextIdle priority, once the tab content is on screen. The caller has
		/// already received false by then. The message text is formatted with the box's Tag as the
		/// field name.
		/// </summary>
		private void ComplainAboutTextBox(TextBox nastyTextBox, string errorResourceId)
		{
			// Make the offending TextBox visible before executing
			tabControlMain.SelectedItem = NGUI.GetLogicalParent<TabItem>(nastyTextBox);

			//  Wait until window is visible before executing
			this.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() =>
			{
				nastyTextBox.SelectAll();
				nastyTextBox.Focus();
				MessageBox.Show(string.Format((string)FindResource(errorResourceId), (string)nastyTextBox.Tag), Title, MessageBoxButton.OK, MessageBoxImage.Warning);
			}));
		}

		/// <summary>
		/// Works like ComplainAboutTextBox, but the message is not formatted with a field name.
		/// </summary>
		private void ComplainAboutPasswordBox(PasswordBox nastyPasswordBox, string errorResourceId)
		{
			// Make the offending PasswordBox visible before executing
			tabControlMain.SelectedItem = NGUI.GetLogicalParent<TabItem>(nastyPasswordBox);

			//  Wait until window is visible before executing
			this.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() =>
			{
				nastyPasswordBox.SelectAll();
				nastyPasswordBox.Focus();
				MessageBox.Show((string)FindResource(errorResourceId), Title, MessageBoxButton.OK, MessageBoxImage.Warning);
			}));
		}

		/// <summary>
		/// Each tab's warning image shows when its silent validation fails. Does nothing before the
		/// window has loaded; the silent checks still trim and normalize the URL and text boxes.
		/// </summary>
		private void UpdateCheckMarks()
		{
			if (IsLoaded)
			{
				imageCommonCheck.Visibility = NGUI.BoolToVisibilty(!ValidateCommon(false));
				imageFTPCheck.Visibility = NGUI.BoolToVisibilty(!ValidateFTP(false));
				imageDatabaseCheck.Visibility = NGUI.BoolToVisibilty(!ValidateDatabase(false));
				imageUsersCheck.Visibility = NGUI.BoolToVisibilty(!ValidateUsers(false));
				imageBackupCheck.Visibility = NGUI.BoolToVisibilty(!ValidateBackup(false));
			}
		}

		/// <summary>
		/// Outside FileSystem mode the FTP settings must validate first, because the connector has
		/// to log in to browse. A null result means the user cancelled, and the base URL is left as
		/// it was.
		/// </summary>
		private void SelectBaseURL()
		{
			if (comboBoxFTPConnectionType.SelectedIndex != (int)NGProject.ConnectionModes.FileSystem)
			{
				// If not cpfile, validate the ftp connection first
				if (!ValidateFTP(true))
				{
					return;
				}
			}
			ConfigureUploadConnector();
			string selectedBaseURL = uploadConnector.SelectBaseURL(this);
			if (selectedBaseURL != null)
			{
				textBoxFTPBaseURL.Text = selectedBaseURL;
			}
		}

		private void ConfigureUploadConnector()
		{
			uploadConnector = CreateUploadDestination();
		}

		/// <summary>
		/// Maps the combo box index to a connector. SFTP and FTP parse the port with int.Parse, so
		/// their callers validate the port first. In the FTP branch, SSLImplicit and SSLExplicit
		/// map to the connector's modes of the same name, any other index maps to Standard, and
		/// passive mode comes from the radio button.
		/// </summary>
		private IUploadDestination CreateUploadDestination()
		{
			if (comboBoxFTPConnectionType.SelectedIndex == (int)NGProject.ConnectionModes.SSHFTP)
			{
				// SFTP

				return new UploadDestinationSFTP()
				{
					Hostname = textBoxFTPHostName.Text,
					Port = int.Parse(textBoxFTPPort.Text),
					Login = textBoxFTPLogin.Text,
					Password = passwordBoxFTPPassword.Password,
					BaseUrl = textBoxFTPBaseURL.Text
				};
			}
			else if (comboBoxFTPConnectionType.SelectedIndex == (int)NGProject.ConnectionModes.FileSystem)
			{
				// FileCopy

				return new UploadDestinationFile()
				{
					BaseUrl = textBoxFTPBaseURL.Text
				};
			}
			else
			{
				// FTP - Active / Passive

				return new UploadDestinationFTP()
				{
					Hostname = textBoxFTPHostName.Text,
					Port = int.Parse(textBoxFTPPort.Text),
					Login = textBoxFTPLogin.Text,
					Password = passwordBoxFTPPassword.Password,
					BaseUrl = textBoxFTPBaseURL.Text,
					ConnectionMode = comboBoxFTPConnectionType.SelectedIndex == (int)NGProject.ConnectionModes.SSLImplicit ? UploadDestinationFTP.ConnectionModes.SSLImplicit : comboBoxFTPConnectionType.SelectedIndex == (int)NGProject.ConnectionModes.SSLExplicit ? UploadDestinationFTP.ConnectionModes.SSLExplicit : UploadDestinationFTP.ConnectionModes.Standard,
					Passive = radioButtonFTPPassive.IsChecked == true
				};
			}
		}

		/// <summary>
		/// Returning true means only that the probe has started. The move to the database tab
		/// happens in the success callback, and a failure is shown by HandleProbeError.
		/// </summary>
		private bool FinishFTP()
		{
			if (!ValidateCommon(true))
			{
				return false;
			}
			if (!ValidateFTP(true))
			{
				return false;
			}
			Busy = true;
			VerifyProbeFile(FileFTPTest,
				() =>
				{
					Busy = false;
					tabControlMain.SelectedItem = tabItemDatabaseServer;
				},
				(ex) =>
				{
					HandleProbeError(ex);
				});
			return true;
		}

		/// <summary>
		/// Runs on the UI thread through Dispatcher.BeginInvoke and clears Busy before showing the
		/// exception.
		/// </summary>
		private void HandleProbeError(Exception ex)
		{
			Busy = false;
			WindowException.ShowException(ex, this);
		}

		/// <summary>
		/// Adds two blank lines and the formatted inner exception message, but only when an inner
		/// exception with a non-empty message exists.
		/// </summary>
		private void AppendInnerExceptionDetails(Exception ex, StringBuilder message)
		{
			if (ex.InnerException != null && !string.IsNullOrEmpty(ex.InnerException.Message))
			{
				message.AppendLine();
				message.AppendLine();
				message.AppendFormat((string)FindResource("errorDetails"), ex.InnerException.Message);
			}
		}

		/// <summary>
		/// All control values are read here on the UI thread before the worker starts, because WPF
		/// controls may only be touched from the thread that owns them. Results return through
		/// Dispatcher.BeginInvoke, so both callbacks run on the UI thread. The probe URL is the
		/// server URL plus the file name, and the SSL URL is tried only when one is set.
		/// </summary>
		private void VerifyProbeFile(string filename, Action success, Action<Exception> error)
		{
			bool connectionOpen = false;
			bool fileWritten = false;
			string probeUrl = NG.CombinePathsUnix(textBoxServerURL.Text, filename);
			string sslUrl = (textBoxSSLURL.Text != "" ? NG.CombinePathsUnix(textBoxSSLURL.Text, filename) : "");
			IUploadDestination ftp = CreateUploadDestination();
			// Random token written into the probe; the server must send it back, which shows that
			// the URL serves the folder the connector uploaded to.
			string probe = NG.CreateLocalUIDShort();
			Dictionary<string,string> replacements = new Dictionary<string, string>();
			replacements[ValueProbe] = probe;
			replacements[ValueDatabaseHost] = textBoxDatabaseHost.Text;
			replacements[ValueDatabasePort] = textBoxDatabasePort.Text;
			replacements[ValueDatabaseUser] = textBoxDatabaseUser.Text;
			replacements[ValueDatabasePassword] = passwordBoxDatabasePassword.Password;
			replacements[ValueDatabaseSchema] = textBoxDatabaseSchema.Text;
			replacements[ValueDatabaseTablePrefix] = textBoxDatabaseTablePrefix.Text;
			replacements[ValueDatabaseCharset] = (string)comboBoxDatabaseCharset.SelectedValue;
			replacements[ValueDatabaseEngine] = NG.EnumToString((NGProject.DatabaseEngines)comboBoxDatabaseEngine.SelectedValue);
			var t = new Thread(() =>
			{
				try
				{
					// These flags tell the finally block which cleanup steps are needed: close
					// only after a successful Open, delete only after a successful upload.
					ftp.Open();
					connectionOpen = true;
					// Upload probe file, then get it

					string probeText = "";
					using (TextReader textReader = new StreamReader(GetResourceStream("ProjectCentralNS.Resources." + filename)))
					{
						probeText = DrabeTecUtil.ParseFilePHP(textReader.ReadToEnd(), replacements);
						using (MemoryStream memoryStream = new MemoryStream())
						{
							// Disposing the StreamWriter flushes its text and also closes
							// memoryStream. ToArray still works on a closed MemoryStream, so the
							// bytes are copied into a fresh readable stream for the upload.
							using (TextWriter textWriter = new StreamWriter(memoryStream))
							{
								textWriter.Write(probeText);
								memoryStream.Flush();
							}
							using (MemoryStream memoryStream2 = new MemoryStream(memoryStream.ToArray()))
							{
								memoryStream2.Position = 0;
								ftp.WriteFile(filename, memoryStream2);
							}
						}
						fileWritten = true;
					}

					// The fetched XML must have root "ngtest" and a "probe" element equal to the
					// token, otherwise NGProbeMismatchException. A non-empty "problem" element is
					// raised as NGProblemException with its text.
					var xml = NG.LoadDocumentFromServer(probeUrl);
					if (xml.Root.Name != "ngtest")
					{
						throw new NGProbeMismatchException();
					}
					if (xml.Root.Element("probe").SafeValue("") != probe)
					{
						throw new NGProbeMismatchException();
					}
					var problem = xml.Root.Element("problem").SafeValue("");
					if (problem != "")
					{
						throw new NGProblemException(problem);
					}
					if (sslUrl != "")
					{
						// Every failure on the SSL URL, including the mismatches thrown just
						// above, is wrapped in NGSSLProbeMismatchException, so the user sees it as
						// an SSL problem.
						try
						{
							var xmlSSL = NG.LoadDocumentFromServer(sslUrl);
							if (xmlSSL.Root.Name != "ngtest")
							{
								throw new NGSSLProbeMismatchException();
							}
							if (xmlSSL.Root.Element("probe").SafeValue("") != probe)
							{
								throw new NGSSLProbeMismatchException();
							}
						}
						catch (Exception ex)
						{
							throw new NGSSLProbeMismatchException(ex);
						}
					}
					Dispatcher.BeginInvoke(success);
				}
				catch (Exception ex)
				{
					Dispatcher.BeginInvoke(error, ex);
				}
				finally
				{
					// The nested finally closes the connection even when deleting the probe
					// throws.
					try
					{
						if (fileWritten)
						{
							ftp.DeleteFile(filename);
						}
					}
					catch (Exception)
					{
						// The probe result has already been reported, so a failed delete
						// leaves the file on the server and the connection is still closed.
					}
					finally
					{
						if (connectionOpen)
						{
							ftp.Close();
						}
					}
				}
			});
			
			t.Start();
		}

		/// <summary>
		/// Looks up "ProjectCentralNS.Resources." plus the file name in this assembly;
		/// GetManifestResourceStream returns null for an unknown name, and the StreamReader in
		/// VerifyProbeFile then throws into the error callback.
		/// </summary>
		private Stream GetResourceStream(string filename)
		{
			return Assembly.GetExecutingAssembly().GetManifestResourceStream(filename);
		}

		private bool FinishCommon()
		{
			if (!ValidateCommon(true))
			{
				return false;
			}
			tabControlMain.SelectedItem = tabItemFTPServer;
			return true;
		}

		/// <summary>
		/// The FTP settings are checked again because the database probe is uploaded through the
		/// same connector. On success the wizard moves to the users tab.
		/// </summary>
		private bool FinishDatabase()
		{
			if (!ValidateFTP(true))
			{
				return false;
			}
			if (!ValidateDatabase(true))
			{
				return false;
			}
			Busy = true;

			VerifyProbeFile(FileMySQLTest,
				() =>
				{
					Busy = false;
					tabControlMain.SelectedItem = tabItemUsers;
				},
				(ex) =>
				{
					HandleProbeError(ex);
				});
			return true;
		}

		/// <summary>
		/// Goes to the template tab only if it is visible; WriteToControls always hides it, so this
		/// leads to the backup tab.
		/// </summary>
		private bool FinishUsers()
		{
			if (!ValidateUsers(true))
			{
				return false;
			}
			// advance to next tab
			tabControlMain.SelectedItem = (tabItemTemplate.Visibility == Visibility.Visible ? tabItemTemplate : tabItemBackup);
			return true;
		}

		private bool FinishTemplate()
		{
			// advance to next tab
			tabControlMain.SelectedItem = tabItemBackup;
			return true;
		}

		/// <summary>
		/// The last wizard step: Accept runs the full Validate with messages, and DialogResult true
		/// closes the dialog only if that passes.
		/// </summary>
		private bool FinishBackup()
		{
			if (!ValidateBackup(true))
			{
				return false;
			}
			if (Accept())
			{
				DialogResult = true;
			}
			return true;
		}

		/// <summary>
		/// Only for a new project, which has an empty DisplayCaption: the current tab's Next button
		/// becomes the only default, so Enter moves through the wizard. Existing projects keep
		/// their default buttons unchanged.
		/// </summary>
		private void SetDefaultButton(Button defaultButton)
		{
			if (editedProject.DisplayCaption == "")
			{
				foreach (Button nextButton in new Button[] { buttonCommonNext, buttonFTPNext, buttonDatabaseNext, buttonUsersNext, buttonTemplateNext, buttonBackupNext, buttonOK })
				{
					nextButton.IsDefault = (nextButton == defaultButton);
				}
			}
		}

		private void buttonSelectBaseURL_Click(object sender, RoutedEventArgs e)
		{
			SelectBaseURL();
		}

		/// <summary>
		/// Accept has already overwritten originalProject, so the comparison is between the clone
		/// and the accepted values; with no change DialogResult is false, which still closes the
		/// dialog, and Show returns false.
		/// </summary>
		private void buttonOK_Click(object sender, RoutedEventArgs e)
		{
			if (Accept())
			{
				DialogResult = !editedProject.IsEqual(originalProject);
			}
		}

		/// <summary>
		/// Controls are filled here, not in the constructor, so that UpdateCheckMarks, which
		/// requires IsLoaded, can draw the check marks.
		/// </summary>
		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			WriteToControls();
		}

		/// <summary>
		/// The clone receives the validated URL so the preview window works on the address
		/// currently typed.
		/// </summary>
		private void previewImage_CreatePreview(object sender, RoutedEventArgs e)
		{
			if (ValidateUrl(true))
			{
				previewImage.Project.Url = textBoxServerURL.Text;
				WindowCreatePreview.Show(previewImage.Project, this);
			}
		}

		private void pathSelectorFolder_SelectingPath(object sender, RoutedEventArgs e)
		{
			// Look for a default path to open path selector in
			PathSelector pathSelector = sender as PathSelector;
			if (pathSelector != null)
			{
				if (pathSelector.SelectedPath == "")
				{
					try
					{
						// Create suggested backup path
						string suggestedBackupFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), (string)FindResource("backupFolder"));
						DirectoryInfo directoryInfoBackupFolder = new DirectoryInfo(suggestedBackupFolder);
						if (!directoryInfoBackupFolder.Exists)
						{
							directoryInfoBackupFolder.Create();
						}

						string chosenFolderName = "";

						if (textBoxServerURL.Text != "")
						{
							//  Try to automatically generate a folder based on the URL
							chosenFolderName = textBoxServerURL.Text.Substring(textBoxServerURL.Text.IndexOf("//") + 2).Replace("/", "-").Replace(".", "-").Replace(":", "-").Trim();
							if (chosenFolderName.EndsWith("-"))
							{
								chosenFolderName = chosenFolderName.Substring(0, chosenFolderName.Length - 1);
							}
						}
						else
						{
							chosenFolderName = "unknown";
						}

						DirectoryInfo directoryInfoChosenBackupFolder = new DirectoryInfo(Path.Combine(suggestedBackupFolder, chosenFolderName));
						if (!directoryInfoChosenBackupFolder.Exists)
						{
							directoryInfoChosenBackupFolder.Create();
						}

						pathSelector.SelectedPath = directoryInfoChosenBackupFolder.FullName;
					}
					catch(Exception ex)
					{
						NGUI.HandleException(ex);
					}
				}
			}
		}

		/// <summary>
		/// textBlockEmpty is the placeholder over the caption box, hidden while it has focus and
		/// shown again on LostFocus only if the caption is empty.
		/// </summary>
		private void textBoxCaption_GotFocus(object sender, RoutedEventArgs e)
		{
			textBlockEmpty.Visibility = Visibility.Hidden;
		}

		private void textBoxCaption_LostFocus(object sender, RoutedEventArgs e)
		{
			UpdateTextBlockEmptyVisibility();
		}

		private void UpdateTextBlockEmptyVisibility()
		{
			textBlockEmpty.Visibility = textBoxCaption.Text == "" ? Visibility.Visible : Visibility.Hidden;
		}

		/// <summary>
		/// Validates with messages before opening the URL, which also normalizes the text first.
		/// </summary>
		private void textBoxServerURL_Click(object sender, RoutedEventArgs e)
		{
			if (ValidateUrl(true))
			{
				NGUI.OpenUrl(textBoxServerURL.Text);
			}
		}

		/// <summary>
		/// Silent normalization, so the trailing slash appears as soon as the box loses focus.
		/// </summary>
		private void textBoxServerURL_LostFocus(object sender, RoutedEventArgs e)
		{
			ValidateUrl(false);
		}

		/// <summary>
		/// 22 for SFTP, otherwise 21 for the FTP modes.
		/// </summary>
		private void buttonResetServerPort_Click(object sender, RoutedEventArgs e)
		{
			if (comboBoxFTPConnectionType.SelectedIndex == (int)NGProject.ConnectionModes.SSHFTP)
			{
				textBoxFTPPort.Text = 22.ToString();
			}
			else
			{
				textBoxFTPPort.Text = 21.ToString();
			}
		}

		private void buttonCommonNext_Click(object sender, RoutedEventArgs e)
		{
			FinishCommon();
		}

		private void buttonFTPNext_Click(object sender, RoutedEventArgs e)
		{
			FinishFTP();
		}

		/// <summary>
		/// Refreshes the check marks at once. Focus and the default button are set later at
		/// ContextIdle, after the new tab's content is shown. The template and backup tabs move no
		/// focus.
		/// </summary>
		private void tabControlMain_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			UpdateCheckMarks();
			this.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() =>
			{
				if (tabControlMain.SelectedItem == tabItemCommon)
				{
					textBoxServerURL.SelectAll();
					textBoxServerURL.Focus();
					SetDefaultButton(buttonCommonNext);
				}
				if (tabControlMain.SelectedItem == tabItemFTPServer)
				{
					textBoxFTPHostName.SelectAll();
					textBoxFTPHostName.Focus();
					SetDefaultButton(buttonFTPNext);
				}
				if (tabControlMain.SelectedItem == tabItemDatabaseServer)
				{
					textBoxDatabaseHost.SelectAll();
					textBoxDatabaseHost.Focus();
					SetDefaultButton(buttonDatabaseNext);
				}
				if (tabControlMain.SelectedItem == tabItemUsers)
				{
					passwordBoxAdminPassword.SelectAll();
					passwordBoxAdminPassword.Focus();
					SetDefaultButton(buttonUsersNext);
				}
				if (tabControlMain.SelectedItem == tabItemTemplate)
				{
					SetDefaultButton(buttonTemplateNext);
				}
				if (tabControlMain.SelectedItem == tabItemBackup)
				{
					SetDefaultButton(buttonBackupNext);
				}
			}));
		}

		/// <summary>
		/// IsChecked is null only in the mixed state set by expanderChanged; a click that leaves it
		/// null changes no expander.
		/// </summary>
		private void checkBoxAllAdvanced_Click(object sender, RoutedEventArgs e)
		{
			if (checkBoxAllAdvanced.IsChecked != null)
			{
				bool open = (bool)checkBoxAllAdvanced.IsChecked;
				foreach (Expander expander in allExpanders)
				{
					expander.IsExpanded = open;
				}
			}
		}

		private void buttonResetDatabasePort_Click(object sender, RoutedEventArgs e)
		{
			// 3306 is the default MySQL port.
			textBoxDatabasePort.Text = 3306.ToString();
		}

		/// <summary>
		/// Mirrors the expanders in the three-state box: none open gives false, all open gives
		/// true, anything between gives null. Example: 2 of 4 open gives null.
		/// </summary>
		private void expanderChanged(object sender, RoutedEventArgs e)
		{
			int numExpanded = 0;
			foreach (Expander expander in allExpanders)
			{
				if (expander.IsExpanded)
				{
					numExpanded++;
				}
			}
			if (numExpanded == 0)
			{
				checkBoxAllAdvanced.IsChecked = false;
			}
			else
			{
				if (numExpanded == allExpanders.Length)
				{
					checkBoxAllAdvanced.IsChecked = true;
				}
				else
				{
					checkBoxAllAdvanced.IsChecked = null;
				}
			}
		}

		private void buttonDatabaseNext_Click(object sender, RoutedEventArgs e)
		{
			FinishDatabase();
		}

		private void buttonUsersNext_Click(object sender, RoutedEventArgs e)
		{
			FinishUsers();
		}

		private void buttonTemplateNext_Click(object sender, RoutedEventArgs e)
		{
			FinishTemplate();
		}

		private void buttonBackupNext_Click(object sender, RoutedEventArgs e)
		{
			FinishBackup();
		}

		private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			// The help topic is the window's type name, a backslash and the selected tab's Name.
			NGUI.ShowHelpForWindow(App.HelpFile, GetType().Name + "\\" + ((TabItem)(tabControlMain.SelectedItem)).Name);
		}

		private void hyperlinkChmod_Click(object sender, RoutedEventArgs e)
		{
			NGUI.ShowHelpForWindow(App.HelpFile, GetType().Name + "\\WhatIsChmod");
		}

		private void hyperlinkVanity_Click(object sender, RoutedEventArgs e)
		{
			NGUI.ShowHelpForWindow(App.HelpFile, GetType().Name + "\\WhatIsVanity");
		}

		private void hyperlinkContent_Click(object sender, RoutedEventArgs e)
		{
			NGUI.ShowHelpForWindow(App.HelpFile, GetType().Name + "\\WhatIsContent");
		}

		private void hyperlinkFTPFolder_Click(object sender, RoutedEventArgs e)
		{
			NGUI.ShowHelpForWindow(App.HelpFile, GetType().Name + "\\WhatIsBaseFolder");
		}

		private void hyperlinkAcceptPHPExtension_Click(object sender, RoutedEventArgs e)
		{
			NGUI.ShowHelpForWindow(App.HelpFile, GetType().Name + "\\WhatIsAcceptPHPExtension");
		}

		/// <summary>
		/// Can be raised while InitializeComponent is still building the tree, before the later
		/// controls are assigned, hence the null checks. Active and passive apply only to the plain
		/// and SSL FTP modes; host, port, login, password and CHMOD are disabled only for
		/// FileSystem mode.
		/// </summary>
		private void comboBoxFTPConnectionType_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (radioButtonFTPActive != null)
			{
				radioButtonFTPActive.IsEnabled = comboBoxFTPConnectionType.SelectedIndex != (int)NGProject.ConnectionModes.SSHFTP && comboBoxFTPConnectionType.SelectedIndex != (int)NGProject.ConnectionModes.FileSystem;
			}
			if (radioButtonFTPPassive != null)
			{
				radioButtonFTPPassive.IsEnabled = comboBoxFTPConnectionType.SelectedIndex != (int)NGProject.ConnectionModes.SSHFTP && comboBoxFTPConnectionType.SelectedIndex != (int)NGProject.ConnectionModes.FileSystem;
			}
			if (checkBoxFTPCHMOD != null)
			{
				checkBoxFTPCHMOD.IsEnabled = comboBoxFTPConnectionType.SelectedIndex != (int)NGProject.ConnectionModes.FileSystem;
			}
			if (textBoxFTPHostName != null)
			{
				textBoxFTPHostName.IsEnabled = comboBoxFTPConnectionType.SelectedIndex != (int)NGProject.ConnectionModes.FileSystem;
			}
			if (textBoxFTPPort != null)
			{
				textBoxFTPPort.IsEnabled = comboBoxFTPConnectionType.SelectedIndex != (int)NGProject.ConnectionModes.FileSystem;
			}
			if (textBoxFTPLogin != null)
			{
				textBoxFTPLogin.IsEnabled = comboBoxFTPConnectionType.SelectedIndex != (int)NGProject.ConnectionModes.FileSystem;
			}
			if (passwordBoxFTPPassword != null)
			{
				passwordBoxFTPPassword.IsEnabled = comboBoxFTPConnectionType.SelectedIndex != (int)NGProject.ConnectionModes.FileSystem;
			}
		}

		/// <summary>
		/// Copies only URL, FTP host, login, password, base folder, passive flag and the database
		/// host, user, password and schema. It forces vanity URLs and the PHP extension on and
		/// content off, and leaves ports and the connection type as they were.
		/// </summary>
		private void buttonImportSettings_Click(object sender, RoutedEventArgs e)
		{
			NGProject settingsFromLegacyNG = WindowImportLegacySettings.ShowImport(this);
			if (settingsFromLegacyNG != null)
			{
				textBoxServerURL.Text = settingsFromLegacyNG.Url;
				checkBoxVanityURLs.IsChecked = true;
				checkBoxAcceptPHPExtension.IsChecked = true;
				checkBoxUseContent.IsChecked = false;
				textBoxFTPHostName.Text = settingsFromLegacyNG.FTPHostName;
				textBoxFTPLogin.Text = settingsFromLegacyNG.FTPLogin;
				passwordBoxFTPPassword.Password = settingsFromLegacyNG.FTPPassword;
				textBoxFTPBaseURL.Text = settingsFromLegacyNG.FTPBaseUrl;
				if (settingsFromLegacyNG.FTPPassive)
				{
					radioButtonFTPPassive.IsChecked = true;
				}
				else
				{
					radioButtonFTPActive.IsChecked = true;
				}
				textBoxDatabaseHost.Text = settingsFromLegacyNG.DatabaseHost;
				textBoxDatabaseUser.Text = settingsFromLegacyNG.DatabaseUser;
				passwordBoxDatabasePassword.Password = settingsFromLegacyNG.DatabasePassword;
				textBoxDatabaseSchema.Text = settingsFromLegacyNG.DatabaseSchema;
				UpdateCheckMarks();
			}
		}

		/// <summary>
		/// The redirect is offered only for an https server URL, compared ignoring case; any other
		/// URL also clears the box so no stale redirect is saved.
		/// </summary>
		private void textBoxServerURL_TextChanged(object sender, TextChangedEventArgs e)
		{
			if (textBoxServerURL.Text.ToLower().StartsWith("https://"))
			{
				checkBoxRedirectSSL.IsEnabled = true;
			}
			else
			{
				checkBoxRedirectSSL.IsEnabled = false;
				checkBoxRedirectSSL.IsChecked = false;
			}
		}

		/// <summary>
		/// A null result means the editor was cancelled, and the current text is kept.
		/// </summary>
		private void buttonEditHtAccess_Click(object sender, RoutedEventArgs e)
		{
			string newHtAccess = WindowHtAccess.Show(htAccess, this);
			if (newHtAccess != null)
			{
				htAccess = newHtAccess;
			}
		}

		private void hyperlinkHSTS_Click(object sender, RoutedEventArgs e)
		{
			NGUI.ShowHelpForWindow(App.HelpFile, GetType().Name + "\\WhatIsHSTS");
		}

		/// <summary>
		/// A null result means the dialog was cancelled, and the current skip list is kept.
		/// </summary>
		private void buttonCustomInstall_Click(object sender, RoutedEventArgs e)
		{
			string packageIdsReturned = WindowCustomInstall.Show(packageIdsToSkip, this);
			if (packageIdsReturned != null)
			{
				packageIdsToSkip = packageIdsReturned;
			}
		}

		private void hyperlinkForwardMissingTrailingSlash_Click(object sender, RoutedEventArgs e)
		{
			NGUI.ShowHelpForWindow(App.HelpFile, GetType().Name + "\\WhatIsForwardMissingTrailingSlash");
		}

		/// <summary>
		/// The settings are replaced only when WindowMail.Show returns a value; a null result means
		/// cancel.
		/// </summary>
		private void buttonEditMail_Click(object sender, RoutedEventArgs e)
		{
			WindowMail.MailSettings? ret = WindowMail.Show(mailSettings, this);
			if (ret != null)
			{
				mailSettings = (WindowMail.MailSettings)ret;
			}
		}

		private void HyperLinkLocalhost_Click(object sender, RoutedEventArgs e)
		{
			textBoxDatabaseHost.Text = "localhost";
			textBoxDatabaseHost.Focus();
		}

		/// <summary>
		/// Shows the normalized list with ", " between tags; ReadFromControls normalizes again
		/// without the spaces before storing.
		/// </summary>
		private void TextBoxTags_LostFocus(object sender, RoutedEventArgs e)
		{
			// Take care of that annoying extra space
			textBoxTags.Text = CleanUpTags(textBoxTags.Text, true);
		}

		private void hyperlinkSameSite_Click(object sender, RoutedEventArgs e)
		{
			NGUI.ShowHelpForWindow(App.HelpFile, GetType().Name + "\\WhatIsSameSite");
		}
	}
}
