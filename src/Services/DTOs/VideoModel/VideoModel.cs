using SynoTia.Components.Insta;

namespace SynoTia.Services.DTOs.VideoModel
{
    /// <summary>
    /// A video of GetAllVideo; IsFirstVideo marks the reel that starts playing with sound.
    /// </summary>
    public class VideoModel : VideoFeed.Video
    {
        public bool IsFirstVideo { get; set; }
    }
}
