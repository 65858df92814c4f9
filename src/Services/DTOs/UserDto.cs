namespace SynoTia.Services.DTOs
{
    public class UserDto
    {
        public string FullName { get; set; }
    }
}
