/*
 * Sets up a browser-side image converter and saves the files it produces to device storage. On the
 * first render the page passes three element ids and a .NET reference to the script function
 * `imageConverter.initialize`, so the script can later call `SaveImageAsync` with the converted
 * bytes. Saving asks for storage-write permission first.
 */
using SynoTia.Services.Extations;
using SynoTia.Components.Expaction;
using SynoTia.Components.Layout;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace SynoTia.Components.Pages.Boxs
{
    [Layout(typeof(FooterHasNoHeader))]
    [Route("/ConvertToImage")]
    public partial class ConvertToImage : AppComponnetBase
    {
        private Toast Toast { get; set; }

        [Inject] private IJSRuntime JSRuntime { get; set; }


        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // Runs once only, after the first render, because the elements named by these ids
            // exist only after rendering.
            if (firstRender)
            {
                await JSRuntime.InvokeVoidAsync("imageConverter.initialize", "fileInput", "outputFormat", "previews", DotNetObjectReference.Create(this));
            }
        }

        /// <summary>
        /// Called from script through the reference passed above.
        /// </summary>
        [JSInvokable]
        public async Task SaveImageAsync(byte[] imageData, string fileName)
        {
            try
            {
                var status = await Permissions.RequestAsync<Permissions.StorageWrite>();
                // A denied permission is only logged, so the user sees nothing.
                if (status == PermissionStatus.Granted)
                {
                    var fullPath = await DeviceStorage.SaveAsync(fileName, imageData);
                    Console.WriteLine($"تصویر ذخیره شد: {fullPath}");
                }
                else
                {
                    Console.WriteLine("ذخیره فایل مجاز نیست.");
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"خطا در ذخیره تصویر: {ex.Message}");
                // The null-conditional skips the toast when `Toast` was never assigned.
                Toast?.Show("خطا در ذخیره تصویر", ex.Message);
            }
        }




    }
}
