namespace SynoTia.Services.Extations
{
    /// <summary>
    /// The folder on shared storage where the tools save their files; a file of the same name is
    /// overwritten.
    /// </summary>
    public static class DeviceStorage
    {
        public const string Folder = "/storage/emulated/0/HamehAbzars";

        public static async Task<string> SaveAsync(string fileName, byte[] data)
        {
            Directory.CreateDirectory(Folder);
            var fullPath = Path.Combine(Folder, fileName);
            await File.WriteAllBytesAsync(fullPath, data);
            return fullPath;
        }
    }
}
