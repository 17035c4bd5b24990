/*
 * Exposes one application settings instance, shared by every caller of Default and wrapped by
 * SettingsBase.Synchronized for access from several threads. Inside WindowSettings, the name
 * Settings means the nested class instead.
 */
using System.Runtime.CompilerServices;
using ZalvaRo;


namespace NGPluginParagraphTileSliderNS.Properties {
[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.9.0.0")]
internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
	private static Settings defaultInstance = ((Settings)(global::System.Configuration.SettingsBase.Synchronized(new Settings())));
	public static Settings Default {
		get {
			return defaultInstance;
		}
	}
}


} /* NS */
