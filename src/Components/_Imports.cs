/*
 * An empty component subclass whose Execute method does nothing.
 */
using SynoTia.Components.Layout;

namespace SynoTia.Components
{
    public class _Imports : AppComponnetBase
    {
        protected void Execute() { }
    }
}
