namespace SynoTia.Services.Utiliteis
{
    /// <summary>
    /// Marks a component field that a page fills itself through its @ref capture.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class AutoInjectAttribute : Attribute
    {
    }
}
