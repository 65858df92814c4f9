namespace SynoTia.Models.ViewModels
{
    /// <summary>
    /// Body of SendCode (camelCase JSON) and VerifayCode (PascalCase, Newtonsoft).
    /// </summary>
    public class RegisterUserSendViewModel
    {
        public string Phone { get; set; }

        public string UserRole { get; set; }

        public string Code { get; set; }
    }
}
