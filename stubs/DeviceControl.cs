// Stand-in for the host editor's driver SDK (BradeVel.BaseClasses.EditDriver), which can't be had
// here: the base of a driver's address panel, a device-type combo, an address box and a separator
// button.
namespace BradeVel.BaseClasses.EditDriver
{
	using System.Collections;
	using System.Windows.Forms;

	public class DeviceControl : EditControl
	{
		/// <summary>
		/// The driver's device types: type code to the combo's text.
		/// </summary>
		protected Hashtable m_Tbl;

		public DeviceControl()
		{
			ComboBox ComboDeviceType = new ComboBox();
			ComboDeviceType.Name = "ComboDeviceType";
			ComboDeviceType.DropDownStyle = ComboBoxStyle.DropDownList;
			ComboDeviceType.SetBounds(0, 0, 56, 21);

			TextBox EditAddress = new TextBox();
			EditAddress.Name = "EditAddress";
			EditAddress.SetBounds(60, 0, 72, 21);

			Button BtnSep = new Button();
			BtnSep.Name = "BtnSep";
			BtnSep.SetBounds(136, 0, 24, 23);
			BtnSep.Click += delegate { EditAddress.AppendText(BtnSep.Text); };

			this.Controls.AddRange(new Control[] { ComboDeviceType, EditAddress, BtnSep });
		}

		/// <summary>
		/// Shows the separator button with the separator that it types into the address box.
		/// </summary>
		public void SetSeparator(string strSep)
		{
			ControlGet("BtnSep").Text = strSep;
			ControlShow("BtnSep", true);
		}

		public virtual void ControlInitialize(string strGroup, ushort usModel, string strAddress)
		{
		}
	}
}
