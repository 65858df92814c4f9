/*
 * Holds one video, passed in as a parameter and described by the nested Video type, and tracks
 * whether playback has started. PlayVideo only sets that flag, which the markup can read to change
 * what it shows.
 */
using System;
using SynoTia.Components.Layout;
using Microsoft.AspNetCore.Components;

namespace SynoTia.Components.Insta
{
    public partial class VideoFeed : AppComponnetBase
    {
        [Parameter]
        public Video Videos { get; set; }
        /// <summary>
        /// Starts false and nothing here resets it, so after one play it stays true.
        /// </summary>
        private bool isPlaying = false;

        private void PlayVideo()
        {
            isPlaying = true;
        }

        public class Video
        {
            public int Id { get; set; }
            public string Title { get; set; }
            public string Description { get; set; }
            public string FilePath { get; set; }
            public string ThumbnailPath { get; set; }
            public int DurationInSeconds { get; set; }
            public DateTime UploadDate { get; set; }
            public string UserId { get; set; }
            public int ViewCount { get; set; }
        }
    }
}
