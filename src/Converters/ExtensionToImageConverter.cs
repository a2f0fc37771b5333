/*
 * Chooses an icon image for a path or link shown in a list. The checks run in a fixed order:
 * youtube links, then web-style prefixes, then paths with no extension, then files missing on
 * disk, and finally a lookup by lower-cased extension. Picture files in common raster formats are
 * previewed by loading the file itself, and other known extensions map to bundled images. Unknown
 * extensions get a generic image, and an exception while building the image gives null. Converting
 * back throws.
 */
using System;
using System.Linq.Expressions;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace Elrivik.Converters
{
    public class ExtensionToImageConverter : IValueConverter
    {
		#region IValueConverter Members

		/// <summary>
		/// A new BitmapImage is built on every call and nothing is cached, so each bound row gets
		/// its own image object.
		/// </summary>
		public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
            
            // The checks run in a fixed order: a youtube link first, then a web prefix, then the
            // file extension. Because of this order, a link is never looked up on disk.
            // A file whose path is not chosen yet (null) is taken as an empty path.
            string putanja = value as string ?? string.Empty;


            // The match is ordinal and case-sensitive on the whole string, so it also fires for a
            // local path containing the word "youtube". Text spelled "YouTube" does not match here
            // and goes on to the checks below.
            if (putanja.Contains("youtube"))
            {
                return new BitmapImage(new Uri(@"\Images\youtube_ikona.png", UriKind.Relative));
            }
            else
            {

                if (putanja.Length > 4)
                {
                    string prefiks = putanja.Substring(0, 4).ToLower();
                    if (prefiks.Contains("http") || prefiks.Contains("www."))
                    {
                        return new BitmapImage(new Uri(@"\Images\internet.png", UriKind.Relative));
                    }
                }
                

                // Lower-casing first makes "Notes.DOCX" give ".docx", matching the case labels.
                // GetExtension includes the dot and returns an empty string when there is none.
                string ekstenzija = System.IO.Path.GetExtension(putanja.ToLower());

                // Empty input, a null value and a name without a dot all land here before any disk
                // access.
                if (ekstenzija == String.Empty)
                {
                    return new BitmapImage(new Uri(@"\Images\empty.png", UriKind.Relative));
                }
                else if(!System.IO.File.Exists(putanja))
                {
                    // Reached when the path has an extension but File.Exists is false, including
                    // relative paths that do not resolve against the current directory.
                    return new BitmapImage(new Uri(@"\Images\stop.png", UriKind.Relative));
                }
                else
                {

                    try
                    {


                        // Only these exact lower-case extensions are recognised. For example,
                        // ".jpeg" or ".tiff" falls to the default image.
                        switch (ekstenzija)
                        {
                            //archive
                            case ".zip":
                                return new BitmapImage(new Uri(@"\Images\ikona_zip.png", UriKind.Relative));
                            case ".rar":
                                return new BitmapImage(new Uri(@"\Images\ikona_zip.png", UriKind.Relative));
                            case ".7z":
                                return new BitmapImage(new Uri(@"\Images\ikona_zip.png", UriKind.Relative));
                            //package
                            case ".dsb":
                                return new BitmapImage(new Uri(@"\Images\ikona_dsb.png", UriKind.Relative));
                            case ".dsbx":
                                return new BitmapImage(new Uri(@"\Images\ikona_dsb.png", UriKind.Relative));
                            //doc
                            case ".doc":
                                return new BitmapImage(new Uri(@"\Images\word.png", UriKind.Relative));
                            case ".rtf":
                                return new BitmapImage(new Uri(@"\Images\word.png", UriKind.Relative));
                            case ".docx":
                                return new BitmapImage(new Uri(@"\Images\word.png", UriKind.Relative));
                            //picture
                            case ".gif":
                                // Picture formats build a URI from the path itself. An absolute
                                // Windows path such as C:\a.gif is a valid file URI, but a
                                // relative path raises UriFormatException, which the catch turns
                                // into null.
                                return new BitmapImage(new Uri(putanja, UriKind.Absolute));
                            case ".wmf":
                                return new BitmapImage(new Uri(putanja, UriKind.Absolute));
                            case ".jpg":
                                return new BitmapImage(new Uri(putanja, UriKind.Absolute));
                            case ".svg":
                                // .svg gets the stock picture image instead of being loaded from
                                // the file like the raster formats around it.
                                return new BitmapImage(new Uri(@"\Images\picture.png", UriKind.Relative));
                            case ".png":
                                return new BitmapImage(new Uri(putanja, UriKind.Absolute));
                            case ".bmp":
                                return new BitmapImage(new Uri(putanja, UriKind.Absolute));
                            //audio
                            case ".mp3":
                                return new BitmapImage(new Uri(@"\Images\sound.png", UriKind.Relative));
                            case ".kar":
                                return new BitmapImage(new Uri(@"\Images\sound.png", UriKind.Relative));
                            case ".mid":
                                return new BitmapImage(new Uri(@"\Images\sound.png", UriKind.Relative));
                            case ".midi":
                                return new BitmapImage(new Uri(@"\Images\sound.png", UriKind.Relative));
                            case ".wav":
                                return new BitmapImage(new Uri(@"\Images\sound.png", UriKind.Relative));
                            //pdf
                            case ".pdf":
                                return new BitmapImage(new Uri(@"\Images\reader.png", UriKind.Relative));
                            //mtt
                            case ".mtt":
                                return new BitmapImage(new Uri(@"\Images\mtt-ikona.png", UriKind.Relative));
                            //presentation
                            case ".ppt":
                                return new BitmapImage(new Uri(@"\Images\ppoint.png", UriKind.Relative));
                            case ".pptx":
                                return new BitmapImage(new Uri(@"\Images\ppoint.png", UriKind.Relative));

                            //internet
                            case ".htm":
                                // Local web-page files share the image used for http and www links
                                // above.
                                return new BitmapImage(new Uri(@"\Images\internet.png", UriKind.Relative));
                            case ".html":
                                return new BitmapImage(new Uri(@"\Images\internet.png", UriKind.Relative));
                            case ".aspx":
                                return new BitmapImage(new Uri(@"\Images\internet.png", UriKind.Relative));

                            //video
                            case ".avi":
                                return new BitmapImage(new Uri(@"\Images\film.png", UriKind.Relative));
                            case ".mp4":
                                return new BitmapImage(new Uri(@"\Images\film.png", UriKind.Relative));
                            case ".wmv":
                                return new BitmapImage(new Uri(@"\Images\film.png", UriKind.Relative));
                            case ".flv":
                                return new BitmapImage(new Uri(@"\Images\film.png", UriKind.Relative));
                            case ".mov":
                                return new BitmapImage(new Uri(@"\Images\film.png", UriKind.Relative));

                            //office
                            case ".xls":
                                return new BitmapImage(new Uri(@"\Images\excel.png", UriKind.Relative));

                            case ".xlsx":
                                return new BitmapImage(new Uri(@"\Images\excel.png", UriKind.Relative));

                            //flash
                            case ".fsr":
                                return new BitmapImage(new Uri(@"\Images\director.png", UriKind.Relative));

                            case ".fsd":
                                return new BitmapImage(new Uri(@"\Images\director.png", UriKind.Relative));

                            default:
                                // Any existing file whose extension is not listed gets the generic
                                // image.
                                return new BitmapImage(new Uri(@"\Images\undefined.png", UriKind.Relative));
                        }

                    }
                    catch(Exception)
                    {
                        // Covers failures while building the URI or image. The extension and
                        // File.Exists checks above run outside this try.
                        return null;
                    }

                }
            
            
            }
            
		

		}

		public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Always throws, so the converter only works with one-way bindings.
			throw new System.InvalidOperationException("The method or operation is not implemented.");
		}

		#endregion
    }
}
