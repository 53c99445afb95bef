/*
 * Wraps a single video URL, set once through the constructor.
 */
namespace RentaBex.CrossPromo.Plugin.Domain
{
    public class VideoDesc
    {
        public string VideoUrl;

        public VideoDesc (string url){
            this.VideoUrl = url;
        } 
    }
}
