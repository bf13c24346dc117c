/*
 * Declares the managed side of calls into two native DLLs, MultiMonitorControlerDLL.dll and
 * DeviceManagerDLL.dll, plus kernel32. It has structures laid out to mirror the native ones and
 * extern methods bound to exported names, most of them decorated C++ names. Monitor,
 * display-option and DIGIMON queries take a structure by ref, which the native code fills and the
 * marshaler copies back. Registry calls all share one REG_ACCESS struct that carries both the
 * request and its result. Device-manager calls pass plain strings, StringBuilder buffers and int
 * handles. A static helper, RectToOrientation, swaps a rectangle's width and height when the
 * orientation value is odd.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;

namespace MultiMonitorControler.Unmanaged
{
	/// <summary>
	/// Holds no instance state. Every member is either a marshaling structure, a constant or a
	/// static extern, so the class only serves as a namespace for the interop surface.
	/// </summary>
	public class UnmanagedControler
	{
		#region this - package

		/// <summary>
		/// Shared character count for the symbol and instance fields of DIGIMON_INFO and
		/// DIGIMON_LINK. Changing it changes the marshaled size of both structs, so it must stay
		/// equal to the native buffer length or every field after the first string shifts.
		/// </summary>
		private const int SYMBOLIC_MAX = 128;

		// モニタ 構造体
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
		public struct PHYSICAL_MONITOR
		{
			/// <summary>
			/// Returned by the native side and read back after exGetMonitorInfo. The struct is
			/// passed by ref, so this value and the description are copied back into the caller's
			/// variable.
			/// </summary>
			public int hPhysicalMonitor;
			/// <summary>
			/// With CharSet.Auto, ByValTStr marshals as wide characters on current Windows.
			/// SizeConst therefore counts characters, not bytes: 128 characters take 256 bytes, and
			/// a longer native string is cut to fit, including its terminator.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
			public string szPhysicalMonitorDescription;//128 = PHYSICAL_MONITOR_DESCRIPTION_SIZE
		}

		// ディスプレイ 構造体
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
		public struct DISPLAY_DEVICE
		{
			// 構造体のサイズを渡します
			public int cb;  //構造体のサイズ
			/// <summary>
			/// Fixed inline buffers: the native side sees a contiguous block of 32 characters, not
			/// a pointer. The order and sizes of these fields fix the struct's total size, so no
			/// field may be reordered or resized on one side only.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
			public string DeviceName;  //\\.\DISPLAY1 32 = json制約 類似→CCHDEVICENAME 32
			/// <summary>
			/// Same inline-buffer rule as DeviceName. Together with the three other strings, this
			/// makes the struct's marshaled size depend on the character width chosen by
			/// CharSet.Auto.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
			public string DeviceString;  //モニタの名前 128 = json制約 類似→CCHDEVICESTRING 128
			/// <summary>
			/// Individual states are tested with a bitwise AND against a mask. Comparing the whole
			/// value for equality fails whenever any other bit is also set.
			/// </summary>
			public int stateflags;  //要はビットデータ
			/// <summary>
			/// DeviceID and DeviceKey follow stateflags with no padding concerns, because both are
			/// char arrays placed after a 4-byte int.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
			public string DeviceID;
			/// <summary>
			/// Last field of DISPLAY_DEVICE. Its 128 characters end the layout, so cb, when taken
			/// from the marshaled size, includes this buffer.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
			public string DeviceKey;

		}

		// ディスプレイオプション 構造体(22.01.12追加)
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
		public struct DISPLAY_DEVICE_OPTION
		{
			/// <summary>
			/// Filled by exGetMonitorOption. The odd/even test in RectToOrientation reads a value
			/// of this kind to decide whether width and height are swapped.
			/// </summary>
			public int DisplayOrientation;
			/// <summary>
			/// Physical width of the display area, in millimetres as the field name states.
			/// </summary>
			public int HORZSIZE_mm;
			/// <summary>
			/// Physical height in millimetres. Together with VERTRES_px it lets a caller work out
			/// pixel density, for example 1080 px over 300 mm is 3.6 px per mm.
			/// </summary>
			public int VERTSIZE_mm;
			/// <summary>
			/// Horizontal resolution in pixels, kept separate from the rectangle so the caller can
			/// compare it with the rect after orientation correction.
			/// </summary>
			public int HORZRES_px;
			/// <summary>
			/// Vertical resolution in pixels, the counterpart of HORZRES_px.
			/// </summary>
			public int VERTRES_px;
		}

		// 矩形構造体
		public struct RECT
		{
			/// <summary>
			/// RECT has no StructLayout attribute, but C# structs default to sequential layout. The
			/// four ints are therefore marshaled in this order: left, top, right, bottom.
			/// </summary>
			public int left;
			/// <summary>
			/// Top edge. RectToOrientation keeps left and top fixed and moves only right and
			/// bottom.
			/// </summary>
			public int top;
			/// <summary>
			/// Right is an edge coordinate, not a width. Width is right minus left.
			/// </summary>
			public int right;
			/// <summary>
			/// Bottom is an edge coordinate as well. Height is bottom minus top, which is how
			/// RectToOrientation derives it.
			/// </summary>
			public int bottom;
		}
		//DigiMon情報取得用(23.09.10追加)
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
		public struct DIGIMON_INFO
		{
			/// <summary>
			/// First of four SYMBOLIC_MAX-character inline strings. Their combined size places the
			/// 32-character strings and the three ints at fixed offsets the native struct must
			/// match.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr,SizeConst = SYMBOLIC_MAX)]
			public string monitorSymbol;
			/// <summary>
			/// Same size rule as monitorSymbol, filled for the touch side of the pair.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = SYMBOLIC_MAX)]
			public string touchSymbol;
			/// <summary>
			/// Instance string for the monitor. It has the same SYMBOLIC_MAX width as the instance
			/// fields in DIGIMON_LINK.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = SYMBOLIC_MAX)]
			public string monitorInst;
			/// <summary>
			/// Touch-side counterpart of monitorInst, with the same width.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = SYMBOLIC_MAX)]
			public string touchInst;
			/// <summary>
			/// The 32-character fields are shorter than the symbol fields. A native value longer
			/// than 31 characters plus its terminator is truncated here.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
			public string edidName;
			/// <summary>
			/// Same 32-character inline buffer as edidName.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
			public string edidUnspecified;
			/// <summary>
			/// Last string field. The three ints after it begin at an offset fixed by all seven
			/// string buffers before it.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
			public string edidSerial;
			/// <summary>
			/// Count filled by exGetDigimonInfo. It is an int, so the native field must be 4 bytes.
			/// </summary>
			public int touchCount;
			/// <summary>
			/// Used as an int flag or code. Its meaning is set by the native side and is not
			/// interpreted here.
			/// </summary>
			public int typeMirr;
			/// <summary>
			/// Same as typeMirr: an int filled by native code. It is the final field of the layout.
			/// </summary>
			public int typeWDDM;
		};

		//DigiMonリンク情報取得用(23.09.10追加)
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
		public struct DIGIMON_LINK
		{
			/// <summary>
			/// DIGIMON_LINK is filled as a whole by exGetDigimonLink, which takes no monitor index,
			/// so one call returns a single set of three instance strings.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = SYMBOLIC_MAX)]
			public string parInst;
			/// <summary>
			/// Same SYMBOLIC_MAX width as touchInst in DIGIMON_INFO, so values from both structs
			/// can be compared directly.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = SYMBOLIC_MAX)]
			public string touchInst;
			/// <summary>
			/// Monitor-side instance string, matching the width of monitorInst in DIGIMON_INFO.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = SYMBOLIC_MAX)]
			public string monitorInst;
		};

		#endregion

		#region this - package

		// 方式：直接記載
		// C#でdll内のUnicode用のメソッドを使用する場合は、EntryPointにエクスポート名を指定する
		// ※?始まりはC++Mangledと呼ばれる

		[DllImport("MultiMonitorControlerDLL.dll", EntryPoint = "GetMonitorNumOfMirror")]
		public static extern int exGetMonitorNumOfMirror();
		/// <summary>
		/// Decorated entry names must match the export exactly. Any change to the native function's
		/// parameters or return type changes the decorated name, and the call then fails with
		/// EntryPointNotFoundException at first use.
		/// </summary>
		[DllImport("MultiMonitorControlerDLL.dll", EntryPoint = "?GetMonitorNumOfXDDM@@YAHXZ")]
		public static extern int exGetMonitorNumOfXDDM();
		/// <summary>
		/// Returns an int code. emMultiMonitorMethodWITHoutAPI lists the values the managed side
		/// names.
		/// </summary>
		[DllImport("MultiMonitorControlerDLL.dll", EntryPoint = "?GetMonitorDriverType@@YAHXZ")]
		public static extern int exGetMonitorDriverType();
		/// <summary>
		/// Values of exGetMonitorDriverType.
		/// </summary>
		public class emMultiMonitorMethodWITHoutAPI
		{
			/// <summary>
			/// The only named value. Codes other than 0 returned by exGetMonitorDriverType have no
			/// constant here.
			/// </summary>
			public const int emMMM_XDDM = 0;
		}

		// ここから下は文字列が入っているのでUni
		[DllImport("MultiMonitorControlerDLL.dll", EntryPoint = "?GetMonitorInfoW@@YAXHPAUtagRECT@@PAU_DISPLAY_DEVICEW@@PAU_PHYSICAL_MONITOR@@@Z")]
		public static extern int exGetMonitorInfo(int id, ref RECT rect, ref DISPLAY_DEVICE display, ref PHYSICAL_MONITOR pm);

		// ディスプレイの詳細設定用(22.01.12修正)
		[DllImport("MultiMonitorControlerDLL.dll", EntryPoint = "?GetMonitorOption@@YAXHPAUtagDISPLAY_DEVICE_OPTIONW@@@Z")]
		public static extern int exGetMonitorOption(int id, ref DISPLAY_DEVICE_OPTION ddopt);

		// UseRadioBeep
		[DllImport("MultiMonitorControlerDLL.dll", EntryPoint = "?UseBeep@@YAXHH@Z")]
		public static extern int exUseBeep(int freq, int time);

		// DigiMon情報取得用(23.09.10追加)
		[DllImport("MultiMonitorControlerDLL.dll", EntryPoint = "?GetDigimonInfo@@YAXHPAUtagDIGIMON_INFOW@@@Z")]
		public static extern int exGetDigimonInfo(int monitorID, ref DIGIMON_INFO dmi);

		// DigiMonリンク情報取得用(23.09.10追加)
		[DllImport("MultiMonitorControlerDLL.dll", EntryPoint = "?GetDigimonLink@@YAXPAUtagDIGIMON_LINKW@@@Z")]
		public static extern int exGetDigimonLink(ref DIGIMON_LINK dml);

		#region ESO(RegAccess)
		// 構造体
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
		public struct REG_ACCESS
		{
			/// <summary>
			/// REG_ACCESS is one request/result record shared by every registry call below. Key,
			/// entry and str are inline 1024-character buffers, so the struct is large and is
			/// copied in full on each call in both directions.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
			public string key;
			/// <summary>
			/// Inline buffer filled by the caller before the call, in the same way as key.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
			public string entry;
			/// <summary>
			/// Holds a string value. Because the struct is passed by ref, a value the native side
			/// writes here is visible to the caller after the call returns.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
			public string str;
			/// <summary>
			/// Integer value slot, used in place of str by the Val variants of the calls.
			/// </summary>
			public int value;
			/// <summary>
			/// Outcome written by the native side. Callers read it from the same struct after the
			/// call rather than from a separate return path.
			/// </summary>
			public int result;
			/// <summary>
			/// Fits in 4 bytes. The native field at this offset must also be 4 bytes, or every
			/// field after it shifts.
			/// </summary>
			public int exHKY;	//HKEY ※superよりint(報告)
			/// <summary>
			/// Int that sits beside data in the layout. Its meaning is set by the native side.
			/// </summary>
			public int exByte;
			/// <summary>
			/// ByValArray embeds exactly 1024 bytes in the struct rather than passing a pointer, so
			/// the data buffer travels inline with every call.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 1024)]
			public byte[] data;
		}

		/// <summary>
		/// Every registry entry point takes the same REG_ACCESS by ref. The caller sets the input
		/// fields, calls, then reads the output fields from the same variable.
		/// </summary>
		[DllImport("MultiMonitorControlerDLL.dll", EntryPoint = "?CheckRegKey@@YAXPAUtagREG_ACCESSW@@@Z")]
		public static extern int exCheckRegKey(ref REG_ACCESS ra);
		/// <summary>
		/// Same calling pattern; the count is read from the struct after the call.
		/// </summary>
		[DllImport("MultiMonitorControlerDLL.dll", EntryPoint = "?GetRegSubKeyNum@@YAXPAUtagREG_ACCESSW@@@Z")]
		public static extern int exGetRegSubKeyNum(ref REG_ACCESS ra);
		/// <summary>
		/// Same by-ref pattern as the other registry calls.
		/// </summary>
		[DllImport("MultiMonitorControlerDLL.dll", EntryPoint = "?GetRegSubKeyMax@@YAXPAUtagREG_ACCESSW@@@Z")]
		public static extern int exGetRegSubKeyMax(ref REG_ACCESS ra);
		/// <summary>
		/// Same by-ref pattern. An index or name for the enumeration travels in REG_ACCESS fields,
		/// not as a separate argument.
		/// </summary>
		[DllImport("MultiMonitorControlerDLL.dll", EntryPoint = "?GetRegSubKeyEnum@@YAXPAUtagREG_ACCESSW@@@Z")]
		public static extern int exGetRegSubKeyEnum(ref REG_ACCESS ra);
		/// <summary>
		/// Reads into str inside the struct; the 1024-character buffer is the upper bound of what
		/// comes back.
		/// </summary>
		[DllImport("MultiMonitorControlerDLL.dll", EntryPoint = "?GetRegEntryStr@@YAXPAUtagREG_ACCESSW@@@Z")]
		public static extern int exGetRegEntryStr(ref REG_ACCESS ra);
		/// <summary>
		/// Write counterpart of exGetRegEntryStr, taking its value from str.
		/// </summary>
		[DllImport("MultiMonitorControlerDLL.dll", EntryPoint = "?SetRegEntryStr@@YAXPAUtagREG_ACCESSW@@@Z")]
		public static extern int exSetRegEntryStr(ref REG_ACCESS ra);
		/// <summary>
		/// Integer counterpart of exGetRegEntryStr, using the value field.
		/// </summary>
		[DllImport("MultiMonitorControlerDLL.dll", EntryPoint = "?GetRegEntryVal@@YAXPAUtagREG_ACCESSW@@@Z")]
		public static extern int exGetRegEntryVal(ref REG_ACCESS ra);
		/// <summary>
		/// Integer counterpart of exSetRegEntryStr.
		/// </summary>
		[DllImport("MultiMonitorControlerDLL.dll", EntryPoint = "?SetRegEntryVal@@YAXPAUtagREG_ACCESSW@@@Z")]
		public static extern int exSetRegEntryVal(ref REG_ACCESS ra);
		/// <summary>
		/// Uses the same struct as the read calls, so a struct left over from a previous call still
		/// carries its earlier key.
		/// </summary>
		[DllImport("MultiMonitorControlerDLL.dll", EntryPoint = "?DeleteRegKey@@YAXPAUtagREG_ACCESSW@@@Z")]
		public static extern int exDeleteRegKey(ref REG_ACCESS ra);
		/// <summary>
		/// Deletes by key and entry taken from the struct.
		/// </summary>
		[DllImport("MultiMonitorControlerDLL.dll", EntryPoint = "?DeleteRegEntry@@YAXPAUtagREG_ACCESSW@@@Z")]
		public static extern int exDeleteRegEntry(ref REG_ACCESS ra);
		/// <summary>
		/// Same by-ref pattern as the other registry calls.
		/// </summary>
		[DllImport("MultiMonitorControlerDLL.dll", EntryPoint = "?CreateRegKey@@YAXPAUtagREG_ACCESSW@@@Z")]
		public static extern int exCreateRegKey(ref REG_ACCESS ra);
		/// <summary>
		/// Byte variant: it works through the inline 1024-byte data array rather than str or value.
		/// </summary>
		[DllImport("MultiMonitorControlerDLL.dll", EntryPoint = "?GetRegEntryByte@@YAXPAUtagREG_ACCESSW@@@Z")]
		public static extern int exGetRegEntryByte(ref REG_ACCESS ra);
		/// <summary>
		/// Write counterpart of exGetRegEntryByte.
		/// </summary>
		[DllImport("MultiMonitorControlerDLL.dll", EntryPoint = "?SetRegEntryByte@@YAXPAUtagREG_ACCESSW@@@Z")]
		public static extern int exSetRegEntryByte(ref REG_ACCESS ra);

		/// <summary>
		/// Takes no arguments; whatever it acts on is decided entirely on the native side.
		/// </summary>
		[DllImport("MultiMonitorControlerDLL.dll", EntryPoint = "?CleanDigimon@@YAXXZ")]
		public static extern int exCleanDigimon();

		/// <summary>
		/// Takes no arguments and returns an int, which the caller interprets.
		/// </summary>
		[DllImport("MultiMonitorControlerDLL.dll", EntryPoint = "?CheckDigimon@@YAHXZ")]
		public static extern int exCheckDigimon();

		#endregion

		#region DevMgr

		/// <summary>DevMgrInit</summary>
		// Device Manager
		[DllImport("DeviceManagerDLL.dll", EntryPoint = "DevMgrInit")]
		public static extern int exDevMgrInit();
		/// <summary>DevMgrFinish</summary>
		[DllImport("DeviceManagerDLL.dll", EntryPoint = "?DevMgrFinish@@YAHXZ")]
		public static extern int exDevMgrFinish();
		/// <summary>DevMgrRescan</summary>
		[DllImport("DeviceManagerDLL.dll", EntryPoint = "?DevMgrRescan@@YAHXZ")]
		public static extern int exDevMgrRescan();
		/// <summary>DevMgrRescanSync</summary>
		[DllImport("DeviceManagerDLL.dll", EntryPoint = "?DevMgrRescanSync@@YAHXZ")]
		public static extern int exDevMgrRescanSync();
		/// <summary>DevMgrRescanInst</summary>
		[DllImport("DeviceManagerDLL.dll", EntryPoint = "?DevMgrRescanInst@@YAHPAD@Z")]
		public static extern int exDevMgrRescanInst(string inInstId);
		/// <summary>DevMgrRescanInstSync</summary>
		[DllImport("DeviceManagerDLL.dll", EntryPoint = "?DevMgrRescanInstSync@@YAHPAD@Z")]
		public static extern int exDevMgrRescanInstSync(string inInstId);
		/// <summary>DevMgrFind</summary>
		[DllImport("DeviceManagerDLL.dll", EntryPoint = "?DevMgrFind@@YAHPADH@Z")]
		public static extern int exDevMgrFind(StringBuilder instId, int next);
		/// <summary>DevMgrFindHwId</summary>
		[DllImport("DeviceManagerDLL.dll", EntryPoint = "?DevMgrFindHwId@@YAHPADH@Z")]
		public static extern int exDevMgrFindHwId(StringBuilder hwId, int next);
		/// <summary>DevMgrFindHid</summary>
		[DllImport("DeviceManagerDLL.dll", EntryPoint = "?DevMgrFindHid@@YAHPADH@Z")]
		public static extern int exDevMgrFindHid(StringBuilder instId, int next);
		/// <summary>DevMgrFindHidHwId</summary>
		[DllImport("DeviceManagerDLL.dll", EntryPoint = "?DevMgrFindHidHwId@@YAHPADH@Z")]
		public static extern int exDevMgrFindHidHwId(StringBuilder hwId, int next);
		/// <summary>DevMgrFindUsb</summary>
		[DllImport("DeviceManagerDLL.dll", EntryPoint = "?DevMgrFindUsb@@YAHPADH@Z")]
		public static extern int exDevMgrFindUsb(StringBuilder instId, int next);
		/// <summary>DevMgrFindUsbHwId</summary>
		[DllImport("DeviceManagerDLL.dll", EntryPoint = "?DevMgrFindUsbHwId@@YAHPADH@Z")]
		public static extern int exDevMgrFindUsbHwId(StringBuilder hwId, int next);
		/// <summary>DevMgrFindCom</summary>
		[DllImport("DeviceManagerDLL.dll", EntryPoint = "?DevMgrFindCom@@YAHPADH@Z")]
		public static extern int exDevMgrFindCom(StringBuilder instId, int next);
		/// <summary>DevMgrFindComHwId</summary>
		[DllImport("DeviceManagerDLL.dll", EntryPoint = "?DevMgrFindComHwId@@YAHPADH@Z")]
		public static extern int exDevMgrFindComHwId(StringBuilder hwId, int next);
		/// <summary>DevMgrFindMonitor</summary>
		[DllImport("DeviceManagerDLL.dll", EntryPoint = "?DevMgrFindMonitor@@YAHPADH@Z")]
		public static extern int exDevMgrFindMonitor(StringBuilder instId, int next);
		/// <summary>DevMgrFind2</summary>
		[DllImport("DeviceManagerDLL.dll", EntryPoint = "?DevMgrFind2@@YAHHHHHHH@Z")]
		public static extern int exDevMgrFind2(int vid, int pid, int mi, int rev, int col, int next);
		/// <summary>DevMgrFindHid2</summary>
		[DllImport("DeviceManagerDLL.dll", EntryPoint = "?DevMgrFindHid2@@YAHHHHHHH@Z")]
		public static extern int exDevMgrFindHid2(int vid, int pid, int mi, int rev, int col, int next);
		/// <summary>DevMgrFindUsb2</summary>
		[DllImport("DeviceManagerDLL.dll", EntryPoint = "?DevMgrFindUsb2@@YAHHHHHHH@Z")]
		public static extern int exDevMgrFindUsb2(int vid, int pid, int mi, int rev, int col, int next);
		/// <summary>DevMgrFindInfoHwId</summary>
		[DllImport("DeviceManagerDLL.dll", EntryPoint = "?DevMgrFindInfoHwId@@YAHPAD@Z")]
		public static extern int exDevMgrFindInfoHwId(StringBuilder str);
		/// <summary>DevMgrFindInfoInstId</summary>
		[DllImport("DeviceManagerDLL.dll", EntryPoint = "?DevMgrFindInfoInstId@@YAHPAD@Z")]
		public static extern int exDevMgrFindInfoInstId(StringBuilder str);
		/// <summary>DevMgrFindInfoParInstId</summary>
		[DllImport("DeviceManagerDLL.dll", EntryPoint = "?DevMgrFindInfoParInstId@@YAHPAD@Z")]
		public static extern int exDevMgrFindInfoParInstId(StringBuilder str);
		/// <summary>DevMgrFindInfoOemInf</summary>
		[DllImport("DeviceManagerDLL.dll", EntryPoint = "?DevMgrFindInfoOemInf@@YAHPAD@Z")]
		public static extern int exDevMgrFindInfoOemInf(StringBuilder str);
		/// <summary>DevMgrFindInfoParOemInf</summary>
		[DllImport("DeviceManagerDLL.dll", EntryPoint = "?DevMgrFindInfoParOemInf@@YAHPAD@Z")]
		public static extern int exDevMgrFindInfoParOemInf(StringBuilder str);
		/// <summary>DevMgrFindInfoFriendly</summary>
		[DllImport("DeviceManagerDLL.dll", EntryPoint = "?DevMgrFindInfoFriendly@@YAHPAD@Z")]
		public static extern int exDevMgrFindInfoFriendly(StringBuilder str);
		/// <summary>DevMgrFindInfoName</summary>
		[DllImport("DeviceManagerDLL.dll", EntryPoint = "?DevMgrFindInfoName@@YAHPAD@Z")]
		public static extern int exDevMgrFindInfoName(StringBuilder str);
		/// <summary>DevMgrFindInfoPortNo</summary>
		[DllImport("DeviceManagerDLL.dll", EntryPoint = "?DevMgrFindInfoPortNo@@YAHXZ")]
		public static extern int exDevMgrFindInfoPortNo();
		/// <summary>DevMgrFindInfoMonitorDriver</summary>
		[DllImport("DeviceManagerDLL.dll", EntryPoint = "?DevMgrFindInfoMonitorDriver@@YAHPAD@Z")]
		public static extern int exDevMgrFindInfoMonitorDriver(StringBuilder str);
		/// <summary>DevMgrFindInfoMonitorEdidName</summary>
		[DllImport("DeviceManagerDLL.dll", EntryPoint = "?DevMgrFindInfoMonitorEdidName@@YAHPAD@Z")]
		public static extern int exDevMgrFindInfoMonitorEdidName(StringBuilder str);
		/// <summary>DevMgrFindInfoMonitorEdidUnspecified</summary>
		[DllImport("DeviceManagerDLL.dll", EntryPoint = "?DevMgrFindInfoMonitorEdidUnspecified@@YAHPAD@Z")]
		public static extern int exDevMgrFindInfoMonitorEdidUnspecified(StringBuilder str);
		/// <summary>DevMgrFindInfoMonitorEdidSerial</summary>
		[DllImport("DeviceManagerDLL.dll", EntryPoint = "?DevMgrFindInfoMonitorEdidSerial@@YAHPAD@Z")]
		public static extern int exDevMgrFindInfoMonitorEdidSerial(StringBuilder str);
		/// <summary>DevMgrFindInfoNodeSt</summary>
		[DllImport("DeviceManagerDLL.dll", EntryPoint = "?DevMgrFindInfoNodeSt@@YAKXZ")]
		public static extern uint exDevMgrFindInfoNodeSt();
		/// <summary>DevMgrFindInfoParNodeSt</summary>
		[DllImport("DeviceManagerDLL.dll", EntryPoint = "?DevMgrFindInfoParNodeSt@@YAKXZ")]
		public static extern uint exDevMgrFindInfoParNodeSt();
		/// <summary>DevMgrInstanceInfoBegin</summary>
		[DllImport("DeviceManagerDLL.dll", EntryPoint = "?DevMgrInstanceInfoBegin@@YAHPADPAH@Z")]
		public static extern int exDevMgrInstanceInfoBegin(string inInstId, ref int Handle);
		/// <summary>DevMgrInstanceInfoEnd</summary>
		[DllImport("DeviceManagerDLL.dll", EntryPoint = "?DevMgrInstanceInfoEnd@@YAHXZ")]
		public static extern int exDevMgrInstanceInfoEnd();
		/// <summary>DevMgrInstanceInfoGetId</summary>
		[DllImport("DeviceManagerDLL.dll", EntryPoint = "?DevMgrInstanceInfoGetId@@YAHPAD@Z")]
		public static extern int exDevMgrInstanceInfoGetId(StringBuilder inInstId);
		/// <summary>DevMgrInstanceInfoGetPar</summary>
		[DllImport("DeviceManagerDLL.dll", EntryPoint = "?DevMgrInstanceInfoGetPar@@YAHPADPAH@Z")]
		public static extern int exDevMgrInstanceInfoGetPar(StringBuilder inInstId, ref int Handle);
		/// <summary>DevMgrInstanceInfoGetChild</summary>
		[DllImport("DeviceManagerDLL.dll", EntryPoint = "?DevMgrInstanceInfoGetChild@@YAHHPADPAH@Z")]
		public static extern int exDevMgrInstanceInfoGetChild(int inFirst, StringBuilder inInstId, ref int Handle);
		/// <summary>DevMgrInstanceInfoGetStatus</summary>
		[DllImport("DeviceManagerDLL.dll", EntryPoint = "?DevMgrInstanceInfoGetStatus@@YAHHPAH00@Z")]
		public static extern int exDevMgrInstanceInfoGetStatus(int inHandle, ref int Status, ref int Problem, ref int CfgRet);
		/// <summary>DevMgrGetInstToNodeStatus</summary>
		[DllImport("DeviceManagerDLL.dll", EntryPoint = "?DevMgrGetInstToNodeStatus@@YAHPADPAH11@Z")]
		public static extern int exDevMgrGetInstToNodeStatus(string inInstId, ref int Status, ref int Problem, ref int CfgRet);
		/// <summary>DevMgrGetInstToParInst</summary>
		[DllImport("DeviceManagerDLL.dll", EntryPoint = "?DevMgrGetInstToParInst@@YAHPAD0@Z")]
		public static extern int exDevMgrGetInstToParInst(string inInstId, StringBuilder inParInst);
		/// <summary>DevMgrDevNodeCreate</summary>
		[DllImport("DeviceManagerDLL.dll", EntryPoint = "?DevMgrDevNodeCreate@@YAHPAD0@Z")]
		public static extern int exDevMgrDevNodeCreate(string inInf, string inHwId);
		/// <summary>DevMgrDevNodeCreateAndInstall</summary>
		[DllImport("DeviceManagerDLL.dll", EntryPoint = "?DevMgrDevNodeCreateAndInstall@@YAHPAD0@Z")]
		public static extern int exDevMgrDevNodeCreateAndInstall(string inInf, string inHwId);
		/// <summary>DevMgrDevNodeCreateAndUpdate</summary>
		[DllImport("DeviceManagerDLL.dll", EntryPoint = "?DevMgrDevNodeCreateAndUpdate@@YAHPAD0@Z")]
		public static extern int exDevMgrDevNodeCreateAndUpdate(string inInf, string inHwId);
		/// <summary>DevMgrInstallToHwId</summary>
		[DllImport("DeviceManagerDLL.dll", EntryPoint = "?DevMgrInstallToHwId@@YAHPAD0@Z")]
		public static extern int exDevMgrInstallToHwId(string inInf, string inHwId);
		/// <summary>DevMgrInstall</summary>
		[DllImport("DeviceManagerDLL.dll", EntryPoint = "?DevMgrInstall@@YAHPAD0@Z")]
		public static extern int exDevMgrInstall(string inInf, string inInstId);
		/// <summary>DevMgrUninstall</summary>
		[DllImport("DeviceManagerDLL.dll", EntryPoint = "?DevMgrUninstall@@YAHPAD0@Z")]
		public static extern int exDevMgrUninstall(string inInf, string inInstId);
		/// <summary>DevMgrDeviceUpdate</summary>
		[DllImport("DeviceManagerDLL.dll", EntryPoint = "?DevMgrDeviceUpdate@@YAHPAD0@Z")]
		public static extern int exDevMgrDeviceUpdate(string inInf, string inHwId);
		/// <summary>DevMgrDeviceDelete</summary>
		[DllImport("DeviceManagerDLL.dll", EntryPoint = "?DevMgrDeviceDelete@@YAHPAD@Z")]
		public static extern int exDevMgrDeviceDelete(string inInstId);
		/// <summary>DevMgrDeviceStatus</summary>
		[DllImport("DeviceManagerDLL.dll", EntryPoint = "?DevMgrDeviceStatus@@YAKPAD@Z")]
		public static extern uint exDevMgrDeviceStatus(string inInstId);
		/// <summary>DevMgrDeviceEnable</summary>
		[DllImport("DeviceManagerDLL.dll", EntryPoint = "?DevMgrDeviceEnable@@YAHPAD@Z")]
		public static extern int exDevMgrDeviceEnable(string inInstId);
		/// <summary>DevMgrDeviceDisable</summary>
		[DllImport("DeviceManagerDLL.dll", EntryPoint = "?DevMgrDeviceDisable@@YAHPAD@Z")]
		public static extern int exDevMgrDeviceDisable(string inInstId);
		/// <summary>DevMgrDeviceRestart</summary>
		[DllImport("DeviceManagerDLL.dll", EntryPoint = "?DevMgrDeviceRestart@@YAHPAD@Z")]
		public static extern int exDevMgrDeviceRestart(string inInstId);
		/// <summary>DevMgrParentWindow</summary>
		[DllImport("DeviceManagerDLL.dll", EntryPoint = "?DevMgrParentWindow@@YAXPAUHWND__@@@Z")]
		public static extern int exDevMgrParentWindow(IntPtr hWnd);
		/// <summary>DevMgrWin32LastErrGet</summary>
		[DllImport("DeviceManagerDLL.dll", EntryPoint = "?DevMgrWin32LastErrGet@@YAHXZ")]
		public static extern int exDevMgrWin32LastErrGet();
		/// <summary>DevMgrWin32LastErrClear</summary>
		[DllImport("DeviceManagerDLL.dll", EntryPoint = "?DevMgrWin32LastErrClear@@YAHXZ")]
		public static extern int exDevMgrWin32LastErrClear();
		/// <summary>DevMgrBeep</summary>
		[DllImport("DeviceManagerDLL.dll", EntryPoint = "?DevMgrBeep@@YAHXZ")]
		public static extern int exDevMgrBeep();

		#endregion

		#region Kernel32

		//winbase.hより
		[DllImport("kernel32.dll")]
		private static extern uint FormatMessage(uint dwFlags, IntPtr lpSource,uint dwMessageId, uint dwLanguageId, StringBuilder lpBuffer, int nSize, IntPtr Arguments);

		#endregion

		#endregion
		
	}

	#region controler

	/// <summary>
	/// 15.04.05 モニタ制御の汎用関数群
	///	※このクラスはstaticとして使います
	/// </summary>
	public class UnmanagedControlerIF
	{
		/// <summary>
		/// 15.04.05 向きによる矩形補正
		/// EnumDisplaySettingsを使って得た矩形設定への補正
		/// 10.07.22 決定的な補正ロジック
		/// </summary>
		public static void RectToOrientation(int _orientation, ref UnmanagedControler.RECT _rect)
		{
			// Only bit 0 is tested, so values 1 and 3 swap width and height while 0 and 2 leave
			// the rectangle unchanged. Calling the method twice with an odd value swaps the sides
			// back.
			if ((_orientation & 1) != 0) {
				// Width and height are captured before either edge is changed. Without this, the
				// second assignment would read the already updated right edge.
				int wdt = _rect.right - _rect.left;
				int hgt = _rect.bottom - _rect.top;
				// Left and top stay fixed and the old height becomes the new width. For example,
				// left=100, top=0, right=1380, bottom=1024 gives wdt=1280 and hgt=1024, so right
				// becomes 1124 and bottom becomes 1280.
				_rect.right = _rect.left + hgt;
				_rect.bottom = _rect.top + wdt;
				
				// Logs only when a swap happened, so the absence of this trace line means the
				// rectangle was left as passed in.
				Trace.WriteLine("TRACE: RectToOrientation() change right,bottom= " + _rect.right.ToString() + "," + _rect.bottom.ToString());
			}
		}

	}

	#endregion

}
