/*
 * Edits a usage through the shared item editor, adding no controls of its own; the overrides only
 * give the base view the record, its "Usage" caption, command name, rights and collection.
 */
using GarleLia;

namespace Premises2009
{
	/// <summary>
	/// Edits a usage: name, image and archived flag.
	/// </summary>
	public class EditUsageView : EditItemView
	{
		public UsageData Usage;

		public EditUsageView(UsageData Usage, CWTabDropTreeDataActionHandler handler) : base(handler)
		{
			this.Usage = Usage;
		}

		protected override PremisesData Edited { get { return Usage; } }
		protected override string Kind { get { return "Usage"; } }
		protected override string Command { get { return "data.usage"; } }
		protected override UserRightsActions Rights { get { return MainForm.DataSystem.User.UsageRights; } }
		protected override CWTabDropTreeDataCollection Collection { get { return MainForm.DataSystem.Usages; } }
	}
}
