/*
 * Models a mapped file object that owns an NGFileData and passes that data's changes on as its own
 * Progress and LoadStatePictures notifications. The File setter moves the change subscription from
 * the old data object to the new one, so only the current one drives notifications. FileSize is a
 * mapped byte count that DisplayFileSize turns into a two-decimal text with a binary unit.
 */
using System;
using System.ComponentModel;

namespace ZalvaRo
    {
    [NGObjectMappedAttribute ("NGFile")]
    public class NGFile : NGObjectNamedSummary
        {
        public const string ObjectClassFile = "NGFile";

        public const string DomainFile = "file";

        NGFileData file;
        public NGFile()
            {
            File = new NGFileData();

            this.FileSize = 0;
            }

        [NGObjectMappedProperty("file", NGProperty.PropertyTypes.TypeFile, Domain = DomainFile)]
        public NGFileData File
            {
            get { return file; }
            // Unhooking before replacing stops a discarded NGFileData from still raising Progress
            // on this object; null is allowed on either side.
            set 
                {
                if (file != null)
                    {
                    file.PropertyChanged -= OnProgressChanged;
                    }

                file = value;

                if (file != null)
                    {
                    file.PropertyChanged += OnProgressChanged;
                    }
                }
            }

        [NGObjectMappedProperty("filesize", NGProperty.PropertyTypes.TypeInt, Domain = DomainFile)]
        public int FileSize
            {
            get;
            set;
            }

        public bool TransferCanceled
            {
            get;
            set;
            }

        public string DisplayFileSize 
            {
            get
                {
                decimal _kilobyte = new decimal (1024);
                decimal _megabyte = _kilobyte * 1024;
                decimal _gigabyte = _megabyte * 1024;
                decimal fileSize = Convert.ToDecimal (FileSize);


                // Determine the appropriate denomination (GB, MB, or KB) and format accordingly
                string fileSizeUnit;
                // Comparisons are strict and use 1024-based units: 1536 is not above 1048576 but
                // is above 1024, so it becomes 1.5 and prints as 1.50 KB, while exactly 1024 stays
                // in the byte branch.
                if (fileSize > _gigabyte)
                    {
                    fileSize /= _gigabyte;
                    fileSizeUnit = " GB";
                    }
                else if (fileSize > _megabyte)
                    {
                    fileSize /= _megabyte;
                    fileSizeUnit = " MB";
                    }
                else if (fileSize > _kilobyte)
                    {
                    fileSize /= _kilobyte;
                    fileSizeUnit = " KB";
                    }
                else
                    {
                    fileSizeUnit = " B";
                    }

                return string.Format ("{0:N2}{1}", fileSize, fileSizeUnit);
                }
            }

        /// <summary>
        /// Every property change on the file data, whatever its name, is turned into both
        /// notifications.
        /// </summary>
        protected void OnProgressChanged(object sender, PropertyChangedEventArgs e)
            {
            OnPropertyChanged("Progress");
            OnPropertyChanged("LoadStatePictures");
            }
        public virtual int Progress
            {
            get { return File.Progress; }
            }

        public override NGObjectMapped Clone()
            {
            NGFile clone = new NGFile();
            CloneTo(clone);
            return clone;
            }
        }
    }
