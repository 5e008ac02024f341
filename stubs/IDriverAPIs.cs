// Stand-in for the host editor's driver SDK (BradeVel.BaseClasses.EditDriver), which can't be had
// here: the API that the host hands to a driver's panels, and the codes that it uses.
namespace BradeVel.BaseClasses.EditDriver
{
	public interface IDriverAPIs
	{
		/// <summary>
		/// The host's settings by key: "dev,model", "dev,address" and the "[sio],..." keys.
		/// </summary>
		object this[string strKey] { get; set; }

		int StringToDeviceItem(ushort usModel, string strText, ref byte[] btItem, bool bBit);

		int DeviceItemToString(ushort usModel, byte[] btItem, ref string strText, bool bBit);

		/// <summary>
		/// btKind: 0 system, 1 bit, 2 word device.
		/// </summary>
		int GetDefaultAddress(ushort usModel, byte btKind, ref byte[] btItem);
	}

	public enum EDriverError
	{
		e_OK = 0,
		e_ADDRESS = 1
	}

	public enum ESystemDevice
	{
		SM_NULL = 0x0000
	}

	public enum EWordDevice
	{
		EW_GENERAL = 0x0100,
		EW_PRM = 0x0101,
		EW_SYS = 0x0102,
		EW_MEM = 0x0103
	}
}
