/*
 * Contract for converting text to speech and downloading audio bytes by file name.
 */
using SynoTia.Services.DTOs;

using System.Threading.Tasks;

namespace SynoTia.Services.Canstract
{
    public interface ITTSService
    {
        Task<TTSResponse> ConvertTextToSpeechAsync(string text);
        Task<byte[]> DownloadAudioAsync(string fileName);
    }
}
