/*
 * Blazor page for one project's images, with its render tree built by hand in BuildRenderTree.
 * OnInitializedAsync loads the project by the route's Project_ID. The page then lists each entry
 * of _project.ProjectImages with a replace control, a picture and a delete button, and ends with a
 * section for adding a new image. Replacing an image depends on the shared imageID field: the
 * per-image button stores the id, and LoadFiles later posts the chosen file to the edit endpoint
 * under that id. LoadFilesOne instead posts a new image to the project's upload endpoint. Every
 * successful upload or delete calls RefreshProjectData so the list re-renders from the server's
 * current state, and OnAfterRenderAsync redirects to /login whenever the authentication check
 * fails.
 */
using SynoTia.Services.DTOs.Products;
using SynoTia.Services.Entities.Projects;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using Microsoft.AspNetCore.Components.Web;
using System.Net.Http.Json;
using System.ComponentModel.DataAnnotations;
using System.Net.Http;
using SynoTia.Services.Entities.Products;

using SynoTia.Components.Layout;

namespace SynoTia.Components.Dashbord.Pannel;





/// <summary>
/// The :int constraint means only integer segments match this route, and the segment is bound to
/// Project_ID.
/// </summary>
[Route("/ImageCreatedProject/{Project_ID:int}")]
public class ImageCreatedProject : AppComponnetBase
{

    /// <summary>
    /// Starts as an empty model, so BuildRenderTree has a non-null _project to read before
    /// OnInitializedAsync has finished loading.
    /// </summary>
    private ProjectViewModel _project = new();
    private bool _isSaving;
    private bool _isRemoving;
    private bool _isLoading;
    private string _profileImageUrl;
    private string? _imageMessage;
    private string _profileImageUploadUrl;
    private string _profileImageRemoveUrl;
    private Action _unsubscribe = null!;
    private bool _isDeleteAccountConfirmModalOpen;

    /// <summary>
    /// Filled from the {Project_ID:int} route segment. It is used in the project fetch URL and in
    /// the new-image upload URL.
    /// </summary>
    [Parameter] public int Project_ID { get; set; }

