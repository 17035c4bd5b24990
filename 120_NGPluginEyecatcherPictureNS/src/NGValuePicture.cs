/*
 * Holds one picture eyecatcher setting and converts it to and from the comma-separated form
 * ID,PictureUID,Scale,Height,Override used as the property value.
 */
using System;
using ZalvaRo;

namespace NGPluginEyecatcherPictureNS
{
    public struct NGValuePicture : IEquatable<NGValuePicture>
    {
        public string PictureUID;
        public string Scale;
        public int Height;
        public bool Override;

        public NGValuePicture(string data)
        {
            // The split is on every comma, so a field containing a comma changes the count from
            // five and the value is read as defaults.
            string[] values = data.Split(new char[] { ',' });

            try
            {
                if (values.Length == 5 && values[0] == NGPluginEyecatcherPicture.ID)
                {
                    PictureUID = values[1];
                    Scale = values[2];
                    Height = NG.StringToInt(values[3]);
                    Override = NG.StringToBool(values[4]);
                }
                else
                {
                    // Malformed input and any exception from the conversion helpers both land in
                    // the catch. The catch overwrites every field, so a partly parsed value never
                    // survives.
                    throw new Exception();
                }
            }
            catch (Exception)
            {
                PictureUID = "";
                Scale = "fill31";
                Height = 100;
                Override = false;
            }
        }

        public bool Equals(NGValuePicture other)
        {
            if (PictureUID != other.PictureUID) return false;
            if (Scale != other.Scale) return false;
            if (Height != other.Height) return false;
            if (Override != other.Override) return false;
            return true;
        }

        public override string ToString()
        {
            return String.Join(",", NGPluginEyecatcherPicture.ID, PictureUID, Scale, NG.IntToString(Height), NG.BoolToString(Override));
        }
    }
}
