namespace SynoTia.Services.Entities.Roles
{
    public class UserRole
    {
        public string RoleName { get; set; }
    }
}
