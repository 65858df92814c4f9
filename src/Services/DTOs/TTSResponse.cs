namespace SynoTia.Services.DTOs
{
    /// <summary>
    /// Answer of the TTS service's api/tts.
    /// </summary>
    public class TTSResponse
    {
        public bool success { get; set; }

        public string filename { get; set; }

        public string message { get; set; }
    }
}
