namespace Elrivik.Model
{
    using System;
    using System.Collections.ObjectModel;
    /// <summary>
    /// List of font sizes to choose from
    /// </summary>
    public class FontHeight : ObservableCollection<String>
    {

        public FontHeight()
            : base()
        {
            foreach (int size in new[] { 8, 9, 10, 11, 12, 14, 16, 18, 20, 22, 24, 26, 28, 36, 48, 72 })
            {
                this.Add(size.ToString());
            }

        }

    }
}
