using System;
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
	/// <summary>
	/// Window that adds a paragraph created from dragged data to a paragraph stream
	/// </summary>
	public partial class WindowAddParagraphFromData : Window
	{
    #region Fields

    /// <summary>
    /// Set by CreateParagraph and returned to the caller only if the save succeeds.
    /// </summary>
    private NGPluginParagraph newParagraph;
    private NGParagraphStream paragraphStream;
    private IPluginParagraphFactory paragraphFactory;
    private IDataObject data;
    private NGSession session;
		
    #endregion
    #region Constructors

    /// <overloads>Creates a new window
    /// </overloads>
    /// <summary>
    /// Creates a new window with a specified ParagraphStream 
    /// </summary>
    public WindowAddParagraphFromData(NGSession session, NGParagraphStream paragraphStream, IPluginParagraphFactory paragraphFactory, IDataObject data)
    {
      this.session = session;
      this.paragraphStream = paragraphStream;
      this.paragraphFactory = paragraphFactory;
      this.data = data;
      this.InitializeComponent();
    }

    #endregion
    #region Public-API methods

    /// <summary>
    /// Shows the window and lets the user add a new paragraph to a specified paragraph stream. 
    /// </summary>
    /// <param name="session"></param>
    /// <param name="paragraphStream"></param>
    /// <param name="paragraphFactory"></param>
    /// <param name="data"></param>
    /// <returns>
    /// <seealso cref="ZalvaRo.NGPluginParagraph"/>A newly created paragraph or null if the user cancels the operation</returns>
    public static NGPluginParagraph AddParagraph(NGSession session, NGParagraphStream paragraphStream, IPluginParagraphFactory paragraphFactory, IDataObject data)
    {
      WindowAddParagraphFromData newWindow = new WindowAddParagraphFromData(session, paragraphStream, paragraphFactory, data);
      newWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
      if (newWindow.ShowDialog() != true)
        return null;

      return newWindow.newParagraph;
    }
    /// <summary>
    /// Shows the window and lets the user add a new paragraph to a specified paragraph stream. 
    /// </summary>
    /// <param name="session"></param>
    /// <param name="paragraphStream"></param>
    /// <param name="paragraphFactory"></param>
    /// <param name="data"></param>
    /// <param name="owner"></param>
    /// <returns>
    /// <seealso cref="ZalvaRo.NGPluginParagraph"/>A newly created paragraph or null if the user cancels the operation</returns>
    public static NGPluginParagraph AddParagraph(NGSession session, NGParagraphStream paragraphStream, IPluginParagraphFactory paragraphFactory, IDataObject data, Window owner)
    {
      WindowAddParagraphFromData newWindow = new WindowAddParagraphFromData(session, paragraphStream, paragraphFactory, data);
      newWindow.Owner = owner;
      newWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
      if (newWindow.ShowDialog() != true)
        return null;

      return newWindow.newParagraph;
    }
    /// <summary>
    /// Shows the window and lets the user add a new paragraph to a specified paragraph stream. 
    /// </summary>
    /// <param name="session"></param>
    /// <param name="paragraphStream"></param>
    /// <param name="paragraphFactory"></param>
    /// <param name="data"></param>
    /// <param name="owner"></param>
    /// <returns>
    /// <seealso cref="ZalvaRo.NGPluginParagraph"/>A newly created paragraph or null if the user cancels the operation</returns>
    public static NGPluginParagraph AddParagraph(NGSession session, NGParagraphStream paragraphStream, IPluginParagraphFactory paragraphFactory, IDataObject data, Control owner)
    {
      // The owner control is resolved to its hosting window so the dialog can centre on it.
      return AddParagraph(session, paragraphStream, paragraphFactory, data, NGUI.GetParentWindow(owner));
    }
		
    #endregion
    #region Private-methods

    /// <summary>
    /// No user input is taken: the window exists only to show progress while the paragraph built
    /// from the dragged data is saved.
    /// </summary>
    private void CreateParagraph()
    {
      newParagraph = paragraphFactory.CreateNew(false);
      // The dragged data is applied before the parent and revision are set, so those two values
      // are the last ones assigned.
      newParagraph.ApplyDraggedData(data);
      newParagraph.ParentUID = paragraphStream.ObjectUID;
      // The paragraph takes the stream's revision so it is saved into the same revision as the
      // stream it joins.
      newParagraph.RevisionUID = paragraphStream.RevisionUID;


      session.ParagraphController.QueueSave(newParagraph, true, false, false, OnSaveParagraphSuccess, OnSaveError);
    }
    private void OnSaveParagraphSuccess(NGObjectChange oc)
    {
      // The paragraph joins the local stream only after the server accepts it, so a failed save
      // leaves the stream unchanged.
      paragraphStream.AllParagraphs.Items.Add(newParagraph);
      DialogResult = true;
    }
    private void OnSaveError(Exception ex)
    {
      NGUI.HandleException(ex, this);
      // A failed save closes the dialog with false, so AddParagraph returns null; there is no
      // retry.
      DialogResult = false;
    }
    #endregion

    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
      // Saving starts as soon as the window has loaded, because DialogResult can only be set on a
      // window already shown as a dialog.
      CreateParagraph();
    }

	}
}
