/*
 * Supplies the customer-group details that the generic EditGroupView base works on: the edited
 * object, its parent, the display name, the command prefix, the user's rights and the data
 * collection. base(handler) runs before the constructor body, so any of these properties read
 * during that call would see customerClass as null.
 */
using GarleLia;

namespace Premises2009
{
	/// <summary>
	/// Edits a customer group: name, parent group, image and archived flag.
	/// </summary>
	public class EditCustomerClassView : EditGroupView<CustomerClassData>
	{
		public CustomerClassData customerClass;

		public EditCustomerClassView(CustomerClassData customerClass, CWTabDropTreeDataActionHandler handler) : base(handler)
		{
			this.customerClass = customerClass;
		}

		protected override PremisesData Edited { get { return customerClass; } }
		protected override CustomerClassData ParentGroup { get { return customerClass.Parent; } }
		protected override string Kind { get { return "Customer Group"; } }
		protected override string Command { get { return "data.customerclass"; } }
		protected override UserRightsActions Rights { get { return MainForm.DataSystem.User.CustomerClassRights; } }
		protected override CWTabDropTreeDataCollection Collection { get { return MainForm.DataSystem.CustomerClasses; } }

		protected override void LoadClasses()
		{
			MainForm.DataSystem.CustomerClasses.LoadIntoCWImageComboBox(cbClass, true);
			// The extra first entry has a null tag and sits ahead of the loaded groups, so index 0
			// of cbClass is always this entry.
			cbClass.Items.Insert(0, new CWImageComboBoxItem("ALL CUSTOMERS", MainForm.SystemImages.Images[1], null));
		}
	}
}
