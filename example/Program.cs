// The host's part, and no more: creates the driver's address panel and serial settings panel on
// the stand-in API, shows them in one window and, when it closes, saves both and prints what the
// host would store.
namespace BradeVel.Drivers.MIT_FREQ
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	using BradeVel.BaseClasses.EditDriver;

	public static class Program
	{
		private static readonly string[] m_strSioKeys = { "siotype", "speed", "length", "parity", "stop", "flow", "timeout", "retry", "txwait" };

		/// <summary>
		/// Arguments: group, model code and address, e.g. "guibitdevice 2 037.05".
		/// </summary>
		[STAThread]
		public static void Main(string[] args)
		{
			DriverAPIs api = new DriverAPIs();
			api["dev,model"] = args.Length > 1 ? ushort.Parse(args[1]) : (ushort)0;
			api["dev,address"] = args.Length > 2 ? args[2] : "000";
			Application.Run(CreateForm(api, args.Length > 0 ? args[0] : "guiworddevice"));

			Console.WriteLine("dev,address={0}", api["dev,address"]);
			foreach (string strKey in m_strSioKeys)
			{
				Console.WriteLine("[sio],{0}={1}", strKey, api["[sio]," + strKey]);
			}
		}

		/// <summary>
		/// The window with both panels loaded from api; closing it saves them into api.
		/// </summary>
		public static Form CreateForm(IDriverAPIs api, string strGroup)
		{
			ushort usModel = Convert.ToUInt16(api["dev,model"]);
			DeviceControl device = new DeviceControl();
			device.SetHost(api, strGroup);
			device.ControlInitialize(strGroup, usModel, (string)api["dev,address"]);
			device.UpdateData(false);

			PortSIOControl sio = new PortSIOControl();
			sio.SetHost(api, strGroup);
			sio.Location = new Point(0, device.Bottom + 8);
			sio.UpdateData(false);

			Form form = new Form();
			form.Text = "MIT_FREQ";
			form.ClientSize = new Size(Math.Max(device.Width, sio.Width), sio.Bottom);
			form.Controls.AddRange(new Control[] { device, sio });
			form.FormClosing += delegate
			{
				device.UpdateData(true);
				sio.UpdateData(true);
			};
			return form;
		}
	}
}
