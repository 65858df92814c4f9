namespace SynoTia.Components.Pages.Boxs;

using SynoTia.Components.Layout;

public partial class ToDoList : AppComponnetBase
{
}
