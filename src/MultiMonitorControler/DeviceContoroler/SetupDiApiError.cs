/*
 * Gives a readable name for each SetupAPI error code. The enum fixes each code's int value, the
 * constructor builds a list pairing every code with its name text, and getMsg scans that list for
 * the code it is given and returns the matching text. Nothing changes the list after construction,
 * so one instance can serve any number of lookups. A code missing from the list yields an empty
 * string.
 */
using System.Collections;

namespace MultiMonitorControler.DeviceContoroler
{
	/// <summary>
	/// SetupAPI error codes, from 0xE0000200 up, in the order of the table below.
	/// </summary>
	public enum SetupDiApiECode
	{
		/// <summary>
		/// The hex literals are above int.MaxValue, so the unchecked cast is needed to compile and
		/// stores them as negative ints with the same 32-bit pattern; for example 0xE0000200
		/// becomes -536870400.
		/// </summary>
		NoAssociatedClass = unchecked((int)0xE0000200),
		ClassMismatch = unchecked((int)0xE0000201),
		DuplicateFound = unchecked((int)0xE0000202),
		NoDriverSelected = unchecked((int)0xE0000203),
		KeyDoesNotExist = unchecked((int)0xE0000204),
		InvalidDevinstName = unchecked((int)0xE0000205),
		InvalidClass = unchecked((int)0xE0000206),
		DevinstAlreadyExists = unchecked((int)0xE0000207),
		DevinfoNotRegistered = unchecked((int)0xE0000208),
		InvalidRegProperty = unchecked((int)0xE0000209),
		NoInf = unchecked((int)0xE000020A),
		NoSuchHDevinst = unchecked((int)0xE000020B),
		CantLoadClassIcon = unchecked((int)0xE000020C),
		InvalidClassInstaller = unchecked((int)0xE000020D),
		DiDoDefault = unchecked((int)0xE000020E),
		DiNoFileCopy = unchecked((int)0xE000020F),
		InvalidHwProfile = unchecked((int)0xE0000210),
		NoDeviceSelected = unchecked((int)0xE0000211),
		DevinfolistLocked = unchecked((int)0xE0000212),
		DevinfodataLocked = unchecked((int)0xE0000213),
		DiBadPath = unchecked((int)0xE0000214),
		NoClassInstallParams = unchecked((int)0xE0000215),
		FileQueueLocked = unchecked((int)0xE0000216),
		BadServiceInstallSect = unchecked((int)0xE0000217),
		NoClassDriverList = unchecked((int)0xE0000218),
		NoAssociatedService = unchecked((int)0xE0000219),
		NoDefaultDeviceInterface = unchecked((int)0xE000021A),
		DeviceInterfaceActive = unchecked((int)0xE000021B),
		DeviceInterfaceRemoved = unchecked((int)0xE000021C),
		BadInterfaceInstallSect = unchecked((int)0xE000021D),
		NoSuchInterfaceClass = unchecked((int)0xE000021E),
		InvalidReferenceString = unchecked((int)0xE000021F),
		InvalidMachineName = unchecked((int)0xE0000220),
		RemoteCommFailure = unchecked((int)0xE0000221),
		/// <summary>
		/// Values rise by exactly one per member with no gaps, from the first member down to the
		/// last.
		/// </summary>
		MachineUnavailable = unchecked((int)0xE0000222),
		NoConfigMgrServices = unchecked((int)0xE0000223),
		InvalidPropPageProvider = unchecked((int)0xE0000224),
		NoSuchDeviceInterface = unchecked((int)0xE0000225),
		DiPostProcessingRequired = unchecked((int)0xE0000226),
		InvalidCOInstaller = unchecked((int)0xE0000227),
		NoCompatDrivers = unchecked((int)0xE0000228),
		NoDeviceIcon = unchecked((int)0xE0000229),
		InvalidInfLogConfig = unchecked((int)0xE000022A),
		DiDontInstall = unchecked((int)0xE000022B),
		InvalidFilterDriver = unchecked((int)0xE000022C),
		NonWindowsNTDriver = unchecked((int)0xE000022D),
		NonWindowsDriver = unchecked((int)0xE000022E),
		NoCatalogForOemInf = unchecked((int)0xE000022F),
		DevInstallQueueNonNative = unchecked((int)0xE0000230),
		NotDisableable = unchecked((int)0xE0000231),
		CantRemoveDevinst = unchecked((int)0xE0000232),
		InvalidTarget = unchecked((int)0xE0000233),
		DriverNonNative = unchecked((int)0xE0000234),
		InWow64 = unchecked((int)0xE0000235),
		SetSystemRestorePoint = unchecked((int)0xE0000236),
		IncorrectlyCopiedInf = unchecked((int)0xE0000237),
		SceDisabled = unchecked((int)0xE0000238),
		UnknownException = unchecked((int)0xE0000239),
		PnpRegistryError = unchecked((int)0xE000023A),
		RemoteRequestUnsupported = unchecked((int)0xE000023B),
		NotAnInstalledOemInf = unchecked((int)0xE000023C),
		InfInUseByDevices = unchecked((int)0xE000023D),
		DiFunctionObsolete = unchecked((int)0xE000023E),
		NoAuthenticodeCatalog = unchecked((int)0xE000023F),
		AuthenticodeDisallowed = unchecked((int)0xE0000240),
		AuthenticodeTrustedPublisher = unchecked((int)0xE0000241),
		AuthenticodeTrustNotEstablished = unchecked((int)0xE0000242),
		AuthenticodePublisherNotTrusted = unchecked((int)0xE0000243),
		SignatureOSAttributeMismatch = unchecked((int)0xE0000244),
		/// <summary>
		/// Every value is written out, so adding or reordering members never shifts the others; a
		/// new member also needs an entry in the constructor, or getMsg returns an empty string for
		/// it.
		/// </summary>
		OnlyValidateViaAuthenticode = unchecked((int)0xE0000245),
	}

