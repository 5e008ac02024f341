/*
 * Serial-port settings panel for a driver, built on a base edit control. The constructor replaces
 * the baud-rate list, hides the station controls and moves the default button. DoDataExchange, in
 * the direction given by bSave, pairs each radio button and the speed combo with a key in the
 * [sio] section. Before the timeout, retry and transmit-wait boxes are exchanged, their text is
 * checked. The three fields below keep the last value accepted for each box, so a bad entry is
 * rolled back to it on save.
 */
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using PortSIOControl_Std = BradeVel.BaseClasses.EditDriver.PortSIOControl;


namespace BradeVel.Drivers.MIT_FREQ {
	public class PortSIOControl : PortSIOControl_Std {

		// -------------------------------------------------

		private decimal		decTimeoutOldVal = 3;
		/// <summary>
		/// Last accepted retry value, starting at 2; the transmit-wait value below starts at the
		/// decimal default of 0.
		/// </summary>
		private decimal		decRetryOldVal = 2;
		private decimal		decTxWaitOldVal;
		private System.ComponentModel.IContainer components;

		// -------------------------------------------------

		public PortSIOControl () {

			// This must run first: the code below places the default button from this.Size, which
			// comes from the resources.
			InitializeComponent();

			(this.ControlGet("cbSpeed") as ComboBox).Items.Clear();
			(this.ControlGet("cbSpeed") as ComboBox).Items.AddRange(new string[] {
				"2400",
				"4800",
				"9600",
				"19200",
				"38400",
				"57600",
				"115200"
			});

			// The station number has no use in this driver, so its label and box are hidden.
			this.ControlShow("lbStation", false);
			this.ControlShow("udStation", false);

			Button bn_Dflt = this.ControlGet("bnDefault") as Button;
			// Pins the button to the bottom-right corner; for example, a 300x200 panel and a 75x23
			// button give position (225,177).
			Point pos = new Point(
				this.Size.Width - bn_Dflt.Size.Width,
				this.Size.Height - bn_Dflt.Size.Height
				);
			bn_Dflt.Location = pos;
			}

		// -------------------------------------------------

		protected override void Dispose( bool disposing ) {
			// Owned components are released only on an explicit dispose, not from a finalizer.
			if( disposing && (components != null) ) {
				components.Dispose();
				}
			base.Dispose( disposing );
			}

		private void InitializeComponent () {
			// Every property below is read from the resources tied to this type; only Name is
			// fixed in code.
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PortSIOControl));
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "PortSIOControl";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			}

		// -------------------------------------------------

		public override uint DoDataExchange ( bool bSave ) {

			// Each radio group shares one key, and each button in it stands for its own code;
			// three-way groups use 1, 2 and 4.
			this.DDX_Radio(bSave, "rdRS232c"    , string.Format("[sio],{0}", "siotype"), "1");
			this.DDX_Radio(bSave, "rdRS422_2"   , string.Format("[sio],{0}", "siotype"), "2");
			this.DDX_Radio(bSave, "rdRS422_4"   , string.Format("[sio],{0}", "siotype"), "4");

			// Stored codes match the display list by position, so the third entry "9600" pairs
			// with "0096"; both arrays must stay the same length and order.
			this.DDX_Combo(bSave, "cbSpeed"     , string.Format("[sio],{0}", "speed")  , new string[] {"0024","0048","0096","0192","0384","0576","1152"});

			this.DDX_Radio(bSave, "rdLength7"   , string.Format("[sio],{0}", "length") , "1");
			this.DDX_Radio(bSave, "rdLength8"   , string.Format("[sio],{0}", "length") , "2");

			this.DDX_Radio(bSave, "rdParityNone" , string.Format("[sio],{0}", "parity") , "1");
			this.DDX_Radio(bSave, "rdParityEven" , string.Format("[sio],{0}", "parity") , "2");
			this.DDX_Radio(bSave, "rdParityOdd"  , string.Format("[sio],{0}", "parity") , "4");

			this.DDX_Radio(bSave, "rdStop1"     , string.Format("[sio],{0}", "stop")   , "1");
			this.DDX_Radio(bSave, "rdStop2"     , string.Format("[sio],{0}", "stop")   , "2");

			this.DDX_Radio(bSave, "rdFlowNone"   , string.Format("[sio],{0}", "flow") , "1");
			this.DDX_Radio(bSave, "rdFlowXONXOFF", string.Format("[sio],{0}", "flow") , "2");
			this.DDX_Radio(bSave, "rdFlowEr"     , string.Format("[sio],{0}", "flow") , "4");

			// -------------------------------------
			NumericUpDown udTimeout = this.ControlGet("udTimeout") as NumericUpDown;
			// Text of four or more characters is not parsed; the last accepted value is restored
			// instead, so entries like "1000" are never parsed. Shorter text is parsed as it stands,
			// and a non-numeric or empty entry falls back like an out-of-range one when saving.
			if( udTimeout.Text.Length < 4 ) {
				uint u;
				bool bNumber = uint.TryParse(udTimeout.Text, out u);
				// Timeout must be 1 to 127; saving "200" with no earlier accepted value resets the
				// box to 3.
				if( bSave && (!bNumber || u < 1 || 127 < u) ) {
					udTimeout.Text = decTimeoutOldVal.ToString();
					udTimeout.Value = decTimeoutOldVal;
					}
				}
			else {
				// This reset runs on load as well as on save.
				udTimeout.Text = decTimeoutOldVal.ToString();
				udTimeout.Value = decTimeoutOldVal;
				}
			this.DDX_Text(bSave, udTimeout, string.Format("[sio],{0}", "timeout"));
			// Whatever the box holds after the exchange becomes the fallback for the next call.
			decTimeoutOldVal = udTimeout.Value;

			// -------------------------------------
			NumericUpDown udRetry = this.ControlGet("udRetry") as NumericUpDown;
			if( udRetry.Text.Length < 4 ) {
				uint u;
				bool bNumber = uint.TryParse(udRetry.Text, out u);
				// Retry accepts 0 to 255; unlike timeout, it has no lower bound of 1.
				if( bSave && (!bNumber || 255 < u) ) {
					udRetry.Text = decRetryOldVal.ToString();
					udRetry.Value = decRetryOldVal;
					}
				}
			else {
				udRetry.Text = decRetryOldVal.ToString();
				udRetry.Value = decRetryOldVal;
				}
			this.DDX_Text(bSave, udRetry, string.Format("[sio],{0}", "retry"));
			decRetryOldVal = udRetry.Value;

			// -------------------------------------
			NumericUpDown udTxWait = this.ControlGet("udTxWait") as NumericUpDown;
			if( udTxWait.Text.Length < 4 ) {
				uint u;
				bool bNumber = uint.TryParse(udTxWait.Text, out u);
				// Transmit wait also accepts 0 to 255, and a bad first entry falls back to 0.
				if( bSave && (!bNumber || 255 < u) ) {
					udTxWait.Text = decTxWaitOldVal.ToString();
					udTxWait.Value = decTxWaitOldVal;
					}
				}
			else {
				udTxWait.Text = decTxWaitOldVal.ToString();
				udTxWait.Value = decTxWaitOldVal;
				}
			this.DDX_Text(bSave, udTxWait, string.Format("[sio],{0}", "txwait"));
			decTxWaitOldVal = udTxWait.Value;

			// -------------------------------------
			return 0;
			}

		}

}
