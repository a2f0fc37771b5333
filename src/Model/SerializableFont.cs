using System;

namespace Elrivik.Model
{
    /// <summary>
    /// A font that XmlSerializer can store: its family name and its index in the list of system
    /// fonts.
    /// </summary>
    public class SerializableFont
    {
        public String FontFamily { get; set; }

        public int FontIndex { get; set; }

        public override string ToString()
        {
            return FontFamily;
        }
    }
}
