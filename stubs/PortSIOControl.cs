// Stand-in for the host editor's driver SDK (BradeVel.BaseClasses.EditDriver), which can't be had
// here: the standard serial settings panel that a driver narrows, with the exchange of its values
// under the host's "[sio],..." keys.
namespace BradeVel.BaseClasses.EditDriver
{
	using System;
	using System.Windows.Forms;

	public class PortSIOControl : EditControl
	{
		private int m_iTop;

		public PortSIOControl()
		{
			AddRadios("Line", "rdRS232c", "RS-232C", "rdRS422_2", "RS-422 2-wire", "rdRS422_4", "RS-422 4-wire");
			AddRadios("Data length", "rdLength7", "7 bits", "rdLength8", "8 bits");
			AddRadios("Parity", "rdParityNone", "None", "rdParityEven", "Even", "rdParityOdd", "Odd");
			AddRadios("Stop bits", "rdStop1", "1 bit", "rdStop2", "2 bits");
			AddRadios("Flow control", "rdFlowNone", "None", "rdFlowXONXOFF", "XON/XOFF", "rdFlowEr", "ER");

			ComboBox cbSpeed = new ComboBox();
			cbSpeed.DropDownStyle = ComboBoxStyle.DropDownList;
			AddField("Speed (bps)", "cbSpeed", cbSpeed);
			AddField("Timeout (s)", "udTimeout", new NumericUpDown());
			AddField("Retry", "udRetry", new NumericUpDown());
			AddField("Send delay (ms)", "udTxWait", new NumericUpDown());
			AddField("Station", "udStation", new NumericUpDown()).Name = "lbStation";

			Button bnDefault = new Button();
			bnDefault.Name = "bnDefault";
			bnDefault.Text = "Default";
			bnDefault.Click += delegate { SetDefaults(); };
			this.Controls.Add(bnDefault);
			SetDefaults();
		}

		/// <summary>
		/// One radio group in its own box, so that the groups don't uncheck one another.
		/// </summary>
		private void AddRadios(string strText, params string[] strNameText)
		{
			GroupBox gb = new GroupBox();
			gb.Text = strText;
			gb.SetBounds(0, m_iTop, 320, 42);
			for (int i = 0; i < strNameText.Length; i += 2)
			{
				RadioButton rd = new RadioButton();
				rd.Name = strNameText[i];
				rd.Text = strNameText[i + 1];
				rd.SetBounds(8 + i * 52, 16, 104, 20);
				gb.Controls.Add(rd);
			}
			this.Controls.Add(gb);
			m_iTop += 46;
		}

		private Label AddField(string strText, string strName, Control ctl)
		{
			Label lb = new Label();
			lb.Text = strText;
			lb.SetBounds(8, m_iTop + 3, 104, 16);
			ctl.Name = strName;
			ctl.SetBounds(112, m_iTop, 88, 21);
			if (ctl is NumericUpDown)
			{
				((NumericUpDown)ctl).Maximum = 999;
			}
			this.Controls.AddRange(new Control[] { lb, ctl });
			m_iTop += 26;
			return lb;
		}

		/// <summary>
		/// The starting values, which the Default button brings back.
		/// </summary>
		private void SetDefaults()
		{
			foreach (string strName in new string[] { "rdRS232c", "rdLength8", "rdParityNone", "rdStop1", "rdFlowNone" })
			{
				((RadioButton)ControlGet(strName)).Checked = true;
			}
			ComboBox cbSpeed = (ComboBox)ControlGet("cbSpeed");
			cbSpeed.SelectedIndex = cbSpeed.Items.IndexOf("9600");
			((NumericUpDown)ControlGet("udTimeout")).Value = 3;
			((NumericUpDown)ControlGet("udRetry")).Value = 2;
			((NumericUpDown)ControlGet("udTxWait")).Value = 0;
		}

		/// <summary>
		/// Saves strValue under strKey when the radio button is checked; loads by checking it when
		/// the key holds strValue.
		/// </summary>
		protected void DDX_Radio(bool bSave, string strName, string strKey, string strValue)
		{
			RadioButton rd = (RadioButton)ControlGet(strName);
			if (bSave)
			{
				if (rd.Checked)
				{
					m_api[strKey] = strValue;
				}
			}
			else if (strValue.Equals(m_api[strKey]))
			{
				rd.Checked = true;
			}
		}

		/// <summary>
		/// strCodes pair by position with the combo's items.
		/// </summary>
		protected void DDX_Combo(bool bSave, string strName, string strKey, string[] strCodes)
		{
			ComboBox cb = (ComboBox)ControlGet(strName);
			if (!bSave)
			{
				int index = Array.IndexOf(strCodes, m_api[strKey]);
				if (index >= 0)
				{
					cb.SelectedIndex = index;
				}
			}
			else if (cb.SelectedIndex >= 0)
			{
				m_api[strKey] = strCodes[cb.SelectedIndex];
			}
		}

		protected void DDX_Text(bool bSave, Control ctl, string strKey)
		{
			if (bSave)
			{
				m_api[strKey] = ctl.Text;
			}
			else if (m_api[strKey] != null)
			{
				ctl.Text = m_api[strKey].ToString();
			}
		}
	}
}
