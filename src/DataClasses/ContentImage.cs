/*
 * Pairs an image name and a string dump with a bitmap held privately, which stays null until
 * SetBitmap is called.
 */
using System.Windows.Media.Imaging;

namespace Player.DataClasses {
public class ContentImage {
     public string imageName;
     public string imageDump;
     public BitmapImage GetBitmap() {
          return bitmap;
     }
     public void SetBitmap(BitmapImage bitmapImage) {
          bitmap = bitmapImage;
     }
     private BitmapImage bitmap;
}
}
