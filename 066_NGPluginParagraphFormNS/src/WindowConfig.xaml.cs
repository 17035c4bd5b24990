/*
 * WPF modal dialog that edits the settings of a form paragraph: mail delivery, a copy mail,
 * storage, reCAPTCHA keys, feedback HTML, success page and language resources. On load,
 * WriteToControls copies the paragraph into the controls and starts an asynchronous
 * language-resource load. On OK, Validate runs first, then ReadFromControls writes the values
 * back, then the language resources are saved; the window closes only from the save-success
 * callback. The Busy state disables both buttons, shows a matte and blocks closing while any load,
 * save, download or purge is pending. CSV download and purge go through the session's
 * TertiaryQueue with success and error callbacks.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;
using System.Linq;

namespace NGPluginParagraphFormNS
{
	public partial class WindowConfig : Window
	{
	/// <summary>
	/// The paragraph is edited in place; ReadFromControls overwrites its fields before the save
	/// starts, so they stay changed even if the save then fails.
	/// </summary>
	private NGPluginParagraphForm paragraph;
	private NGSession session;
	
	/// <summary>
	/// InitializeComponent must run before the session is handed to the language list, HTML editor
	/// and page selector, because it creates those controls.
	/// </summary>
	public WindowConfig(NGPluginParagraphForm paragraph , NGSession session)
	{
	this.paragraph=paragraph;
	InitializeComponent();
	listBoxLanguageResources.Session=session;
	htmlEditorFeeback.Session=session;
	pageSelectorSuccess.Session=session;
	this.session=session;
	}

	/// <summary>
	/// Busy keeps no field of its own: it is read back from buttonOK.IsEnabled, so the setter is
	/// the single place that changes it.
	/// </summary>
	private bool Busy
	{
	get { return !buttonOK.IsEnabled; }
	set 
		{ 
		buttonOK.IsEnabled=!value;
		buttonCancel.IsEnabled=!value;
		waitMatte.Visibility=value?Visibility.Visible:Visibility.Collapsed;
		}
	}

	/// <summary>
	/// Returns true only when DialogResult was set to true, which happens solely in
	/// HandleSaveSuccess; any other close gives false.
	/// </summary>
	public static bool	Show	(NGPluginParagraphForm paragraph , NGSession	session )
	{
	Window w = new WindowConfig(paragraph,session);
	w.WindowStartupLocation = WindowStartupLocation.CenterScreen;
	return w.ShowDialog()==true;
	}

	public static bool	Show	(NGPluginParagraphForm paragraph , NGSession	session , System.Windows.Window	owner )
	{
	Window w = new WindowConfig(paragraph,session);
	w.Owner = owner;
	w.WindowStartupLocation = WindowStartupLocation.CenterOwner;
	return w.ShowDialog()==true;
	}

	/// <summary>
	/// Resolves the control's parent window and uses it as owner, centring the dialog on it.
	/// </summary>
	public static bool	Show	(NGPluginParagraphForm paragraph , NGSession	session , Control owner )
	{
	return	WindowConfig.	Show	(paragraph ,session ,  owner.GetParentWindow() );
	}


	/// <summary>
	/// Always returns false; a successful save closes the window later through HandleSaveSuccess.
	/// </summary>
	private bool Accept()
	{
		if (Validate())
		{
			ReadFromControls();
			Busy = true;
			listBoxLanguageResources.Save(HandleSaveSuccess,HandleSaveError);
		}
		return false;
	}

	/// <summary>
	/// Busy must be cleared before DialogResult is set, since setting it closes the window and
	/// Window_Closing cancels the close while Busy is true.
	/// </summary>
	private void HandleSaveSuccess(List<NGLanguageResourceDictionary> result)
	{
		Busy = false;
		DialogResult = true;
	}

	/// <summary>
	/// Load errors are not reported; the handler only re-enables the buttons.
	/// </summary>
	private void HandleLoadSuccess(NGLanguageResourceDictionary result){Busy = false;}

	private void HandleLoadError(Exception ex){Busy = false;}

	private void HandleSaveError(Exception ex)
	{
		Busy = false;
		NGUI.HandleException(ex);
	}



	/// <summary>
	/// The checkboxes are set before UpdateSend and UpdateSendCopy so that field enabling matches
	/// the stored flags. Busy is set before Load so OK stays disabled until the resources arrive.
	/// </summary>
	private void WriteToControls()
	{
		// Any column count other than 1 is shown as two columns.
		if(paragraph.Columns==1) {radioOne.IsChecked=true;} else {radioTwo.IsChecked=true;}
		textBoxSend.Text=UnPackEmailAdresses(paragraph.SendTo);
		textBoxFrom.Text=paragraph.From;
		textBoxFromName.Text=paragraph.FromName;
		textBoxSubject.Text=paragraph.Subject;
		checkBoxSend.IsChecked=paragraph.Send;
		checkBoxStore.IsChecked=paragraph.Store;
		checkBoxCopy.IsChecked=paragraph.SendCopy;
		textBoxFromCopy.Text=paragraph.CopyFrom;
		textBoxFromNameCopy.Text=paragraph.CopyFromName;
		textBoxSubjectCopy.Text=paragraph.CopySubject;
		textBoxSubmitCaption.Text=paragraph.SubmitCaption;
		checkBoxAlwaysSendTo.IsChecked=paragraph.AlwaysSendTo;
		UpdateSend();
		UpdateSendCopy();
		textBoxReCaptchaPrivate.Text=paragraph.ReCaptchaPrivate;
		textBoxReCaptchaPublic.Text=paragraph.ReCaptchaPublic;
		textBoxSend.Focus();
		htmlEditorFeeback.HTML=paragraph.Feedback;
		pageSelectorSuccess.SelectedUID=paragraph.PageSuccess;
		textBoxURL.Text=GetStoreFileURL();
		Busy=true;
		listBoxLanguageResources.ShowGroupCategoriesSwitch=false;
		listBoxLanguageResources.GroupCategories=false;
		listBoxLanguageResources.Load("classes/plugins/ngpluginparagraph/ngpluginparagraphform/language/langform.xml",HandleLoadSuccess,HandleLoadError);
	}

	private string GetStoreFileURL()
	{
		// Builds ServerURL/store/ngpluginparagraphform/InstanceUID/store.csv, the URL shown in
		// textBoxURL and used for the download.
		return NG.CombinePathsUnix(NG.CombinePathsUnix(NG.CombinePathsUnix(NG.CombinePathsUnix(session.ServerURL,"store"),"ngpluginparagraphform"),paragraph.InstanceUID),"store.csv");
	}

	private void ReadFromControls()
	{
		paragraph.Columns			=	radioOne.IsChecked==true?1:2;
		paragraph.SendTo			=	PackEmailAdresses(textBoxSend.Text);
		paragraph.From				=	textBoxFrom.Text;
		paragraph.FromName			=	textBoxFromName.Text;
		paragraph.Subject			=	textBoxSubject.Text;
		paragraph.Store				=	checkBoxStore.IsChecked==true;
		paragraph.Send				=	checkBoxSend.IsChecked==true;
		paragraph.SendCopy			=	checkBoxCopy.IsChecked==true;
		paragraph.CopyFrom			=	textBoxFromCopy.Text;
		paragraph.CopyFromName		=	textBoxFromNameCopy.Text;
		paragraph.CopySubject		=	textBoxSubjectCopy.Text;
		paragraph.SubmitCaption		=	textBoxSubmitCaption.Text;
		paragraph.AlwaysSendTo		=	checkBoxAlwaysSendTo.IsChecked==true;
		paragraph.ReCaptchaPrivate	=	textBoxReCaptchaPrivate.Text;
		paragraph.ReCaptchaPublic	=	textBoxReCaptchaPublic.Text;
		paragraph.Feedback			=	htmlEditorFeeback.HTML;
		paragraph.PageSuccess		=	pageSelectorSuccess.SelectedUID;
	}

	/// <summary>
	/// Checks run in order, and the first failure switches to the relevant tab, shows a message,
	/// focuses the field and returns false. The no-destination case is only a warning: choosing OK
	/// lets validation continue.
	/// </summary>
	private bool Validate()
	{
		if (checkBoxSend.IsChecked==true)
		{
			// Normalises the text first, so the invalid address returned below appears in the box
			// exactly as trimmed and IndexOf can select it.
			TextBoxSend_LostFocus(null,null);
			string invalidEmailAddress=CheckEmailAddresses(textBoxSend.Text);
			// Selects the first occurrence of the offending address so the user sees which entry
			// failed.
			if (invalidEmailAddress != "" ) {tabControlMain.SelectedItem=tabItemSend;MessageBox.Show(string.Format(((string)FindResource("oneInvalidEmail")),invalidEmailAddress),Title,MessageBoxButton.OK,MessageBoxImage.Exclamation);textBoxSend.Focus();textBoxSend.SelectionStart=textBoxSend.Text.IndexOf(invalidEmailAddress);textBoxSend.SelectionLength=invalidEmailAddress.Length;return false;}
			if (!NGUI.CheckEmailAddress(textBoxFrom.Text))			{tabControlMain.SelectedItem=tabItemSend;MessageBox.Show(((string)FindResource("invalidEmail")),Title,MessageBoxButton.OK,MessageBoxImage.Exclamation);textBoxFrom.Focus();textBoxFrom.SelectAll();return false;}
		}
		// The copy sender is checked only when the copy option is on, whether or not sending is
		// enabled.
		if (checkBoxCopy.IsChecked==true && !NGUI.CheckEmailAddress(textBoxFromCopy.Text))		{tabControlMain.SelectedItem=tabItemCopy;MessageBox.Show(((string)FindResource("invalidEmail")),Title,MessageBoxButton.OK,MessageBoxImage.Exclamation);textBoxFromCopy.Focus();textBoxFromCopy.SelectAll();return false;}
		if (checkBoxSend.IsChecked==false)
		{
			if (checkBoxStore.IsChecked==false)
			{
				if (MessageBox.Show(((string)FindResource("noDest")),Title,MessageBoxButton.OKCancel,MessageBoxImage.Exclamation)==MessageBoxResult.Cancel)
				{	
					tabControlMain.SelectedItem=tabItemSend;
					return false;
				}
			}
		}
		// True when exactly one of the two keys is filled; both empty or both set passes.
		if ((textBoxReCaptchaPrivate.Text!="") != (textBoxReCaptchaPublic.Text!=""))
		{
			tabControlMain.SelectedItem=tabItemSpam;
			MessageBox.Show(((string)FindResource("invalidReCaptcha")),Title,MessageBoxButton.OK,MessageBoxImage.Exclamation);
			textBoxReCaptchaPublic.Focus();
			return false;
		}
		return true;
	}

	/// <summary>
	/// Returns the first trimmed entry that fails NGUI.CheckEmailAddress, or "" when every entry
	/// passes.
	/// </summary>
	private string CheckEmailAddresses(string value)
	{
		foreach (string s in value.Split(',')) {string t = s.Trim();  if (!NGUI.CheckEmailAddress(t)) { return t;}}
		return "";
	}

	private void DownloadCSV()
	{
		Busy=true;
		// The task receives the store URL; its result is the temporary file path handed to
		// HandleDownloadSuccess.
		session.TertiaryQueue.Add(new NGQueuedTask<String,string>(AsyncDownloadCSV,GetStoreFileURL(),HandleDownloadSuccess,HandleDownloadError));
	}

	/// <summary>
	/// Downloads into a new temporary file and returns its path; that file is later moved to the
	/// user's chosen location.
	/// </summary>
	private string AsyncDownloadCSV(string url)
	{
	string filename=NG.GetTempFileName();
	WebClient webClient = new WebClient();
	webClient.DownloadFile(url,	filename);
	return filename;
	}

	private void HandleDownloadSuccess(string result)
	{
		Busy=false;
		SaveFileDialog dialog = new SaveFileDialog();
		dialog.DefaultExt=((string)FindResource("extensionCSV"));
		dialog.Filter=((string)FindResource("filterCSV"));
		dialog.InitialDirectory=NGUserPaths.Instance["csv"];
		dialog.Title=((string)FindResource("saveCSV"));
		dialog.FileName=((string)FindResource("filenameCSV"));
		dialog.ValidateNames=true;
		if (dialog.ShowDialog(this.GetParentWindow())==true) 
		{
			try 
				{
				// Remembers the chosen folder under the "csv" key for the next save dialog.
				NGUserPaths.Instance["csv"]=Path.GetDirectoryName(dialog.FileName);
				// File.Move throws when the destination exists, so an existing file is deleted
				// first to allow overwriting.
				if (File.Exists(dialog.FileName)) {File.Delete(dialog.FileName);}
				File.Move(result,dialog.FileName);
				}
			catch
				{
				MessageBox.Show(String.Format(((string)FindResource("errorSave")),dialog.FileName),((string)FindResource("saveCSV")),MessageBoxButton.OK,MessageBoxImage.Exclamation);
				}
		}
	}

	/// <summary>
	/// An HTTP 404 means no stored CSV exists yet and gets an informational message; every other
	/// error goes to the general handler.
	/// </summary>
	private void HandleDownloadError(Exception ex)
	{
		Busy=false;
		WebException wex = ex as WebException;
		if (wex!=null)
			{
			HttpWebResponse response = wex.Response as HttpWebResponse;
			if (response !=null && response.StatusCode == System.Net.HttpStatusCode.NotFound)
				{
				MessageBox.Show(((string)FindResource("noCSV")),((string)FindResource("saveCSV")),MessageBoxButton.OK,MessageBoxImage.Information);
				return;
				}
			}
		NGUI.HandleException(ex);
	}

	/// <summary>
	/// Asks for confirmation; only OK queues the purge, and Busy stays set until one of the two
	/// callbacks runs.
	/// </summary>
	private void PurgeFormData()
	{
		if (MessageBox.Show(((string)FindResource("confirmPurge")),((string)FindResource("purge")),MessageBoxButton.OKCancel,MessageBoxImage.Exclamation)==MessageBoxResult.OK)
		{
		Busy=true;
		session.TertiaryQueue.Add(new	NGQueuedTask<NGSession,bool>(AsyncPurgeFormData,session,PurgeFormDataSuccess,PurgeFormDataError));
		}
	}

	private void PurgeFormDataSuccess(bool result)
	{
		Busy=false;
		MessageBox.Show(((string)FindResource("purgeSuccess")),((string)FindResource("purge")),MessageBoxButton.OK,MessageBoxImage.Information);
	}

	private void PurgeFormDataError(Exception ex)
	{
	Busy=false;
	NGUI.HandleException(ex);
	}

	/// <summary>
	/// Runs as the queued task; the bool it returns is not used by PurgeFormDataSuccess.
	/// </summary>
	private bool AsyncPurgeFormData(NGSession session)
	{
	return paragraph.PurgePluginData(session);
	}

	/// <summary>
	/// The handler itself does nothing to the data; nothing is written back unless OK succeeds.
	/// </summary>
	private void buttonCancel_Click(object sender, RoutedEventArgs e) {return;}

	private void buttonOK_Click(object sender, RoutedEventArgs e){Accept();}

	private void Window_Loaded(object sender, RoutedEventArgs e){WriteToControls();}

	private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e){NGUI.ShowHelpForWindow(NGPluginParagraphFactoryForm.HelpFileHelper,this);}

	private void Hyperlink_Click(object sender, RoutedEventArgs e) {NGUI.OpenUrl("http://www.google.com/recaptcha");}

	/// <summary>
	/// Prevents closing while an asynchronous operation is running, including the save started by
	/// OK.
	/// </summary>
	private void Window_Closing(object sender, CancelEventArgs e) {if (Busy) {e.Cancel=true;}}

	private void checkBoxSend_Click(object sender, RoutedEventArgs e) {UpdateSend();}

	private void checkBoxSendCopy_Click(object sender, RoutedEventArgs e) {UpdateSendCopy();}

	/// <summary>
	/// Enables or disables every recipient and sender field together with the send checkbox.
	/// </summary>
	private void UpdateSend()
	{
	bool value = checkBoxSend.IsChecked==true;
	labelSend.IsEnabled=value;
	labelSendToMultiple.IsEnabled=value;
	textBoxSend.IsEnabled=value;
	labelFrom.IsEnabled=value;
	textBoxFrom.IsEnabled=value;
	labelFromName.IsEnabled=value;
	textBoxFromName.IsEnabled=value;
	labelSubject.IsEnabled=value;
	textBoxSubject.IsEnabled=value;
	labelAlwaysSendTo.IsEnabled=value;
	checkBoxAlwaysSendTo.IsEnabled=value;
	}

	/// <summary>
	/// Enables or disables the copy sender, name and subject fields together with the copy
	/// checkbox.
	/// </summary>
	private void UpdateSendCopy()
	{
	bool value = checkBoxCopy.IsChecked==true;
	labelFromCopy.IsEnabled=value;
	textBoxFromCopy.IsEnabled=value;
	labelFromNameCopy.IsEnabled=value;
	textBoxFromNameCopy.IsEnabled=value;
	labelSubjectCopy.IsEnabled=value;
	textBoxSubjectCopy.IsEnabled=value;
	}

	private void buttonDownload_Click(object sender, RoutedEventArgs e){DownloadCSV();}

	private void buttonPurge_Click(object sender, RoutedEventArgs e){PurgeFormData();}

	/// <summary>
	/// Switches to the language tab so its texts can be edited.
	/// </summary>
	private void Hyperlink_Click_1(object sender, RoutedEventArgs e){tabControlMain.SelectedItem=tabItemLanguage;}

	/// <summary>
	/// Inserts a space after each comma; entries are neither trimmed nor filtered here.
	/// </summary>
	private string UnPackEmailAdresses(string value)
	{
	string[] split = value.Split(',');
	return String.Join(", ",split);
	}

	private string PackEmailAdresses(string value)
	{
	string[] split = value.Split(',');
	var list = new List<string>();
	foreach (string e in split) {string ee=e.Trim();if (ee!="") {list.Add(ee);}}
	return String.Join(",",list);
	}

	private void TextBoxSend_LostFocus(object sender, RoutedEventArgs e) {textBoxSend.Text=UnPackEmailAdresses(PackEmailAdresses(textBoxSend.Text));}

	}
}
