/*
 * Reads and writes a picture cell as a pipe-separated string holding a picture id, click
 * behaviour, link, link title and scale mode. The parser accepts one, two, four or five parts and
 * fills missing fields with DoNothing, Fill and empty strings. ToString writes only the two-part
 * or the five-part form. Enum parts go through NG.StringToEnum with a fallback value, and link
 * parts through NG.EscapePipe and NG.UnEscapePipe.
 */
using System;
using ZalvaRo;

namespace NGPluginParagraphTableNS
{
    public struct NGPictureCell
    {
        public enum ScaleModes
        {
            Fill,
            Center
        }

        public string PictureUID;
        public string Link;
        public string LinkTitle;
        public NGPicture.PictureClickBehaviours ClickBehaviour;
        public ScaleModes ScaleMode;

        public NGPictureCell(string data) 
		{
			String[] dataParts = data.Split('|');

			switch (dataParts.Length)
			{
				// A bare id: no link, DoNothing and Fill scaling.
				case 1:

					PictureUID = dataParts[0];
					Link = "";
					LinkTitle = "";
					ClickBehaviour = NGPicture.PictureClickBehaviours.DoNothing;
					ScaleMode = ScaleModes.Fill;

					break;

                // The id followed by the scale mode, which is what ToString writes for cells
                // without a click action.
                case 2:

                    PictureUID = dataParts[0];
                    ScaleMode = ZalvaRo.NG.StringToEnum(dataParts[1], ScaleModes.Fill);
                    Link = "";
                    LinkTitle = "";
                    ClickBehaviour = NGPicture.PictureClickBehaviours.DoNothing;

                    break;

                // The four-part form is accepted here, but ToString never produces it. Its scale
                // mode is always Fill.
                case 4:

					PictureUID = dataParts[0];
					ClickBehaviour = NG.StringToEnum<NGPicture.PictureClickBehaviours>(dataParts[1], NGPicture.PictureClickBehaviours.DoNothing);
					Link = NG.UnEscapePipe(dataParts[2]);
					LinkTitle = NG.UnEscapePipe(dataParts[3]);
					ScaleMode = ScaleModes.Fill;

					break;

                case 5:

                    PictureUID = dataParts[0];
                    ClickBehaviour = NG.StringToEnum<NGPicture.PictureClickBehaviours>(dataParts[1], NGPicture.PictureClickBehaviours.DoNothing);
                    Link = NG.UnEscapePipe(dataParts[2]);
                    LinkTitle = NG.UnEscapePipe(dataParts[3]);
                    ScaleMode = NG.StringToEnum<ScaleModes>(dataParts[4], ScaleModes.Fill);

                    break;

				// Three parts, or six and more, land here. The id, link and behaviour are cleared,
				// and the second part is read as the scale mode.
				default:

					PictureUID = "";
					Link = "";
					LinkTitle = "";
					ClickBehaviour = NGPicture.PictureClickBehaviours.DoNothing;
                    ScaleMode = NG.StringToEnum<ScaleModes>(dataParts[1], ScaleModes.Fill);

                    break;
			}

        }
        
        public NGPictureCell(string pictureUID, NGPicture.PictureClickBehaviours clickBehaviour, string link, string title, ScaleModes scaleMode)
        {
            PictureUID = pictureUID;
			Link = link;
			LinkTitle = title;
			ClickBehaviour = clickBehaviour;
            ScaleMode = scaleMode;
        }

        public override string ToString()
        {
			// The short form is used when there is no click action to keep: DoNothing, or Enlarge
			// with an empty link. For example, Enlarge with link "" and Center writes "uid|" plus
			// the scale string. Every other behaviour writes all five parts, even with an empty
			// link.
			if (ClickBehaviour == NGPicture.PictureClickBehaviours.DoNothing || (ClickBehaviour == NGPicture.PictureClickBehaviours.Enlarge && Link == "")) 
			{
				return PictureUID + "|" + ZalvaRo.NG.EnumToString(ScaleMode);
			}
			else
			{
				return PictureUID + "|" + ZalvaRo.NG.EnumToString(ClickBehaviour) + "|" + NG.EscapePipe(Link) + "|" + NG.EscapePipe(LinkTitle) + "|" + ZalvaRo.NG.EnumToString(ScaleMode);
			}
        }
    }
}
