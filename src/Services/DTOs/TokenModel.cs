namespace SynoTia.Services.DTOs
{
    public class TokenModel
    {
        public string Token { get; set; }
    }
}
