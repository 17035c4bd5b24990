/*
 * Stores a named value as a string in Value, with Type telling how to read it, plus language,
 * domain, index and flags. The typed accessors read Value only when Type matches and otherwise
 * return a default. Each setter writes Value and switches Type, so the last setter used decides
 * which getter sees data. The static factories build properties through these setters, and the
 * index-less overloads pass an empty index. File content is carried separately in FileData.
 */
namespace ZalvaRo
{
    public class NGProperty
    {
        public PropertyTypes Type { get; set; }

        public string Name {  get;set;  }

        /// <summary>
        /// The raw string form of the value; numbers, booleans and dates are written by the NG
        /// conversion helpers and parsed back by their counterparts on each read.
        /// </summary>
        public string Value  {  get;set;  }

        public string Domain { get; set; }

        public string Lang {  get;set;  }

        public string Index { get; set; }

        public bool Unique { get; set; }

        public bool ReadOnly { get; set; }

        /// <summary>
        /// Separate from Value: ValueFile reads and writes Value, while the file content lives
        /// here.
        /// </summary>
        public NGFileData FileData { get; set; }

        public enum PropertyTypes : int
        {
            TypeUndefined = 0,
            TypeString = 1,
            TypeInt  = 2,
            TypeFloat = 3,
            TypeBool = 4,
            TypeDateTime = 5,
            TypeText = 6,
            TypeFullText = 7,
            TypeUID = 8,
            TypeFile = 9,
            // A structured value (a list or an XML block), e.g. bulk prices or advanced properties.
            TypeArray = 10
        }

        /// <summary>
        /// Every property starts with an empty NGFileData, so FileData is non-null unless it is
        /// replaced, for example by NewFile.
        /// </summary>
        public NGProperty()
        {
            this.FileData = new NGFileData();
        }

        /// <summary>
        /// Assigns the fields directly, so value must already be in stored string form; a TypeInt
        /// property built here needs a string that NG.StringToInt can read.
        /// </summary>
        public NGProperty (PropertyTypes type, string name, string value, string lang, string domain, string index, bool unique, bool readOnly)
            : this ()
        {
            this.Type = type;
            this.Name = name;
            this.Value = value;
            this.Lang = lang;
            this.Domain = domain;
            this.Index = index;
            this.Unique = unique;
            this.ReadOnly = readOnly;
        }

        /// <summary>
        /// Unique and ReadOnly both default to false.
        /// </summary>
        public NGProperty (PropertyTypes type, string name, string value, string lang, string domain, string index)
            : this (type, name, value, lang, domain, index, false,false)
        {
        }


        #region Property - value accessors

        /// <summary>
        /// The getter returns "" for any other type: after ValueInt = 5 it yields "" even though
        /// Value is set. The setter stores the string unchanged and retags the property.
        /// </summary>
        public string ValueString
        {
            get
            {
                if (this.Type == PropertyTypes.TypeString)
                {
                    return this.Value;
                }
                else
                {
                    return "";
                }

            }
            set
            {
                this.Value = value;
                this.Type = PropertyTypes.TypeString;
                
            }
        }

        /// <summary>
        /// Works on the string Value, not on FileData. NewFile sets only FileData, so ValueFile on
        /// such a property returns Value, which is null there.
        /// </summary>
        public string ValueFile
        {
            get
            {
                if (this.Type == PropertyTypes.TypeFile)
                {
                    return this.Value;
                }
                else
                {
                    return "";
                }

            }
            set
            {
                this.Value = value;
                this.Type = PropertyTypes.TypeFile;

            }
        }


        /// <summary>
        /// Same pattern as ValueString but keyed on TypeText; string, text and full-text properties
        /// all store plain strings, yet each getter answers only for its own tag.
        /// </summary>
        public string ValueText
        {
            get
            {
                if (this.Type == PropertyTypes.TypeText)
                {
                    return this.Value;
                }
                else
                {
                    return "";
                }

            }
            set
            {
                this.Value = value;
                this.Type = PropertyTypes.TypeText;
                       
            }
        }

