/*
 * A dialog that lists signal names read from the text file at deviceControl.path and writes the
 * chosen entry's address into the owning DeviceControl's EditAddress, sometimes switching its
 * ComboDeviceType as well. The constructor saves the current address and device type.
 * ControlInitialize then reads the file section whose tags depend on the device type, fills the
 * list, and preselects the entry that matches the current address through SearchIdentifer. Each
 * selection change is written to the control at once, and Cancel restores the saved values.
 * Resizing moves the controls by how much the window size changed.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Text;

using BradeVel.BaseClasses.EditDriver;

namespace BradeVel.Drivers.MIT_FREQ
{
	public class SignalName : System.Windows.Forms.Form
	{
		/// <summary>
		/// Saved before any selection is written to the control, so btCancle_Click can put the old
		/// address back.
		/// </summary>
		private string oldstrAddress;
		private string oldstrDeviceType;
		private System.Resources.ResourceManager m_resxString;
		/// <summary>
		/// Set after a successful load so that the first paint scrolls the list once.
		/// </summary>
		private bool bPaint;
		/// <summary>
		/// Number of leading characters that form the address part of a list line. It is 3 for
		/// "...", P and S and 4 for SL. It stays 0 for any other device type.
		/// </summary>
		private ushort usLength;
		private System.Windows.Forms.ListBox lbSignalName;
		private System.Windows.Forms.TextBox tbSearch;
		private System.Windows.Forms.Button btSearch;
		private System.Windows.Forms.Button btSelect;
		private System.Windows.Forms.Button btCancle;
		/// <summary>
		/// Window size at the last layout; ReferenceSizeChange moves controls by the difference
		/// from it.
		/// </summary>
		private int iWindowWidth;
		private int iWindowHeight;
		/// <summary>
		/// Smallest gap allowed between the bottom of the list and the top of btSelect, measured
		/// when the dialog is built.
		/// </summary>
		private int iFixedDistance;
		private System.ComponentModel.Container components;
		private DeviceControl deviceControl;

		public SignalName(DeviceControl ctr)
		{
			//
			// Windows Form 設計工具支援的必要項
			//
			InitializeComponent();
			deviceControl = ctr;
			// Must be read before ControlInitialize, because selecting an item there overwrites
			// EditAddress.
			oldstrAddress = deviceControl.EditAddress.Text;
			oldstrDeviceType = deviceControl.ComboDeviceType.Text;
			m_resxString = new System.Resources.ResourceManager(
				"BradeVel.Drivers.MIT_FREQ.String", 
				System.Reflection.Assembly.GetExecutingAssembly());

			// Runs after deviceControl is assigned, since its selection fires
			// lb_SelectedIndexChange, which writes to deviceControl.
			ControlInitialize();
		}

		/// <summary>
		/// 清除任何使用中的資源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form 設計工具產生的程式碼
		/// <summary>
		/// 此為設計工具支援所必須的方法 - 請勿使用程式碼編輯器修改
		/// 這個方法的內容。
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SignalName));
            this.lbSignalName = new System.Windows.Forms.ListBox();
            this.tbSearch = new System.Windows.Forms.TextBox();
            this.btSearch = new System.Windows.Forms.Button();
            this.btSelect = new System.Windows.Forms.Button();
            this.btCancle = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbSignalName
            // 
            this.lbSignalName.AccessibleDescription = resources.GetString("lbSignalName.AccessibleDescription");
            this.lbSignalName.AccessibleName = resources.GetString("lbSignalName.AccessibleName");
            this.lbSignalName.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lbSignalName.Anchor")));
            this.lbSignalName.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("lbSignalName.BackgroundImage")));
            this.lbSignalName.ColumnWidth = ((int)(resources.GetObject("lbSignalName.ColumnWidth")));
            this.lbSignalName.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lbSignalName.Dock")));
            this.lbSignalName.Enabled = ((bool)(resources.GetObject("lbSignalName.Enabled")));
            this.lbSignalName.Font = ((System.Drawing.Font)(resources.GetObject("lbSignalName.Font")));
            this.lbSignalName.HorizontalExtent = ((int)(resources.GetObject("lbSignalName.HorizontalExtent")));
            this.lbSignalName.HorizontalScrollbar = ((bool)(resources.GetObject("lbSignalName.HorizontalScrollbar")));
            this.lbSignalName.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lbSignalName.ImeMode")));
            this.lbSignalName.IntegralHeight = ((bool)(resources.GetObject("lbSignalName.IntegralHeight")));
            this.lbSignalName.ItemHeight = ((int)(resources.GetObject("lbSignalName.ItemHeight")));
            this.lbSignalName.Location = ((System.Drawing.Point)(resources.GetObject("lbSignalName.Location")));
            this.lbSignalName.Name = "lbSignalName";
            this.lbSignalName.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lbSignalName.RightToLeft")));
            this.lbSignalName.ScrollAlwaysVisible = ((bool)(resources.GetObject("lbSignalName.ScrollAlwaysVisible")));
            this.lbSignalName.Size = ((System.Drawing.Size)(resources.GetObject("lbSignalName.Size")));
            this.lbSignalName.TabIndex = ((int)(resources.GetObject("lbSignalName.TabIndex")));
            this.lbSignalName.Visible = ((bool)(resources.GetObject("lbSignalName.Visible")));
            this.lbSignalName.DoubleClick += new System.EventHandler(this.lb_DoubleClick);
            this.lbSignalName.SelectedIndexChanged += new System.EventHandler(this.lb_SelectedIndexChange);
            // 
            // tbSearch
            // 
            this.tbSearch.AccessibleDescription = resources.GetString("tbSearch.AccessibleDescription");
            this.tbSearch.AccessibleName = resources.GetString("tbSearch.AccessibleName");
            this.tbSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tbSearch.Anchor")));
            this.tbSearch.AutoSize = ((bool)(resources.GetObject("tbSearch.AutoSize")));
            this.tbSearch.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tbSearch.BackgroundImage")));
            this.tbSearch.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tbSearch.Dock")));
            this.tbSearch.Enabled = ((bool)(resources.GetObject("tbSearch.Enabled")));
            this.tbSearch.Font = ((System.Drawing.Font)(resources.GetObject("tbSearch.Font")));
            this.tbSearch.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tbSearch.ImeMode")));
            this.tbSearch.Location = ((System.Drawing.Point)(resources.GetObject("tbSearch.Location")));
            this.tbSearch.MaxLength = ((int)(resources.GetObject("tbSearch.MaxLength")));
            this.tbSearch.Multiline = ((bool)(resources.GetObject("tbSearch.Multiline")));
            this.tbSearch.Name = "tbSearch";
            this.tbSearch.PasswordChar = ((char)(resources.GetObject("tbSearch.PasswordChar")));
            this.tbSearch.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tbSearch.RightToLeft")));
            this.tbSearch.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("tbSearch.ScrollBars")));
            this.tbSearch.Size = ((System.Drawing.Size)(resources.GetObject("tbSearch.Size")));
            this.tbSearch.TabIndex = ((int)(resources.GetObject("tbSearch.TabIndex")));
            this.tbSearch.Text = resources.GetString("tbSearch.Text");
            this.tbSearch.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("tbSearch.TextAlign")));
            this.tbSearch.Visible = ((bool)(resources.GetObject("tbSearch.Visible")));
            this.tbSearch.WordWrap = ((bool)(resources.GetObject("tbSearch.WordWrap")));
            this.tbSearch.Leave += new System.EventHandler(this.tbSearch_Leave);
            this.tbSearch.Enter += new System.EventHandler(this.tbSearch_Enter);
            // 
            // btSearch
            // 
            this.btSearch.AccessibleDescription = resources.GetString("btSearch.AccessibleDescription");
            this.btSearch.AccessibleName = resources.GetString("btSearch.AccessibleName");
            this.btSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btSearch.Anchor")));
            this.btSearch.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btSearch.BackgroundImage")));
            this.btSearch.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btSearch.Dock")));
            this.btSearch.Enabled = ((bool)(resources.GetObject("btSearch.Enabled")));
            this.btSearch.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btSearch.FlatStyle")));
            this.btSearch.Font = ((System.Drawing.Font)(resources.GetObject("btSearch.Font")));
            this.btSearch.Image = ((System.Drawing.Image)(resources.GetObject("btSearch.Image")));
            this.btSearch.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btSearch.ImageAlign")));
            this.btSearch.ImageIndex = ((int)(resources.GetObject("btSearch.ImageIndex")));
            this.btSearch.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btSearch.ImeMode")));
            this.btSearch.Location = ((System.Drawing.Point)(resources.GetObject("btSearch.Location")));
            this.btSearch.Name = "btSearch";
            this.btSearch.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btSearch.RightToLeft")));
            this.btSearch.Size = ((System.Drawing.Size)(resources.GetObject("btSearch.Size")));
            this.btSearch.TabIndex = ((int)(resources.GetObject("btSearch.TabIndex")));
            this.btSearch.Text = resources.GetString("btSearch.Text");
            this.btSearch.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btSearch.TextAlign")));
            this.btSearch.Visible = ((bool)(resources.GetObject("btSearch.Visible")));
            this.btSearch.Click += new System.EventHandler(this.btSearch_Click);
            // 
            // btSelect
            // 
            this.btSelect.AccessibleDescription = resources.GetString("btSelect.AccessibleDescription");
            this.btSelect.AccessibleName = resources.GetString("btSelect.AccessibleName");
            this.btSelect.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btSelect.Anchor")));
            this.btSelect.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btSelect.BackgroundImage")));
            this.btSelect.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btSelect.Dock")));
            this.btSelect.Enabled = ((bool)(resources.GetObject("btSelect.Enabled")));
            this.btSelect.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btSelect.FlatStyle")));
            this.btSelect.Font = ((System.Drawing.Font)(resources.GetObject("btSelect.Font")));
            this.btSelect.Image = ((System.Drawing.Image)(resources.GetObject("btSelect.Image")));
            this.btSelect.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btSelect.ImageAlign")));
            this.btSelect.ImageIndex = ((int)(resources.GetObject("btSelect.ImageIndex")));
            this.btSelect.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btSelect.ImeMode")));
            this.btSelect.Location = ((System.Drawing.Point)(resources.GetObject("btSelect.Location")));
            this.btSelect.Name = "btSelect";
            this.btSelect.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btSelect.RightToLeft")));
            this.btSelect.Size = ((System.Drawing.Size)(resources.GetObject("btSelect.Size")));
            this.btSelect.TabIndex = ((int)(resources.GetObject("btSelect.TabIndex")));
            this.btSelect.Text = resources.GetString("btSelect.Text");
            this.btSelect.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btSelect.TextAlign")));
            this.btSelect.Visible = ((bool)(resources.GetObject("btSelect.Visible")));
            this.btSelect.Click += new System.EventHandler(this.btSelect_Click);
            // 
            // btCancle
            // 
            this.btCancle.AccessibleDescription = resources.GetString("btCancle.AccessibleDescription");
            this.btCancle.AccessibleName = resources.GetString("btCancle.AccessibleName");
            this.btCancle.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btCancle.Anchor")));
            this.btCancle.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btCancle.BackgroundImage")));
            this.btCancle.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancle.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btCancle.Dock")));
            this.btCancle.Enabled = ((bool)(resources.GetObject("btCancle.Enabled")));
            this.btCancle.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btCancle.FlatStyle")));
            this.btCancle.Font = ((System.Drawing.Font)(resources.GetObject("btCancle.Font")));
            this.btCancle.Image = ((System.Drawing.Image)(resources.GetObject("btCancle.Image")));
            this.btCancle.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btCancle.ImageAlign")));
            this.btCancle.ImageIndex = ((int)(resources.GetObject("btCancle.ImageIndex")));
            this.btCancle.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btCancle.ImeMode")));
            this.btCancle.Location = ((System.Drawing.Point)(resources.GetObject("btCancle.Location")));
            this.btCancle.Name = "btCancle";
            this.btCancle.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btCancle.RightToLeft")));
            this.btCancle.Size = ((System.Drawing.Size)(resources.GetObject("btCancle.Size")));
            this.btCancle.TabIndex = ((int)(resources.GetObject("btCancle.TabIndex")));
            this.btCancle.Text = resources.GetString("btCancle.Text");
            this.btCancle.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btCancle.TextAlign")));
            this.btCancle.Visible = ((bool)(resources.GetObject("btCancle.Visible")));
            this.btCancle.Click += new System.EventHandler(this.btCancle_Click);
            // 
            // SignalName
            // 
            this.AcceptButton = this.btSelect;
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScale = false;
            this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.CancelButton = this.btCancle;
            this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
            this.ControlBox = false;
            this.Controls.Add(this.btCancle);
            this.Controls.Add(this.btSelect);
            this.Controls.Add(this.btSearch);
            this.Controls.Add(this.tbSearch);
            this.Controls.Add(this.lbSignalName);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.MaximizeBox = false;
            this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
            this.MinimizeBox = false;
            this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
            this.Name = "SignalName";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
            this.Text = resources.GetString("$this.Text");
            this.SizeChanged += new System.EventHandler(this.ReferenceSizeChange);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.lbSignalName_Paint);
            this.ResumeLayout(false);

		}
		#endregion

		//初始化: 讀入訊號名稱檔
		public void ControlInitialize()
		{
			//作為保留舊視窗大小位置的參考值
			iWindowWidth = this.Width;
			iWindowHeight = this.Height;

			Point p1 = lbSignalName.Location;
			Point p2 = btSelect.Location;
			// Example: a list at Y=10 with height 200 and btSelect at Y=220 gives a gap of 10.
			iFixedDistance = p2.Y - p1.Y - lbSignalName.Height;

			// Any exception, such as a missing file or selecting index 0 in an empty list, ends
			// loading silently and leaves bPaint false.
			try
			{
				StreamReader IdentiferFile = File.OpenText(deviceControl.path);
				string s;

				//tagPrefix開頭位置，tagPostfix結尾位置
				string tagPrefix = null;
				string tagPostfix = null;

				// For any other device type both tags stay null, so the whole file is skipped and
				// the list stays empty.
				switch(deviceControl.ComboDeviceType.Text)			//DeviceType
				{
					// "..." reads the same P section as "P".
					case "...":
					case "P":
						usLength = 3;
						tagPrefix = "[P-SigData]";
						tagPostfix = "[P-SigDataEnd]";
						break;
					case "S":
						usLength = 3;
						tagPrefix = "[S-SigData]";
						tagPostfix = "[S-SigDataEnd]";
						break;
					case "SL":
						usLength = 4;
						tagPrefix = "[SL-SigData]";
						tagPostfix = "[SL-SigDataEnd]";
						break;
				}

				// The loop below throws away every line up to and including the start tag; without
				// that tag it reaches end of file.
				string line;
				while((line = IdentiferFile.ReadLine()) != tagPrefix && line != null);

				string compareAddress = null;
				bool bBit = false;
				int nCount,i,j;
				while ((s = IdentiferFile.ReadLine()) != tagPostfix && s != null)
				{
					j=0;
					// Each tab found appends padding to the end of the line and leaves the tab in
					// place. Example: a tab at index 4 with j=0 gives 9-4=5 passes, which add 10
					// spaces.
					while((nCount = s.IndexOf("\t", j))>= 0)
					{
						for(i = 9 - (nCount - j)%9 ; i > 0 ;i--)
							s += "  ";
						j = nCount + 1;
					}
					// In word mode only the first line of each run sharing the same
					// usLength-character prefix is listed. Lines no longer than usLength are
					// skipped.
					if(!deviceControl.BitFlag)
					{
						if(s.Length > usLength && s.Substring(0, usLength) != compareAddress)
						{
							lbSignalName.Items.Add(s);
							compareAddress = s.Substring(0, usLength);
						}
					}
					else
					{
						// In bit mode one line is held back. Following lines with its prefix are
						// listed but the held line is not. A held line with no such followers is
						// listed when the prefix changes. Example with usLength 3: "001 A",
						// "001.00 B", "002 C" lists only "001.00 B", and "002 C" becomes the held
						// line.
						if(compareAddress == null)
						{
							compareAddress = s;
							continue;
						}
						if(compareAddress.Length >= usLength && s.Length >= usLength && compareAddress.Substring(0, usLength) == s.Substring(0, usLength))
						{
							lbSignalName.Items.Add(s);
							bBit = true;
						}
						else
						{
							if(!bBit)
								lbSignalName.Items.Add(compareAddress);
							compareAddress =s;
							bBit = false;
						}
					}
				}
				// Lists the last held line if no lines followed it.
				if(deviceControl.BitFlag && !bBit && compareAddress != null)
				{
					lbSignalName.Items.Add(compareAddress);
				}

				IdentiferFile.Close();

				string currentAddress = deviceControl.EditAddress.Text;
				// S and SL list lines begin with the device letters, so the type is put in front
				// of the address before matching.
				if(deviceControl.ComboDeviceType.Text=="S" || deviceControl.ComboDeviceType.Text=="SL")
				{
					currentAddress = deviceControl.ComboDeviceType.Text + deviceControl.EditAddress.Text;
				}
				// If nothing matches, the first entry is selected.
				if(!SearchIdentifer(currentAddress, true))
					lbSignalName.SelectedIndex = 0;
				bPaint = true;
			}
			catch
			{
			}
		}

		//選擇訊號名稱後顯示對應的訊號位置於PLC位址編輯列
		private void lb_SelectedIndexChange(object sender, System.EventArgs e)
		{	
			// Nothing is selected when the list could not be loaded; the panel is left as it is.
			if(lbSignalName.SelectedItem == null)
				return;
			// Bit mode example: for P, "012.03 name" gives "012.03" and "012 name" gives "012.00".
			// For S the leading letter is skipped, and for SL the leading two letters are skipped.
			// Word mode keeps only the number.
			string selectedAddress = lbSignalName.SelectedItem.ToString();
			string strTemp;
			if(deviceControl.BitFlag)
			{
				if(deviceControl.ComboDeviceType.Text == "..." || deviceControl.ComboDeviceType.Text == "P")
				{
					if(selectedAddress.Substring(3, 1) == ".")
						strTemp = selectedAddress.Substring(0, 6);
					else
						strTemp = selectedAddress.Substring(0, 3) + ".00";
				}
				else if(deviceControl.ComboDeviceType.Text == "S")
				{
					if(selectedAddress.Substring(3, 1) == ".")
						strTemp = selectedAddress.Substring(1, 5);
					else
						strTemp = selectedAddress.Substring(1, 2) + ".00";
				}
				else
				{
					if(selectedAddress.Substring(4, 1) == ".")
						strTemp = selectedAddress.Substring(2, 5);
					else
						strTemp = selectedAddress.Substring(2, 2) + ".00";
				}
			}
			else
			{
				if(deviceControl.ComboDeviceType.Text == "..." || deviceControl.ComboDeviceType.Text == "P")
					strTemp = selectedAddress.Substring(0, 3);
				else if(deviceControl.ComboDeviceType.Text == "S")
					strTemp = selectedAddress.Substring(1, 2);
				else
					strTemp = selectedAddress.Substring(2, 2);
			}
			// Written at once, so the owning control shows each selection as it changes.
			deviceControl.EditAddress.Text = strTemp;

			//若選擇的訊號為P，且訊號號碼不為037，將DeviceType改為預設值...
			if(deviceControl.ComboDeviceType.Text == "P" && strTemp.Substring(0, 3) != "037")
				deviceControl.ComboDeviceType.Text = "...";
			//若選擇的訊號號碼為037，且為特定型號，將DeviceType改為P
			else if((deviceControl.ComboDeviceType.Text == "..." && strTemp.Substring(0, 3) == "037") &&
				(deviceControl.Model == (ushort)DeviceControl.Controller_Model.FR_E700 ||
				deviceControl.Model == (ushort)DeviceControl.Controller_Model.FR_E500 ||
				deviceControl.Model == (ushort)DeviceControl.Controller_Model.FR_S500 ||
				deviceControl.Model == (ushort)DeviceControl.Controller_Model.FR_F500J))
				deviceControl.ComboDeviceType.Text = "P";

			// Invalidate followed by Update repaints the control right away rather than later.
			deviceControl.Invalidate();
			deviceControl.Update();
		}

		//選定按鈕
		private void btSelect_Click(object sender, System.EventArgs e)
		{
			// Applies the current selection again before closing; with nothing selected the
			// handler leaves the control unchanged.
			lb_SelectedIndexChange(sender, e);
			Close();
		}

		//搜尋訊號名稱
		private void btSearch_Click(object sender, System.EventArgs e)
		{
			if(tbSearch.Text.Length != 0)
			{
				// A failed search shows a message and keeps the current selection.
				bool bFound = SearchIdentifer(tbSearch.Text, false);
				if(!bFound)
				{
					System.Windows.Forms.MessageBox.Show(this, 
						m_resxString.GetString("SearchNone"),
						m_resxString.GetString("TitleInfo")
						, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return;
				}
			}
			else
			{
				System.Windows.Forms.MessageBox.Show(this, 
					m_resxString.GetString("WarnInput"),
					m_resxString.GetString("TitleWarn")
					, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}

		//取消按鈕
		private void btCancle_Click(object sender, System.EventArgs e)
		{
			// Restores the values saved in the constructor, undoing every change written by
			// selection.
			deviceControl.EditAddress.Text = oldstrAddress;
			deviceControl.ComboDeviceType.Text = oldstrDeviceType;
			deviceControl.Invalidate();
			deviceControl.Update();
			Close();
		}

		//當輸入Return
		private void tbSearch_KeyDown(object sender,KeyEventArgs e)
		{
			// Return runs the same search as the search button.
			if(e.KeyCode == Keys.Return)
			{
				btSearch_Click(sender, e);
			}
		}

		//雙按滑鼠於訊號名稱選擇
		private void lb_DoubleClick(object sender, System.EventArgs e)
		{
		
			try
			{
				Point p = this.lbSignalName.PointToClient(Control.MousePosition);
				// IndexFromPoint returns -1 for a double-click on empty space below the last item,
				// which is ignored.
				if(lbSignalName.IndexFromPoint(p) != -1)
				{
					btSelect_Click(sender, e);
				}
			}
			catch
			{
			}
		}

		//搜尋訊號名稱(bInit=true檔案載入時使用, false搜尋鈕使用)
		private bool SearchIdentifer(string strKeyWord, bool bInit)
		{
			string searchResult;
			int nExamined;
			int samePrefixIndex = 0;
			int searchIndex;

			searchIndex = -1;
			// The search button starts after the current selection and wraps around. Loading
			// starts at the top. nExamined makes each item examined at most once.
			if(!bInit)
				searchIndex = lbSignalName.SelectedIndex;
			nExamined = 0;

			int samePrefixCount = 0;
			int foundIndex = 0;

			bool bFoundFullyCompare = false;
			bool isNormalisedAddress = false;

			string normalisedAddress = strKeyWord;

			byte[] deviceArray = null;

			// In bit mode the keyword goes through the driver API to get its standard text form. A
			// leading "P" is dropped so it lines up with P-section entries.
			if(deviceControl.BitFlag && deviceControl.API != null)
			{
				if(deviceControl.API.StringToDeviceItem(deviceControl.Model, strKeyWord, ref deviceArray, deviceControl.BitFlag) == (int)EDriverError.e_OK)
				{
					if(deviceControl.API.DeviceItemToString(deviceControl.Model, deviceArray, ref normalisedAddress, deviceControl.BitFlag) == (int)EDriverError.e_OK)
					{
						isNormalisedAddress = true;
						if(normalisedAddress.StartsWith("P"))
						{
							normalisedAddress = normalisedAddress.Substring(1, normalisedAddress.Length - 1);
						}
					}
				}
			}

			do
			{
				// After the end of the list the search wraps to the start. An empty list ends with
				// false.
				for(int i = searchIndex + 1;
					i < lbSignalName.Items.Count && nExamined <lbSignalName.Items.Count;
					i++)
				{
					nExamined++;
					searchResult=lbSignalName.Items[i].ToString();
					//將searchResult及strkeyWord內的英文大寫 & 比對(不分大小寫搜尋)
					searchResult = searchResult.ToUpper();
					strKeyWord = strKeyWord.ToUpper();
					if(bInit)
					{
						// During loading only the start of each entry is compared, so "S12"
						// matches "S12 name" but not "S123".
						searchResult = searchResult.Substring(0, Math.Min(strKeyWord.Length, searchResult.Length));
					}
					// The first direct, case-insensitive match is selected and returned at once.
					if(searchResult.IndexOf(strKeyWord) != -1)
					{
						lbSignalName.SetSelected(i, true);
						return true;
					}

					if(isNormalisedAddress == true)
					{
						// Matches on the standard form are only recorded, and the last one wins.
						// They are used only if no direct match was found.
						if(normalisedAddress == searchResult.Substring(0, Math.Min(normalisedAddress.Length, searchResult.Length)))
						{
							foundIndex = i;
							bFoundFullyCompare = true;
						}
						else if(normalisedAddress.Length >= usLength && searchResult.Length >= usLength && normalisedAddress.Substring(0, usLength) == searchResult.Substring(0, usLength))
						{
							// Entries that share only the address prefix are counted and used only
							// when there is exactly one.
							samePrefixIndex = i;
							samePrefixCount++;
						}
					}
				}
				searchIndex = -1;
			} while(nExamined < lbSignalName.Items.Count);
			if(bFoundFullyCompare)
			{
				lbSignalName.SetSelected(foundIndex, true);
				return true;
			}
			// Two entries with the same prefix count as ambiguous, so the method returns false.
			if(samePrefixCount == 1)
			{
				lbSignalName.SetSelected(samePrefixIndex, true);
				return true;
			}
			
			return false;
		}

		//跳到Search視窗時，跳到訊號名稱上次編輯位置
		private void lbSignalName_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			if(bPaint)
			{
				// Runs on the form's first paint after loading and puts the selected item at the
				// top of the visible list.
				lbSignalName.TopIndex = lbSignalName.SelectedIndex;
				bPaint = false;
			}
		}

		//	編輯區大小依比例變化
		private void ReferenceSizeChange(object sender, System.EventArgs e)
		{
			Point p10 = this.tbSearch.Location;
			// Each control moves only by the size change. A window 40 px taller moves it 40 px
			// down.
			Point p11 = new Point(p10.X, p10.Y + this.Height- iWindowHeight);
			this.tbSearch.Location = p11;

			p10 = this.btSelect.Location;
			p11 = new Point(p10.X, p10.Y + this.Height- iWindowHeight);
			this.btSelect.Location = p11;

			p10 = this.btSearch.Location;
			p11 = new Point(p10.X + this.Width - iWindowWidth, p10.Y + this.Height- iWindowHeight);
			this.btSearch.Location = p11;
			
			p10 = this.btCancle.Location;
			p11 = new Point(p10.X + this.Width - iWindowWidth, p10.Y + this.Height- iWindowHeight);
			this.btCancle.Location = p11;

			// The list grows by the same amount the window grew.
			this.lbSignalName.Width = this.lbSignalName.Width + this.Width - iWindowWidth;
			this.lbSignalName.Height = this.lbSignalName.Height + this.Height - iWindowHeight;

			p10 = this.lbSignalName.Location;
			Point p12 = btSelect.Location;
			int iTest = p12.Y - p10.Y - this.lbSignalName.Height;
			// Example: with a minimum gap of 10 and a bottom edge left 4 px above btSelect, the
			// list height shrinks by 6.
			if(iTest < iFixedDistance)
			{
				this.lbSignalName.Height = (p12.Y - p10.Y) - iFixedDistance;
			}

			// Stored so that the next resize works out its change from this size.
			iWindowWidth = this.Width;
			iWindowHeight = this.Height;
			this.Invalidate();
		}

		//Search tbSearch Enter
		private void tbSearch_Enter(object sender, System.EventArgs e)
		{
			// While the search box has focus, Return searches; on Leave, Return goes back to
			// Select.
			this.AcceptButton = this.btSearch;
		}

		//Search tbSearch Leave
		private void tbSearch_Leave(object sender, System.EventArgs e)
		{
			this.AcceptButton = this.btSelect;
		}
	}
}
