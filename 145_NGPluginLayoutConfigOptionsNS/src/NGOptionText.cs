namespace NGPluginLayoutConfigOptionsNS
{
    /// <summary>
    /// A multi-line text option (layout XML element "text"); it holds its text like NGOptionString
    /// and gets its own multi-line DataTemplate by its type.
    /// </summary>
    public class NGOptionText : NGOptionString
    {
        public NGOptionText(string id, string caption, string info) : base(id, caption, info)
        {
        }
    }
}
