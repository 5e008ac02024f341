/*
 * A device-address editor panel for a driver. ControlInitialize fills a device-type combo for the
 * device group and controller model, and records each type code with its prefix in m_Tbl.
 * DoDataExchange moves an address between the API's "dev,address" entry and the combo/edit pair:
 * it converts through StringToDeviceItem and DeviceItemToString, then reads the type code from
 * bytes 2 and 3 of the item to find the prefix. The details button calls UpdateData, picks a
 * per-model .sdf file beside the assembly and opens the SignalName dialog.
 */
namespace BradeVel.Drivers.MIT_FREQ
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Resources;
	using System.Reflection;
	using System.IO;

	using BradeVel.BaseClasses.EditDriver;

	public class DeviceControl :BradeVel.BaseClasses.EditDriver.DeviceControl
	{
		#region UI Member Definition

		/// <summary>
		/// Details button built in InitializeComponent; its click handler, bnDetails_Click, opens
		/// the signal-name dialog.
		/// </summary>
		private System.Windows.Forms.Button bnDetails;

		#endregion
		/// <summary> 
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components;

		public System.Windows.Forms.ComboBox ComboDeviceType;
		public System.Windows.Forms.TextBox EditAddress;

		/// <summary>
		/// Model given to ControlInitialize; bnDetails_Click uses it to choose the .sdf file, and
		/// the Model property returns it.
		/// </summary>
		private ushort	usModelSeries;
		/// <summary>
		/// Set in bnDetails_Click to assembly directory + "SDFDir" resource + FileName, and it
		/// stays set even when that file is missing.
		/// </summary>
		public string path;	//ファイル名(パス含む)
		private string FileName;	//ファイル名
		private System.Resources.ResourceManager m_resxString;
		/// <summary>
		/// DoDataExchange sets this to true only for the bit-device group; bnDetails_Click uses it
		/// to choose dotted zero addresses such as "000.00".
		/// </summary>
		public bool BitFlag=false;

		// Constructor (memberwise)

		public DeviceControl()
		{
			InitializeComponent();
			
			// Maps device-type codes to combo prefixes; DoDataExchange reports failure while it is
			// empty.
			m_Tbl = new Hashtable();

			// setup member valiables

			this.ComboDeviceType = (ComboBox)this.ControlGet("ComboDeviceType");
			// Both controls are looked up by name through ControlGet rather than created here.
			this.EditAddress = (TextBox)this.ControlGet("EditAddress");

			// Holds the "SDFDir", "NotExists" and "TitleWarn" strings that bnDetails_Click uses.
			m_resxString = new ResourceManager("BradeVel.Drivers.MIT_FREQ.String", Assembly.GetExecutingAssembly());
		}

		/// <summary> 
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}


		/// <summary> 
		/// デザイナ サポートに必要なメソッドです。
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent() 
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DeviceControl));

			this.bnDetails = new System.Windows.Forms.Button();
			this.SuspendLayout();

			this.bnDetails.AccessibleDescription = resources.GetString("bnDetails.AccessibleDescription");
			this.bnDetails.AccessibleName = resources.GetString("bnDetails.AccessibleName");
			this.bnDetails.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("bnDetails.Anchor")));
			this.bnDetails.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("bnDetails.BackgroundImage")));
			this.bnDetails.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("bnDetails.Dock")));
			this.bnDetails.Enabled = ((bool)(resources.GetObject("bnDetails.Enabled")));
			this.bnDetails.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("bnDetails.FlatStyle")));
			this.bnDetails.Font = ((System.Drawing.Font)(resources.GetObject("bnDetails.Font")));
			this.bnDetails.Image = ((System.Drawing.Image)(resources.GetObject("bnDetails.Image")));
			this.bnDetails.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bnDetails.ImageAlign")));
			this.bnDetails.ImageIndex = ((int)(resources.GetObject("bnDetails.ImageIndex")));
			this.bnDetails.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("bnDetails.ImeMode")));
			this.bnDetails.Location = ((System.Drawing.Point)(resources.GetObject("bnDetails.Location")));
			this.bnDetails.Name = "bnDetails";
			this.bnDetails.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("bnDetails.RightToLeft")));
			this.bnDetails.Size = ((System.Drawing.Size)(resources.GetObject("bnDetails.Size")));
			this.bnDetails.TabIndex = ((int)(resources.GetObject("bnDetails.TabIndex")));
			this.bnDetails.Text = resources.GetString("bnDetails.Text");
			this.bnDetails.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bnDetails.TextAlign")));
			this.bnDetails.Visible = ((bool)(resources.GetObject("bnDetails.Visible")));
			this.bnDetails.Click += new System.EventHandler(this.bnDetails_Click);

			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.bnDetails);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "DeviceControl";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.Controls.SetChildIndex(this.bnDetails, 0);
			this.ResumeLayout(false);
		}

		// override

		public override void ControlInitialize(string strGroup, ushort usModel, string strAddress)
		{
			// UI initialize

			ComboBox Combo = (ComboBox)ControlGet("ComboDeviceType");
			this.usModelSeries=usModel;
			switch ( strGroup ) 
			{
				// The system group offers only "...", keyed by SM_NULL, and hides the separator
				// button.
				case "guidsystemdevice":
					ControlShow("BtnSep", false);

					Combo.Items.Add ("...");
					m_Tbl[(int)ESystemDevice.SM_NULL]  = "...";
					break;

				case "guibitdevice":
				case "guiworddevice":
					// Bit addresses use "." as separator (as in "000.00"); word devices hide the
					// separator button instead.
					if (strGroup == "guibitdevice")
					{
						SetSeparator(".");
					}
					else
					{
						ControlShow("BtnSep", false);
					}
					
					Combo.Items.Add ("...");
					m_Tbl[(int)EWordDevice.EW_GENERAL] = "...";

					// "P" is offered only for E500, S500, E700 and F500J.
					if (usModel == (ushort)Controller_Model.FR_E500 || 
						usModel == (ushort)Controller_Model.FR_S500 ||
						usModel == (ushort)Controller_Model.FR_E700 || 
						usModel == (ushort)Controller_Model.FR_F500J )
					{
						Combo.Items.Add ("P");
						m_Tbl[(int)EWordDevice.EW_PRM] = "P";
					}

					// "S" is offered for every model except V500.
					if (usModel != (ushort)Controller_Model.FR_V500 )
					{
						Combo.Items.Add ("S");
						m_Tbl[(int)EWordDevice.EW_SYS] = "S";
					}

					// "SL" is offered for the four "P" models plus V500; a V500 word group
					// therefore lists "..." and "SL".
					if (usModel == (ushort)Controller_Model.FR_E500 || 
						usModel == (ushort)Controller_Model.FR_S500 ||
						usModel == (ushort)Controller_Model.FR_E700 ||
						usModel == (ushort)Controller_Model.FR_F500J || 
						usModel == (ushort)Controller_Model.FR_V500)
					{
						Combo.Items.Add ("SL");
						m_Tbl[(int)EWordDevice.EW_MEM] = "SL";
					}
					break;
			}
		}

		public override uint DoDataExchange(bool bSave)
		{
			ComboBox  ComboDeviceType = (ComboBox)ControlGet("ComboDeviceType");
			TextBox   EditAddress     = (TextBox) ControlGet("EditAddress");
			
			// An unknown group leaves the table empty, so every exchange returns 0xffffffff.
			if (m_Tbl.Count == 0)
			{
				return 0xffffffff;
			}

			try
			{
				object objModel = m_api["dev,model"];
				ushort usModel = Convert.ToUInt16(objModel);

				if (bSave)
				{
					string   strAddress;
					byte[]   DeviceArray = null;
					ushort   index;
					string   strDeviceType;

					// Prefix and number are joined, e.g. "S" + "12" gives "S12".
					strAddress = ComboDeviceType.Text + EditAddress.Text;

					bool fBit = false;
					if(this.Group=="guibitdevice"){
						fBit=true;
						this.BitFlag=true;
					}

					// Parsing and then formatting again gives the text in the driver's own form;
					// both calls must return e_OK.
					if ((m_api.StringToDeviceItem(usModel, strAddress, ref DeviceArray,fBit) 
						== (int)EDriverError.e_OK)
						&&
						(m_api.DeviceItemToString(usModel, DeviceArray, ref strAddress, fBit) 
						== (int)EDriverError.e_OK))
					{
						// Type code is little-endian from bytes 2 and 3; bytes 0x02, 0x00 give 2.
						index = DeviceArray[2];
						index |= (ushort)(DeviceArray[3] << 8);

						strDeviceType = (string)m_Tbl[(int)index];

						// A code that is not in the table (a type not offered for this
						// group/model) falls through to failure.
						if ((strDeviceType != null) && strDeviceType != "")
						{
							ComboDeviceType.Text = strDeviceType;
							// For "..." the whole string goes in the edit box; otherwise the
							// prefix is cut off, so "S12" shows as "12".
							if (strDeviceType == "...")
							{
								EditAddress.Text = strAddress;
							}
							else
							{
								EditAddress.Text = strAddress.Substring(strDeviceType.Length);
							}

							m_api["dev,address"] = strAddress;
							return 0;
						}
					}
				}
				else
				{
					ushort usDeviceType;
					string strAddress;
					byte[] DeviceArray = null;
					byte btDevType;

					// Group code 0/1/2 (system/bit/word) is passed to GetDefaultAddress.
					if(this.Group=="guidsystemdevice"){
						btDevType = 0;
						this.BitFlag=false;
					}else if(this.Group=="guibitdevice"){
						btDevType = 1;
						this.BitFlag=true;
					}else{
						btDevType = 2;
						this.BitFlag=false;
					}

					strAddress = (string)(m_api["dev,address"]);

					bool fBit = false;
					if(this.Group=="guibitdevice"){
						fBit=true;
					}
					
					if (m_api.StringToDeviceItem(usModel, strAddress, ref DeviceArray,fBit) == (int)EDriverError.e_OK)
					{
						// Combo

						m_api.DeviceItemToString(usModel, DeviceArray, ref strAddress, fBit);

						usDeviceType = DeviceArray[2];
						usDeviceType |= (ushort)(DeviceArray[3] << 8);
						string strDeviceType = (string)m_Tbl[(int)usDeviceType];

						if ((strDeviceType != null) && strDeviceType != "")
						{
							ComboDeviceType.Text = strDeviceType;
							if (strDeviceType == "...")
							{
								EditAddress.Text = strAddress;
							}
							else
							{
								EditAddress.Text = strAddress.Substring(strDeviceType.Length);
							}
							return 0;
						}
					}


					// If the stored address doesn't map, a default address for the group is stored
					// and the load runs again with it.
					if (m_api.GetDefaultAddress(usModel, btDevType, ref DeviceArray) == (int)EDriverError.e_OK
							&&
							m_api.DeviceItemToString(usModel, DeviceArray, ref strAddress,fBit) == (int)EDriverError.e_OK)
					{
						m_api["dev,address"] = strAddress;
						return DoDataExchange(bSave);
					}
				}
			}
			catch
			{
				return 0xffffffff;
			}

			// Reached when a save conversion fails or the type code has no table entry.
			return 0xffffffff;
		}

		// internal implementation

		internal enum Controller_Model : int
		{
			/// <summary>
			/// These values are compared against usModel in ControlInitialize and bnDetails_Click.
			/// </summary>
			FR_A700   = 0,
			FR_F700   = 1,
			FR_E700   = 2,
			FR_V500   = 3,
			FR_A500	  = 4,
			FR_F500	  = 5,
			FR_E500	  = 6,
			FR_C500	  = 7,
			FR_S500	  = 8,
			FR_F500J  = 9,
			FR_BB3_A500  = 10,
			FR_BB3_A700  = 11
		}

		private void bnDetails_Click(object sender, System.EventArgs e)
		{
			// When UpdateData(true) does not return e_OK, the edit box is reset to a zero address:
			// two digits for "S"/"SL", three for the others, with ".00" appended for bit devices.
			if (this.UpdateData(true) != (int)EDriverError.e_OK)
			{
				if(BitFlag){
					switch (this.ComboDeviceType.Text)
					{
						case "...":
							this.EditAddress.Text = "000.00";
							break;
						case "P":
							this.EditAddress.Text = "000.00";
							break;
						case "S":
						case "SL":
							this.EditAddress.Text = "00.00";
							break;
						default:
							this.EditAddress.Text = "000.00";
							break;
					}			
				}else{
					switch (this.ComboDeviceType.Text)
					{
						case "...":
							this.EditAddress.Text = "000";
							break;
						case "P":
							this.EditAddress.Text = "000";
							break;
						case "S":
						case "SL":
							this.EditAddress.Text = "00";
							break;
						default:
							this.EditAddress.Text = "000";
							break;
					}			

				}

			}
			//ファイル名によってSDF都利用
			switch(usModelSeries){
				case (ushort)Controller_Model.FR_A500:
					FileName="FR-A500(L).sdf";
					break;
				case (ushort)Controller_Model.FR_A700:
					FileName="FR-A700.sdf";
					break;
				case (ushort)Controller_Model.FR_C500:
					FileName="FR-C500.sdf";
					break;
				case (ushort)Controller_Model.FR_E500:
					FileName="FR-E500.sdf";
					break;
				case (ushort)Controller_Model.FR_E700:
					FileName="FR-E700.sdf";
					break;
				case (ushort)Controller_Model.FR_F500:
					FileName="FR-F500(L).sdf";
					break;
				case (ushort)Controller_Model.FR_F500J:
					FileName="FR-F500J.sdf";
					break;
				case (ushort)Controller_Model.FR_F700:
					FileName="FR-F700.sdf";
					break;
				case (ushort)Controller_Model.FR_S500:
					FileName="FR-S500.sdf";
					break;
				case (ushort)Controller_Model.FR_V500:
					FileName="FR-V500(L).sdf";
					break;
				case (ushort)Controller_Model.FR_BB3_A500:
					FileName="FR-BB3(A500).sdf";
					break;
				case (ushort)Controller_Model.FR_BB3_A700:
					FileName="FR-BB3(A700).sdf";
					break;
			

			}
			Assembly assembly = Assembly.GetAssembly(this.GetType());
			// Assembly directory with a trailing separator, so the resource part and file name can
			// be appended.
			path = string.Format("{0}{1}", Path.GetDirectoryName(assembly.Location), Path.DirectorySeparatorChar);
			path = path + m_resxString.GetString("SDFDir") + FileName;
			// Without the file the user gets a warning and no dialog opens.
			if(File.Exists(this.path)==false) {
				MessageBox.Show(this, m_resxString.GetString("NotExists"), m_resxString.GetString("TitleWarn"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			// The dialog receives this control, runs modally over the parent form, and is disposed
			// after it closes.
			SignalName dlg=new SignalName(this);
			dlg.ShowDialog(this.FindForm());
			dlg.Dispose();
		}

		#region Prop

		/// <summary>
		/// Read-only access to the inherited API object and to the stored model.
		/// </summary>
		public IDriverAPIs API
		{
			get { return m_api; }
		}

		public ushort Model
		{
			get { return this.usModelSeries; }
		}
		#endregion

	}
}
