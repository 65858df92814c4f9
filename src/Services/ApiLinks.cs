using SynoTia.Services;

namespace SynoTia
{
    /// <summary>
    /// Backend links of the project photo pages; the values are those of API.
    /// </summary>
    public static class ApiLinks
    {
        public const string ApiBaseAddress = API.BaseUrl;
        public const string GetProjectID = API.GetProjectID;
        public const string UploadImageProduct = API.UploadProductImage;
        public const string UploadEditImageProject = API.UploadProjectImage;
        public const string UploadImageToProjectOne = API.UploadProjectImageOne;
        public const string RemoveImageProject = API.RemoveImageProject;
    }
}
