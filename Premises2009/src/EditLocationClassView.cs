/*
 * Supplies the location-group details to the generic group editor: the object being edited, its
 * parent, a kind label, a command string, the current user's rights and the collection of location
 * groups. The class combo box is filled from that collection, and an extra first entry is added.
 */
using GarleLia;

namespace Premises2009
{
	/// <summary>
	/// Edits a location group: name, parent group, image and archived flag.
	/// </summary>
	public class EditLocationClassView : EditGroupView<LocationClassData>
	{
		public LocationClassData locationClass;

		public EditLocationClassView(LocationClassData locationClass, CWTabDropTreeDataActionHandler handler) : base(handler)
		{
			this.locationClass = locationClass;
		}

		protected override PremisesData Edited { get { return locationClass; } }
		protected override LocationClassData ParentGroup { get { return locationClass.Parent; } }
		protected override string Kind { get { return "Location Group"; } }
		protected override string Command { get { return "data.locationclass"; } }
		protected override UserRightsActions Rights { get { return MainForm.DataSystem.User.LocationClassRights; } }
		protected override CWTabDropTreeDataCollection Collection { get { return MainForm.DataSystem.LocationClasses; } }

		protected override void LoadClasses()
		{
			MainForm.DataSystem.LocationClasses.LoadIntoCWImageComboBox(cbClass, false, false, true);
			// The "ALL LOCATIONS" entry goes in at index 0 after loading, so it always heads the
			// list; it carries a null object rather than a location group.
			cbClass.Items.Insert(0, new CWImageComboBoxItem("ALL LOCATIONS", MainForm.SystemImages.Images[14], null));
		}
	}
}
