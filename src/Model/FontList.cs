namespace Elrivik.Model
{
    using System;
    using System.Collections.ObjectModel;
    using System.Windows.Media;
    /// <summary>
    /// List of Fonts whch are available by the system
    /// </summary>
    public class FontList : ObservableCollection<String>    {

        public FontList()
            : base()
        {
            // The installed fonts are taken once, at construction; fonts added later do not appear
            // until a new list is made.
            foreach (FontFamily fontFamily in Fonts.SystemFontFamilies)
            {
                this.Add(fontFamily.ToString());
            }

        }

    }
}
