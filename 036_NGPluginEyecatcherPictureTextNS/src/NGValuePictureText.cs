/*
 * Holds one eyecatcher value and converts it to and from a single comma-separated string. The
 * string holds the ID, picture UID, scale, override flag and comma-escaped Data. The constructor
 * and ToString are inverses, and Equals compares all four fields.
 */
using System;
using System.Linq;
using ZalvaRo;

namespace NGPluginEyecatcherPictureTextNS
{
    public struct NGValuePictureText: IEquatable<NGValuePictureText>
    {
        public string PictureUID;
        public string Scale;
        public bool Override;
        public string Data;

        public NGValuePictureText(string data)
        {
            // A null string throws here, before the fallback below can catch anything.
            string[] splittedData = data.Split(',');
            try
            {
                // Exactly five fields are needed, so a picture UID or scale that contains a comma
                // gives too many fields and falls back to the defaults.
                if (splittedData.Length == 5 && splittedData[0] == "NGPluginEyecatcherPictureText")
                {
                    PictureUID = splittedData[1];
                    Scale = splittedData[2];
                    Override = NG.StringToBool(splittedData[3]);
                    Data = NG.UnEscapeComma(splittedData[4]);
                }
                else
                {
                    // A wrong shape and any failure while converting the fields both end in the
                    // same defaults.
                    throw new Exception();
                }
            }
            catch (Exception)
            {
                PictureUID = "";
                Scale = "fill31";
                Override = false;
                Data = "";
            }
        }

        public bool Equals(NGValuePictureText other)
        {
            if (PictureUID != other.PictureUID)
            {
                return false;
            }
            if (Scale != other.Scale)
            {
                return false;
            }
            if (Override != other.Override)
            {
                return false;
            }
            if (Data != other.Data)
            {
                return false;
            }
            return true;
        }

        public override string ToString()
        {
            return string.Join(",", 
                "NGPluginEyecatcherPictureText",
                PictureUID,
                Scale,
                NG.BoolToString(Override),
                NG.EscapeComma(Data)
            );
        }
    }
}