	/// <summary>
	/// Looks up the name text for a SetupDiApiECode; all the work of filling the table happens once
	/// in the constructor, so an instance is meant to be built once and reused.
	/// </summary>
	public class SetupDiApiError
	{
		/// <summary>
		/// One code paired with its text; private, so only this class creates or reads these
		/// entries.
		/// </summary>
		private class ErrorInfo
		{
			public SetupDiApiECode code { get; set; }
			public string info { get; set; }
			public ErrorInfo(SetupDiApiECode code, string info)
			{
				this.code = code;
				this.info = info;
			}
		}

		/// <summary>
		/// Holds only ErrorInfo objects; ArrayList is untyped, so getMsg has to cast each element
		/// back before reading it.
		/// </summary>
		private ArrayList eiArr;

		/// <summary>
		/// Adds one entry per enum member in enum order, 70 in all; the order only decides how many
		/// entries getMsg checks before it finds a match.
		/// </summary>
		public SetupDiApiError()
		{
			eiArr = new ArrayList();
			// The text is the member name itself, e.g. NoAssociatedClass maps to
			// "NoAssociatedClass".
			eiArr.Add(new ErrorInfo(SetupDiApiECode.NoAssociatedClass, "NoAssociatedClass"));
			eiArr.Add(new ErrorInfo(SetupDiApiECode.ClassMismatch, "ClassMismatch"));
			eiArr.Add(new ErrorInfo(SetupDiApiECode.DuplicateFound, "DuplicateFound"));
			eiArr.Add(new ErrorInfo(SetupDiApiECode.NoDriverSelected, "NoDriverSelected"));
			eiArr.Add(new ErrorInfo(SetupDiApiECode.KeyDoesNotExist, "KeyDoesNotExist"));
			eiArr.Add(new ErrorInfo(SetupDiApiECode.InvalidDevinstName, "InvalidDevinstName"));
			eiArr.Add(new ErrorInfo(SetupDiApiECode.InvalidClass, "InvalidClass"));
			eiArr.Add(new ErrorInfo(SetupDiApiECode.DevinstAlreadyExists, "DevinstAlreadyExists"));
			eiArr.Add(new ErrorInfo(SetupDiApiECode.DevinfoNotRegistered, "DevinfoNotRegistered"));
			eiArr.Add(new ErrorInfo(SetupDiApiECode.InvalidRegProperty, "InvalidRegProperty"));
			eiArr.Add(new ErrorInfo(SetupDiApiECode.NoInf, "NoInf"));
			eiArr.Add(new ErrorInfo(SetupDiApiECode.NoSuchHDevinst, "NoSuchHDevinst"));
			eiArr.Add(new ErrorInfo(SetupDiApiECode.CantLoadClassIcon, "CantLoadClassIcon"));
			eiArr.Add(new ErrorInfo(SetupDiApiECode.InvalidClassInstaller, "InvalidClassInstaller"));
			eiArr.Add(new ErrorInfo(SetupDiApiECode.DiDoDefault, "DiDoDefault"));
			eiArr.Add(new ErrorInfo(SetupDiApiECode.DiNoFileCopy, "DiNoFileCopy"));
			eiArr.Add(new ErrorInfo(SetupDiApiECode.InvalidHwProfile, "InvalidHwProfile"));
			eiArr.Add(new ErrorInfo(SetupDiApiECode.NoDeviceSelected, "NoDeviceSelected"));
			eiArr.Add(new ErrorInfo(SetupDiApiECode.DevinfolistLocked, "DevinfolistLocked"));
			eiArr.Add(new ErrorInfo(SetupDiApiECode.DevinfodataLocked, "DevinfodataLocked"));
			eiArr.Add(new ErrorInfo(SetupDiApiECode.DiBadPath, "DiBadPath"));
			eiArr.Add(new ErrorInfo(SetupDiApiECode.NoClassInstallParams, "NoClassInstallParams"));
			eiArr.Add(new ErrorInfo(SetupDiApiECode.FileQueueLocked, "FileQueueLocked"));
			eiArr.Add(new ErrorInfo(SetupDiApiECode.BadServiceInstallSect, "BadServiceInstallSect"));
			eiArr.Add(new ErrorInfo(SetupDiApiECode.NoClassDriverList, "NoClassDriverList"));
			eiArr.Add(new ErrorInfo(SetupDiApiECode.NoAssociatedService, "NoAssociatedService"));
			eiArr.Add(new ErrorInfo(SetupDiApiECode.NoDefaultDeviceInterface, "NoDefaultDeviceInterface"));
			eiArr.Add(new ErrorInfo(SetupDiApiECode.DeviceInterfaceActive, "DeviceInterfaceActive"));
			eiArr.Add(new ErrorInfo(SetupDiApiECode.DeviceInterfaceRemoved, "DeviceInterfaceRemoved"));
			eiArr.Add(new ErrorInfo(SetupDiApiECode.BadInterfaceInstallSect, "BadInterfaceInstallSect"));
			eiArr.Add(new ErrorInfo(SetupDiApiECode.NoSuchInterfaceClass, "NoSuchInterfaceClass"));
			eiArr.Add(new ErrorInfo(SetupDiApiECode.InvalidReferenceString, "InvalidReferenceString"));
			eiArr.Add(new ErrorInfo(SetupDiApiECode.InvalidMachineName, "InvalidMachineName"));
			eiArr.Add(new ErrorInfo(SetupDiApiECode.RemoteCommFailure, "RemoteCommFailure"));
			eiArr.Add(new ErrorInfo(SetupDiApiECode.MachineUnavailable, "MachineUnavailable"));
			eiArr.Add(new ErrorInfo(SetupDiApiECode.NoConfigMgrServices, "NoConfigMgrServices"));
			eiArr.Add(new ErrorInfo(SetupDiApiECode.InvalidPropPageProvider, "InvalidPropPageProvider"));
			eiArr.Add(new ErrorInfo(SetupDiApiECode.NoSuchDeviceInterface, "NoSuchDeviceInterface"));
			eiArr.Add(new ErrorInfo(SetupDiApiECode.DiPostProcessingRequired, "DiPostProcessingRequired"));
			eiArr.Add(new ErrorInfo(SetupDiApiECode.InvalidCOInstaller, "InvalidCOInstaller"));
			eiArr.Add(new ErrorInfo(SetupDiApiECode.NoCompatDrivers, "NoCompatDrivers"));
			eiArr.Add(new ErrorInfo(SetupDiApiECode.NoDeviceIcon, "NoDeviceIcon"));
			eiArr.Add(new ErrorInfo(SetupDiApiECode.InvalidInfLogConfig, "InvalidInfLogConfig"));
			eiArr.Add(new ErrorInfo(SetupDiApiECode.DiDontInstall, "DiDontInstall"));
			eiArr.Add(new ErrorInfo(SetupDiApiECode.InvalidFilterDriver, "InvalidFilterDriver"));
			eiArr.Add(new ErrorInfo(SetupDiApiECode.NonWindowsNTDriver, "NonWindowsNTDriver"));
			eiArr.Add(new ErrorInfo(SetupDiApiECode.NonWindowsDriver, "NonWindowsDriver"));
			eiArr.Add(new ErrorInfo(SetupDiApiECode.NoCatalogForOemInf, "NoCatalogForOemInf"));
			eiArr.Add(new ErrorInfo(SetupDiApiECode.DevInstallQueueNonNative, "DevInstallQueueNonNative"));
			eiArr.Add(new ErrorInfo(SetupDiApiECode.NotDisableable, "NotDisableable"));
			eiArr.Add(new ErrorInfo(SetupDiApiECode.CantRemoveDevinst, "CantRemoveDevinst"));
			eiArr.Add(new ErrorInfo(SetupDiApiECode.InvalidTarget, "InvalidTarget"));
			eiArr.Add(new ErrorInfo(SetupDiApiECode.DriverNonNative, "DriverNonNative"));
			eiArr.Add(new ErrorInfo(SetupDiApiECode.InWow64, "InWow64"));
			eiArr.Add(new ErrorInfo(SetupDiApiECode.SetSystemRestorePoint, "SetSystemRestorePoint"));
			eiArr.Add(new ErrorInfo(SetupDiApiECode.IncorrectlyCopiedInf, "IncorrectlyCopiedInf"));
			eiArr.Add(new ErrorInfo(SetupDiApiECode.SceDisabled, "SceDisabled"));
			eiArr.Add(new ErrorInfo(SetupDiApiECode.UnknownException, "UnknownException"));
			eiArr.Add(new ErrorInfo(SetupDiApiECode.PnpRegistryError, "PnpRegistryError"));
			eiArr.Add(new ErrorInfo(SetupDiApiECode.RemoteRequestUnsupported, "RemoteRequestUnsupported"));
			eiArr.Add(new ErrorInfo(SetupDiApiECode.NotAnInstalledOemInf, "NotAnInstalledOemInf"));
			eiArr.Add(new ErrorInfo(SetupDiApiECode.InfInUseByDevices, "InfInUseByDevices"));
			eiArr.Add(new ErrorInfo(SetupDiApiECode.DiFunctionObsolete, "DiFunctionObsolete"));
			eiArr.Add(new ErrorInfo(SetupDiApiECode.NoAuthenticodeCatalog, "NoAuthenticodeCatalog"));
			eiArr.Add(new ErrorInfo(SetupDiApiECode.AuthenticodeDisallowed, "AuthenticodeDisallowed"));
			eiArr.Add(new ErrorInfo(SetupDiApiECode.AuthenticodeTrustedPublisher, "AuthenticodeTrustedPublisher"));
			eiArr.Add(new ErrorInfo(SetupDiApiECode.AuthenticodeTrustNotEstablished, "AuthenticodeTrustNotEstablished"));
			eiArr.Add(new ErrorInfo(SetupDiApiECode.AuthenticodePublisherNotTrusted, "AuthenticodePublisherNotTrusted"));
			eiArr.Add(new ErrorInfo(SetupDiApiECode.SignatureOSAttributeMismatch, "SignatureOSAttributeMismatch"));
			eiArr.Add(new ErrorInfo(SetupDiApiECode.OnlyValidateViaAuthenticode, "OnlyValidateViaAuthenticode"));
		}

		/// <summary>
		/// Linear search from the start of the list that stops at the first entry whose code equals
		/// err, so cost grows with the code's position: OnlyValidateViaAuthenticode, the last
		/// entry, takes 70 comparisons. An int cast to the enum that matches no member runs through
		/// the whole list and returns the default.
		/// </summary>
		public string getMsg(SetupDiApiECode err)
		{
			// Default when nothing matches, so callers get an empty string, never null.
			string ret = "";
			for(int i = 0; i < eiArr.Count; i++)
			{
				// The cast cannot fail because the constructor adds nothing but ErrorInfo objects.
				ErrorInfo ei = (ErrorInfo)eiArr[i];
				if(err == ei.code)
				{
					ret = ei.info;
					// Stops at the first hit; each code is listed once, so no later entry could
					// match anyway.
					break;
				}
			}
			return ret;
		}

	}
}
