/*
 * Drives the signal-name dialog that the address panel's Details button opens. The tests cover
 * what it lists for a group and model, which entry it selects, how choosing, Select and Cancel
 * write back to the panel, how search finds entries, and how the layout follows a resize. Each
 * test opens one window through Panel and keeps it in m_form, which Dispose frees after the test.
 * Details works from Application.Idle because the dialog is shown from the button's click, which
 * returns only after the dialog closes.
 */
namespace BradeVel.Drivers.MIT_FREQ
{
	using System;
	using System.Drawing;
	using System.Linq;
	using System.Runtime.ExceptionServices;
	using System.Windows.Forms;

	using BradeVel.BaseClasses.EditDriver;
	using Xunit;

	public class SignalNameTests : IDisposable
	{
		/// <summary>
		/// Set by Panel, which every test calls once, so Dispose frees each window a test opens.
		/// </summary>
		private Form m_form;

		public void Dispose()
		{
			m_form.Dispose();
		}

		private DeviceControl Panel(string strGroup, ushort usModel, string strAddress)
		{
			m_form = Host.Open(new DriverAPIs(), strGroup, usModel, strAddress);
			return m_form.Controls.OfType<DeviceControl>().Single();
		}

		/// <summary>
		/// Presses the panel's Details button and runs body on the signal-name dialog that it
		/// opens, then closes the dialog if body has not.
		/// </summary>
		private static void Details(DeviceControl device, Action<SignalName> body)
		{
			// Holds a failure from body so it is rethrown, with its stack, on the test's own path
			// once the click returns.
			ExceptionDispatchInfo error = null;
			bool bOpened = false;
			EventHandler idle = null;
			idle = delegate
			{
				SignalName dlg = Application.OpenForms.OfType<SignalName>().SingleOrDefault();
				// Idle can fire before the dialog exists or is visible; the handler waits for a
				// visible one.
				if (dlg == null || !dlg.Visible)
				{
					return;
				}
				// Unhooked before body runs, so idle events raised while body works don't run it a
				// second time.
				Application.Idle -= idle;
				bOpened = true;
				try
				{
					body(dlg);
				}
				catch (Exception e)
				{
					error = ExceptionDispatchInfo.Capture(e);
				}
				// Closing even after a failure ends the dialog, so PerformClick returns and the
				// test goes on.
				dlg.Close();
			};
			Application.Idle += idle;
			((Button)device.Controls["bnDetails"]).PerformClick();
			// Still hooked only if the dialog never became visible; bOpened then fails the test
			// below.
			Application.Idle -= idle;
			if (error != null)
			{
				error.Throw();
			}
			Assert.True(bOpened);
		}

		private static ListBox List(SignalName dlg)
		{
			return (ListBox)dlg.Controls["lbSignalName"];
		}

		private static string Selected(SignalName dlg)
		{
			// Each item is an address, a tab and the rest; this keeps the address.
			return List(dlg).SelectedItem.ToString().Split('\t')[0];
		}

		private static void Choose(SignalName dlg, string strAddress)
		{
			ListBox lb = List(dlg);
			// Matching the address with its tab picks the exact entry, not one that only starts
			// with it, such as "037.05" for "037".
			lb.SelectedIndex = lb.Items.Cast<string>().ToList().FindIndex(s => s.StartsWith(strAddress + "\t"));
		}

		private static void Click(SignalName dlg, string strButton)
		{
			((Button)dlg.Controls[strButton]).PerformClick();
		}

		[Fact]
		public void Details_OpensTheModelsFile_AndCancelRestoresThePanel()
		{
			// Model 3 lists two SL bits and two SL words. While the dialog is open the box follows
			// the highlighted entry without its prefix, and Cancel puts the combo and box back as
			// they were.
			DeviceControl device = Panel("guibitdevice", 3, "SL01.02");
			Details(device, dlg =>
			{
				Assert.Equal("SL00.01 SL00.02 SL01 SL02", string.Join(" ", List(dlg).Items.Cast<string>().Select(s => s.Split('\t')[0])));
				Assert.Equal("01.00", device.EditAddress.Text);
				Choose(dlg, "SL00.02");
				Assert.Equal("00.02", device.EditAddress.Text);
				Click(dlg, "btCancle");
			});
			Assert.Equal("SL", device.ComboDeviceType.Text);
			Assert.Equal("01.02", device.EditAddress.Text);
		}

		[Theory]
		[InlineData("guibitdevice", "S", "00.00", "S00.00")]
		[InlineData("guiworddevice", "...", "000", "000")]
		public void Details_AfterABadEntry_OpensOnZeroPlaceholders(string strGroup, string strType, string strPlaceholder, string strSelected)
		{
			// "x" doesn't parse, so the box is reset to the group's zero placeholder and the
			// dialog opens on the matching entry, "S00.00" in bit mode.
			DeviceControl device = Panel(strGroup, 0, "000");
			device.ComboDeviceType.Text = strType;
			device.EditAddress.Text = "x";
			Details(device, dlg =>
			{
				Assert.Equal(strSelected, Selected(dlg));
				Click(dlg, "btCancle");
			});
			Assert.Equal(strPlaceholder, device.EditAddress.Text);
		}

