/*
 * Holds the state of one file's data: name, paths, server and local-cache states, server size,
 * transfer progress and load state. Progress, LoadState and Filename raise PropertyChanged, which
 * NGFile listens to; the other properties raise nothing. ImportFile marks the data as changed, and
 * a later NotifyFileChange call raises FileUpdated once and clears that mark. Instances order by
 * Filename, and Clone copies the descriptive fields but not progress, load state, load exception
 * or the pending-change mark.
 */
using System;
using System.ComponentModel;

namespace ZalvaRo
    {
    public class NGFileData : INotifyPropertyChanged, IComparable
        {
        public delegate void FileUpdatedDelegate(object sender, EventArgs args);
        public event FileUpdatedDelegate FileUpdated;

        /// <summary>
        /// Numbering starts at 1, so the default value 0 is not a named state; the constructor sets
        /// both states to Missing explicitly.
        /// </summary>
        public enum States
            {
            Missing = 1,
            Partial,
            Complete
            };

        private int progress;
        private NGObject.LoadStates loadState;
        private string filename;
        private bool fileHasChanged;

        public NGFileData()
            {
            Filename = string.Empty;
            StateServer = States.Missing;
            StateLocalCache = States.Missing;
            SizeServer = 0;
            Path = "";
            ImportPath = "";
            }

        public int Progress
            {
            get { return progress; }
            // Progress is raised on every assignment, even when the value is the same.
            set
                {
                progress = value;
                OnPropertyChanged("Progress");
                }
            }

        public NGObject.LoadStates LoadState
            {
            get { return loadState; }
            set
                {
                loadState = value;
                OnPropertyChanged("LoadState");
                }
            }

        public Exception LoadException
            {
            get;
            set;
            }

        public States StateLocalCache
            {
            get;
            set;
            }

        public States StateServer
            {
            get;
            set;
            }

        public int SizeServer
            {
            get;
            set;
            }

        public string Path
            {
            get;
            set;
            }

        public string Filename
            {
            get { return filename; }
            set {
                bool hasChanged = value != filename;
                this.filename = value;
                if (hasChanged)
                    OnPropertyChanged("Filename");
            }
            }

        public string ImportPath
            {
            get;
            set;
            }

        public string PathWindows
            {
            get { return Path.Replace('/', '\\'); }
            }


        public void ImportFile(string path)
            {
            // Only the last segment of the given path becomes Filename, while the full path is
            // kept in ImportPath.
            Filename = NG.SafeFilename(System.IO.Path.GetFileName(path), true);
            ImportPath = path;
            fileHasChanged = true;
            }

        /// <summary>
        /// Does nothing unless ImportFile ran since the last call, so repeated calls raise
        /// FileUpdated at most once per import; the event arguments are null.
        /// </summary>
        internal void NotifyFileChange()
            {
            if (fileHasChanged)
                {
                if (FileUpdated != null)
                    FileUpdated(this, null);

                fileHasChanged = false;
                }
            }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string propertyName)
            {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        #endregion

        #region IComparable Members

        public int CompareTo(object obj)
            {
            NGFileData file = obj as NGFileData;
            // Any object that is not an NGFileData, null included, compares as equal.
            if (file == null)
                return 0;

            return this.Filename.CompareTo(file.Filename);
            }

        #endregion

        internal NGFileData Clone()
            {
            NGFileData clone = new NGFileData();
            CloneTo(clone);
            return clone;
            }
        /// <summary>
        /// Writes the filename field directly, so the clone raises no Filename change while being
        /// filled.
        /// </summary>
        private void CloneTo(NGFileData clone)
            {
            clone.filename = this.filename;
            clone.StateLocalCache = StateLocalCache;
            clone.StateServer = StateServer;
            clone.SizeServer = SizeServer;
            clone.Path = Path;
            clone.ImportPath = ImportPath;
            }
        }
    }
