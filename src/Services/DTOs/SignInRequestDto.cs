namespace SynoTia.Services.DTOs
{
    public class SignInRequestDto
    {
        public string Phone { get; set; }

        public string Code { get; set; }
    }
}
