/*
 * Lets a user type or pick text, sends it to the injected TTS service and plays the returned audio
 * through the JavaScript `audioPlayer` functions. ConvertAndPlay copies the input into
 * `_currentText`, runs PlayAudio, then records the text in a short recent list. PlayAudio raises a
 * loading flag and re-renders around the service call. On success it builds the audio URL from the
 * returned file name and starts playback. Pause, resume, stop and volume only set local fields and
 * forward the request to JavaScript, so `_isPlaying` reflects the last request sent rather than
 * the player's real state.
 */
using SynoTia.Components.Layout;
using SynoTia.Services.Canstract;
using SynoTia.Services.DTOs;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace SynoTia.Components.Pages.Convertor
{
    [Layout(typeof(FooterHasNoHeader))]
    [Route("/TextToSteech")]
    public partial class TextToSteech : AppComponnetBase, IDisposable
    {
        [Inject]
        private ITTSService TTSService { get; set; } = default!;

        [Inject]
        private IJSRuntime JSRuntime { get; set; } = default!;

        /// <summary>
        /// `_inputText` holds what is being edited, while `_currentText` holds the text last sent
        /// for conversion, so edits made afterwards do not change what PlayAudio converts.
        /// </summary>
        private string _inputText = "";
        private string _currentText = "";
        private string _currentAudioUrl = "";
        private string _audioErrorMessage = "";
        private bool _isPlaying = false;
        private bool _isAudioLoading = false;
        private bool _isAudioAvailable = false;
        private double _volume = 0.8;
        /// <summary>
        /// Newest first, without duplicates, and capped at ten entries by ConvertAndPlay.
        /// </summary>
        private List<string> recentTexts = new();

        /// <summary>
        /// Fixed sample texts; SetSuggestion only copies one into the editor and does not convert
        /// it.
        /// </summary>
        private readonly List<Suggestion> suggestions = new()
        {
            new Suggestion { Title = "خبر سلامتی", Text = "سلام و درود به همه شنوندگان عزیز. امروز روز بسیار خوب و پر انرژی است. امیدوارم حال دلتان خوب باشد." },
            new Suggestion { Title = "متن آموزشی", Text = "برنامه نویسی یکی از مهارت‌های ضروری دنیای امروز است. یادگیری آن نیاز به صبر و پشتکار دارد." },
            new Suggestion { Title = "شعر کوتاه", Text = "در دل شب، در میان سکوت، صدای باران می‌آید. آرامش را با خود به ارمغان می‌آورد." },
            new Suggestion { Title = "تکنولوژی", Text = "هوش مصنوعی در حال تغییر جهان است. این فناوری قدرتمند می‌تواند مشکلات بزرگ بشر را حل کند." },
            new Suggestion { Title = "انگیزشی", Text = "هیچ وقت دیر نیست برای شروع. امروز بهترین روز برای برداشتن قدم اول است. به خودت ایمان داشته باش." }
        };

        private class Suggestion
        {
            public string Title { get; set; } = "";
            public string Text { get; set; } = "";
        }

        private async Task ConvertAndPlay()
        {
            // Blank input returns before any state changes, so the previous audio and error
            // message stay on screen.
            if (string.IsNullOrWhiteSpace(_inputText)) return;

            _currentText = _inputText;
            // Clearing availability and the old error before the call keeps a stale player or
            // message from showing while the new request runs.
            _isAudioAvailable = false;
            _audioErrorMessage = "";

            await PlayAudio();

            // The check compares exact strings, so repeated text keeps its old position. With ten
            // entries, a new text is inserted at index 0, giving eleven, and the oldest is removed
            // to bring the count back to ten.
            if (!recentTexts.Contains(_inputText))
            {
                recentTexts.Insert(0, _inputText);
                if (recentTexts.Count > 10)
                    recentTexts.RemoveAt(recentTexts.Count - 1);
                await SaveHistory();
            }
        }

        private async Task PlayAudio()
        {
            if (string.IsNullOrWhiteSpace(_currentText)) return;

            try
            {
                _isAudioLoading = true;
                // Re-rendering before the await lets the loading state appear while the service
                // call is pending.
                StateHasChanged();

                var response = await TTSService.ConvertTextToSpeechAsync(_currentText);

                // Success needs a non-null response, a true success flag and a non-empty file
                // name; any other case shows the service message or the built-in fallback text.
                if (response != null && response.success && !string.IsNullOrEmpty(response.filename))
                {
                    _currentAudioUrl = $"https://tts.speechservice.example/api/audio/{response.filename}";
                    _isAudioAvailable = true;
                    _isPlaying = true;

                    await JSRuntime.InvokeVoidAsync("audioPlayer.playAudio", _currentAudioUrl);
                }
                else
                {
                    _audioErrorMessage = response?.message ?? "خطا در تبدیل متن به گفتار";
                }
            }
            catch (Exception ex)
            {
                _audioErrorMessage = $"خطا: {ex.Message}";
                // Nothing plays after a failed call, so the play button comes back.
                _isPlaying = false;
            }
            finally
            {
                // Runs after success, failure and exceptions alike, so the loading state is always
                // cleared.
                _isAudioLoading = false;
                StateHasChanged();
            }
        }

        private async Task PauseAudio()
        {
            // The flag changes before the interop call, but the re-render happens only after that
            // call completes.
            _isPlaying = false;
            await JSRuntime.InvokeVoidAsync("audioPlayer.pauseAudio");
            StateHasChanged();
        }

        private async Task ResumeAudio()
        {
            _isPlaying = true;
            await JSRuntime.InvokeVoidAsync("audioPlayer.resumeAudio");
            StateHasChanged();
        }

        private async Task StopAudio()
        {
            _isPlaying = false;
            await JSRuntime.InvokeVoidAsync("audioPlayer.stopAudio");
            StateHasChanged();
        }

        private async Task OnVolumeChange(ChangeEventArgs e)
        {
            // The value is parsed with the current culture; if it cannot be parsed, the volume
            // stays the same and no JavaScript call is made.
            if (double.TryParse(e.Value?.ToString(), out var volume))
            {
                _volume = volume;
                await JSRuntime.InvokeVoidAsync("audioPlayer.setVolume", _volume);
            }
        }

        private void SetSuggestion(Suggestion suggestion)
        {
            _inputText = suggestion.Text;
        }

        private void ClearText()
        {
            _inputText = "";
            _currentText = "";
            StopAudio();
            _isAudioAvailable = false;
        }

        private async Task LoadFromHistory(string text)
        {
            _inputText = text;
            // Calls PlayAudio directly instead of ConvertAndPlay, so the history order stays as it
            // is.
            _currentText = text;
            _isAudioAvailable = false;
            await PlayAudio();
        }

        private async Task ClearHistory()
        {
            // The list is emptied, then saved, then the component re-renders to show the empty
            // list.
            recentTexts.Clear();
            await SaveHistory();
            StateHasChanged();
        }

        private async Task SaveHistory()
        {
            await Task.CompletedTask;
        }

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
        }

        public void Dispose()
        {
            // Asks the player to stop when the component is removed.
            StopAudio().ConfigureAwait(false);
        }
    }
}
