/*
 * Drives the example's window through Host.Open and checks the address panel. It covers which
 * device types the combo offers for each group and model, when the separator button shows, how a
 * stored address loads into the combo and box, and what UpdateData(true) stores or refuses. Every
 * test works on the class's own DriverAPIs, so reading "dev,address" after a save gives what the
 * panel wrote.
 */
namespace BradeVel.Drivers.MIT_FREQ
{
	using System.Linq;
	using System.Windows.Forms;

	using BradeVel.BaseClasses.EditDriver;
	using Xunit;

	public class DeviceControlTests
	{
		private DriverAPIs m_api = new DriverAPIs();

		/// <summary>
		/// The rows expect "..." first in every combo, and the separator button only in the bit
		/// group: model 2 in the word group offers "... P S SL", model 3 only "... SL".
		/// </summary>
		[Theory]
		[InlineData("guiworddevice", 2, "... P S SL", false)]
		[InlineData("guibitdevice", 0, "... S", true)]
		[InlineData("guiworddevice", 3, "... SL", false)]
		[InlineData("guidsystemdevice", 2, "...", false)]
		public void ControlInitialize_OffersTheModelsDeviceTypes(string strGroup, ushort usModel, string strTypes, bool bSeparator)
		{
			using (Form form = Host.Open(m_api, strGroup, usModel, "000"))
			{
				DeviceControl device = form.Controls.OfType<DeviceControl>().Single();
				Assert.Equal(strTypes, string.Join(" ", device.ComboDeviceType.Items.Cast<string>()));
				Assert.Equal(bSeparator, device.ControlGet("BtnSep").Visible);
			}
		}

		/// <summary>
		/// A stored address the model can't hold loads as the default. "P037" on model 0 shows
		/// "..." and "000", and "S12" in bit mode, lacking ".BB", shows "000.00". "37.5" loads
		/// padded as "037.05", and the system group leaves the box empty.
		/// </summary>
		[Theory]
		[InlineData("guiworddevice", 2, "P037", "P", "037")]
		[InlineData("guibitdevice", 2, "SL05.03", "SL", "05.03")]
		[InlineData("guibitdevice", 0, "37.5", "...", "037.05")]
		[InlineData("guiworddevice", 0, "P037", "...", "000")]
		[InlineData("guibitdevice", 2, "S12", "...", "000.00")]
		[InlineData("guidsystemdevice", 2, "037", "...", "")]
		public void UpdateData_LoadsTheStoredAddressOrTheDefault(string strGroup, ushort usModel, string strAddress, string strType, string strEdit)
		{
			using (Form form = Host.Open(m_api, strGroup, usModel, strAddress))
			{
				DeviceControl device = form.Controls.OfType<DeviceControl>().Single();
				Assert.Equal(strType, device.ComboDeviceType.Text);
				Assert.Equal(strEdit, device.EditAddress.Text);
			}
		}

		/// <summary>
		/// An accepted entry is stored padded and echoed into the box, so "5" under SL becomes
		/// "SL05". A refused one returns 0xffffffff, leaves "dev,address" at "000" and keeps the
		/// typed text, as with "abc", or "P37" on model 0.
		/// </summary>
		[Theory]
		[InlineData("guiworddevice", 2, "SL", "5", 0u, "SL05", "05")]
		[InlineData("guibitdevice", 2, "...", "37.5", 0u, "037.05", "037.05")]
		[InlineData("guiworddevice", 2, "S", "abc", 0xffffffffu, "000", "abc")]
		[InlineData("guiworddevice", 0, "...", "P37", 0xffffffffu, "000", "P37")]
		public void UpdateData_SavesTheTypedAddress(string strGroup, ushort usModel, string strType, string strTyped, uint uResult, string strStored, string strEdit)
		{
			using (Form form = Host.Open(m_api, strGroup, usModel, "000"))
			{
				DeviceControl device = form.Controls.OfType<DeviceControl>().Single();
				device.ComboDeviceType.Text = strType;
				device.EditAddress.Text = strTyped;
				Assert.Equal(uResult, device.UpdateData(true));
				Assert.Equal(strStored, m_api["dev,address"]);
				Assert.Equal(strEdit, device.EditAddress.Text);
			}
		}
	}
}
