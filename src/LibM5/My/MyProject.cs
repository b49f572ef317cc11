namespace LibM5.My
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
}
