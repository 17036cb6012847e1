/*
 * Base for views hosted by a CWTabPanelControl. It holds two title strings and the owner reference
 * and gives the owner hooks to call. PassAction forwards to the virtual DoPassAction, which
 * reports nothing handled until a subclass overrides it. CanKill allows by default and
 * CanKillSpecific refuses.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace GarleLia
{
	/// <summary>
	/// Any control that wishes to appear to be a group box, should inherit from this
	/// (as opposed from UserControl).
	/// </summary>
	public class CWTabPanelViewBase : UserControl
	{
		/// <summary>
		/// Created by InitializeComponent, so Dispose always has a container to release here.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// This can either be the text of a label, or will be used as
		/// a title bar for the groupbox.
		/// </summary>
		public string MainTitle = "TITLE";

		/// <summary>
		/// This can either be another label of info, or can be the second
		/// text of a label.
		/// </summary>
		public string SubTitle = "subtitle";

		/// <summary>
		/// This holds the tabpanelcontrol that "controls" this view
		/// </summary>
		public CWTabPanelControl owner;

		/// <summary>
		/// This is a constructor that does not allow you to specify title text
		/// </summary>
		public CWTabPanelViewBase()
		{
			InitializeComponent();
		}
		
		/// <summary>
		/// This constructor allows you to specify title text at startup.
		/// </summary>
		/// <param name="MainTitle">title for mainpane</param>
		/// <param name="SubTitle">title for subpane</param>
		public CWTabPanelViewBase(string MainTitle, string SubTitle)
		{
			InitializeComponent();
			// Assigned after InitializeComponent, so the given titles replace the "TITLE" and
			// "subtitle" defaults.
			this.MainTitle = MainTitle;
			this.SubTitle = SubTitle;
		}
		
		/// <summary>
		/// This is a function that the owner of this object can call to
		/// request it to do some action.  This function calls the protected
		/// overridable DoPassAction function
		/// </summary>
		/// <param name="Item">The item the action is intended for</param>
		/// <param name="Action">The action to do</param>
		/// <param name="Data">Any optional data associated with it</param>
		public bool PassAction(object Item, CWTabDropTreeDataActionType Action, object Data)
		{			
			// The owner always calls this public method; the result is whatever the subclass
			// override returns.
			return DoPassAction(Item, Action, Data);
		}

		/// <summary>
		/// This function should be overridden to do something
		/// </summary>
		/// <param name="Item">The item to do an action on</param>
		/// <param name="Action">The action to do</param>
		/// <param name="Data">Any optional data accociated with the action</param>
		protected virtual bool DoPassAction(object Item, 
			CWTabDropTreeDataActionType Action, object Data)
		{
			// False tells the caller that the action was not handled.
			return false;
		}

		/// <summary>
		/// This tells whether or not the tabpanel can delete something.
		/// Used for Refresh.
		/// </summary>
		/// <param name="Data">New info to specify what we're asking about</param>
		public virtual bool CanKill(object Data)
		{
			// By default any deletion asked about during refresh is allowed.
			return true;			
		}

		/// <summary>
		/// This tells whether or not the tabpanel can delete a particular thing.
		/// Used for delete functions.  I.e. Deleting orphans in Threads.
		/// </summary>
		/// <param name="Data">New info to specify what we're asking about</param>
		public virtual bool CanKillSpecific(object Data)
		{
			// By default specific deletions are refused until a subclass allows them.
			return false;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();
			// The base class is disposed last, after the container.
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		}
        #endregion
	}
}
