using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalvaRo.UI {
  /// <summary>
  /// Interaction logic for WindowMoveParagraphs.xaml
  /// </summary>
  public partial class WindowMoveParagraphs : Window {

    public static readonly DependencyProperty SessionProperty = DependencyProperty.Register(
      "Session", typeof(NGSession), typeof(WindowMoveParagraphs), new UIPropertyMetadata(null));

    public NGSession Session {
      get { return (NGSession) GetValue(SessionProperty); }
      set { SetValue(SessionProperty, value); }
    }

    private List<object> itemsToMove;
    private List<object> itemsToMoveCopy;
    private List<NGObjectNamed> paragraphsToMove;
    private NGParagraphStream paragraphStreamToMoveTo;
    private NGParagraphStream currentParagraphStream;
    private NGParagraphStream newParentParagraphStream;
    private bool copyMode;

    private NGObject.LoadStates loadState;
    /// <summary>
    /// Setting the load state also switches the controls. Loading hides the selector, shows
    /// progress and allows Cancel only. Cancelled also disables Cancel, so a cancel request is made
    /// only once. Any other state brings back the normal layout for the current mode.
    /// </summary>
    private NGObject.LoadStates LoadState {
      get { return loadState; }
      set {
        loadState = value;
        switch (loadState) {
          case NGObject.LoadStates.Loading:
            paragraphStreamSelector.Visibility = Visibility.Collapsed;
            progressbarProgress.Visibility = Visibility.Visible;
            textBlockProgress.Visibility = Visibility.Visible;
            buttonCancel.IsEnabled = true;
            buttonOK.IsEnabled = false;
            MinHeight = 300;
            Height = 300;
            break;

          case NGObject.LoadStates.Cancelled:
            paragraphStreamSelector.Visibility = Visibility.Collapsed;
            progressbarProgress.Visibility = Visibility.Visible;
            textBlockProgress.Visibility = Visibility.Visible;
            buttonCancel.IsEnabled = false;
            buttonOK.IsEnabled = false;
            break;

          default:
            // Uses the same size rule as the constructor, so the window goes back to its starting
            // size after a progress run.
            paragraphStreamSelector.Visibility = newParentParagraphStream == null ? Visibility.Visible : Visibility.Collapsed;
            MinHeight = newParentParagraphStream == null ? 700 : 300;
            Height = newParentParagraphStream == null ? 700 : 300;
            progressbarProgress.Visibility = Visibility.Collapsed;
            textBlockProgress.Visibility = Visibility.Collapsed;
            buttonCancel.IsEnabled = true;
            buttonOK.IsEnabled = true;
            break;
        }
      }
    }

    /// <summary>
    /// The collision answer is kept in one instance, so "always this way" can carry over between
    /// collisions within a single run. It is reset every time the target paragraphs have loaded.
    /// </summary>
    WindowResolveCollision.ResolveInfo resolveInfo = new WindowResolveCollision.ResolveInfo();

    /// <summary>
    /// Builds the paragraph list used for the description, collision checks and the move, plus a
    /// second list of top-level items that is put onto the target stream afterwards. Items that are
    /// neither a plugin paragraph nor a container container are left out of both lists.
    /// </summary>
    public WindowMoveParagraphs(NGSession session, List<object> itemsToMove, NGParagraphStream newParentParagraphStream, NGParagraphStream currentParagraphStream, bool copyMode) {
      this.Session = session;
      this.itemsToMove = itemsToMove;
      this.newParentParagraphStream = newParentParagraphStream;
      this.currentParagraphStream = currentParagraphStream;
      this.copyMode = copyMode;
      this.paragraphsToMove = new List<NGObjectNamed>();
      this.itemsToMoveCopy = new List<object>();

      // Go through the items to move to gather the paragraphs in them.
      foreach (object o in itemsToMove) {
        NGPluginParagraph pp = o as NGPluginParagraph;
        NGParagraphContainerContainer pcc = o as NGParagraphContainerContainer;
        if (pp != null) {
          paragraphsToMove.Add(pp);
          itemsToMoveCopy.Add(pp);
        }
        if (pcc != null) {
          // Make a clone because we might have to change the UID.
          itemsToMoveCopy.Add(pcc.Clone());
          // Find the paragraphs in the container.
          foreach (NGParagraphContainer pc in pcc.Items) {
            foreach (NGPluginParagraph p in pc.Items) {
              paragraphsToMove.Add(p);
            }
          }
        }
      }

      // A null target stream means the user has to pick one in the selector, so the window starts
      // large (900x700). When a target is given, only a confirmation is shown, so it starts small
      // (700x300).
      if (newParentParagraphStream == null) {
        // Set the size.
        MinWidth = 900;
        MinHeight = 700;
        Width = 900;
        Height = 700;
      }
      else {
        // Set the size.
        MinWidth = 700;
        MinHeight = 300;
        Width = 700;
        Height = 300;
      }
      // Process the internal Visual Studio stuff in the constructor.
      InitializeComponent();
    }

    // Use this method to show the dialog.
    public static bool MoveParagraphs(NGSession session, List<object> itemsToMove, NGParagraphStream newParentParagraphStream, NGParagraphStream currentParagraphStream, bool copyMode) {
      // Create the dialog.
      WindowMoveParagraphs w = new WindowMoveParagraphs(session, itemsToMove, newParentParagraphStream, currentParagraphStream, copyMode);
      w.WindowStartupLocation = WindowStartupLocation.CenterScreen;

      // Show it and return.
      return w.ShowDialog() == true;
    }
    public static bool MoveParagraphs(NGSession session, List<object> itemsToMove, NGParagraphStream newParentParagraphStream, NGParagraphStream currentParagraphStream, bool copyMode, Window owner) {
      // Create the dialog.
      WindowMoveParagraphs w = new WindowMoveParagraphs(session, itemsToMove, newParentParagraphStream, currentParagraphStream, copyMode);
      w.Owner = owner;
      w.WindowStartupLocation = WindowStartupLocation.CenterOwner;

      // Show it and return.
      return w.ShowDialog() == true;
    }
    public static bool MoveParagraphs(NGSession session, List<object> itemsToMove, NGParagraphStream newParentParagraphStream, NGParagraphStream currentParagraphStream, bool copyMode, Control owner) {
      return MoveParagraphs(session, itemsToMove, newParentParagraphStream, currentParagraphStream, copyMode, NGUI.GetParentWindow(owner));
    }

    private void HandleError(Exception error) {
      LoadState = NGObject.LoadStates.Error;
      NGUI.HandleException(error, this);
      this.DialogResult = false;
    }

    private void Accept() {
      // Set the paragraph stream to the one supplied in the paragraph stream selector.
      if (newParentParagraphStream != null) {
        paragraphStreamToMoveTo = newParentParagraphStream;
      }
      else {
        if (paragraphStreamSelector.SelectedParagraphStream == null) {
          MessageBox.Show((string) FindResource("NoParagraphStream"), Title, MessageBoxButton.OK, MessageBoxImage.Warning);
          return;
        }
        paragraphStreamToMoveTo = paragraphStreamSelector.SelectedParagraphStream;

      }
      // The progress maximum is the number of top-level items, but HandleProgress writes a percent
      // value. The bar's range and the value it is given use different units.
      LoadState = NGObject.LoadStates.Loading;
      progressbarProgress.Maximum = itemsToMove.Count;

      // Start by loading all paragraphs in the paragraph stream to move to. This
      // is needed so we can find collisions when moving the paragraphs.
      Move();
    }

    private void Move() {

      // Get all paragraphs on the paragraph stream we're moving to.
      Session.ParagraphStreamController.QueueLoadAllParagraphs(paragraphStreamToMoveTo, HandleLoadAllParagraphsSuccess, HandleError, false);
    }

    /// <summary>
    /// Reached only after every paragraph on the target stream has loaded, so the controller can
    /// detect name collisions. Only a move passes a problem handler. A copy never asks the user to
    /// resolve anything.
    /// </summary>
    private void HandleLoadAllParagraphsSuccess(NGItemList<NGPluginParagraph> result) {
      // Copy or move the paragraphs to the paragraph stream we're moving to.
      resolveInfo.AlwaysThisWay = false;
      resolveInfo.ResolveMode = NGDuplicateItemProblem.ResolveModes.Keep;
      if (paragraphsToMove.Count > 0) {
        if (copyMode) {
          Session.ParagraphController.QueueCopyParagraphs(paragraphsToMove, paragraphStreamToMoveTo, HandleCopySuccess, HandleError, HandleCancel, HandleProgress);
        }
        else {
          Session.ParagraphController.QueueMoveItems(paragraphsToMove, paragraphStreamToMoveTo, HandleMoveSuccess, HandleError, HandleCancel, HandleProgress, HandleProblem);
        }
      }
      else {
        // With nothing to move, this goes straight to the success path of the mode. A move still
        // rearranges the top-level items; both save the streams.
        if (copyMode) {
          HandleCopySuccess(null);
        }
        else {
          HandleMoveSuccess(null);
        }
      }
    }

    private void HandleCancel() {
      LoadState = NGObject.LoadStates.Normal;
      DialogResult = false;
    }

    private string GetResource(string id) {
      return (string) FindResource((copyMode ? "Copy" : "Move") + id);
    }

    private void HandleProgress(int progressPercent, object progressObject, ref bool cancel) {
      NGObjectNamed objectNamed = (NGObjectNamed) progressObject;
      progressbarProgress.Value = progressPercent;
      textBlockProgress.Text = string.Format(GetResource("Running"), objectNamed.DisplayName.Unnamed());
      // Cancelling is cooperative. Cancel only sets the state to Cancelled, and the request
      // reaches the controller at the next progress callback.
      if (LoadState == NGObject.LoadStates.Cancelled) cancel = true;
    }

    /// <summary>
    /// Shows the collision dialog for each duplicate. Dismissing it sets the cancel flag, which
    /// stops the operation.
    /// </summary>
    private void HandleProblem(ref object o, ref bool c) {
      NGDuplicateItemProblem p = (NGDuplicateItemProblem) o;
      resolveInfo.ObjectName = p.CollidingObject.DisplayName.Unnamed();
      if (WindowResolveCollision.Show(resolveInfo, this)) p.ResolveMode = resolveInfo.ResolveMode;
      else c = true;
    }

    /// <summary>
    /// Removal has to come before adding. If the target and the current stream are the same,
    /// removing afterwards would also take away the container that was just added.
    /// </summary>
    private void HandleMoveSuccess(List<List<NGObjectChange>> result) {
      // Remove the top level items from the current paragraph stream, so we won't get any havoc
      // with problems in the case the new paragraph stream is the same as the current, or if a
      // cancelation occurs after this point.
      foreach (object o in itemsToMove) {
        if (o is NGParagraphContainerContainer) currentParagraphStream.Items.Remove(o);
      }
      // Add the top level objects to the paragraph stream we're moving to.
      foreach (object o in itemsToMoveCopy) {
        NGParagraphContainerContainer pcc = o as NGParagraphContainerContainer;
        NGPluginParagraph pp = o as NGPluginParagraph;
        // Remove the paragraphs in the container from the new paragraph stream's item collection
        // and add the container to it.
        if (pcc != null) {
          foreach (NGParagraphContainer pc in pcc.Items) {
            foreach (NGPluginParagraph p in pc.Items) {
              // The container's paragraphs are removed one by one before the container itself is
              // added, so they are not listed twice. A single paragraph is removed and then added
              // again, which moves it to the end.
              paragraphStreamToMoveTo.Items.Remove(p);
            }
          }
          paragraphStreamToMoveTo.Items.Add(pcc);
        }
        if (pp != null) {
          paragraphStreamToMoveTo.Items.Remove(pp);
          paragraphStreamToMoveTo.Items.Add(pp);
        }
      }

      // Save the paragraph streams.
      Session.ParagraphStreamController.QueueSave(paragraphStreamToMoveTo, true, false, false, HandleSaveStreamToMoveTo, HandleError);
    }

    /// <summary>
    /// A copy leaves the top-level items on both streams unchanged. It still saves the target
    /// stream and then the current stream.
    /// </summary>
    private void HandleCopySuccess(List<NGObjectNamed> result) {
      // Save the paragraph streams.
      Session.ParagraphStreamController.QueueSave(paragraphStreamToMoveTo, true, false, false, HandleSaveStreamToMoveTo, HandleError);
    }

    /// <summary>
    /// The body is the same as HandleMoveSuccess, so a change made in one place has to be made in
    /// the other as well.
    /// </summary>
    private void RemoveMovedParagraphs() {
      // Remove the top level items from the current paragraph stream, so we won't get any havoc
      // with problems in the case the new paragraph stream is the same as the current, or if a
      // cancelation occurs after this point.
      foreach (object o in itemsToMove) {
        if (o is NGParagraphContainerContainer) currentParagraphStream.Items.Remove(o);
      }
      // Add the top level objects to the paragraph stream we're moving to.
      foreach (object o in itemsToMoveCopy) {
        NGParagraphContainerContainer pcc = o as NGParagraphContainerContainer;
        NGPluginParagraph pp = o as NGPluginParagraph;
        // Remove the paragraphs in the container from the new paragraph stream's item collection
        // and add the container to it.
        if (pcc != null) {
          foreach (NGParagraphContainer pc in pcc.Items) {
            foreach (NGPluginParagraph p in pc.Items) {
              paragraphStreamToMoveTo.Items.Remove(p);
            }
          }
          paragraphStreamToMoveTo.Items.Add(pcc);
        }
        if (pp != null) {
          paragraphStreamToMoveTo.Items.Remove(pp);
          paragraphStreamToMoveTo.Items.Add(pp);
        }
      }

      // Save the paragraph streams.
      Session.ParagraphStreamController.QueueSave(paragraphStreamToMoveTo, true, false, false, HandleSaveStreamToMoveTo, HandleError);
    }

    private void HandleSaveStreamToMoveTo(NGObjectChange result) {
      Session.ParagraphStreamController.QueueSave(currentParagraphStream, true, false, false, HandleSaveCurrentParagraphStream, HandleError);
    }

    private void HandleSaveCurrentParagraphStream(NGObjectChange result) {
      LoadState = NGObject.LoadStates.Normal;
      DialogResult = true;
    }

    private void OnMoveSuccess(List<NGObjectChange> result) {
      LoadState = NGObject.LoadStates.Normal;
      DialogResult = true;
    }

    private void OnMoveError(Exception ex) {
      LoadState = NGObject.LoadStates.Error;
      NGUI.HandleException(ex);
    }

    private void WriteToControls() {

      // Describe what's to be done.
      if (newParentParagraphStream == null) {
        // The "Select" resources are for the mode where the user picks the target. The "More" case
        // passes the first name and a count of the others, e.g. 5 paragraphs gives the first name
        // and 4.
        switch (paragraphsToMove.Count) {
        case 0:
          textBlockDescription.Text = GetResource("SelectNone");
          break;
        case 1:
          textBlockDescription.Text = string.Format(GetResource("SelectOne"), paragraphsToMove[0].DisplayName.Unnamed());
          break;
        case 2:
          textBlockDescription.Text = string.Format(GetResource("SelectTwo"), paragraphsToMove[0].DisplayName.Unnamed(), paragraphsToMove[1].DisplayName.Unnamed());
          break;
        default:
          textBlockDescription.Text = string.Format(GetResource("SelectMore"), paragraphsToMove[0].DisplayName.Unnamed(), paragraphsToMove.Count - 1);
          break;
        }
        // Preselects the current stream in the selector.
        paragraphStreamSelector.ParagraphStreamUID = currentParagraphStream.ObjectUID;
      }
      else {
        switch (paragraphsToMove.Count) {
        case 0:
          textBlockDescription.Text = string.Format(GetResource("ConfirmNone"), newParentParagraphStream.DisplayName.Unnamed());
          break;
        case 1:
          textBlockDescription.Text = string.Format(GetResource("ConfirmOne"), paragraphsToMove[0].DisplayName.Unnamed(), newParentParagraphStream.DisplayName);
          break;
        case 2:
          textBlockDescription.Text = string.Format(GetResource("ConfirmTwo"), paragraphsToMove[0].DisplayName.Unnamed(), paragraphsToMove[1].DisplayName.Unnamed(), newParentParagraphStream.DisplayName);
          break;
        default:
          textBlockDescription.Text = string.Format(GetResource("ConfirmMore"), paragraphsToMove[0].DisplayName.Unnamed(), paragraphsToMove.Count - 1, newParentParagraphStream.DisplayName);
          break;
        }
      }

      Title = GetResource("Title");
      textBlockTitle.Text = GetResource("Title");

      LoadState = NGObject.LoadStates.Normal;
    }

    private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e) {
      NGUI.ShowHelpForWindow(this, false);
    }

    /// <summary>
    /// Escape goes through the same path as the Cancel button, so while an operation is running it
    /// asks to cancel instead of closing the window.
    /// </summary>
    private void Window_PreviewKeyDown(object sender, KeyEventArgs e) {
      if (e.Key == Key.Escape) {
        buttonCancel_Click(this, new RoutedEventArgs());
        e.Handled = true;
      }
    }

    private void buttonCancel_Click(object sender, RoutedEventArgs e) {
      switch (LoadState) {
      case NGObject.LoadStates.Loading:
        LoadState = NGObject.LoadStates.Cancelled;
        return;
      case NGObject.LoadStates.Cancelled:
        return;
      default:
        this.DialogResult = false;
        break;
      }
    }

    private void buttonOK_Click(object sender, RoutedEventArgs e) {
      Accept();
    }

    private void Window_Loaded(object sender, RoutedEventArgs e) {
      WriteToControls();
    }

    /// <summary>
    /// While Loading or Cancelled, the close is blocked so the queued operations can finish or
    /// cancel.
    /// </summary>
    private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
      // Cancel the close attempt if we're in progress.
      if (LoadState == NGObject.LoadStates.Loading || LoadState == NGObject.LoadStates.Cancelled) {
        e.Cancel = true;
      }
    }

  }
}
