using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;

namespace LibRenrorix.My
{
	[GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "8.0.0.0"), EditorBrowsable(EditorBrowsableState.Advanced)]
	internal sealed class MySettings : ApplicationSettingsBase
	{
		public static MySettings Default
		{
			get
			{
				MySettings mySettings = MySettings.defaultInstance;
				return mySettings;
			}
		}

		[DebuggerNonUserCode]
		public MySettings()
		{
		}

		private static MySettings defaultInstance = (MySettings)SettingsBase.Synchronized(new MySettings());
	}
}
