/*
 * Converts a GDI+ Bitmap into a WPF ImageSource through a native HBITMAP, which is copied into a
 * BitmapSource and then deleted.
 */
namespace Elrivik.Model {
  public static class BitmapExtensions {

    public static System.Windows.Media.ImageSource ToImageSource(this System.Drawing.Bitmap bitmap) {
      System.IntPtr ip = bitmap.GetHbitmap();
      try {
        System.Windows.Media.Imaging.BitmapSource bs = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(
          ip, System.IntPtr.Zero, System.Windows.Int32Rect.Empty,
          System.Windows.Media.Imaging.BitmapSizeOptions.FromWidthAndHeight(bitmap.Width, bitmap.Height)
        );

        return bs;
      }
      finally {
        // The finally block frees the handle even when conversion throws; each GetHbitmap call
        // makes a new GDI handle.
        NativeMethods.DeleteObject(ip);
      }
    }

    #region Static Methods
    public static class NativeMethods {

      [System.Runtime.InteropServices.DllImport("gdi32", EntryPoint = "DeleteObject")]
      public static extern int DeleteObject(System.IntPtr hObject);
    }
    #endregion

  }
}
