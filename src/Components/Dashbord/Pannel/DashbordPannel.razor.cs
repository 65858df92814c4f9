/*
 * Shows a category admin page that fetches the category list from the backend and lets the user
 * add, edit and delete categories and upload a category image. All edits go through one shared
 * form model, newCategory, and the showAddCategoryForm flag. EditCategory fills both from the
 * server, AddCategory or UpdateCategory sends the model, and HideAddCategoryForm clears them.
 * After each successful server change, LoadCategories re-fetches the whole list rather than
 * patching it locally.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;
using System.Net.Http.Headers;
using System.Net.Http.Json;



using System;

using SynoTia.Components.Layout;
using SynoTia.Services.DTOs.Admin;
namespace SynoTia.Components.Dashbord.Pannel;

[Route("/DashbordPannel")]
public partial class DashbordPannel : AppComponnetBase
{
     /// <summary>
     /// Form model shared by add, update and image upload; EditCategory replaces it with the
     /// fetched category's values and HideAddCategoryForm resets it to a blank model.
     /// </summary>
     CategoryModel newCategory = new CategoryModel();
    
     List<CategoryModel> categories;
    
     /// <summary>
     /// AddCategory and UpdateCategory do nothing while this is false.
     /// </summary>
     bool showAddCategoryForm;
    /// <summary>
    /// Holds a base64 data URL preview of the most recently selected image.
    /// </summary>
    private string ImageUrlSetProfile = string.Empty;
   


    

    protected override async Task OnInitializedAsync()
    {
        await LoadCategories();
    }

    async Task LoadCategories()
    {
        // A null response body becomes an empty list, so categories is non-null once loading
        // finishes.
        categories = await HttpClient.GetFromJsonAsync<List<CategoryModel>>("/GetCategory") ?? new List<CategoryModel>();
    }

    void ShowAddCategoryForm()
    {
        showAddCategoryForm = true;
    }
    async Task UpdateCategory()
    {
        if (showAddCategoryForm)
        {
            
            // Sends to newCategory's Category_ID, so it depends on EditCategory having filled the
            // model first; on a failed status the form stays open with its values.
            var response = await HttpClient.PutAsJsonAsync($"UpdateCategory/{newCategory.Category_ID}", newCategory);

                if (response.IsSuccessStatusCode)
                {
                    await LoadCategories();
                    HideAddCategoryForm();
                }
        }
    }
    async Task AddCategory()
    {
        try
        {
            if (showAddCategoryForm)
            {

                var response = await HttpClient.PostAsJsonAsync("/AddCategory", newCategory);

                if (response.IsSuccessStatusCode)
                {
                    await LoadCategories();
                    HideAddCategoryForm();
                }
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
            // Errors from the post are logged and shown in a browser alert instead of propagating.
            await JSRuntime.InvokeVoidAsync("alert", "خطا در افزودن دسته‌بندی: " + e.Message);
        }
        


        }

    async Task EditCategory(int categoryId)
    {
        var category = await HttpClient.GetFromJsonAsync<CategoryModel>($"/GetCategoryID/{categoryId}");
        // Takes the id from the argument rather than from the fetched object.
        newCategory = new CategoryModel
        {
            Category_ID = categoryId,
            CategoryName = category.CategoryName,
            CategoryDescription = category.CategoryDescription,
            ImageCategory = category.ImageCategory,
           
         
        };
        showAddCategoryForm = true;
    }

    async Task DeleteCategory(int categoryId)
    {
        // On a failed status the displayed list is left unchanged.
        var response = await HttpClient.DeleteAsync($"/DeleteCategory/{categoryId}");

        if (response.IsSuccessStatusCode)
        {
            await LoadCategories();
        }
    }

    void HideAddCategoryForm()
    {
        showAddCategoryForm = false;
        newCategory = new CategoryModel();
    }
    async Task LoadFiles(InputFileChangeEventArgs e)
{
    // Files over 5,000,000 bytes are rejected before any reading; the same limit is passed to
    // OpenReadStream, whose default limit is lower.
    if (e.File.Size > 5000000)
    {
        await JSRuntime.InvokeVoidAsync("alert", "حجم تصویر نباید بیشتر از 5 مگابایت باشد");
        return;
    }
    using var content = new MultipartFormDataContent();

    using (var stream = e.File.OpenReadStream(5000000))
    using (var memoryStream = new MemoryStream())
    {
        await stream.CopyToAsync(memoryStream);
        var fileBytes = memoryStream.ToArray();
        await stream.ReadAsync(fileBytes, 0, fileBytes.Length);


        // Create a new byte array content
        var fileContent = new ByteArrayContent(fileBytes);

        // Add the byte array content to the multipart form data content
        content.Add(fileContent, "file", e.File.Name);

        string base64String = Convert.ToBase64String(fileBytes);

        // The preview is always labelled as JPEG, whatever the file type.
        ImageUrlSetProfile = $"data:image/jpeg;base64,{base64String}";

        // Shows the preview before the upload request finishes.
        await InvokeAsync(StateHasChanged);



        // The image is attached to newCategory's current Category_ID; on success the list is
        // reloaded so the new image appears.
        var response = await HttpClient.PostAsync($"https://api.storefront.example/api/Attachment/UploadImageCategory/{newCategory.Category_ID}", content);


        if (response.IsSuccessStatusCode)
        {
            await LoadCategories();
            await InvokeAsync(StateHasChanged);
        }


        var res = await response.Content.ReadAsStringAsync();
    }


}

}
