// The panels are Windows Forms controls: one test at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace BradeVel.Drivers.MIT_FREQ
{
	using System.Windows.Forms;

	using BradeVel.BaseClasses.EditDriver;

	internal static class Host
	{
		/// <summary>
		/// Shows the example's window on the stand-in API, as the example starts it.
		/// </summary>
		public static Form Open(DriverAPIs api, string strGroup, ushort usModel, string strAddress)
		{
			api["dev,model"] = usModel;
			api["dev,address"] = strAddress;
			Form form = Program.CreateForm(api, strGroup);
			form.Show();
			return form;
		}
	}
}
