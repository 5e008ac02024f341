// Stand-in for the host editor's driver SDK (BradeVel.BaseClasses.EditDriver), which can't be had
// here: what the address panel and the serial settings panel share.
namespace BradeVel.BaseClasses.EditDriver
{
	using System.Windows.Forms;

	public class EditControl : UserControl
	{
		protected IDriverAPIs m_api;
		private string m_strGroup;

		/// <summary>
		/// How the host hands in its API and the group the panel edits.
		/// </summary>
		public void SetHost(IDriverAPIs api, string strGroup)
		{
			m_api = api;
			m_strGroup = strGroup;
		}

		public string Group
		{
			get { return m_strGroup; }
		}

		public Control ControlGet(string strName)
		{
			Control[] found = this.Controls.Find(strName, true);
			return found.Length > 0 ? found[0] : null;
		}

		public void ControlShow(string strName, bool bShow)
		{
			ControlGet(strName).Visible = bShow;
		}

		public uint UpdateData(bool bSave)
		{
			return DoDataExchange(bSave);
		}

		public virtual uint DoDataExchange(bool bSave)
		{
			return 0;
		}
	}
}
