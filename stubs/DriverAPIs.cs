// Stand-in for the host editor's driver API, which can't be had here: it keeps the host's settings
// by key and does the address work of this driver's forms, general NNN (after the combo's "..."),
// PNNN, SNN and SLNN, each with .BB in bit mode. An item's bytes 0-1 hold the number, 2-3 the
// device type and 4 the bit, low byte first.
namespace BradeVel.BaseClasses.EditDriver
{
	using System;
	using System.Collections;
	using System.Globalization;

	public class DriverAPIs : IDriverAPIs
	{
		private Hashtable m_Values = new Hashtable();

		// "SL" goes before "S", and the general form, with no prefix, last.
		private static readonly string[] m_strPrefix = { "SL", "S", "P", "" };
		private static readonly EWordDevice[] m_Type = { EWordDevice.EW_MEM, EWordDevice.EW_SYS, EWordDevice.EW_PRM, EWordDevice.EW_GENERAL };
		private static readonly int[] m_iDigits = { 2, 2, 3, 3 };

		public object this[string strKey]
		{
			get { return m_Values[strKey]; }
			set { m_Values[strKey] = value; }
		}

		public int StringToDeviceItem(ushort usModel, string strText, ref byte[] btItem, bool bBit)
		{
			string str = strText == null ? "" : strText.ToUpperInvariant();
			if (str.StartsWith("..."))
			{
				str = str.Substring(3);
			}
			// The system devices of this driver have no address.
			if (str.Length == 0)
			{
				btItem = MakeItem((int)ESystemDevice.SM_NULL, 0, 0);
				return (int)EDriverError.e_OK;
			}
			int i = 0;
			while (!str.StartsWith(m_strPrefix[i]))
			{
				i++;
			}
			string[] strParts = str.Substring(m_strPrefix[i].Length).Split('.');
			ushort usNumber;
			ushort usBit = 0;
			if (strParts.Length != (bBit ? 2 : 1) || !ParseNumber(strParts[0], m_iDigits[i], out usNumber)
				|| (bBit && (!ParseNumber(strParts[1], 2, out usBit) || usBit > 15)))
			{
				return (int)EDriverError.e_ADDRESS;
			}
			btItem = MakeItem((int)m_Type[i], usNumber, usBit);
			return (int)EDriverError.e_OK;
		}

		public int DeviceItemToString(ushort usModel, byte[] btItem, ref string strText, bool bBit)
		{
			int iType = btItem[2] | btItem[3] << 8;
			if (iType == (int)ESystemDevice.SM_NULL)
			{
				strText = "";
				return (int)EDriverError.e_OK;
			}
			int i = Array.IndexOf(m_Type, (EWordDevice)iType);
			if (i < 0)
			{
				return (int)EDriverError.e_ADDRESS;
			}
			strText = m_strPrefix[i] + (btItem[0] | btItem[1] << 8).ToString(new string('0', m_iDigits[i]));
			if (bBit)
			{
				strText += "." + btItem[4].ToString("00");
			}
			return (int)EDriverError.e_OK;
		}

		public int GetDefaultAddress(ushort usModel, byte btKind, ref byte[] btItem)
		{
			if (btKind > 2)
			{
				return (int)EDriverError.e_ADDRESS;
			}
			btItem = MakeItem(btKind == 0 ? (int)ESystemDevice.SM_NULL : (int)EWordDevice.EW_GENERAL, 0, 0);
			return (int)EDriverError.e_OK;
		}

		private static bool ParseNumber(string str, int iDigits, out ushort usValue)
		{
			return ushort.TryParse(str, NumberStyles.None, CultureInfo.InvariantCulture, out usValue) && str.Length <= iDigits;
		}

		private static byte[] MakeItem(int iType, int iNumber, int iBit)
		{
			return new byte[] { (byte)iNumber, (byte)(iNumber >> 8), (byte)iType, (byte)(iType >> 8), (byte)iBit };
		}
	}
}
