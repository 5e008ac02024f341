/*
 * Checks the serial settings panel on the example's window. It tests what the panel loads from the
 * "[sio],..." keys, what it saves after edits, and how the number boxes fall back when a typed
 * value is out of range or empty. Sio reads one key back from the test's DriverAPIs as a string.
 */
namespace BradeVel.Drivers.MIT_FREQ
{
	using System.Linq;
	using System.Windows.Forms;

	using BradeVel.BaseClasses.EditDriver;
	using Xunit;

	public class PortSIOControlTests
	{
		private DriverAPIs m_api = new DriverAPIs();

		private string Sio(string strKey)
		{
			return (string)m_api["[sio]," + strKey];
		}

		[Fact]
		public void SerialPanel_LoadsAndSavesTheSioKeys()
		{
			// Stored codes choose the controls on load: siotype "4" checks the 4-wire button, and
			// speed "1152" selects "115200" in the combo.
			m_api["[sio],siotype"] = "4";
			m_api["[sio],speed"] = "1152";
			m_api["[sio],parity"] = "2";
			m_api["[sio],timeout"] = "10";
			using (Form form = Host.Open(m_api, "guiworddevice", 2, "000"))
			{
				PortSIOControl sio = form.Controls.OfType<PortSIOControl>().Single();
				ComboBox cbSpeed = (ComboBox)sio.ControlGet("cbSpeed");
				Assert.Equal("2400 4800 9600 19200 38400 57600 115200", string.Join(" ", cbSpeed.Items.Cast<string>()));
				// The station field and its label stay hidden, and the panel's size ends exactly
				// at the Default button's right and bottom edges.
				Assert.False(sio.ControlGet("udStation").Visible);
				Assert.False(sio.ControlGet("lbStation").Visible);
				Control bnDefault = sio.ControlGet("bnDefault");
				Assert.Equal(sio.Size, new System.Drawing.Size(bnDefault.Right, bnDefault.Bottom));

				Assert.True(((RadioButton)sio.ControlGet("rdRS422_4")).Checked);
				Assert.Equal("115200", cbSpeed.Text);
				Assert.Equal("10", sio.ControlGet("udTimeout").Text);

				((RadioButton)sio.ControlGet("rdStop2")).Checked = true;
				((RadioButton)sio.ControlGet("rdFlowXONXOFF")).Checked = true;
				// Index 2 is "9600", which saves as code "0096". Keys not set before load are
				// saved from what the panel shows, so length gives "2" and txwait "0".
				cbSpeed.SelectedIndex = 2;
				sio.ControlGet("udRetry").Text = "5";
				Assert.Equal(0u, sio.UpdateData(true));
				Assert.Equal(new[] { "4", "0096", "2", "2", "2", "2", "10", "5", "0" },
					new[] { "siotype", "speed", "length", "parity", "stop", "flow", "timeout", "retry", "txwait" }.Select(Sio));
			}
		}

		/// <summary>
		/// Clears the field, then types, as a user does: Mono's NumericUpDown takes a single
		/// change of Text after its own update for its own, and keeps the old Value.
		/// </summary>
		private static void Type(Control ctl, string strText)
		{
			ctl.Text = "";
			ctl.Text = strText;
		}

		[Fact]
		public void UpdateData_OutOfRangeFallsBackToTheLastAcceptedValue()
		{
			// These seed the boxes with accepted values. Typing 0, 300 and 1000 then saves timeout
			// 10, retry 4 and txwait 0, the values last accepted.
			m_api["[sio],timeout"] = "10";
			m_api["[sio],retry"] = "4";
			using (Form form = Host.Open(m_api, "guiworddevice", 2, "000"))
			{
				PortSIOControl sio = form.Controls.OfType<PortSIOControl>().Single();
				Type(sio.ControlGet("udTimeout"), "0");
				Type(sio.ControlGet("udRetry"), "300");
				Type(sio.ControlGet("udTxWait"), "1000");
				sio.UpdateData(true);
				Assert.Equal(new[] { "10", "4", "0" }, new[] { Sio("timeout"), Sio("retry"), Sio("txwait") });

				// 127 is saved, then 128 falls back to it, so 127 is the largest timeout the panel
				// keeps.
				Type(sio.ControlGet("udTimeout"), "127");
				sio.UpdateData(true);
				Type(sio.ControlGet("udTimeout"), "128");
				sio.UpdateData(true);
				Assert.Equal("127", Sio("timeout"));

				// A box left empty falls back the same way.
				Type(sio.ControlGet("udTimeout"), "");
				// Emptied boxes save 127, 4 and 0, the values from the saves before.
				Type(sio.ControlGet("udRetry"), "");
				Type(sio.ControlGet("udTxWait"), "");
				sio.UpdateData(true);
				Assert.Equal(new[] { "127", "4", "0" }, new[] { Sio("timeout"), Sio("retry"), Sio("txwait") });
			}
		}
	}
}
