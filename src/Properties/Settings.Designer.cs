namespace QR_Coder.Properties;

[global::System.CodeDom.Compiler.GeneratedCodeAttribute( "Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.10.0.0" )]
internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase
{
   private static Settings defaultInstance = ( ( Settings )( global::System.Configuration.ApplicationSettingsBase.Synchronized( new Settings( ))));

   public static Settings Default
   {
      get {
         return defaultInstance;
      }
   }

   [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
   [global::System.Configuration.UserScopedSettingAttribute]
   [global::System.Configuration.DefaultSettingValueAttribute("True")]
   public bool NeedsUpdate {
      get {
         return ( ( bool )( this [ "NeedsUpdate" ] ));
      }
      set {
         this [ "NeedsUpdate" ] = value;
      }
   }

   [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
   [global::System.Configuration.UserScopedSettingAttribute]
   [global::System.Configuration.DefaultSettingValueAttribute("")]
   public string AllSettings {
      get {
         return ( ( string )( this [ "AllSettings" ] ));
      }
      set {
         this [ "AllSettings" ] = value;
      }
   }
}
