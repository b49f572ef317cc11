using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;

namespace LibDownloadRenrorix.My
{
    /// <summary>
    /// The My module the VB compiler generated: My.Computer and My.Application.
    /// </summary>
    [global::Microsoft.VisualBasic.HideModuleName]
    internal static class MyProject
    {
        private static readonly MyComputer _computer = new MyComputer();
        private static readonly MyApplication _application = new MyApplication();

        internal static MyComputer Computer { get { return _computer; } }

        internal static MyApplication Application { get { return _application; } }
    }

    [GeneratedCode("MyTemplate", "8.0.0.0"), EditorBrowsable(EditorBrowsableState.Never)]
    internal class MyApplication : Microsoft.VisualBasic.ApplicationServices.ApplicationBase
    {
        [DebuggerNonUserCode]
        public MyApplication()
        {
        }
    }

    [GeneratedCode("MyTemplate", "8.0.0.0"), EditorBrowsable(EditorBrowsableState.Never)]
    internal class MyComputer : Microsoft.VisualBasic.Devices.Computer
    {
        [DebuggerHidden]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public MyComputer()
        {
        }
    }
}