		[Theory]
		[InlineData("guiworddevice", "077", "077", "077.00", 18)]
		[InlineData("guibitdevice", "077.01", "077.01", "077", 20)]
		public void SignalNames_ListWordsOrBits_AndSelectTheCurrentAddress(string strGroup, string strAddress, string strSelected, string strLeftOut, int iCount)
		{
			// Model 2 lists 18 entries for words and 20 for bits. The word list leaves out bit
			// entries such as 077.00, and the bit list leaves out the whole word 077.
			Details(Panel(strGroup, 2, strAddress), dlg =>
			{
				ListBox lb = List(dlg);
				Assert.Equal(iCount, lb.Items.Count);
				Assert.Equal(strSelected, Selected(dlg));
				Assert.DoesNotContain(lb.Items.Cast<string>(), s => s.StartsWith(strLeftOut + "\t"));
				// The first paint scrolls the selection to the top, as far as the list goes.
				dlg.Refresh();
				// TopIndex equals the selection's index unless that would scroll past the end,
				// where the last full page shows instead.
				Assert.Equal(Math.Min(lb.SelectedIndex, lb.Items.Count - lb.ClientSize.Height / lb.ItemHeight), lb.TopIndex);
			});
		}

		[Theory]
		[InlineData(2, "P")]
		[InlineData(0, "...")]
		public void Choosing_WritesTheAddress_AndSwitchesPFor037(ushort usModel, string strType037)
		{
			// Choosing 037 switches the combo to P on model 2 but leaves "..." on model 0. Select
			// then writes the highlighted 052 even though the box was emptied in the meantime.
			DeviceControl device = Panel("guiworddevice", usModel, "000");
			Details(device, dlg =>
			{
				Choose(dlg, "037");
				Assert.Equal(strType037, device.ComboDeviceType.Text);
				Assert.Equal("037", device.EditAddress.Text);
				Choose(dlg, "052");
				device.EditAddress.Text = "";
				Click(dlg, "btSelect");
			});
			Assert.Equal("...", device.ComboDeviceType.Text);
			Assert.Equal("052", device.EditAddress.Text);
		}

		[Fact]
		public void Select_OnAnEmptyList_LeavesTheAddress()
		{
			DeviceControl device = Panel("guiworddevice", 0, "052");
			// The dialog is built directly on a temporary file holding an empty [P-SigData]
			// section, so its list is empty.
			device.path = System.IO.Path.GetTempFileName();
			System.IO.File.WriteAllText(device.path, "[P-SigData]\r\n[P-SigDataEnd]\r\n");
			using (SignalName dlg = new SignalName(device))
			{
				dlg.Show();
				Assert.Empty(List(dlg).Items);
				// Select with nothing listed closes the dialog and leaves the panel's "052" as it
				// was.
				Click(dlg, "btSelect");
				Assert.False(dlg.Visible);
			}
			System.IO.File.Delete(device.path);
			Assert.Equal("052", device.EditAddress.Text);
		}

		[Fact]
		public void Search_IsCaseBlind_Wraps_AndNormalisesBitAddresses()
		{
			Details(Panel("guibitdevice", 2, "000.00"), dlg =>
			{
				TextBox tbSearch = (TextBox)dlg.Controls["tbSearch"];
				// Uppercase text still matches. Four presses step through the three matches and
				// wrap back to the first, 077.01.
				tbSearch.Text = "OPERATION";
				string strFound = "";
				for (int i = 0; i < 4; i++)
				{
					Click(dlg, "btSearch");
					strFound += Selected(dlg) + " ";
				}
				Assert.Equal("077.01 079.00 079.01 077.01 ", strFound);

				// Enter in the search box searches.
				dlg.ActiveControl = tbSearch;
				Assert.Same(dlg.Controls["btSearch"], dlg.AcceptButton);
				// The short form "79.1" finds "079.01". Enter goes to Search while the box has
				// focus and to Select while the list does.
				tbSearch.Text = "79.1";
				dlg.AcceptButton.PerformClick();
				Assert.Equal("079.01", Selected(dlg));
				dlg.ActiveControl = List(dlg);
				Assert.Same(dlg.Controls["btSelect"], dlg.AcceptButton);
			});
		}

		[Fact]
		public void Resize_GrowsTheList_AndMovesTheButtonsWithTheEdges()
		{
			Details(Panel("guiworddevice", 0, "000"), dlg =>
			{
				string[] strNames = { "lbSignalName", "tbSearch", "btSearch", "btSelect", "btCancle" };
				Rectangle[] rcBefore = strNames.Select(s => dlg.Controls[s].Bounds).ToArray();
				// After growing the dialog by 30 and 40, the list grows by the same amount. The
				// search box and Select move down only, Search and Cancel move down and right, and
				// the gap between the list and the buttons stays the same.
				dlg.Size = new Size(dlg.Width + 30, dlg.Height + 40);
				Rectangle[] rcAfter = strNames.Select(s => dlg.Controls[s].Bounds).ToArray();

				Assert.Equal(new Size(30, 40), rcAfter[0].Size - rcBefore[0].Size);
				Assert.Equal(new[] { 0, 40, 30, 40, 0, 40, 30, 40 },
					Enumerable.Range(1, 4).SelectMany(i => new[] { rcAfter[i].X - rcBefore[i].X, rcAfter[i].Y - rcBefore[i].Y }));
				Assert.Equal(rcBefore[3].Top - rcBefore[0].Bottom, rcAfter[3].Top - rcAfter[0].Bottom);
			});
		}
	}
}