    /// <summary>
    /// Used as a flag in BuildRenderTree: the existing-image list renders only once this is
    /// non-empty. It is empty until OnInitializedAsync sets it, and LoadFiles later overwrites it
    /// with a data URL that is still non-empty.
    /// </summary>
    private string ImageUrlSetProfile = string.Empty;
    /// <summary>
    /// Inline SVG data URL shown in the new-upload picture until LoadFilesOne replaces it with a
    /// base64 preview of the chosen file.
    /// </summary>
    private string ImageUrlSetUploudProfile = "data:image/svg+xml,%3csvg xmlns='http://www.w3.org/2000/svg' viewBox='0 0 96 96'%3e%3ctitle%3eimage-uploader-border%3c/title%3e%3cpath d='M5.5%2c0h-1A4.45%2c4.45%2c0%2c0%2c0%2c0%2c4.45v1A.5.5%2c0%2c0%2c0%2c.5%2c6%2c.5.5%2c0%2c0%2c0%2c1%2c5.5v-1A3.46%2c3.46%2c0%2c0%2c1%2c4.46%2c1h1A.5.5%2c0%2c0%2c0%2c6%2c.5.5.5%2c0%2c0%2c0%2c5.5%2c0Z'/%3e%3cpath d='M63.25%2c0h-2a.5.5%2c0%2c0%2c0-.5.5.5.5%2c0%2c0%2c0%2c.5.5h2a.5.5%2c0%2c0%2c0%2c0-1Z'/%3e%3cpath d='M57.44%2c0H55.49a.5.5%2c0%2c0%2c0-.5.5.5.5%2c0%2c0%2c0%2c.5.5h1.95a.5.5%2c0%2c0%2c0%2c.5-.5A.5.5%2c0%2c0%2c0%2c57.44%2c0Z'/%3e%3cpath d='M51.64%2c0h-2a.5.5%2c0%2c0%2c0%2c0%2c1h2a.5.5%2c0%2c0%2c0%2c.5-.5A.5.5%2c0%2c0%2c0%2c51.64%2c0Z'/%3e%3cpath d='M86.46%2c0h-2a.5.5%2c0%2c0%2c0%2c0%2c1h2a.5.5%2c0%2c0%2c0%2c0-1Z'/%3e%3cpath d='M74.85%2c0H72.9a.5.5%2c0%2c0%2c0-.5.5.5.5%2c0%2c0%2c0%2c.5.5h1.95a.5.5%2c0%2c0%2c0%2c.5-.5A.5.5%2c0%2c0%2c0%2c74.85%2c0Z'/%3e%3cpath d='M80.65%2c0h-2a.5.5%2c0%2c0%2c0-.5.5.5.5%2c0%2c0%2c0%2c.5.5h2a.5.5%2c0%2c0%2c0%2c.5-.5A.5.5%2c0%2c0%2c0%2c80.65%2c0Z'/%3e%3cpath d='M28.43%2c0h-2a.5.5%2c0%2c0%2c0-.5.5.5.5%2c0%2c0%2c0%2c.5.5h2a.5.5%2c0%2c0%2c0%2c0-1Z'/%3e%3cpath d='M22.62%2c0H20.67a.5.5%2c0%2c0%2c0-.5.5.5.5%2c0%2c0%2c0%2c.5.5h1.95a.5.5%2c0%2c0%2c0%2c.5-.5A.5.5%2c0%2c0%2c0%2c22.62%2c0Z'/%3e%3cpath d='M16.82%2c0h-2a.5.5%2c0%2c0%2c0%2c0%2c1h2a.5.5%2c0%2c0%2c0%2c.5-.5A.5.5%2c0%2c0%2c0%2c16.82%2c0Z'/%3e%3cpath d='M11%2c0h-2a.5.5%2c0%2c0%2c0%2c0%2c1h2a.5.5%2c0%2c0%2c0%2c0-1Z'/%3e%3cpath d='M40%2c0h-2a.5.5%2c0%2c0%2c0-.5.5.5.5%2c0%2c0%2c0%2c.5.5h2a.5.5%2c0%2c0%2c0%2c.5-.5A.5.5%2c0%2c0%2c0%2c40%2c0Z'/%3e%3cpath d='M45.84%2c0h-2a.5.5%2c0%2c0%2c0-.5.5.5.5%2c0%2c0%2c0%2c.5.5h2a.5.5%2c0%2c0%2c0%2c0-1Z'/%3e%3cpath d='M34.23%2c0h-2a.5.5%2c0%2c0%2c0%2c0%2c1h2a.5.5%2c0%2c0%2c0%2c.5-.5A.5.5%2c0%2c0%2c0%2c34.23%2c0Z'/%3e%3cpath d='M69.05%2c0h-2a.5.5%2c0%2c0%2c0%2c0%2c1h2a.5.5%2c0%2c0%2c0%2c0-1Z'/%3e%3cpath d='M5.5%2c95h-1A3.46%2c3.46%2c0%2c0%2c1%2c1%2c91.54v-1A.5.5%2c0%2c0%2c0%2c.5%2c90a.5.5%2c0%2c0%2c0-.5.5v1A4.45%2c4.45%2c0%2c0%2c0%2c4.45%2c96h1a.5.5%2c0%2c0%2c0%2c0-1Z'/%3e%3cpath d='M34.23%2c95h-2a.5.5%2c0%2c0%2c0%2c0%2c1h2a.5.5%2c0%2c0%2c0%2c0-1Z'/%3e%3cpath d='M69.05%2c95h-2a.5.5%2c0%2c0%2c0%2c0%2c1h2a.5.5%2c1%2c0%2c0-1Z'/%3e%3cpath d='M28.43%2c95h-2a.5.5%2c0%2c0%2c0%2c0%2c1h2a.5.5%2c1%2c0%2c0-1Z'/%3e%3cpath d='M63.25%2c95h-2a.5.5%2c1%2c0%2c0%2c1h2a.5.5%2c0%2c0%2c0%2c0-1Z'/%3e%3cpath d='M45.84%2c95h-2a.5.5%2c1%2c0%2c0%2c1h2a.5.5%2c0%2c0%2c0%2c0-1Z'/%3e%3cpath d='M57.44%2c95H55.49a.5.5%2c0%2c0%2c0%2c0%2c1h1.95a.5.5%2c0%2c0%2c0%2c0-1Z'/%3e%3cpath d='M40%2c95h-2a.5.5%2c1%2c0%2c0%2c1h2a.5.5%2c0%2c0%2c0%2c0-1Z'/%3e%3cpath d='M51.64%2c95h-2a.5.5%2c0%2c0%2c0%2c0%2c1h2a.5.5%2c0%2c0%2c0%2c0-1Z'/%3e%3cpath d='M22.62%2c95H20.67a.5.5%2c0%2c0%2c0%2c0%2c1h1.95a.5.5%2c1%2c0%2c0-1Z'/%3e%3cpath d='M80.65%2c95h-2a.5.5%2c1%2c0%2c0%2c1h2a.5.5%2c0%2c0%2c0%2c0-1Z'/%3e%3cpath d='M86.46%2c95h-2a.5.5%2c0%2c0%2c0%2c0%2c1h2a.5.5%2c0%2c0%2c0%2c0-1Z'/%3e%3cpath d='M11%2c95h-2a.5.5%2c0%2c0%2c0%2c0%2c1h2a.5.5%2c0%2c0%2c0%2c0-1Z'/%3e%3cpath d='M16.82%2c95h-2a.5.5%2c0%2c0%2c0%2c0%2c1h2a.5.5%2c0%2c0%2c0%2c0-1Z'/%3e%3cpath d='M74.85%2c95H72.9a.5.5%2c0%2c0%2c0%2c0%2c1h1.95a.5.5%2c0%2c0%2c0%2c0-1Z'/%3e%3cpath d='M96%2c4.45A4.45%2c4.45%2c0%2c0%2c0%2c91.55%2c0h-1a.5.5%2c0%2c0%2c0-.5.5.5.5%2c0%2c0%2c0%2c.5.5h1A3.46%2c3.46%2c0%2c0%2c1%2c95%2c4.46v1a.5.5%2c0%2c0%2c0%2c1%2c0Z'/%3e%3cpath d='M95.5%2c73.1a.5.5%2c0%2c0%2c0-.5.5v2a.5.5%2c1%2c0%2c1%2c0v-2A.5.5%2c0%2c0%2c0%2c95.5%2c73.1Z'/%3e%3cpath d='M95.5%2c9.26a.5.5%2c0%2c0%2c0-.5.5v2a.5.5%2c0%2c0%2c0%2c1%2c0v-2A.5.5%2c0%2c0%2c0%2c95.5%2c9.26Z'/%3e%3cpath d='M95.5%2c15.07a.5.5%2c0%2c0%2c0-.5.5v1.95a.5.5%2c0%2c0%2c0%2c1%2c0V15.57A.5.5%2c0%2c0%2c0%2c95.5%2c15.07Z'/%3e%3cpath d='M95.5%2c44.08a.5.5%2c0%2c0%2c0-.5.5v2a.5.5%2c0%2c0%2c0%2c1%2c0v-2A.5.5%2c0%2c0%2c0%2c95.5%2c44.08Z'/%3e%3cpath d='M95.5%2c67.3a.5.5%2c0%2c0%2c0-.5.5v2a.5.5%2c0%2c0%2c0%2c1%2c0v-2A.5.5%2c0%2c0%2c0%2c95.5%2c67.3Z'/%3e%3cpath d='M95.5%2c78.9a.5.5%2c0%2c0%2c0-.5.5v2a.5.5%2c1%2c0%2c1%2c0v-2A.5.5%2c0%2c0%2c0%2c95.5%2c78.9Z'/%3e%3cpath d='M95.5%2c84.71a.5.5%2c0%2c0%2c0-.5.5v2a.5.5%2c0%2c0%2c0%2c1%2c0v-2A.5.5%2c0%2c0%2c0%2c95.5%2c84.71Z'/%3e%3cpath d='M95.5%2c20.87a.5.5%2c0%2c0%2c0-.5.5v2a.5.5%2c0%2c0%2c0%2c1%2c0v-2A.5.5%2c0%2c0%2c0%2c95.5%2c20.87Z'/%3e%3cpath d='M95.5%2c38.28a.5.5%2c0%2c0%2c0-.5.5v2a.5.5%2c1%2c0%2c1%2c0v-2A.5.5%2c0%2c0%2c0%2c95.5%2c38.28Z'/%3e%3cpath d='M95.5%2c55.69a.5.5%2c0%2c0%2c0-.5.5v2a.5.5%2c1%2c0%2c1%2c0v-2A.5.5%2c0%2c0%2c0%2c95.5%2c55.69Z'/%3e%3cpath d='M95.5%2c49.89a.5.5%2c0%2c0%2c0-.5.5v2a.5.5%2c0%2c0%2c0%2c1%2c0v-2A.5.5%2c0%2c0%2c0%2c95.5%2c49.89Z'/%3e%3cpath d='M95.5%2c32.48a.5.5%2c0%2c0%2c0-.5.5v2a.5.5%2c1%2c0%2c1%2c0V33A.5.5%2c0%2c0%2c0%2c95.5%2c32.48Z'/%3e%3cpath d='M95.5%2c26.67a.5.5%2c0%2c0%2c0-.5.5v2a.5.5%2c0%2c0%2c0%2c1%2c0v-2A.5.5%2c0%2c0%2c0%2c95.5%2c26.67Z'/%3e%3cpath d='M95.5%2c61.49a.5.5%2c0%2c0%2c0-.5.5v2a.5.5%2c0%2c0%2c0%2c1%2c0V62A.5.5%2c0%2c0%2c0%2c95.5%2c61.49Z'/%3e%3cpath d='M95.5%2c90a.5.5%2c0%2c0%2c0-.5.5v1A3.46%2c3.46%2c0%2c0%2c1%2c91.54%2c95h-1a.5.5%2c0%2c0%2c0%2c0%2c1h1A4.45%2c4.45%2c0%2c0%2c0%2c96%2c91.55v-1A.5.5%2c0%2c0%2c0%2c95.5%2c90Z'/%3e%3cpath d='M.5%2c41.24a.5.5%2c0%2c0%2c0%2c.5-.5v-2a.5.5%2c0%2c0%2c0-.5-.5.5.5%2c0%2c0%2c0-.5.5v2A.5.5%2c0%2c0%2c0%2c.5%2c41.24Z'/%3e%3cpath d='M.5%2c47a.5.5%2c0%2c0%2c0%2c.5-.5v-2a.5.5%2c0%2c0%2c0-1%2c0v2A.5.5%2c0%2c0%2c0%2c.5%2c47Z'/%3e%3cpath d='M.5%2c29.63a.5.5%2c0%2c0%2c0%2c.5-.5v-2a.5.5%2c0%2c0%2c0-1%2c0v2A.5.5%2c0%2c0%2c0%2c.5%2c29.63Z'/%3e%3cpath d='M.5%2c12.22a.5.5%2c0%2c0%2c0%2c.5-.5v-2a.5.5%2c0%2c0%2c0-1%2c0v2A.5.5%2c0%2c0%2c0%2c.5%2c12.22Z'/%3e%3cpath d='M.5%2c18a.5.5%2c0%2c0%2c0%2c.5-.5V15.57a.5.5%2c0%2c0%2c0-.5-.5.5.5%2c0%2c0%2c0-.5.5v1.95A.5.5%2c0%2c0%2c0%2c.5%2c18Z'/%3e%3cpath d='M.5%2c23.83a.5.5%2c0%2c0%2c0%2c.5-.5v-2a.5.5%2c0%2c0%2c0-.5-.5.5.5%2c0%2c0%2c0-.5.5v2A.5.5%2c0%2c0%2c0%2c.5%2c23.83Z'/%3e%3cpath d='M.5%2c35.43a.5.5%2c0%2c0%2c0%2c.5-.5V33a.5.5%2c0%2c0%2c0-.5-.5A.5.5%2c0%2c0%2c0%2c0%2c33v2A.5.5%2c0%2c0%2c0%2c.5%2c35.43Z'/%3e%3cpath d='M.5%2c81.86a.5.5%2c0%2c0%2c0%2c.5-.5v-2a.5.5%2c0%2c0%2c0-1%2c0v2A.5.5%2c0%2c0%2c0%2c.5%2c81.86Z'/%3e%3cpath d='M.5%2c76.05a.5.5%2c0%2c0%2c0%2c.5-.5v-2a.5.5%2c0%2c0%2c0-.5-.5.5.5%2c0%2c0%2c0-.5.5v2A.5.5%2c0%2c0%2c0%2c.5%2c76.05Z'/%3e%3cpath d='M.5%2c52.84a.5.5%2c0%2c0%2c0%2c.5-.5v-2a.5.5%2c0%2c0%2c0-.5-.5.5.5%2c0%2c0%2c0-.5.5v2A.5.5%2c0%2c0%2c0%2c.5%2c52.84Z'/%3e%3cpath d='M.5%2c87.66a.5.5%2c0%2c0%2c0%2c.5-.5v-2a.5.5%2c0%2c0%2c0-.5-.5.5.5%2c0%2c0%2c0-.5.5v2A.5.5%2c0%2c0%2c0%2c.5%2c87.66Z'/%3e%3cpath d='M.5%2c70.25a.5.5%2c0%2c0%2c0%2c.5-.5v-2a.5.5%2c0%2c0%2c0-.5-.5.5.5%2c0%2c0%2c0-.5.5v2A.5.5%2c0%2c0%2c0%2c.5%2c70.25Z'/%3e%3cpath d='M.5%2c58.65a.5.5%2c0%2c0%2c0%2c.5-.5v-2a.5.5%2c0%2c0%2c0-.5-.5.5.5%2c0%2c0%2c0-.5.5v2A.5.5%2c0%2c0%2c0%2c.5%2c58.65Z'/%3e%3cpath d='M.5%2c64.45A.5.5%2c0%2c0%2c0%2c1%2c64V62a.5.5%2c0%2c0%2c0-1%2c0v2A.5.5%2c0%2c0%2c0%2c.5%2c64.45Z'/%3e%3c/svg%3e";

