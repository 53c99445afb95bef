/*
 * Wraps a single image URL, set once through the constructor.
 */
namespace RentaBex.CrossPromo.Plugin.Domain
{
    public class ImageDesc
    {
        public string ImageURL;

        public ImageDesc( string imageURL)
        {
            this.ImageURL = imageURL;
        }
    }
}
