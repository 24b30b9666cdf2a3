namespace WindowsMediaPlayerFormat.Properties {
    /// <summary>
    ///   厳密に型指定された設定クラスです。
    ///   (アプリケーションのためのプログラムによる設定オプションの追加や削除を行いたい場合は、VSに同梱されるVisual Studio
    ///   `設定デザイナー' を使用してください)
    /// </summary>
    // このクラスは自動的に StronglyTypedResourceBuilder クラスや ResGen からツールを
    // Visual Studio に統合されている Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator クラスを通して生成されました。
    // メンバを追加または削除するには .ResX ファイルを編集し、その上で再実行してください。
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Mute {
            get {
                return ((bool)(this["Mute"]));
            }
            set {
                this["Mute"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Volume {
            get {
                return ((int)(this["Volume"]));
            }
            set {
                this["Volume"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(".mpeg;.mpg;.avi;.divx;.mp4;.mp3;.wmv;.wma;.wm;.asf;.asx;.flv;.ram;.rm;.rmvb;.mov" +
            ";.3gp;.3g2;.m4v;.m2v;.mid;.midi;.wav;.wave;.fll")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string SupportFormat {
            get {
                return ((string)(this["SupportFormat"]));
            }
            set {
                this["SupportFormat"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("true;true;true;true;true;false;true;false;true;true;true;true;true;true;true;true" +
            ";true;true;true;true;false;false;false;false;true")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string IsThumbnailSupported {
            get {
                return ((string)(this["IsThumbnailSupported"]));
            }
            set {
                this["IsThumbnailSupported"] = value;
            }
        }
    }
}
