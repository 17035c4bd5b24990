/*
 * Wraps an error raised while converting one legacy object. The object's caption, text, type name
 * and UID are copied at construction so the message can name the object.
 */
using System;


namespace LegacyImporter
{
    public class LegacyObjectException : Exception
    {
        #region Properties

        public string ObjectCaption { get; private set; }

        public string ObjectText { get; private set; }

        public string ObjectType { get; private set; }

        public string ObjectUid { get; private set; }

        #endregion Properties


        #region Methods

        /// <summary>
        /// The shorter constructors default the message to empty and the inner exception to null.
        /// </summary>
        public LegacyObjectException(LegacyObject legacyObject) : this(legacyObject, "", null) { }

        public LegacyObjectException(LegacyObject legacyObject, string message) : this(legacyObject, message, null) { }

        public LegacyObjectException(LegacyObject legacyObject, Exception innerException) : this(legacyObject, "", innerException) { }

        public LegacyObjectException(LegacyObject legacyObject, string message, Exception innerException) : base(message, innerException)
        {
            this.ObjectCaption = legacyObject.Caption;
            this.ObjectText = legacyObject.Text;
            this.ObjectType = legacyObject.GetType().Name;
            this.ObjectUid = legacyObject.Uid;
        }

        #endregion Methods


        /// <summary>
        /// Example: a LegacyPage with UID 42, caption Home and base message "Not found." gives:
        /// Error converting LegacyPage {42} ("Home"). Not found. An empty caption or an empty base
        /// message leaves out its part.
        /// </summary>
        public override string Message
        {
            get
            {
                // The triple braces escape to literal braces around the UID.
                string details = string.Format("{{{0}}}", ObjectUid);

                if (!string.IsNullOrEmpty(ObjectCaption))
                {
                    details += string.Format(" (\"{0}\")", ObjectCaption);
                }

                string message = string.Format("Error converting {0} {1}.", ObjectType, details);

                if (!string.IsNullOrEmpty(base.Message))
                {
                    message += " " + base.Message;
                }

                return message;
            }
        }
    }
}
