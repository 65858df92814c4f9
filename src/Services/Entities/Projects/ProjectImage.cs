namespace SynoTia.Services.Entities.Projects
{
    public class ProjectImage
    {
        public int ProjectImageID { get; set; }

        public string Images { get; set; }
    }
}