    /// <summary>
    /// Runs after every render, not only the first, so the authentication check repeats on each
    /// re-render. With both flags false, NavigateTo does a client-side navigation that adds a
    /// history entry rather than a full page load.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        var status = await IsAuthentication.IsAuthenticate();
        if (!status)
        {
            NavigationManager.NavigateTo("/login", false, false);
        }
        await base.OnAfterRenderAsync(firstRender);
    }


    /// <summary>
    /// The page renders once while this method is awaiting the fetch. At that point
    /// ImageUrlSetProfile is still empty, so the image list stays hidden until the project has
    /// loaded.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        // GetFromJsonAsync throws on a non-success status code. A JSON null body yields null,
        // which the next line replaces with an empty model.
        var result = await HttpClient.GetFromJsonAsync<ProjectViewModel>($"{ApiLinks.GetProjectID}/{Project_ID}");
        _project = result ?? new ProjectViewModel();


        // The value is not requested anywhere in this class. Being non-empty is what unlocks the
        // image list in BuildRenderTree.
        ImageUrlSetProfile = $"{ApiLinks.ApiBaseAddress}/{ApiLinks.UploadImageProduct}/{Project_ID}";


        await base.OnInitializedAsync();
    }
    /// <summary>
    /// Id of the image most recently chosen for replacement. It is set by the per-image button's
    /// click and read by LoadFiles when it builds the edit URL, so a replacement targets whichever
    /// image button was clicked last.
    /// </summary>
    int imageID ;
    void OnChangeImageUpluds(int id)
    {
        imageID=id;
    }

    private async Task TakePhoto()
    {


    }


    /// <summary>
    /// Sends the bytes as a multipart form field named "file" to the project's single-image upload
    /// endpoint. On success it reloads the project, then sets the success message. On any other
    /// status it sets only the failure message, with no exception thrown.
    /// </summary>
    private async Task UploadImageToServer(byte[] fileBytes, string fileName)
    {
        using var content = new MultipartFormDataContent();
        var fileContent = new ByteArrayContent(fileBytes);
        content.Add(fileContent, "file", fileName);

        var response = await HttpClient.PostAsync(ApiLinks.ApiBaseAddress + "/" + ApiLinks.UploadImageToProjectOne + "/" + Project_ID, content);

        if (response.IsSuccessStatusCode)
        {
            // RefreshProjectData already requests a re-render itself. The message assigned
            // afterwards appears on whichever render follows.
            await RefreshProjectData();
            await InvokeAsync(StateHasChanged);
            _imageMessage = "تصویر با موفقیت آپلود شد!";
        }
        else
        {
            _imageMessage = "تصویر با خطا مواجه شد، لطفا مجدد بارگذاری کنید!";
        }
    }
    


    /// <summary>
    /// Replaces the image whose id is in imageID. It copies the picked file into memory, shows it
    /// as a base64 preview, posts it to the edit endpoint, then reloads the project on success.
    /// </summary>
    private async Task LoadFiles(InputFileChangeEventArgs e)
    {
        // The limit is in bytes, and the check uses strictly greater than. A 5,000,001-byte file
        // is rejected with the size message and nothing is sent, while a 5,000,000-byte file
        // passes.
        if (e.File.Size > 5000000)
        {
            _imageMessage = "حجم تصویر نباید بیشتر از 5 مگابایت باشد!";
            return;
        }
        using var content = new MultipartFormDataContent();


        // OpenReadStream throws if the file is larger than the maxAllowedSize it is given. Passing
        // the same 5,000,000 used by the check above keeps every file that passed the check
        // readable.
        using var stream = e.File.OpenReadStream(5000000);
        using var memoryStream = new MemoryStream();
        await stream.CopyToAsync(memoryStream);
        var fileBytes = memoryStream.ToArray();
        await stream.ReadAsync(fileBytes, 0, fileBytes.Length);


        var fileContent = new ByteArrayContent(fileBytes);
        content.Add(fileContent, "file", e.File.Name);


        // The preview is assigned to ImageUrlSetProfile and rendered at once via StateHasChanged,
        // before the upload request is even sent.
        var base64String = Convert.ToBase64String(fileBytes);
        ImageUrlSetProfile = $"data:image/jpeg;base64,{base64String}";

        await InvokeAsync(StateHasChanged);



        // The URL ends in imageID, not Project_ID. The edit therefore applies to the last image
        // whose button was clicked, or to id 0 if none was clicked since the page was created.
        var response = await HttpClient.PostAsync(ApiLinks.ApiBaseAddress + "/" + ApiLinks.UploadEditImageProject + "/" + imageID, content);
        if (response.IsSuccessStatusCode)
        {
            await RefreshProjectData();
            await InvokeAsync(StateHasChanged);
            // LoadFiles runs as an EventCallback, so Blazor re-renders once the handler's task
            // completes, and the message set here is shown then.
            _imageMessage = "تصویر با موفقیت آپلود شد!";

        }
        else
        {
            _imageMessage = "تصویر با با خطا مواجه شد لطفا مجدد بارگذاری کنید!";

        }
        var resultContent = await response.Content.ReadAsStringAsync();


    }

    /// <summary>
    /// Deletes one image by id, then reloads the project and re-renders.
    /// </summary>
    private async Task RemoveImage(int imageid)
    {
        // Re-entrancy guard: a second click while a delete is still pending returns at once. The
        // finally block clears the flag even when the request throws.
        if (_isRemoving) return;
        _isRemoving = true;

        try
        {
            // The URL has no ApiBaseAddress prefix, so it is resolved against
            // HttpClient.BaseAddress. DeleteAsync does not throw on an error status, so the catch
            // only sees transport failures or a throwing refresh.
            await HttpClient.DeleteAsync(ApiLinks.RemoveImageProject + "/" + imageid);
            await RefreshProjectData();
        }
        catch (Exception e)
        {
            // A failure is only logged to the console. The user gets no message, and the page
            // still reloads the project and re-renders below.
            Console.WriteLine(e.ToString());
        }
        finally
        {
            _isRemoving = false;
        }
        await RefreshProjectData();


        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Adds a new image to the project. It follows the same size check, read, preview and post
    /// steps as LoadFiles, but it previews into ImageUrlSetUploudProfile and posts to the project's
    /// upload endpoint under Project_ID.
    /// </summary>
    private async Task LoadFilesOne(InputFileChangeEventArgs e)
    {
        if (e.File.Size > 5000000)
        {
            _imageMessage = "حجم تصویر نباید بیشتر از 5 مگابایت باشد!";
            return;
        }
        using var content = new MultipartFormDataContent();


        using var stream = e.File.OpenReadStream(5000000);
        using var memoryStream = new MemoryStream();
        await stream.CopyToAsync(memoryStream);
        var fileBytes = memoryStream.ToArray();
        await stream.ReadAsync(fileBytes, 0, fileBytes.Length);


        var fileContent = new ByteArrayContent(fileBytes);
        content.Add(fileContent, "file", e.File.Name);


        var base64String = Convert.ToBase64String(fileBytes);
        ImageUrlSetUploudProfile = $"data:image/jpeg;base64,{base64String}";

        await InvokeAsync(StateHasChanged);



        // The URL targets Project_ID, so this path does not depend on imageID at all.
        var response = await HttpClient.PostAsync(ApiLinks.ApiBaseAddress + "/" + ApiLinks.UploadImageToProjectOne + "/" + Project_ID, content);
        if (response.IsSuccessStatusCode)
        {
            await RefreshProjectData();
            await InvokeAsync(StateHasChanged);
            _imageMessage = "تصویر با موفقیت آپلود شد!";

        }
        else
        {
            _imageMessage = "تصویر با با خطا مواجه شد لطفا مجدد بارگذاری کنید!";

        }
        var resultContent = await response.Content.ReadAsStringAsync();


    }



    /// <summary>
    /// Returns the fetch task without awaiting it. The caller receives null when the response body
    /// is JSON null.
    /// </summary>
    private Task<ProjectViewModel?> GetProject()
    {
        return HttpClient.GetFromJsonAsync<ProjectViewModel>($"{ApiLinks.GetProjectID}/{Project_ID}");
    }

    /// <summary>
    /// Fetches the project twice in a row, once inline and once through GetProject. _project ends
    /// up holding the second response, or an empty model if that response is null.
    /// </summary>
    private async Task RefreshProjectData()
    {
        var result = await HttpClient.GetFromJsonAsync<ProjectViewModel>($"{ApiLinks.GetProjectID}/{Project_ID}");
        _project = result ?? new ProjectViewModel();
        var projectData = await GetProject();
        _project = projectData ?? new ProjectViewModel();
        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Static parts are emitted with AddMarkupContent and dynamic parts with element frames. The
    /// helper methods open regions, so their internal sequence numbers do not collide with this
    /// method's.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "id", "wrapper");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "id", "content");
        builder.AddMarkupContent(4, "<header class=\"default heade-sticky\"><div class=\"un-title-page go-back\"><a href=\"/\" class=\"icon visited\"><i class=\"ri-arrow-drop-right-line\"></i></a>\r\n                <h1>ایجاد چندگانه</h1></div></header>\r\n        <div class=\"space-sticky\"></div>\r\n        ");
        builder.OpenElement(5, "section");
        builder.AddAttribute(6, "class", "un-create-collectibles");
        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "form-group");
        builder.AddMarkupContent(9, "<label for=\"largeInput\">ویرایش عکس ها</label>");
        // The alert paragraph is emitted only while _imageMessage is non-empty. Each of the size,
        // success and failure paths sets it, and nothing here clears it.
        if (!string.IsNullOrEmpty(_imageMessage))
        {
            builder.OpenElement(10, "p");
            builder.AddAttribute(11, "class", "alert alert-success ShowAlert");
            builder.AddContent(12, _imageMessage);
            builder.CloseElement();
        }
        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "DivHeaders");
        // The list is hidden until OnInitializedAsync sets ImageUrlSetProfile after the project
        // fetch completes.
        if (!string.IsNullOrEmpty(ImageUrlSetProfile))
        {
            // Each iteration reuses sequence numbers 15 to 35. Blazor tells the repeated blocks
            // apart by position, as no keys are set.
            foreach (var img in _project.ProjectImages)
            {
                builder.OpenElement(15, "div");
                builder.AddAttribute(16, "class", "form-group upload-form");
                RenderTakePhotoButton(builder, 17);
                builder.OpenElement(18, "div");
                builder.AddAttribute(19, "class", "uploaded-image mt-3");
                builder.AddAttribute(20, "style", "margin-top:10px");
                builder.OpenElement(21, "button");
                builder.AddAttribute(22, "style", "right:30px;z-index:1000");
                builder.AddAttribute(23, "type", "button");
                builder.AddAttribute(24, "class", "btn icon-clear");
                // Each loop iteration captures its own img, so each button passes its own
                // ProjectImageID. The hidden file input is rendered inside this button, which ties
                // the id-setting click to the file picker that LoadFiles handles.
                builder.AddAttribute(25, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnChangeImageUpluds(img.ProjectImageID)));
                builder.OpenElement(26, "i");
                builder.AddAttribute(27, "class", "ri-upload-2-fill");
                builder.AddAttribute(28, "style", "color:black;top:5px");
                // The opacity:0 style makes this input invisible while keeping it clickable over
                // the upload icon.
                RenderInputFile(builder, 29, LoadFiles, "file-input", "opacity:0");
                builder.CloseElement();
                builder.CloseElement();
                // img.Images is appended as the last path segment after /Productimage/ on the API
                // base address.
                RenderPicture(builder, 30, ApiLinks.ApiBaseAddress + "/Productimage/" + img.Images);
                builder.OpenElement(31, "button");
                builder.AddAttribute(32, "type", "button");
                builder.AddAttribute(33, "class", "btn icon-clear");
                // The lambda returns RemoveImage's task, so the EventCallback awaits the delete
                // and then re-renders.
                builder.AddAttribute(34, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RemoveImage(img.ProjectImageID)));
                builder.AddMarkupContent(35, "<i class=\"ri-delete-bin-line\" style=\"color:black;top:5px\"></i>");
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
        }
        // The new-image section is rendered whether or not the project has loaded.
        builder.OpenElement(36, "div");
        builder.AddAttribute(37, "class", "form-group upload-form");
        builder.AddMarkupContent(38, "<h2>بارگذاری عکس جدید</h2>\r\n                        <p>فایل خود را برای بارگذاری انتخاب کنید</p>\r\n\r\n                        ");
        builder.OpenElement(39, "div");
        builder.AddAttribute(40, "class", "upload-controls");
        RenderTakePhotoButton(builder, 41);
        builder.OpenElement(42, "div");
        builder.AddAttribute(43, "class", "upload-input-form");
        builder.AddAttribute(44, "style", "margin-top:10px");
        // A null style leaves this input visible, unlike the per-image inputs, and its changes go
        // to LoadFilesOne.
        RenderInputFile(builder, 45, LoadFilesOne, "file-inputUploud", null);
        builder.AddMarkupContent(46, "<div class=\"content-input\"><div class=\"icon\"><i class=\"ri-upload-cloud-line\"></i></div>\r\n                                    <span>PNG، GIF، WEBP، یا . حداکثر 50 مگابایت.</span></div>");
        builder.CloseElement();
        builder.CloseElement();
        builder.OpenElement(47, "div");
        builder.AddAttribute(48, "class", "uploaded-image mt-3");
        // Shows the SVG placeholder until a file is picked, then shows that file's base64 preview.
        RenderPicture(builder, 49, ImageUrlSetUploudProfile);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        // The footer's button is a plain link to /MyProject and does not trigger any save step.
        builder.AddMarkupContent(50, "\r\n        <section class=\"un-activity-toggle\"></section>\r\n        <div class=\"space-sticky-footer\"></div>\r\n        <footer class=\"footer-pages-forms\" style=\"z-index:1000;position:fixed\"><div class=\"content\"><div class=\"update-auto\"></div>\r\n                <a class=\"btn btn-bid-items visited\" href=\"/MyProject\"><p>ایجاد</p>\r\n                    <div class=\"ico\"><i class=\"ri-arrow-drop-left-line\"></i></div></a></div></footer>");
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// The button's click is bound to TakePhoto. Wrapping the button in a region lets it start its
    /// sequence numbers at 0 wherever it is called from.
    /// </summary>
    private void RenderTakePhotoButton(RenderTreeBuilder builder, int sequence)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "button");
        builder.AddAttribute(1, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, TakePhoto));
        builder.AddAttribute(2, "class", "take-photo-btn");
        builder.AddAttribute(3, "style", "display:block;padding:15px;background-color:#007bff; border-radius: 15px;width:100%;");
        builder.AddMarkupContent(4, "گرفتن عکس");
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Renders an InputFile component whose OnChange invokes the given handler. The region keeps
    /// sequences 0 to 4 local, so the two call sites can pass different parent sequences.
    /// </summary>
    private void RenderInputFile(RenderTreeBuilder builder, int sequence, Func<InputFileChangeEventArgs, Task> onChange, string id, string? style)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<InputFile>(0);
        builder.AddComponentParameter(1, "OnChange", EventCallback.Factory.Create<InputFileChangeEventArgs>(this, onChange));
        builder.AddComponentParameter(2, "id", id);
        // The input takes one file, as both handlers read e.File.
        builder.AddComponentParameter(3, "multiple", false);
        // The style parameter is added only when one is given, so a null leaves the input with no
        // inline style.
        if (style != null)
        {
            builder.AddComponentParameter(4, "style", style);
        }
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Emits a picture element whose webp source and img fallback both use the same URL. The alt
    /// attribute is added with no value.
    /// </summary>
    private static void RenderPicture(RenderTreeBuilder builder, int sequence, string imageUrl)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "picture");
        builder.OpenElement(1, "source");
        builder.AddAttribute(2, "srcset", imageUrl);
        builder.AddAttribute(3, "type", "image/webp");
        builder.CloseElement();
        builder.OpenElement(4, "img");
        builder.AddAttribute(5, "src", imageUrl);
        builder.AddAttribute(6, "alt");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

}
