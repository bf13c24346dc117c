namespace MultiMonitorControler.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1.1.2.8")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ProjectConfigVer {
            get {
                return ((string)(this["ProjectConfigVer"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1.5.12.6")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ProjectDriverVer {
            get {
                return ((string)(this["ProjectDriverVer"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1.1.2.8")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ProjectBuldID {
            get {
                return ((string)(this["ProjectBuldID"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Northwind Panels Inc")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ProjectCopyright {
            get {
                return ((string)(this["ProjectCopyright"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int MainMouseSettingOff {
            get {
                return ((int)(this["MainMouseSettingOff"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int MainTouchSettingOff {
            get {
                return ((int)(this["MainTouchSettingOff"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int MainMonitorSettingOff {
            get {
                return ((int)(this["MainMonitorSettingOff"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("TouchFilter.inf")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string InstallInfName {
            get {
                return ((string)(this["InstallInfName"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("TouchFilter_Atouch.inf")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string InstallSerialInfName {
            get {
                return ((string)(this["InstallSerialInfName"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("driver")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ProjectDriverPath {
            get {
                return ((string)(this["ProjectDriverPath"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("mfd")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ProjectMfdPath {
            get {
                return ((string)(this["ProjectMfdPath"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("reg")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ProjectRegPath {
            get {
                return ((string)(this["ProjectRegPath"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("bin")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ProjectBinPath {
            get {
                return ((string)(this["ProjectBinPath"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("mfd")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string RegExt {
            get {
                return ((string)(this["RegExt"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int CabChgIdealMode {
            get {
                return ((int)(this["CabChgIdealMode"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int CabChgIdealRangePMode {
            get {
                return ((int)(this["CabChgIdealRangePMode"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("12")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int CabChgIdealRangePX {
            get {
                return ((int)(this["CabChgIdealRangePX"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("12")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int CabChgIdealRangePY {
            get {
                return ((int)(this["CabChgIdealRangePY"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("400")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int CabChgIdealRangeRawX {
            get {
                return ((int)(this["CabChgIdealRangeRawX"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("400")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int CabChgIdealRangeRawY {
            get {
                return ((int)(this["CabChgIdealRangeRawY"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int CabSamplingMode {
            get {
                return ((int)(this["CabSamplingMode"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int CabSamplingMax {
            get {
                return ((int)(this["CabSamplingMax"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int MapPanelBtn {
            get {
                return ((int)(this["MapPanelBtn"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int CabPanelBtn {
            get {
                return ((int)(this["CabPanelBtn"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool CabPanelEnterBtnOnly {
            get {
                return ((bool)(this["CabPanelEnterBtnOnly"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int BasicSettingFileOff {
            get {
                return ((int)(this["BasicSettingFileOff"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("37")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int CabMarkEllipseOffset {
            get {
                return ((int)(this["CabMarkEllipseOffset"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("37")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int CabMarkCrossOffset {
            get {
                return ((int)(this["CabMarkCrossOffset"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int CabMarkLineWidth {
            get {
                return ((int)(this["CabMarkLineWidth"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("{D49F883C-6486-400a-8C22-1A9EF48577E4}\\HID_DEVICE")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string InstallSerialInfGUID {
            get {
                return ((string)(this["InstallSerialInfGUID"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("SYSTEM\\CurrentControlSet\\services\\MultiFunctionDriver")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string InstallServiceRegPath {
            get {
                return ((string)(this["InstallServiceRegPath"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Parameters")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string InstallServiceRegPathParameters {
            get {
                return ((string)(this["InstallServiceRegPathParameters"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Device")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string InstallServiceRegPathDevice {
            get {
                return ((string)(this["InstallServiceRegPathDevice"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int InstallWaitSec {
            get {
                return ((int)(this["InstallWaitSec"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3000")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int InstallStateCheckSpanMSec {
            get {
                return ((int)(this["InstallStateCheckSpanMSec"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int UninstallWaitSec {
            get {
                return ((int)(this["UninstallWaitSec"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3000")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int UninstallStateCheckSpanMSec {
            get {
                return ((int)(this["UninstallStateCheckSpanMSec"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int RestartWaitSec {
            get {
                return ((int)(this["RestartWaitSec"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3000")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int RestartStateCheckSpanMSec {
            get {
                return ((int)(this["RestartStateCheckSpanMSec"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool InstallAfterWait {
            get {
                return ((bool)(this["InstallAfterWait"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool UninstallAfterWait {
            get {
                return ((bool)(this["UninstallAfterWait"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("180")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int InstallStateCheckMaxSec {
            get {
                return ((int)(this["InstallStateCheckMaxSec"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("180")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int UninstallStateCheckMaxSec {
            get {
                return ((int)(this["UninstallStateCheckMaxSec"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("180")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int RestartStateCheckMaxSec {
            get {
                return ((int)(this["RestartStateCheckMaxSec"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool RestartAfterWait {
            get {
                return ((bool)(this["RestartAfterWait"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Touch.mfd")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string InstallDefaultRegFileNameCom {
            get {
                return ((string)(this["InstallDefaultRegFileNameCom"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Touch.mfd")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string InstallDefaultRegFileNameUsb {
            get {
                return ((string)(this["InstallDefaultRegFileNameUsb"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int DeviceListSortType {
            get {
                return ((int)(this["DeviceListSortType"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int MonitorListSortType {
            get {
                return ((int)(this["MonitorListSortType"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int StateListSortType {
            get {
                return ((int)(this["StateListSortType"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool UninstallDeviceDisable {
            get {
                return ((bool)(this["UninstallDeviceDisable"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool UninstallChildDisable {
            get {
                return ((bool)(this["UninstallChildDisable"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool UninstallChildDelete {
            get {
                return ((bool)(this["UninstallChildDelete"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool RestartDeviceDisable {
            get {
                return ((bool)(this["RestartDeviceDisable"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool RestartDeviceEnable {
            get {
                return ((bool)(this["RestartDeviceEnable"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool UninstallInf {
            get {
                return ((bool)(this["UninstallInf"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool UninstallError {
            get {
                return ((bool)(this["UninstallError"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool UninstallRegDelete {
            get {
                return ((bool)(this["UninstallRegDelete"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool UninstallDeleteRegKey {
            get {
                return ((bool)(this["UninstallDeleteRegKey"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool MonitorIdOverQuery {
            get {
                return ((bool)(this["MonitorIdOverQuery"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool MonitorIdDuplicationQuery {
            get {
                return ((bool)(this["MonitorIdDuplicationQuery"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool MonitorIdMirrorDisplay {
            get {
                return ((bool)(this["MonitorIdMirrorDisplay"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("HID\\MultiFunctionDigitizer")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string InstallHidDeviceKey {
            get {
                return ((string)(this["InstallHidDeviceKey"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool DigimonTouchInstFindReg {
            get {
                return ((bool)(this["DigimonTouchInstFindReg"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("ROOT\\HIDCLASS\\")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string InstallSerialInstance {
            get {
                return ((string)(this["InstallSerialInstance"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool RestartDevice {
            get {
                return ((bool)(this["RestartDevice"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("23")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int RestartMode {
            get {
                return ((int)(this["RestartMode"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int RestartScanMode {
            get {
                return ((int)(this["RestartScanMode"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1000")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int RestartDeviceDisableWait {
            get {
                return ((int)(this["RestartDeviceDisableWait"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int RestartDeviceEnableWait {
            get {
                return ((int)(this["RestartDeviceEnableWait"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int RestartDeviceWait {
            get {
                return ((int)(this["RestartDeviceWait"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int RestartChildNum {
            get {
                return ((int)(this["RestartChildNum"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int RegFileUpdateWait {
            get {
                return ((int)(this["RegFileUpdateWait"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int RegFileCleanWait {
            get {
                return ((int)(this["RegFileCleanWait"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int RegFileChangeMode {
            get {
                return ((int)(this["RegFileChangeMode"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1000")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int RegFileChangeWait {
            get {
                return ((int)(this["RegFileChangeWait"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int CabRawX {
            get {
                return ((int)(this["CabRawX"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("32767")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int CabRawW {
            get {
                return ((int)(this["CabRawW"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int CabRawY {
            get {
                return ((int)(this["CabRawY"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("32767")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int CabRawH {
            get {
                return ((int)(this["CabRawH"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("4000")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int CabMarkX {
            get {
                return ((int)(this["CabMarkX"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5333")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int CabMarkY {
            get {
                return ((int)(this["CabMarkY"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int CabTouchDeviceCheck {
            get {
                return ((int)(this["CabTouchDeviceCheck"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int CabMarkPMode {
            get {
                return ((int)(this["CabMarkPMode"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("124")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int CabMarkPX {
            get {
                return ((int)(this["CabMarkPX"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("124")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int CabMarkPY {
            get {
                return ((int)(this["CabMarkPY"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int CabDrawCenterMark {
            get {
                return ((int)(this["CabDrawCenterMark"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int CabCheckUserLinearityData {
            get {
                return ((int)(this["CabCheckUserLinearityData"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int CabConfirmTouchPointOmage {
            get {
                return ((int)(this["CabConfirmTouchPointOmage"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("65535")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int CabMouseW {
            get {
                return ((int)(this["CabMouseW"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("65535")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int CabMouseH {
            get {
                return ((int)(this["CabMouseH"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("MouseFilter.inf")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string InstallMouseInfName {
            get {
                return ((string)(this["InstallMouseInfName"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("200")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int MouseDoubleClickTimeMin {
            get {
                return ((int)(this["MouseDoubleClickTimeMin"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("900")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int MouseDoubleClickTimeMax {
            get {
                return ((int)(this["MouseDoubleClickTimeMax"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("600")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int MouseDoubleClickTimeDefault {
            get {
                return ((int)(this["MouseDoubleClickTimeDefault"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("8")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int MouseDoubleClickAreaMin {
            get {
                return ((int)(this["MouseDoubleClickAreaMin"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("50")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int MouseDoubleClickAreaMax {
            get {
                return ((int)(this["MouseDoubleClickAreaMax"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("30")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int MouseDoubleClickAreaDefault {
            get {
                return ((int)(this["MouseDoubleClickAreaDefault"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("{4d1e55b2-f16f-11cf-88cb-001111000030}")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string TouchDeviceGuidCommunication {
            get {
                return ((string)(this["TouchDeviceGuidCommunication"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("{4d1e55b2-f16f-11cf-88cb-001111000030}")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string TouchDeviceGuidRawInput {
            get {
                return ((string)(this["TouchDeviceGuidRawInput"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("{378de44c-56ef-11d1-bc8c-00a0c91405dd}")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string TouchDeviceGuidRawInputMouse {
            get {
                return ((string)(this["TouchDeviceGuidRawInputMouse"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("HID_DEVICE_UP:FFDD_U:0004")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string TouchDeviceHwIdUsageCommunication {
            get {
                return ((string)(this["TouchDeviceHwIdUsageCommunication"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("HID_DEVICE_UP:000D_U:0004")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string TouchDeviceHwIdUsageRawInput {
            get {
                return ((string)(this["TouchDeviceHwIdUsageRawInput"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("HID_DEVICE_UP:0001_U:0001")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string TouchDeviceHwIdUsageRawInputMouse {
            get {
                return ((string)(this["TouchDeviceHwIdUsageRawInputMouse"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int MousePointMode {
            get {
                return ((int)(this["MousePointMode"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool InstallMouseStandard {
            get {
                return ((bool)(this["InstallMouseStandard"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int InstallControllerType {
            get {
                return ((int)(this["InstallControllerType"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int InstallDeviceType {
            get {
                return ((int)(this["InstallDeviceType"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("TPOffset.exe")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string TPMaintenanceProgram {
            get {
                return ((string)(this["TPMaintenanceProgram"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string TPMaintenanceProgramPath {
            get {
                return ((string)(this["TPMaintenanceProgramPath"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool TPMaintenanceExecOn {
            get {
                return ((bool)(this["TPMaintenanceExecOn"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int TouchDevicePacketHeader {
            get {
                return ((int)(this["TouchDevicePacketHeader"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("252")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int TouchDevicePacketCommand {
            get {
                return ((int)(this["TouchDevicePacketCommand"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool DeviceListHidCompositePar {
            get {
                return ((bool)(this["DeviceListHidCompositePar"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("TPMaintenance")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ProjectTPMaintenancePath {
            get {
                return ((string)(this["ProjectTPMaintenancePath"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int MonitorRotationRefMode {
            get {
                return ((int)(this["MonitorRotationRefMode"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int MouseRotationDir {
            get {
                return ((int)(this["MouseRotationDir"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int TestCorrectionRotationMode {
            get {
                return ((int)(this["TestCorrectionRotationMode"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1983")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int TestCabIdeal_0_X {
            get {
                return ((int)(this["TestCabIdeal_0_X"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2645")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int TestCabIdeal_0_Y {
            get {
                return ((int)(this["TestCabIdeal_0_Y"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("30783")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int TestCabIdeal_1_X {
            get {
                return ((int)(this["TestCabIdeal_1_X"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2645")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int TestCabIdeal_1_Y {
            get {
                return ((int)(this["TestCabIdeal_1_Y"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1983")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int TestCabIdeal_2_X {
            get {
                return ((int)(this["TestCabIdeal_2_X"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("30121")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int TestCabIdeal_2_Y {
            get {
                return ((int)(this["TestCabIdeal_2_Y"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("30783")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int TestCabIdeal_3_X {
            get {
                return ((int)(this["TestCabIdeal_3_X"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("30121")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int TestCabIdeal_3_Y {
            get {
                return ((int)(this["TestCabIdeal_3_Y"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int TestCabCorrection_0_X {
            get {
                return ((int)(this["TestCabCorrection_0_X"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int TestCabCorrection_0_Y {
            get {
                return ((int)(this["TestCabCorrection_0_Y"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int TestCabCorrection_1_X {
            get {
                return ((int)(this["TestCabCorrection_1_X"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int TestCabCorrection_1_Y {
            get {
                return ((int)(this["TestCabCorrection_1_Y"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int TestCabCorrection_2_X {
            get {
                return ((int)(this["TestCabCorrection_2_X"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int TestCabCorrection_2_Y {
            get {
                return ((int)(this["TestCabCorrection_2_Y"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int TestCabCorrection_3_X {
            get {
                return ((int)(this["TestCabCorrection_3_X"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int TestCabCorrection_3_Y {
            get {
                return ((int)(this["TestCabCorrection_3_Y"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool TestCabDummyMode {
            get {
                return ((bool)(this["TestCabDummyMode"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool TestCabIdealDisplayMode {
            get {
                return ((bool)(this["TestCabIdealDisplayMode"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool TestCorrectionRotationWHMode {
            get {
                return ((bool)(this["TestCorrectionRotationWHMode"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool TestCabIdeal2Correction_0_X {
            get {
                return ((bool)(this["TestCabIdeal2Correction_0_X"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool TestCabIdeal2Correction_0_Y {
            get {
                return ((bool)(this["TestCabIdeal2Correction_0_Y"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool TestCabIdeal2Correction_1_X {
            get {
                return ((bool)(this["TestCabIdeal2Correction_1_X"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool TestCabIdeal2Correction_1_Y {
            get {
                return ((bool)(this["TestCabIdeal2Correction_1_Y"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool TestCabIdeal2Correction_2_X {
            get {
                return ((bool)(this["TestCabIdeal2Correction_2_X"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool TestCabIdeal2Correction_2_Y {
            get {
                return ((bool)(this["TestCabIdeal2Correction_2_Y"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool TestCabIdeal2Correction_3_X {
            get {
                return ((bool)(this["TestCabIdeal2Correction_3_X"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool TestCabIdeal2Correction_3_Y {
            get {
                return ((bool)(this["TestCabIdeal2Correction_3_Y"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool TestCabCorrectionDisplayMode {
            get {
                return ((bool)(this["TestCabCorrectionDisplayMode"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int TestComInstall {
            get {
                return ((int)(this["TestComInstall"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int TestComRegDmy {
            get {
                return ((int)(this["TestComRegDmy"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool TestStateCheckMode {
            get {
                return ((bool)(this["TestStateCheckMode"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool TestInstallDevMgrReset {
            get {
                return ((bool)(this["TestInstallDevMgrReset"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int TestCmdExecuteMode {
            get {
                return ((int)(this["TestCmdExecuteMode"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int TestRegFileChangeWait {
            get {
                return ((int)(this["TestRegFileChangeWait"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool TestMonitorPosition {
            get {
                return ((bool)(this["TestMonitorPosition"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int CabSamplingCutTop {
            get {
                return ((int)(this["CabSamplingCutTop"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int CabSamplingCutBottom {
            get {
                return ((int)(this["CabSamplingCutBottom"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int CabInputAreaType {
            get {
                return ((int)(this["CabInputAreaType"]));
            }
        }
    }
}
