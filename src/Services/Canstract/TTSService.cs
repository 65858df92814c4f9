/*
 * This is a client for a text-to-speech HTTP service at a fixed base address.
 * ConvertTextToSpeechAsync posts the text as a JSON object with a Text field to /api/tts and reads
 * back a TTSResponse. DownloadAudioAsync fetches the audio bytes for a file name.
 */
using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using SynoTia.Services.DTOs;

namespace SynoTia.Services.Canstract
{
    public class TTSService : ITTSService
    {
        private readonly HttpClient _httpClient = new HttpClient 
        {
            BaseAddress = new Uri("https://tts.service.example")
        };

        public async Task<TTSResponse> ConvertTextToSpeechAsync(string text)
        {
            try
            {
                var request = new { Text = text };
                var response = await _httpClient.PostAsJsonAsync("/api/tts", request);
                
                if (response.IsSuccessStatusCode)
                {
                    return await response.Content.ReadFromJsonAsync<TTSResponse>();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"خطا در تبدیل متن به گفتار: {ex.Message}");
            }
            // A non-success status and an exception both lead to null, but only the exception is
            // logged.
            return null;
        }

        public async Task<byte[]> DownloadAudioAsync(string fileName)
        {
            try
            {
                // GetByteArrayAsync throws on a non-success status, and the catch block turns that
                // into null. The file name is inserted into the path unchanged.
                return await _httpClient.GetByteArrayAsync($"/api/audio/{fileName}");
            }
            catch
            {
                return null;
            }
        }
    }
}