        public string ValueFullText
        {
            get
            {
                if (this.Type == PropertyTypes.TypeFullText)
                {
                    return this.Value;
                }
                else
                {
                    return "";
                }

            }
            set
            {
                this.Value = value;
                this.Type = PropertyTypes.TypeFullText;

            }
        }

        public string ValueUID
        {
            get
            {
                if (this.Type == PropertyTypes.TypeUID)
                {
                    return this.Value;
                }
                else
                {
                    return "";
                }

            }
            set
            {
                this.Value = value;
                this.Type = PropertyTypes.TypeUID;

            }
        }


        /// <summary>
        /// Any non-bool property reads as false, so false cannot tell a stored false apart from a
        /// property of another type.
        /// </summary>
        public bool ValueBool
        {
            get
            {
                if (this.Type == PropertyTypes.TypeBool)
                {
                    return NG.StringToBool(this.Value);
                }
                else
                {
                    return false;
                }

            }
            set
            {
                this.Value = NG.BoolToString(value);
                this.Type = PropertyTypes.TypeBool;
            }
        }

        /// <summary>
        /// Any non-int property reads as 0; Value is parsed through NG.StringToInt on every read.
        /// </summary>
        public int ValueInt
        {
            get 
            {
                if (this.Type == PropertyTypes.TypeInt)
                {
                    return NG.StringToInt(this.Value);
                }
                else
                {
                    return 0;
                }
            }
            set 
            {
                this.Value = NG.IntToString (value);
                this.Type = PropertyTypes.TypeInt;
            }   
        }

        /// <summary>
        /// Returns 0 for any other type, including TypeInt, so an int-tagged value is not read as a
        /// float.
        /// </summary>
        public double ValueFloat
        {
            get
            {
                if (this.Type == PropertyTypes.TypeFloat)
                {
                    return NG.StringToFloat(this.Value);
                }
                else
                {
                    return 0;
                }
            }
            set
            {
                this.Value = NG.FloatToString (value);
                this.Type = PropertyTypes.TypeFloat;
            }
        }

        /// <summary>
        /// DateTime.MinValue is returned for a property of another type; the setter stores the
        /// NG.DateTimeToString form.
        /// </summary>
        public System.DateTime ValueDateTime
        {
            get
            {
                if (this.Type == PropertyTypes.TypeDateTime)
                {
                    return NG.StringToDateTime(this.Value);
                }
                else
                {
                    return System.DateTime.MinValue;
                }

            }
            set
            {
                this.Value = NG.DateTimeToString (value, true);
                this.Type = PropertyTypes.TypeDateTime;
            }
        }

        #endregion
 
        #region Class members to return given properties as NGProperty

        /// <summary>
        /// The initializer sets Type and then ValueString, whose setter sets the same tag again, so
        /// the result is a TypeString property either way.
        /// </summary>
        public static NGProperty NewString (string name, string value, string lang, string domain, string index, bool unique, bool readOnly)
        {
            return new NGProperty()
            {
                Type = PropertyTypes.TypeString,
                Name = name,
                ValueString = value,
                Lang = lang,
                Domain = domain,
                Index = index,
                Unique = unique,
                ReadOnly = readOnly
            };
        }

        public static NGProperty NewText(string name, string value, string lang, string domain, string index, bool unique, bool readOnly)
        {
            return new NGProperty()
            {
                Type = PropertyTypes.TypeText,
                Name = name,
                ValueText = value,
                Lang = lang,
                Domain = domain,
                Index = index,
                Unique = unique,
                ReadOnly = readOnly
            };
        }

        public static NGProperty NewFullText(string name, string value, string lang, string domain, string index, bool unique, bool readOnly)
        {
            return new NGProperty()
            {
                Type = PropertyTypes.TypeFullText,
                Name = name,
                ValueFullText = value,
                Lang = lang,
                Domain = domain,
                Index = index,
                Unique = unique,
                ReadOnly = readOnly
            };

        }

        public static NGProperty NewUID(string name, string value, string lang, string domain, string index, bool unique, bool readOnly)
        {
            return new NGProperty()
            {
                Type = PropertyTypes.TypeUID,
                Name = name,
                ValueUID = value,
                Lang = lang,
                Domain = domain,
                Index = index,
                Unique = unique,
                ReadOnly = readOnly
            };

        }

