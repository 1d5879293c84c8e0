using Microsoft.VisualBasic.ApplicationServices;

namespace TORTERIO.My
{
    // Stands for the My.MyProject module that the Visual Basic compiler generated.
    internal static class MyProject
    {
        internal static class Application
        {
            internal static readonly AssemblyInfo Info = new AssemblyInfo(typeof(MyProject).Assembly);
        }
    }
}
