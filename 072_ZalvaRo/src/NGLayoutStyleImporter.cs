/*
 * Imports a server-hosted layout style into the current session as one chain of queued
 * asynchronous steps, each of which reports progress and starts the next from its success
 * callback. It loads the style list and the chosen style, then merges the style's dependencies
 * with the chosen substyle's and palette's overrides. It loads each settings file and the layout
 * plugin's settings, downloads the referenced pictures into the project cache and imports them
 * into a per-style picture folder. It then rewrites picture UIDs to the local ones and applies all
 * dependencies to the settings before saving them. Any failing step goes to HandleError, which
 * calls the caller's error callback.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Xml.Linq;

namespace ZalvaRo {
    public class NGLayoutStyleImporter {
        /// <summary>
        /// Version string passed to every QueueLoadFromFile call; each settings file below is read
        /// from the style's folder on the server.
        /// </summary>
        private const string FileVersion = "1.0";
        private const string FilenamePalette = "palette.xml";
        private const string FilenameTypography = "typography.xml";
        private const string FilenameTabs = "tabs.xml";
        private const string FilenameColumns = "columns.xml";
        private const string FilenameAccordion = "accordion.xml";
        private const string FilenameFAQ = "faq.xml";
        private const string FilenameBorder = "border.xml";

        /// <summary>
        /// Caller's callbacks from QueueImportLayoutStyle; they are kept in fields because the
        /// chain finishes long after that call returns.
        /// </summary>
        private Action success;
        private NGQueuedTask.ErrorDelegate error;

        /// <summary>
        /// Working state shared by the chain steps; each field is filled by one step and read by
        /// later ones, so the steps only make sense in the order the chain runs them.
        /// </summary>
        private Dictionary<string, NGLayoutStyle> layoutStyles;
        private NGLayoutStyle layoutStyle;
        private NGLayoutSubstyle layoutSubstyle;
        private NGLayoutSubstyle palette;
        private NGSettingsPalette paletteSettings;
        private NGSettingsController<NGSettingsPalette> paletteSettingsController;
        private NGPluginTypographySettings typographySettings;
        private NGSettingsController<NGPluginTypographySettings> typographySettingsController;
        private NGSettingsTabs tabsSettings;
        private NGSettingsController<NGSettingsTabs> tabsSettingsController;
        private NGSettingsColumns columnsSettings;
        private NGSettingsController<NGSettingsColumns> columnsSettingsController;
        private NGSettingsAccordion accordionSettings;
        private NGSettingsController<NGSettingsAccordion> accordionSettingsController;
        private NGSettingsFAQ faqSettings;
        private NGSettingsController<NGSettingsFAQ> faqSettingsController;
        private NGSettingsBorder borderSettings;
        private NGSettingsController<NGSettingsBorder> borderSettingsController;
        private IPluginLayout layout;
        private NGFolder folderLayoutPictures;
        private NGFolder folderForPictures;
        /// <summary>
        /// Maps a picture dependency's original Value (its server UID) to the local cache path it
        /// was downloaded to; it also records which pictures are already done.
        /// </summary>
        private Dictionary<string, string> downloadedPictures;
        /// <summary>
        /// Merged dependencies keyed by module and property, so a later override replaces an
        /// earlier entry for the same target.
        /// </summary>
        private Dictionary<NGDependecyId, NGDependency> allDependecies;
        /// <summary>
        /// Pictures already in the target folder; used both to skip re-imports and to find the
        /// local UID of each downloaded picture.
        /// </summary>
        private NGItemList<NGPicture> existingPictures;

        //properties
        public NGSession Session { get; set; }
        /// <summary>
        /// Selection for the current import, set by QueueImportLayoutStyle and written into the
        /// layout style settings at the end.
        /// </summary>
        public string LayoutStyleId { get; set; }
        public string LayoutStyleType { get; set; }
        public string LayoutSubstyleId { get; set; }
        public string PaletteId { get; set; }

        /// <summary>
        /// Empty strings rather than null, so lookups before a real import do not deal with null
        /// keys.
        /// </summary>
        public NGLayoutStyleImporter() {
            Session = null;
            LayoutStyleId = "";
            LayoutStyleType = "";
            LayoutSubstyleId = "";
            PaletteId = "";
        }
        public NGLayoutStyleImporter(NGSession session) : this() {
            Session = session;
        }

        #region Event stuff

        /// <summary>
        /// Receives a percentage from 0 to 100 and the stage it belongs to.
        /// </summary>
        public delegate void ProgressChangedDelegate(int current, ImportStages importStage);
        public event ProgressChangedDelegate ProgressChanged;

        /// <summary>
        /// Progress value of the last stage; each stage reports ten times its enum value, so Finish
        /// (29) reports 290.
        /// </summary>
        private const int maxProgress = 290;
        /// <summary>
        /// Scales raw progress to a percentage with integer division, e.g. 150 gives 15000 / 290 =
        /// 51, and 290 gives 100.
        /// </summary>
        private void HandleProgress(int progress, ImportStages stage) {
            if (ProgressChanged != null) {
                ProgressChanged((progress * 100) / maxProgress, stage);
            }
        }


        /// <summary>
        /// Reports the failure and then clears both callbacks, so a later error or the final
        /// success step calls nothing.
        /// </summary>
        private void HandleError(Exception ex) {
            if (error != null) {
                error(ex);
            }
            error = null;
            success = null;
        }

        private void HandleSuccess() {
            if (success != null) {
                success();
            }
            success = null;
            error = null;
        }

        #endregion

        #region private functions

        /// <summary>
        /// Linear search by exact picture name; returns null when no picture in existingPictures
        /// has that name.
        /// </summary>
        private NGPicture FindPictureByFilename(string filename) {
            foreach (NGPicture picture in existingPictures.Items) {
                if (picture.Name == filename) {
                    return picture;
                }
            }
            return null;
        }

        /// <summary>
        /// Copies only the chosen kinds (colors and/or pictures) into allDependecies; an entry with
        /// the same module and property as an earlier one overwrites it.
        /// </summary>
        private void AddDependencies(List<NGDependency> list, bool addPictures, bool addColors) {
            foreach (NGDependency dependency in list) {
                if ((dependency.DependencyType == NGDependency.DependencyTypes.Color && addColors) ||
                    (dependency.DependencyType == NGDependency.DependencyTypes.Picture && addPictures)) {
                    NGDependecyId key = new NGDependecyId(dependency);
                    allDependecies[key] = dependency;
                }
            }
        }

        /// <summary>
        /// Changes Value in place on every picture dependency that still carries the server UID, so
        /// the settings later point at the imported local picture.
        /// </summary>
        private void ReplacePictureUID(string originalUID, string newUID) {
            foreach (NGDependency dependency in allDependecies.Values) {
                if (dependency.DependencyType == NGDependency.DependencyTypes.Picture && dependency.Value == originalUID) {
                    dependency.Value = newUID;
                }
            }
        }

        /// <summary>
        /// Dictionary key for a dependency target; as a struct with two string fields it compares
        /// equal when both Module and Property are equal.
        /// </summary>
        public struct NGDependecyId {
            string Module;
            string Property;

            public NGDependecyId(string module, string property) {
                Module = module;
                Property = property;
            }

             public NGDependecyId(NGDependency dependency) {
                Module = dependency.Module;
                Property = dependency.Property;
            }
        }
        /// <summary>
        /// Writes dependency values into the properties of objectToInspect that carry
        /// NGObjectMappedPropertyAttribute. Only dependencies whose Module equals the class's
        /// NGObjectMappedAttribute.ObjectClass are used. Each property's StyleDependency kind
        /// decides how the value is merged into the current property text.
        /// </summary>
        public static void ApplyDependencies(object objectToInspect, Dictionary<NGDependecyId, NGDependency> dependencies, NGSession session) {
            // Class-level mapping name that a dependency's Module must match.
            string className = ((NGObjectMappedAttribute)Attribute.GetCustomAttribute(objectToInspect.GetType(), typeof(NGObjectMappedAttribute), true)).ObjectClass;
            var props = objectToInspect.GetType().GetProperties();

            foreach (var dependency in dependencies.Values) {
                if (dependency.Module == className) {
                    foreach (var info in props) {
                        foreach (NGObjectMappedPropertyAttribute attr in (NGObjectMappedPropertyAttribute[])info.GetCustomAttributes(typeof(NGObjectMappedPropertyAttribute), true)) {
                            // Color and Picture replace the property value outright; the other
                            // kinds parse the current value and change only the dependent part.
                            switch (attr.StyleDependency) {
                                case NGObjectMappedPropertyAttribute.PropertyStyleDependency.Color:
                                    if (dependency.Property == attr.MapTo) {
                                        info.SetValue(objectToInspect, dependency.Value, null);
                                    }
                                    break;
                                case NGObjectMappedPropertyAttribute.PropertyStyleDependency.Picture:
                                    if (dependency.Property == attr.MapTo) {
                                        info.SetValue(objectToInspect, dependency.Value, null);
                                    }
                                    break;
                                // A background property takes sub-targets named after MapTo with a
                                // suffix. For example, with MapTo "bg", the property "bg.endcolor"
                                // sets the second color, while "bg.color" and "bg.startcolor" both
                                // set the first color.
                                case NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background: {
                                        string oldValue = (string)info.GetValue(objectToInspect, null);

                                        if (dependency.Property == attr.MapTo + ".color") {
                                            
                                            info.SetValue(objectToInspect, 
                                                (new NGBackground(oldValue)).ApplyColorDependency(dependency.Value).ToString(), 
                                                null);
                                        }
                                        if (dependency.Property == attr.MapTo + ".startcolor") {
                                            info.SetValue(objectToInspect,
                                                (new NGBackground(oldValue)).ApplyColorDependency(dependency.Value).ToString(),
                                                null);
                                        }
                                        if (dependency.Property == attr.MapTo + ".endcolor") {
                                            info.SetValue(objectToInspect,
                                                (new NGBackground(oldValue)).ApplySecondColorDependency(dependency.Value).ToString(),
                                                null);
                                        }
                                        if (dependency.Property == attr.MapTo + ".picture") {
                                            info.SetValue(objectToInspect,
                                                (new NGBackground(oldValue)).ApplyPictureDependency(dependency.Value).ToString(),
                                                null);
                                        }
                                    }
                                    break;
                                // Font, FontStyle and Line rebuild the value through their parser
                                // so that only the color changes.
                                case NGObjectMappedPropertyAttribute.PropertyStyleDependency.Font: {
                                        string oldValue = (string)info.GetValue(objectToInspect, null);
                                        if (dependency.Property == attr.MapTo) {
                                            info.SetValue(objectToInspect,
                                                (new NGFont(oldValue)).ApplyColorDependency(dependency.Value).ToString(),
                                                null);
                                        }
                                    }
                                    break;
                                case NGObjectMappedPropertyAttribute.PropertyStyleDependency.FontStyle: {
                                        string oldValue = (string)info.GetValue(objectToInspect, null);
                                        if (dependency.Property == attr.MapTo) {
                                            info.SetValue(objectToInspect,
                                                (new NGFontStyle(oldValue)).ApplyColorDependency(dependency.Value).ToString(),
                                                null);
                                        }
                                    }
                                    break;
                                case NGObjectMappedPropertyAttribute.PropertyStyleDependency.Line: {
                                        string oldValue = (string)info.GetValue(objectToInspect, null);
                                        if (dependency.Property == attr.MapTo) {
                                            info.SetValue(objectToInspect, 
                                                (new NGLine(oldValue)).ApplyColorDependency(dependency.Value).ToString(), 
                                                null);
                                        }
                                    }
                                    break;
                                // The plugin is chosen by the part of the current value before the
                                // comma. That plugin decides whether the dependency applies to it,
                                // and a null result leaves the property unchanged; an unloaded
                                // plugin is skipped.
                                case NGObjectMappedPropertyAttribute.PropertyStyleDependency.Navigation: {
                                        string oldValue = (string)info.GetValue(objectToInspect, null);
                                        string pluginName = oldValue.LeftOfSeparator(',');
                                        if (session.NavigationController.LoadedPlugins.ContainsKey(pluginName)) {
                                            string newValue = session.NavigationController[pluginName].ApplyDependency(attr.MapTo, dependency.Property, oldValue, dependency.Value);
                                            if (newValue != null) {
                                                info.SetValue(objectToInspect, newValue, null);
                                            }
                                        }
                                    }
                                    break;
                                case NGObjectMappedPropertyAttribute.PropertyStyleDependency.Eyecatcher: {
                                        string oldValue = (string)info.GetValue(objectToInspect, null);
                                        string pluginName = oldValue.LeftOfSeparator(',');
                                        if (session.EyecatcherController.LoadedPlugins.ContainsKey(pluginName)) {
                                            string newValue = session.EyecatcherController[pluginName].ApplyDependency(attr.MapTo, dependency.Property, oldValue, dependency.Value);
                                            if (newValue != null) {
                                                info.SetValue(objectToInspect, newValue, null);
                                            }
                                        }
                                    }
                                    break;
                                // The value is parsed as XML, and every non-empty pictureuid
                                // element gets the dependency value; empty ones stay empty.
                                case NGObjectMappedPropertyAttribute.PropertyStyleDependency.CustomFooter: {
                                        string newValue = (string)info.GetValue(objectToInspect, null);
                                        if (dependency.Property == attr.MapTo) {
                                            XElement xnew = XElement.Parse(newValue);
                                            foreach (var element in xnew.Descendants("pictureuid")) {
                                                if(element.Value != "") {
                                                    element.Value = dependency.Value;
                                                }
                                            }
                                            // Saved back without formatting, so the XML text gains
                                            // no indentation or line breaks.
                                            info.SetValue(objectToInspect, xnew.ToString(SaveOptions.DisableFormatting), null);
                                        }
                                    }

                                    break;
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Fetches a style picture from the server into the project cache under the same relative
        /// path and returns the local path; a file already in the cache is reused without
        /// downloading.
        /// </summary>
        private string DownloadPicture(string path) {
            string localPath = NG.CombinePathsWindows(Session.ProjectCacheFolder, path);
            // The download goes to a ".part" file and is renamed only after it completes, so an
            // interrupted download never leaves a file at localPath that the File.Exists check
            // would take as cached.
            string partialPath = localPath + ".part";
            string url = NG.CombinePathsUnix(Session.ServerURL, path);

            // The relative path comes from dependency data, so the resolved target must stay under
            // the cache folder before anything is created or written.
            if (!IsInsideFolder(Session.ProjectCacheFolder, partialPath)) {
                throw new InvalidOperationException("Picture path is outside the project cache folder: " + path);
            }

            if (!File.Exists(localPath)) {
                // Creates the subfolders of the relative path under the cache folder, so
                // DownloadFile has a directory to write into.
                NG.RecursiveCreateFolder(Session.ProjectCacheFolder, Path.GetDirectoryName(path));
                WebClient client = new WebClient();
                client.Headers[HttpRequestHeader.UserAgent] = "RALTAVIK Pro Web";
                client.Headers[HttpRequestHeader.Accept] = "*/*";
                client.DownloadFile(url, partialPath);
                File.Move(partialPath, localPath);
            }

            return localPath;
        }

        /// <summary>
        /// Resolves both paths to full form and checks prefix containment, ignoring case; an empty
        /// or null base means the current directory.
        /// </summary>
        private static bool IsInsideFolder(string baseFolder, string candidate) {
            string basePath = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder);
            // The trailing separator stops a sibling such as "cache2" from matching the base
            // "cache".
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString())) {
                basePath += Path.DirectorySeparatorChar;
            }
            string fullPath = Path.GetFullPath(candidate);
            return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }
        #endregion

        /// <summary>
        /// Entry point of the import: it stores the selection and callbacks, resets the download
        /// map and starts the chain. The result arrives only through success or error.
        /// </summary>
        public void QueueImportLayoutStyle(string layoutStyleId, string layoutSubstyleId, string paletteId, string layoutStyleType, Action success, NGQueuedTask.ErrorDelegate error) {
            LayoutStyleId = layoutStyleId;
            LayoutSubstyleId = layoutSubstyleId;
            PaletteId = paletteId;
            LayoutStyleType = layoutStyleType;
            this.success = success;
            this.error = error;

            HandleProgress(0, ImportStages.LoadStyles);

            downloadedPictures = new Dictionary<string, string>();

            // The style type must name a loaded layout plugin, because that plugin later loads,
            // changes and applies the layout settings.
            if (Session.LayoutController.LoadedPlugins.ContainsKey(LayoutStyleType)) {
                layout = Session.LayoutController.LoadedPlugins[LayoutStyleType];
                Session.LayoutStyleController.QueueLoadStylesFromServer(HandleLoadStylesSuccess, HandleError);
            } else {
                HandleError(new NGLayoutStyleNotFoundException(LayoutStyleId, LayoutStyleType, "", ""));
            }
        }

        /// <summary>
        /// Stages in the order the chain runs; each value times ten is the raw progress reported
        /// for that stage.
        /// </summary>
        public enum ImportStages {
            LoadStyles = 0,
            LoadStyle = 1,
            LoadPalette = 2,
            LoadTypography = 3,
            LoadTabsSettings = 4,
            LoadColumnsSettings = 5,
            LoadAccordionSettings = 6, 
            LoadFAQSettings = 7,
            LoadBorderSettings = 8,
            LoadLayoutSettings = 9,
            
            GetPictureFolder = 10, 
            GetPictureFolders = 11,
            DownloadPictures = 12,
            CreatePictureFolder = 13, 
            LoadExistingPictures = 14,
            ImportPictures = 15, 

            SavePaletteSettings = 16,
            SaveTypographySettings = 17,
            SaveTabsSettings = 18,
            SaveColumnsSettings = 19,
            SaveAccordionSettings = 20,
            SaveFAQSettings = 21,
            SaveBorderSettings = 22,
            SaveLayoutSettings = 23,
            WaitForUploadsToFinish = 24,

            LoadSettings = 25, 
            SaveSettings = 26,

            LoadSiteSettings = 27,
            SaveSiteSettings = 28, 

            Finish = 29, 
            
        }

        /// <summary>
        /// Checks that the requested style exists and has the requested layout type before loading
        /// it; otherwise it fails with a not-found error naming only the style.
        /// </summary>
        private void HandleLoadStylesSuccess(Dictionary<string, NGLayoutStyle> loadedLayoutStyles) {
            layoutStyles = loadedLayoutStyles;
            if (layoutStyles.ContainsKey(LayoutStyleId)) {
                layoutStyle = layoutStyles[LayoutStyleId];
                if (layoutStyle.LayoutType == LayoutStyleType) {
                    QueueLoadStyle();
                } else {
                    HandleError(new NGLayoutStyleNotFoundException(LayoutStyleId, LayoutStyleType, "", ""));
                }                
            } else {
                HandleError(new NGLayoutStyleNotFoundException(LayoutStyleId, LayoutStyleType, "", ""));
            }
        }

        private void QueueLoadStyle() {
            HandleProgress(10, ImportStages.LoadStyle);

            Session.LayoutStyleController.QueueLoadStyleFromServer(layoutStyle, HandleLoadStyleSuccess, HandleError);
        }

        /// <summary>
        /// Builds allDependecies in override order: the style's own colors and pictures, then the
        /// substyle's overrides, then the palette's color overrides. Palette colors therefore win
        /// over substyle colors, while the palette's picture entries are ignored.
        /// </summary>
        private void HandleLoadStyleSuccess(NGLayoutStyle loadedStyle) {
            allDependecies = new Dictionary<NGDependecyId, NGDependency>();

            AddDependencies(layoutStyle.Dependencies, true, true);

            if (layoutStyle.Substyles.ContainsKey(LayoutSubstyleId)) {
                layoutSubstyle = layoutStyle.Substyles[LayoutSubstyleId];
                AddDependencies(layoutSubstyle.DependencyOverrides, true, true);

                // The palette is looked up in the same Substyles dictionary as the substyle.
                if (layoutStyle.Substyles.ContainsKey(PaletteId)) {
                    palette = layoutStyle.Substyles[PaletteId];
                    AddDependencies(palette.DependencyOverrides, false, true);

                    QueueLoadPaletteSettings();

                } else {
                    // The not-found error carries as much of the selection as was found, so the
                    // caller can tell which level was missing.
                    HandleError(new NGLayoutStyleNotFoundException(LayoutStyleId, LayoutStyleType, LayoutSubstyleId, PaletteId));
                }
            } else {
                HandleError(new NGLayoutStyleNotFoundException(LayoutStyleId, LayoutStyleType, LayoutSubstyleId, ""));
            }
        }

        /// <summary>
        /// Each load step creates a new controller and a blank settings object. That object is the
        /// one later used by dependency application and saving.
        /// </summary>
        private void QueueLoadPaletteSettings() {
            HandleProgress(20, ImportStages.LoadPalette);
            paletteSettingsController = new NGSettingsController<NGSettingsPalette>(Session);
            paletteSettings = new NGSettingsPalette();
            string path = NG.CombinePathsUnix(Session.ServerURL, layoutStyle.Path, FilenamePalette);
            paletteSettingsController.QueueLoadFromFile(paletteSettings, FileVersion, path, HandleLoadPaletteSettingsSuccess, HandleError);
        }

        /// <summary>
        /// The loaded settings come back in the field set above, so the argument is not needed to
        /// continue.
        /// </summary>
        private void HandleLoadPaletteSettingsSuccess(NGSettingsPalette loadedSettings) {
            QueueLoadTypographySettings();
        }

        private void QueueLoadTypographySettings() {
            HandleProgress(30, ImportStages.LoadTypography);
            typographySettingsController = new NGSettingsController<NGPluginTypographySettings>(Session);
            typographySettings = new NGPluginTypographySettings();
            string path = NG.CombinePathsUnix(Session.ServerURL, layoutStyle.Path, FilenameTypography);
            typographySettingsController.QueueLoadFromFile(typographySettings, FileVersion, path, HandleLoadTypographySettingsSuccess, HandleError);
        }

        private void HandleLoadTypographySettingsSuccess(NGPluginTypographySettings loadededSettings) {
            QueueLoadTabSettings();
        }

        private void QueueLoadTabSettings() {
            HandleProgress(40, ImportStages.LoadTabsSettings);
            tabsSettingsController = new NGSettingsController<NGSettingsTabs>(Session);
            tabsSettings = new NGSettingsTabs();
            string path = NG.CombinePathsUnix(Session.ServerURL, layoutStyle.Path, FilenameTabs);
            tabsSettingsController.QueueLoadFromFile(tabsSettings, FileVersion, path, HandleLoadTabsSettingsSuccess, HandleError);
        }


        private void HandleLoadTabsSettingsSuccess(NGSettingsTabs loadededSettings) {
            QueueLoadColumnsSettings();
        }

        private void QueueLoadColumnsSettings() {
            HandleProgress(50, ImportStages.LoadColumnsSettings);
            columnsSettingsController = new NGSettingsController<NGSettingsColumns>(Session);
            columnsSettings = new NGSettingsColumns();
            string path = NG.CombinePathsUnix(Session.ServerURL, layoutStyle.Path, FilenameColumns);
            columnsSettingsController.QueueLoadFromFile(columnsSettings, FileVersion, path, HandleLoadColumnSettingsSuccess, HandleError);
        }


        private void HandleLoadColumnSettingsSuccess(NGSettingsColumns loadededSettings) {
            QueueLoadAccordionSettings();
        }

        private void QueueLoadAccordionSettings() {
            HandleProgress(60, ImportStages.LoadAccordionSettings);
            accordionSettingsController = new NGSettingsController<NGSettingsAccordion>(Session);
            accordionSettings = new NGSettingsAccordion();
            string path = NG.CombinePathsUnix(Session.ServerURL, layoutStyle.Path, FilenameAccordion);
            accordionSettingsController.QueueLoadFromFile(accordionSettings, FileVersion, path, HandleLoadAccordionSettingsSuccess, HandleError);
        }


        private void HandleLoadAccordionSettingsSuccess(NGSettingsAccordion loadededSettings) {
            QueueLoadFAQSettings();
        }

        private void QueueLoadFAQSettings() {
            HandleProgress(70, ImportStages.LoadFAQSettings);
            faqSettingsController = new NGSettingsController<NGSettingsFAQ>(Session);
            faqSettings = new NGSettingsFAQ();
            string path = NG.CombinePathsUnix(Session.ServerURL, layoutStyle.Path, FilenameFAQ);
            faqSettingsController.QueueLoadFromFile(faqSettings, FileVersion, path, HandleLoadFAQSettingsSuccess, HandleError);
        }


        private void HandleLoadFAQSettingsSuccess(NGSettingsFAQ loadededSettings) {
            QueueLoadBorderSettings();
        }

        /// <summary>
        /// Same pattern as the other loads, reading border.xml; its continuation is the overload
        /// below that takes NGSettingsBorder.
        /// </summary>
        private void QueueLoadBorderSettings() {
            HandleProgress(80, ImportStages.LoadBorderSettings);
            borderSettingsController = new NGSettingsController<NGSettingsBorder>(Session);
            borderSettings = new NGSettingsBorder();
            string path = NG.CombinePathsUnix(Session.ServerURL, layoutStyle.Path, FilenameBorder);
            borderSettingsController.QueueLoadFromFile(borderSettings, FileVersion, path, HandleLoadColumnSettingsSuccess, HandleError);
        }


        /// <summary>
        /// Continuation of the border load; it moves on to the layout plugin's own settings.
        /// </summary>
        private void HandleLoadColumnSettingsSuccess(NGSettingsBorder loadededSettings) {
            QueueLoadLayoutSettings();
        }

        /// <summary>
        /// The layout plugin is given the style folder rather than a file and keeps what it loads
        /// for ApplyDependencies and QueueApplyLayoutSettings.
        /// </summary>
        private void QueueLoadLayoutSettings() {
            HandleProgress(90, ImportStages.LoadLayoutSettings);
            string path = NG.CombinePathsUnix(Session.ServerURL, layoutStyle.Path);
            layout.QueueLoadLayoutSettingsFromFile(path, HandleLoadLayoutSettingsSuccess, HandleError);
        }

        private void HandleLoadLayoutSettingsSuccess() {
            QueueGetPicturesFolder();
        }

        /// <summary>
        /// Loads the ancestors of the fixed layout-pictures folder so the folder controller holds
        /// it, then reads it with GetFolder.
        /// </summary>
        private void QueueGetPicturesFolder() {
            HandleProgress(100, ImportStages.GetPictureFolder);
            Session.FolderController.QueueLoadAncestors("w0000000000000000000000000000022", HandleGetPicturesFolderSuccess, HandleError);
        }

        private void HandleGetPicturesFolderSuccess(List<NGObject> list) {
            folderLayoutPictures = Session.FolderController.GetFolder("w0000000000000000000000000000022");
            QueueLoadLayoutPictureFolders();
        }

        /// <summary>
        /// Loads the child folders so QueueCreateFolderForPictures can look for an existing folder
        /// for this style.
        /// </summary>
        private void QueueLoadLayoutPictureFolders() {
            HandleProgress(110, ImportStages.GetPictureFolders);
            Session.FolderController.QueueLoadChildren(folderLayoutPictures, HandleLoadLayoutPicturFoldersSuccess, HandleError, false);
        }

        private void HandleLoadLayoutPicturFoldersSuccess(NGFolder loadedFolder) {
            QueueDownloadPictures();
        }

        /// <summary>
        /// Downloads one picture per call on the tertiary queue, and the callback calls this method
        /// again. Pictures therefore download one after another, and only when none are left does
        /// the chain go on. A UID already in downloadedPictures is skipped, so shared pictures
        /// download once.
        /// </summary>
        private void QueueDownloadPictures() {
            HandleProgress(120, ImportStages.DownloadPictures);
            foreach (NGDependency picture in allDependecies.Values) {
                if (picture.DependencyType == NGDependency.DependencyTypes.Picture && !downloadedPictures.ContainsKey(picture.Value)) {
                    // Server-relative path of the picture inside this style's folder.
                    string file = NG.CombinePathsUnix("classes/plugins/ngpluginlayout/styles/", layoutStyle.Id, picture.Filename);
                    Session.TertiaryQueue.Add(
                        new NGQueuedTask<string, string>(DownloadPicture, file, 
                        delegate(string result) {
                            downloadedPictures.Add(picture.Value, result);
                            QueueDownloadPictures();
                        },
                      HandleError));


                    // Stops the loop after queueing one download; the callback resumes the scan.
                    return;
                }
            }

            QueueCreateFolderForPictures();

        }

        /// <summary>
        /// Reuses a child folder named after the style Id if one exists, otherwise creates it.
        /// Re-importing the same style therefore puts its pictures in the same folder.
        /// </summary>
        private void QueueCreateFolderForPictures() {
            HandleProgress(130, ImportStages.CreatePictureFolder);

            foreach (NGFolder folder in folderLayoutPictures.Children) {
                if (folder.Name == layoutStyle.Id) {
                    //folder already exists
                    folderForPictures = folder;
                    HandleCreateFolderForPicturesSuccess();
                    return;
                }
            }

            // A new folder copies the parent's five permission entries and is owned by the current
            // user and main group.
            folderForPictures = new NGFolder();
            folderForPictures.ParentUID = folderLayoutPictures.ObjectUID;
            folderForPictures.Permissions[NGObject.GrantAction.View] = folderLayoutPictures.Permissions[NGObject.GrantAction.View];
            folderForPictures.Permissions[NGObject.GrantAction.Modify] = folderLayoutPictures.Permissions[NGObject.GrantAction.Modify];
            folderForPictures.Permissions[NGObject.GrantAction.Add] = folderLayoutPictures.Permissions[NGObject.GrantAction.Add];
            folderForPictures.Permissions[NGObject.GrantAction.Delete] = folderLayoutPictures.Permissions[NGObject.GrantAction.Delete];
            folderForPictures.Permissions[NGObject.GrantAction.Admin] = folderLayoutPictures.Permissions[NGObject.GrantAction.Admin];
            folderForPictures.Owner = Session.UserUID;
            folderForPictures.OwnerGroup = Session.MainGroupUID;
            folderForPictures.Name = layoutStyle.Id;
            folderForPictures.Caption = layoutStyle.Caption;
            Session.FolderController.QueueSave(folderForPictures, true, true, false, 
                delegate(NGObjectChange result) {
                    // Added to the cached children after the save succeeds, so a later import in
                    // this session finds it instead of creating another.
                    folderLayoutPictures.Children.Add(folderForPictures);
                    HandleCreateFolderForPicturesSuccess();
                },
                HandleError);

        }

        private void HandleCreateFolderForPicturesSuccess() {
            QueueLoadExistingPictures();
        }
        
        private void QueueLoadExistingPictures() {
            HandleProgress(140, ImportStages.LoadExistingPictures);
            // Loads the pictures already in the target folder, so ones present from an earlier
            // import are not imported again.
            Session.PictureController.QueueLoadChildren(folderForPictures.ObjectUID, HandleLoadPicturesSuccess, HandleError, false, false);

        }

        private void HandleLoadPicturesSuccess(NGItemList<NGPicture> loadedPictures) {
            existingPictures = loadedPictures;
            QueueImportPictures();
        }

        /// <summary>
        /// Imports only downloaded files whose file name is not yet a picture in the folder.
        /// Pictures are matched by name alone, so a changed file with the same name is not
        /// re-imported.
        /// </summary>
        private void QueueImportPictures() {
            HandleProgress(150, ImportStages.ImportPictures);

            List<NGFileImportData> filesToImport = new List<NGFileImportData>();

            foreach (string picture in downloadedPictures.Values) {
                if (FindPictureByFilename(Path.GetFileName(picture)) == null) {
                    filesToImport.Add(new NGFileImportData(picture));
                }
            }

            if (filesToImport.Count > 0) {
                Session.PictureController.QueueImportFiles(filesToImport, existingPictures, HandleImportPicturesSuccess, HandleError, null, null, null);
            } else {
                // With nothing to import, the same continuation runs directly with a null list.
                HandleImportPicturesSuccess(null);
            }
        }

        /// <summary>
        /// Maps each downloaded server UID to the UID of the local picture with the same file name,
        /// looked up in existingPictures. This must run before the dependencies are applied, so
        /// picture dependencies carry local UIDs.
        /// </summary>
        private void HandleImportPicturesSuccess(List<NGPicture> importedPictures) {
            foreach(var picture in downloadedPictures) {
                NGPicture localPicture = FindPictureByFilename(Path.GetFileName(picture.Value));
                ReplacePictureUID(picture.Key, localPicture.ObjectUID);
            }

            ApplyDependencies(typographySettings, allDependecies, Session);
            // The palette and the layout plugin apply dependencies through their own methods; the
            // other settings go through the reflection-based ApplyDependencies above.
            paletteSettings.ApplyDependencies(allDependecies);
            ApplyDependencies(tabsSettings, allDependecies, Session);
            ApplyDependencies(columnsSettings, allDependecies, Session);
            ApplyDependencies(accordionSettings, allDependecies, Session);
            ApplyDependencies(borderSettings, allDependecies, Session);
            ApplyDependencies(faqSettings, allDependecies, Session);
            layout.ApplyDependencies(allDependecies);

            QueueSavePaletteSettings();
        }

        /// <summary>
        /// Each save step copies the imported values onto the session's live settings object and
        /// saves that, so the session immediately reflects the new style.
        /// </summary>
        private void QueueSavePaletteSettings() {
            HandleProgress(160, ImportStages.SavePaletteSettings);
            paletteSettings.ClonePropertiesTo(Session.SettingsPaletteController.Settings);
            Session.SettingsPaletteController.QueueSave(HandleSavePaletteSuccess, HandleError);
        }



        private void HandleSavePaletteSuccess(NGObjectChange palette) {
            QueueSaveTypographySettings();

        }
        private void QueueSaveTypographySettings() {
            HandleProgress(170, ImportStages.SaveTypographySettings);
            typographySettings.ClonePropertiesTo(Session.SettingsTypographyController.Settings);
            Session.SettingsTypographyController.QueueSave(HandleSaveTypographySettingsSuccess, HandleError);
        }

        private void HandleSaveTypographySettingsSuccess(NGObjectChange typography) {
            QueueSaveTabsSettings();
        }

        private void QueueSaveTabsSettings() {
            HandleProgress(180, ImportStages.SaveTabsSettings);
            tabsSettings.ClonePropertiesTo(Session.SettingsTabsController.Settings);
            Session.SettingsTabsController.QueueSave(HandleSaveTabsSettingsSuccess, HandleError);
        }

        private void HandleSaveTabsSettingsSuccess(NGObjectChange tabs) {
            QueueSaveColumnsSettings();
        }
        private void QueueSaveColumnsSettings() {
            HandleProgress(190, ImportStages.SaveColumnsSettings);
            columnsSettings.ClonePropertiesTo(Session.SettingsColumnsController.Settings);
            Session.SettingsColumnsController.QueueSave(HandleSaveColumnsSettingsSuccess, HandleError);
        }

        private void HandleSaveColumnsSettingsSuccess(NGObjectChange columns) {
            QueueSaveAccordionSettings();
        }
        private void QueueSaveAccordionSettings() {
            HandleProgress(200, ImportStages.SaveAccordionSettings);
            accordionSettings.ClonePropertiesTo(Session.SettingsAccordionController.Settings);
            Session.SettingsAccordionController.QueueSave(HandleSaveAccordionSettingsSuccess, HandleError);
        }

        private void HandleSaveAccordionSettingsSuccess(NGObjectChange accordion) {
            QueueSaveFAQSettings();
        }

        private void QueueSaveFAQSettings() {
            HandleProgress(210, ImportStages.SaveFAQSettings);
            faqSettings.ClonePropertiesTo(Session.SettingsFAQController.Settings);
            Session.SettingsFAQController.QueueSave(HandleSaveFAQSettingsSuccess, HandleError);
        }

        private void HandleSaveFAQSettingsSuccess(NGObjectChange faq) {
            QueueSaveBorderSettings();
        }

        private void QueueSaveBorderSettings() {
            HandleProgress(220, ImportStages.SaveBorderSettings);
            borderSettings.ClonePropertiesTo(Session.SettingsBorderController.Settings);
            Session.SettingsBorderController.QueueSave(HandleSaveBorderSettingsSuccess, HandleError);
        }

        private void HandleSaveBorderSettingsSuccess(NGObjectChange border) {
            QueueSaveLayoutSettings();
        }

        /// <summary>
        /// The layout plugin saves the layout settings it loaded and changed.
        /// </summary>
        private void QueueSaveLayoutSettings() {
            HandleProgress(230, ImportStages.SaveLayoutSettings);
            layout.QueueApplyLayoutSettings(HandleSaveLayoutSettingsSuccess, HandleError);
        }

        private void HandleSaveLayoutSettingsSuccess() {
            QueueWaitForUpload();
        }

        /// <summary>
        /// A no-op task on the secondary queue. The chain continues only when that queue reaches
        /// it, after the work already ahead of it.
        /// </summary>
        private void QueueWaitForUpload() {
            HandleProgress(240, ImportStages.WaitForUploadsToFinish);
            Session.SecondaryQueue.Add(new NGSimpleQueuedTask(HandleWaitForUploadSuccess));
        }

        private void HandleWaitForUploadSuccess() {
            QueueLoadSettings();
        }

        private void QueueLoadSettings() {
            HandleProgress(250, ImportStages.LoadSettings);
            Session.LayoutStyleController.QueueLoad(HandleLoadSettingsSuccess, HandleError);
        }

        /// <summary>
        /// Records the imported style, substyle, palette and type in the layout style settings,
        /// then saves them.
        /// </summary>
        private void HandleLoadSettingsSuccess(NGSettingsLayoutStyle settings) {
            settings.LayoutStyleId = LayoutStyleId;
            settings.LayoutSubStyleId = LayoutSubstyleId;
            settings.PaletteId = PaletteId;
            settings.LayoutStyleType = LayoutStyleType;
            HandleProgress(260, ImportStages.SaveSettings);

            Session.LayoutStyleController.QueueSave(HandleSaveSettingsSuccess, HandleError);
        }

        private void HandleSaveSettingsSuccess(NGObjectChange change) {
            QueueLoadSiteSettings();
        }


        private void QueueLoadSiteSettings() {
            HandleProgress(270, ImportStages.LoadSiteSettings);
            Session.SettingsSiteController.QueueLoad(HandleLoadSiteSettingsSuccess, HandleError);
        }

        /// <summary>
        /// For a responsive style, ShowMobile is turned off before the site settings are saved;
        /// otherwise they are saved unchanged.
        /// </summary>
        private void HandleLoadSiteSettingsSuccess(NGSettingsSite settingsSite) {
            if (layoutStyle.Responsive && settingsSite.ShowMobile) {
                settingsSite.ShowMobile = false;
            }
            HandleProgress(280, ImportStages.SaveSiteSettings);
            Session.SettingsSiteController.QueueSave(HandleSaveSiteSettingsSuccess, HandleError);
        }

        /// <summary>
        /// Reports 290, which is 100 percent, then calls the caller's success callback unless an
        /// earlier error cleared it.
        /// </summary>
        private void HandleSaveSiteSettingsSuccess(NGObjectChange change) {
            HandleProgress(maxProgress, ImportStages.Finish);
            if (success != null) {
                success();
            }

        }
    }
}