        /// <summary>
        /// ValueInt in the initializer converts the int through NG.IntToString, so Value holds its
        /// string form and Type ends as TypeInt.
        /// </summary>
        public static NGProperty NewInt(string name, int value, string lang, string domain, string index, bool unique, bool readOnly)
        {
            return new NGProperty()
            {
                Type = PropertyTypes.TypeInt,
                Name = name,
                ValueInt = value,
                Lang = lang,
                Domain = domain,
                Index = index,
                Unique = unique,
                ReadOnly = readOnly
            };

        }

        public static NGProperty NewFloat(string name, double value, string lang, string domain, string index, bool unique, bool readOnly)
        {
            return new NGProperty()
            {
                Type = PropertyTypes.TypeFloat,
                Name = name,
                ValueFloat = value,
                Lang = lang,
                Domain = domain,
                Index = index,
                Unique = unique,
                ReadOnly = readOnly
            };

        }


        public static NGProperty NewBool(string name, bool value, string lang, string domain, string index, bool unique, bool readOnly)
        {
            return new NGProperty()
            {
                Type = PropertyTypes.TypeBool,
                Name = name,
                ValueBool = value,
                Lang = lang,
                Domain = domain,
                Index = index,
                Unique = unique,
                ReadOnly = readOnly
            };

        }



        /// <summary>
        /// Unlike the other factories it leaves Value unset (null) and replaces the default
        /// NGFileData with the one given, which may be null.
        /// </summary>
        public static NGProperty NewFile(string name, NGFileData fileData, string lang, string domain, string index, bool unique, bool readOnly)
        {
            return new NGProperty()
            {
                Type = PropertyTypes.TypeFile,
                Name = name,
                FileData = fileData,
                Lang = lang,
                Domain = domain,
                Index = index,
                Unique = unique,
                ReadOnly = readOnly
            };

        }

		public static NGProperty NewDateTime(string name, System.DateTime value, string lang, string domain, string index, bool unique, bool readOnly)
        {
            return new NGProperty()
            {
                Type = PropertyTypes.TypeDateTime,
                Name = name,
                ValueDateTime = value,
                Lang = lang,
                Domain = domain,
                Index = index,
                Unique = unique,
                ReadOnly = readOnly
            };

        }

        // Index-Less factory methods

        public static NGProperty NewString(string name, string value, string lang, string domain, bool unique, bool readOnly)
        {
            // Passes "" as the index; every index-less overload below delegates in the same way.
            return NewString (name, value, lang, domain, "", unique, readOnly);

        }

        public static NGProperty NewFile(string name, NGFileData fileData, string lang, string domain, bool unique, bool readOnly)
        {
            return NewFile (name, fileData, lang, domain, "", unique, readOnly);

        }

        public static NGProperty NewText(string name, string value, string lang, string domain, bool unique, bool readOnly)
        {
            return NewText (name, value, lang, domain, "", unique, readOnly);

        }

        public static NGProperty NewFullText(string name, string value, string lang, string domain, bool unique, bool readOnly)
        {
            return NewFullText (name, value, lang, domain, "", unique, readOnly);
        }

        public static NGProperty NewUID(string name, string value, string lang, string domain, bool unique, bool readOnly)
        {
            return NewUID (name, value, lang, domain, "", unique, readOnly);

        }

        public static NGProperty NewInt(string name, int value, string lang, string domain, bool unique, bool readOnly)
        {
            return NewInt (name, value, lang, domain, "", unique, readOnly);

        }
        public static NGProperty NewFloat(string name, double value, string lang, string domain, bool unique, bool readOnly)
        {
            return NewFloat (name, value, lang, domain, "", unique, readOnly);
        }

        public static NGProperty NewBool(string name, bool value, string lang, string domain, bool unique, bool readOnly)
        {
            return NewBool (name, value, lang, domain, "", unique, readOnly);

        }

        public static NGProperty NewDateTime(string name, System.DateTime value, string lang, string domain, bool unique, bool readOnly)
        {
            return NewDateTime (name, value, lang, domain, "", unique, readOnly);

        }

        #endregion
    }

}
