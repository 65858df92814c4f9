namespace SynoTia.Services.Entities.File
{
    public class Video
    {
    }
}
