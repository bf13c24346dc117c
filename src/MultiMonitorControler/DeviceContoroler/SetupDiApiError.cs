using System.Collections;

namespace MultiMonitorControler.DeviceContoroler
{
	public class SetupDiApiError
	{
		/// <summary>
		/// Pairs one code with its display text. The properties stay settable, so the table could
		/// be changed after construction, but nothing here does so.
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

		private ArrayList eiArr;

		/// <summary>
		/// Each instance builds its own table of about seventy entries, and the strings are the
		/// enum member names spelled out by hand. A new SetupDiApiECode member needs a matching
		/// line added here, or getMsg returns an empty string for it. Order does not affect results
		/// unless a code is added twice, in which case the earlier entry wins.
		/// </summary>
		public SetupDiApiError()
		{
			eiArr = new ArrayList();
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
		/// Looks the code up by a linear scan and returns the first matching entry. An unknown code
		/// returns an empty string, never null, so callers cannot tell "unmapped" from a missing
		/// message by a null check.
		/// </summary>
		public string getMsg(SetupDiApiECode err)
		{
			string ret = "";
			for(int i = 0; i < eiArr.Count; i++)
			{
				ErrorInfo ei = (ErrorInfo)eiArr[i];
				if(err == ei.code)
				{
					ret = ei.info;
					break;
				}
			}
			return ret;
		}

	}
}
