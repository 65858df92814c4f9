namespace SynoTia.Services.DTOs
{
    public class ProjectFilterModel
    {
        public int? CategoryID { get; set; }

        public string ProjectName { get; set; }
    }
}
