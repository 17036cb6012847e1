/*
 * Handles the main form's commands for customers, customer groups, locations, location groups,
 * images, the diary and to-do windows, and booking cancellation. Each command that takes a record
 * first throws an ArgumentException for a null argument, except the two group New commands,
 * Data_Image_Edit and the window commands. Commands then check the current user's rights for that
 * record type, and if a right is missing they show an error box and return. Archive and delete
 * commands refuse while dependent records exist, deletes ask for confirmation, and then the change
 * is saved or the record is removed. Edit and window commands reuse one tab per kind, found in
 * cwTabPanelControl1 by its title, or create and add it, while New commands build a default record
 * and hand it to the matching edit command.
 */
using System;
using System.Windows.Forms;
using CWSystem2;
using GarleLia;
using CWReport;

namespace Premises2009
{
	public partial class MainForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Marks a customer archived only when the user can edit, none of its bookings are active
		/// and its balance is not positive. A balance of 0 or a credit such as -25 passes the
		/// check, while 0.01 blocks it. Save is given the name of the property just set.
		/// </summary>
		private void Data_Customer_Archive(CustomerData customerData)
		{
			if (customerData == null)
			{
				throw new System.ArgumentException("data.customer.archive: A valid CustomerData object is required.");
			}

			// Rights come from the logged-in user on DataSystem. A failed check is shown to the
			// user and returns quietly, unlike the null check above, which throws.
			if (!DataSystem.User.CustomerRights.CanEdit)
			{
				MessageBox.Show("You have insufficient rights to modify customers.","User "+DataSystem.User.Name+" rights",MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}
			// Only active bookings block archiving here, counted by CountActiveBookings.
			if (customerData.CountActiveBookings()>0)
			{
				MessageBox.Show("This customer has one or more bookings which are active (i.e they have not been completed and archived. You cannot archive a customer with active bookings.","Unable to archive customer",MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			if (customerData.Balance>0)
			{
				MessageBox.Show("This customer has an outstanding balance. You must raise a credit note to cover any outstanding balance before you can archive this customer","Unable to archive customer",MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			customerData.Archived = true;
			customerData.Save("Archived");
		}
		/// <summary>
		/// Reverses Data_Customer_Archive with only the null and edit-rights checks. No booking or
		/// balance condition applies when reactivating.
		/// </summary>
		private void Data_Customer_Activate(CustomerData customerData)
		{
			if (customerData == null)
			{
				throw new System.ArgumentException("data.customer.activate: A valid CustomerData object is required.");
			}
			if (!DataSystem.User.CustomerRights.CanEdit)
			{
				MessageBox.Show("You have insufficient rights to modify customers.","User "+DataSystem.User.Name+" rights",MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}

			customerData.Archived = false;
			customerData.Save("Archived");
		}
		/// <summary>
		/// Deleting needs CanDelete rather than CanEdit. It is blocked by any booking counted by
		/// CountBookings, not only active ones, which is a wider test than the archive check.
		/// </summary>
		private void Data_Customer_Delete(CustomerData customerData)
		{
			if (customerData == null)
			{
				throw new System.ArgumentException("data.customer.delete: A valid CustomerData object is required.");
			}
			if (!DataSystem.User.CustomerRights.CanDelete)
			{
				MessageBox.Show("You have insufficient rights to delete customers.","User "+DataSystem.User.Name+" rights",MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}

			if (customerData.CountBookings()>0)
			{
				MessageBox.Show("This customer has bookings. You cannot delete customers with related bookings.","Unable to delete customer",MessageBoxButtons.OK, MessageBoxIcon.Warning);
				
				return;
			}

			if (MessageBox.Show("Are you sure you want to delete this customer?","Confirm delete",MessageBoxButtons.YesNo, MessageBoxIcon.Question)!=DialogResult.Yes)
			{
				return;
			}

			// Closing the Customer tab for this record comes before the delete, and both run only
			// after the user answered Yes.
			cwTabPanelControl1.KillTab("Customer",customerData);
			DataSystem.Customers.Delete(customerData);
		}

		/// <summary>
		/// Opening needs only CanView, and without CanEdit the view opens read-only. One Customer
		/// tab is shared: if it exists, it is pointed at this customer and selected instead of a
		/// second tab being added.
		/// </summary>
		private void Data_Customer_Edit(CustomerData customerData)
		{
			if (customerData == null)
			{
				throw new System.ArgumentException("data.customer.edit: A valid CustomerData object is required.");
			}

			if (!DataSystem.User.CustomerRights.CanView)
			{
				MessageBox.Show("You have insufficient rights to view customers.","User "+DataSystem.User.Name+" rights",MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}

			// The as cast yields null both when no Customer tab is found and when the tab found is
			// not an EditCustomerView, and either case creates a new view.
			EditCustomerView view = cwTabPanelControl1.FindTab("Customer") as EditCustomerView;
			if (view==null)
			{
				// The view gets ActionRequested as its callback, so actions raised inside it are
				// routed to this form's ActionRequested handler.
				view = new EditCustomerView(customerData, new CWTabDropTreeDataActionHandler(this.ActionRequested));
				
				view.MainTitle = "Customer";
				view.SubTitle = customerData.Name;
				view.ViewOnlyRights = !DataSystem.User.CustomerRights.CanEdit;
				cwTabPanelControl1.AddTab("","",view);
			}
			else
			{
				view.ViewOnlyRights = !DataSystem.User.CustomerRights.CanEdit;
				view.customer = customerData;
				view.SubTitle = customerData.Name;
				cwTabPanelControl1.SelectTab(view);
			}
			// Reload runs on both paths after the customer and rights are assigned, so a reused
			// view shows the newly given record. SetTitles then passes the view's titles to the
			// tab panel.
			view.Reload();
			cwTabPanelControl1.SetTitles(view);
		}

		/// <summary>
		/// A group is required because the new customer takes it as parent and copies its icon
		/// image. The customer is not saved here and is only opened through Data_Customer_Edit,
		/// which also checks CanView.
		/// </summary>
		private void Data_Customer_New(CustomerClassData customerClassData)
		{
			if (customerClassData == null)
			{
				throw new System.ArgumentException("data.customer.new: A valid CustomerClassData object is required.");
			}
			if (!DataSystem.User.CustomerRights.CanCreate)
			{
				MessageBox.Show("You have insufficient rights to create customers.","User "+DataSystem.User.Name+" rights",MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}

			CustomerData newCustomer = DataSystem.CreateCustomerData(); 
			newCustomer.SetParent(customerClassData);
			newCustomer.SetImage(customerClassData.IconImage);
			newCustomer.Name = "New customer";


			Data_Customer_Edit(newCustomer);
		}

		/// <summary>
		/// Customer groups are archived under CustomerClassRights. Only future bookings, counted by
		/// CountFutureBookings, block it, and the message shown says this covers the group and its
		/// subgroups.
		/// </summary>
		private void Data_CustomerClass_Archive(CustomerClassData customerClassData)
		{
			if (customerClassData == null)
			{
				throw new System.ArgumentException("data.customerclass.archive: A valid CustomerClassData object is required.");
			}

			if (!DataSystem.User.CustomerClassRights.CanEdit)
			{
				MessageBox.Show("You have insufficient rights to modify customer classes.","User "+DataSystem.User.Name+" rights",MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}

			if (customerClassData.CountFutureBookings()>0)
			{
				MessageBox.Show("One or more customers in this customer group (or its subgroups) has future bookings. You cannot archive a group when future bookings exists.","Cannot archive customer group",MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}	

			customerClassData.Archived = true;
			customerClassData.Save("Archived");
		}
		/// <summary>
		/// Reactivates the group with only a rights check, and its customers and subgroups are left
		/// as they are.
		/// </summary>
		private void Data_CustomerClass_Activate(CustomerClassData customerClassData)
		{
			if (customerClassData == null)
			{
				throw new System.ArgumentException("data.customerclass.activate: A valid CustomerClassData object is required.");
			}

			if (!DataSystem.User.CustomerClassRights.CanEdit)
			{
				MessageBox.Show("You have insufficient rights to modify customer classes.","User "+DataSystem.User.Name+" rights",MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}

			customerClassData.Archived = false;
			customerClassData.Save("Archived");
		}
		/// <summary>
		/// Deletion is refused while CountByClass reports any customer for the group. The method
		/// never moves or deletes customers itself.
		/// </summary>
		private void Data_CustomerClass_Delete(CustomerClassData customerClassData)
		{
			if (customerClassData == null)
			{
				throw new System.ArgumentException("data.customerclass.delete: A valid CustomerClassData object is required.");
			}
			if (!DataSystem.User.CustomerClassRights.CanDelete)
			{
				MessageBox.Show("You have insufficient rights to delete customer classes.","User "+DataSystem.User.Name+" rights",MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}

			if (DataSystem.Customers.CountByClass(customerClassData,true)>0)
			{
				MessageBox.Show("You cannot delete a customer class if there are customers of this class.\n\nEither move or delete the customers in this class, then try again","Cannot delete customer class",MessageBoxButtons.OK, MessageBoxIcon.Warning);
				
				return;
			}

			if (MessageBox.Show("Are you sure you want to delete this customer class?","Confirm delete",MessageBoxButtons.YesNo, MessageBoxIcon.Question)!=DialogResult.Yes)
			{
				return;
			}

			cwTabPanelControl1.KillTab("Customer Group",customerClassData);
			DataSystem.CustomerClasses.Delete(customerClassData);
		}
		
		/// <summary>
		/// Follows the same single-tab pattern as Data_Customer_Edit, keyed on the "Customer Group"
		/// title and the EditCustomerClassView type.
		/// </summary>
		private void Data_CustomerClass_Edit(CustomerClassData customerClassData)
		{
			if (customerClassData == null)
			{
				throw new System.ArgumentException("data.customerclass.edit: A valid CustomerClassData object is required.");
			}
			if (!DataSystem.User.CustomerClassRights.CanView)
			{
				MessageBox.Show("You have insufficient rights to view customer classes.","User "+DataSystem.User.Name+" rights",MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}

			EditCustomerClassView view = cwTabPanelControl1.FindTab("Customer Group") as EditCustomerClassView;
			if (view==null)
			{
				view = new EditCustomerClassView(customerClassData, new CWTabDropTreeDataActionHandler(this.ActionRequested));	
				view.MainTitle = "Customer Group";
				view.SubTitle = customerClassData.Name;
				view.ViewOnlyRights = !DataSystem.User.CustomerClassRights.CanEdit;
				cwTabPanelControl1.AddTab("","",view);
			}
			else
			{
				view.customerClass = customerClassData;
				view.SubTitle = customerClassData.Name;
				view.ViewOnlyRights = !DataSystem.User.CustomerClassRights.CanEdit;
				view.Reload();
				cwTabPanelControl1.SelectTab(view);
			}
			// Rights and Reload are applied here after both branches, so a freshly created view is
			// loaded once its class and rights are set.
			view.ViewOnlyRights = !DataSystem.User.CustomerClassRights.CanEdit;
			view.Reload();
			cwTabPanelControl1.SetTitles(view);
		}

		/// <summary>
		/// Unlike the customer and location New commands, a null parent is accepted. The new group
		/// then gets SetParent(null) and keeps its default image, since the icon copy is skipped.
		/// </summary>
		private void Data_CustomerClass_New(CustomerClassData customerClassData)
		{
			if (!DataSystem.User.CustomerClassRights.CanCreate)
			{
				MessageBox.Show("You have insufficient rights to create customer classes.","User "+DataSystem.User.Name+" rights",MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}

			CustomerClassData newCustomerClass = DataSystem.CreateCustomerClassData();
			newCustomerClass.SetParent(customerClassData);
			if (customerClassData!=null)
			{
				newCustomerClass.SetImage(customerClassData.IconImage);
			}
			newCustomerClass.Name = "New customer group";

			Data_CustomerClass_Edit(newCustomerClass);
		}

		/// <summary>
		/// Archiving is refused while GetNumUnarchivedBookings is above zero. The flag is always
		/// set, but Save runs only for an ID above 0, so a location with ID 0 or below changes only
		/// in memory.
		/// </summary>
		private void Data_Location_Archive(LocationData locationData)
		{
			if (locationData == null)
			{
				throw new System.ArgumentException("data.location.archive: A valid LocationData object is required.");
			}
			if (!DataSystem.User.LocationRights.CanEdit)
			{
				MessageBox.Show("You have insufficient rights to modify locations.","User "+DataSystem.User.Name+" rights",MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}
			
			if (locationData.GetNumUnarchivedBookings()>0)
			{
				MessageBox.Show("Open bookings exist for this location.\n\nYou cannot archive a location that has open bookings on it.","Unable to archive location",MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			locationData.Archived = true;
			if (locationData.ID>0)
			{
				locationData.Save("Archived");
			}
		}

		/// <summary>
		/// The location's Class must be non-null, as it is read without a check. If that class is
		/// archived, the user must confirm, and then every archived group on the Parent chain up to
		/// the top is reactivated.
		/// </summary>
		private void Data_Location_Activate(LocationData locationData)
		{
			if (locationData == null)
			{
				throw new System.ArgumentException("data.location.activate: A valid LocationData object is required.");
			}
			if (!DataSystem.User.LocationRights.CanEdit)
			{
				MessageBox.Show("You have insufficient rights to modify locations.","User "+DataSystem.User.Name+" rights",MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}

			if (locationData.Class.Archived)
			{
				// A No answer returns before any group or the location is changed.
				if (MessageBox.Show("This location is part of an archived group. Activating this location will also activate the group.\n\nAre you sure you want to activate this location?","Confirm activation",MessageBoxButtons.YesNo, MessageBoxIcon.Warning)==DialogResult.No)
				{
					return;
				}

				LocationClassData lcd;
				// Walks from the location's own group upward until Parent is null. Example: Root
				// (archived) > Mid (active) > Leaf (archived) with the location in Leaf, so Leaf
				// and Root are set active and saved, Mid is untouched, and a group with ID 0 or
				// below changes only in memory.
				for (lcd=locationData.Class;lcd!=null;lcd=lcd.Parent)
				{
					if (lcd.Archived)
					{
						lcd.Archived = false;
						if (lcd.ID>0)
						{
							lcd.Save("Archived");
						}
					}
				}

				
			}

			// The location itself is activated last, and as with archiving it is saved only when
			// it has a positive ID.
			locationData.Archived = false;
			if (locationData.ID>0)
			{
				locationData.Save("Archived");
			}
		}
		
		/// <summary>
		/// Any booking on the location, counted by GetNumBookings, blocks deletion. After a Yes,
		/// the Location tab for this record is closed and the record is removed from
		/// DataSystem.Locations.
		/// </summary>
		private void Data_Location_Delete(LocationData locationData)
		{
			if (locationData == null)
			{
				throw new System.ArgumentException("data.location.delete: A valid LocationData object is required.");
			}
			if (!DataSystem.User.LocationRights.CanDelete)
			{
				MessageBox.Show("You have insufficient rights to delete locations.","User "+DataSystem.User.Name+" rights",MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}

			if (locationData.GetNumBookings()>0)
			{
				MessageBox.Show("Bookings have been made on this location.\n\nYou cannot delete a location that has bookings on it.","Unable to delete location",MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			if (MessageBox.Show("Are you sure you want to delete this location?","Confirm delete",MessageBoxButtons.YesNo, MessageBoxIcon.Question)!=DialogResult.Yes)
			{
				return;
			}

			cwTabPanelControl1.KillTab("Location",locationData);
			DataSystem.Locations.Delete(locationData);
		}
		
		/// <summary>
		/// Shares one Location tab like the other editors. A new EditLocationView also gets the
		/// form's userImageList and has its ShowInfo event wired to this form's ShowInfo handler,
		/// and both are set only when the view is created, so a reused view keeps them.
		/// </summary>
		private void Data_Location_Edit(LocationData location)
		{
			if (location == null)
			{
				throw new System.ArgumentException("data.location.edit: A valid LocationData object is required.");
			}

			if (!DataSystem.User.LocationRights.CanView)
			{
				MessageBox.Show("You have insufficient rights to view locations.","User "+DataSystem.User.Name+" rights",MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}

			EditLocationView view = cwTabPanelControl1.FindTab("Location") as EditLocationView;
			if (view == null)
			{
				view = new EditLocationView(location, new CWTabDropTreeDataActionHandler(this.ActionRequested));
				view.MainTitle = "Location";
				view.UseImageList = userImageList;
				view.ShowInfo+=new ShowInfoEventHandler(this.ShowInfo);
				view.ViewOnlyRights = ! DataSystem.User.LocationRights.CanEdit;

				cwTabPanelControl1.AddTab("","",view);
			}
			else
			{
				view.ViewOnlyRights = ! DataSystem.User.LocationRights.CanEdit;

				view.location = location;
				cwTabPanelControl1.SelectTab(view);
			}
			// SubTitle, Reload and SetTitles run after both branches, so a reused tab is renamed
			// and reloaded for the given location.
			view.SubTitle = location.Name;
			view.Reload();
			
			cwTabPanelControl1.SetTitles(view);
		}

		/// <summary>
		/// The parent group must be non-null because its IconImage is copied through
		/// SetLocationImage. The new location is not saved here and goes straight to
		/// Data_Location_Edit.
		/// </summary>
		private void Data_Location_New(LocationClassData ParentClass)
		{
			if (ParentClass == null)
			{
				throw new System.ArgumentException("data.location.new: A valid LocationClassData object is required.");
			}

			if (!DataSystem.User.LocationRights.CanCreate)
			{
				MessageBox.Show("You have insufficient rights to create locations.","User "+DataSystem.User.Name+" rights",MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}
			
			LocationData newLocation = DataSystem.CreateLocationData();
			newLocation.SetParent(ParentClass);
			newLocation.Name = "New location";

			
			newLocation.SetLocationImage(ParentClass.IconImage);

			Data_Location_Edit(newLocation);
		}

		/// <summary>
		/// Group archiving needs LocationClassRights.CanEdit. A stored group (ID above 0) is
		/// checked against all groups and all locations, while a group with ID 0 or below skips the
		/// scan and is only flagged in memory.
		/// </summary>
		private void Data_LocationClass_Archive(LocationClassData locationClassData)
		{
			if (locationClassData == null)
			{
				throw new System.ArgumentException("data.locationclass.archive: A valid LocationClassData object must be passed.");
			}
			if (!DataSystem.User.LocationClassRights.CanEdit)
			{
				MessageBox.Show("You have insufficient rights to edit location classes.","User "+DataSystem.User.Name+" rights",MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}

			if (locationClassData.ID>0)
			{
				//Cannot archive a group with non-archived subgroups or locations
				int idx;
				// Only immediate children are tested, through Parent and Class equality. The first
				// active subgroup or location found shows its message and stops the archive before
				// anything is changed.
				for (idx=0;idx<DataSystem.LocationClasses.Count;idx++)
				{
					LocationClassData lcd = DataSystem.LocationClasses[idx];
					if ((lcd.Parent==locationClassData)&&!lcd.Archived)
					{
						MessageBox.Show("This location group has active sub-groups.\n\nArchive the sub-groups before archiving this group.","Unable to archive location group",MessageBoxButtons.OK,MessageBoxIcon.Error);
						return;
					}
				}
				for (idx=0;idx<DataSystem.Locations.Count;idx++)
				{
					LocationData ld = DataSystem.Locations[idx];
					if ((ld.Class==locationClassData)&&!ld.Archived)
					{
						MessageBox.Show("This location group has active locations.\n\nArchive the locations before archiving this group.","Unable to archive location group",MessageBoxButtons.OK,MessageBoxIcon.Error);
						return;
					}
				}
			}

			locationClassData.Archived = true;
			if (locationClassData.ID>0)
			{
				locationClassData.Save("Archived");
			}
		}
		/// <summary>
		/// Reactivates a group after a rights check. If its direct parent is archived and the user
		/// agrees, each archived group up the Parent chain is reactivated and saved when its ID is
		/// positive, while child groups and locations stay as they are.
		/// </summary>
		private void Data_LocationClass_Activate(LocationClassData locationClassData)
		{
			if (locationClassData == null)
			{
				throw new System.ArgumentException("data.locationclass.activate: A valid LocationClassData object must be passed.");
			}
			if (!DataSystem.User.LocationClassRights.CanEdit)
			{
				MessageBox.Show("You have insufficient rights to edit location classes.","User "+DataSystem.User.Name+" rights",MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}

			// A group with a null Parent skips the prompt and is simply activated.
			if (locationClassData.Parent!=null)
			{
				if (locationClassData.Parent.Archived)
				{
					if (MessageBox.Show("This location group is part of an archived group. Activating this location group will also activate the group.\n\nAre you sure you want to activate this location group?","Confirm activation",MessageBoxButtons.YesNo, MessageBoxIcon.Warning)==DialogResult.No)
					{
						return;
					}

					LocationClassData lcd;
					for (lcd=locationClassData.Parent;lcd!=null;lcd=lcd.Parent)
					{
						if (lcd.Archived)
						{
							lcd.Archived = false;
							if (lcd.ID>0)
							{
								lcd.Save("Archived");
							}
						}
					}

				
				}
			}

			locationClassData.Archived = false;
			if (locationClassData.ID>0)
			{
				locationClassData.Save("Archived");
			}
		}
		
		/// <summary>
		/// Deletion is refused while the group has subgroups or locations, checked in that order,
		/// so a group with both reports the subgroups. Nothing is deleted recursively.
		/// </summary>
		private void Data_LocationClass_Delete(LocationClassData locationClassData)
		{
			if (locationClassData == null)
			{
				throw new System.ArgumentException("data.locationclass.delete: A valid LocationClassData object must be passed.");
			}
			if (!DataSystem.User.LocationClassRights.CanDelete)
			{
				MessageBox.Show("You have insufficient rights to delete location groups.","User "+DataSystem.User.Name+" rights",MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}

			if (DataSystem.LocationClasses.CountSubClasses(locationClassData)>0)
			{
				MessageBox.Show("This location group has sub-groups.\n\nDelete the sub-groups before deleting this group.","Unable to delete location group",MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}

			if (DataSystem.Locations.CountInClass(locationClassData)>0)
			{
				MessageBox.Show("This location group has locations.\n\nDelete the locations before deleting this group.","Unable to delete location group",MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}

			if (MessageBox.Show("Are you sure you want to delete this location group?","Confirm delete",MessageBoxButtons.YesNo, MessageBoxIcon.Question)!=DialogResult.Yes)
			{
				return;
			}

			// The Location Group tab for this group is closed before the group is removed from
			// DataSystem.LocationClasses.
			cwTabPanelControl1.KillTab("Location Group",locationClassData);

			DataSystem.LocationClasses.Delete(locationClassData);
		}

		/// <summary>
		/// Uses the same reuse-or-create tab flow as the other editors, keyed on "Location Group",
		/// and switches the view to read-only when CanEdit is missing.
		/// </summary>
		private void Data_LocationClass_Edit(LocationClassData locationclass)
		{
			if (locationclass == null)
			{
				throw new System.ArgumentException("data.locationclass.edit: A valid LocationClassData object must be passed.");
			}
			if (!DataSystem.User.LocationClassRights.CanView)
			{
				MessageBox.Show("You have insufficient rights to view location groups.","User "+DataSystem.User.Name+" rights",MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}

			EditLocationClassView view = cwTabPanelControl1.FindTab("Location Group") as EditLocationClassView;
			if (view == null)
			{
				view = new EditLocationClassView(locationclass, new CWTabDropTreeDataActionHandler(this.ActionRequested));
				view.MainTitle = "Location Group";
				view.ViewOnlyRights = ! DataSystem.User.LocationClassRights.CanEdit;
				cwTabPanelControl1.AddTab("","",view);
			}
			else
			{
				view.ViewOnlyRights = ! DataSystem.User.LocationClassRights.CanEdit;
				view.locationClass = locationclass;
				cwTabPanelControl1.SelectTab(view);
			}
			view.SubTitle = locationclass.Name;
			view.Reload();
			
			cwTabPanelControl1.SetTitles(view);
		}

		/// <summary>
		/// As with customer groups, ParentClass may be null, in which case SetParent gets null and
		/// no icon is copied.
		/// </summary>
		private void Data_LocationClass_New(LocationClassData ParentClass)
		{
			if (!DataSystem.User.LocationClassRights.CanCreate)
			{
				MessageBox.Show("You have insufficient rights to create location groups.","User "+DataSystem.User.Name+" rights",MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}
			
			LocationClassData newLocationClass = DataSystem.CreateLocationClassData();
			newLocationClass.SetParent(ParentClass);
			if (ParentClass != null)
			{
				newLocationClass.SetImage(ParentClass.IconImage);
			}
			newLocationClass.Name = "New location group";
			Data_LocationClass_Edit(newLocationClass);
		}

		/// <summary>
		/// Opens the single Images tab under ImageRights.CanView and sets read-only mode when
		/// CanEdit is missing. The view is built without a specific image, so each call shows the
		/// same tab.
		/// </summary>
		private void Data_Image_Edit(ImageData imageData)
		{
			if (!DataSystem.User.ImageRights.CanView)
			{
				MessageBox.Show("You have insufficient rights to view images.","User "+DataSystem.User.Name+" rights",MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}

			EditImagesView view = cwTabPanelControl1.FindTab("Images") as EditImagesView;
			if (view == null)
			{
				view = new EditImagesView(new CWTabDropTreeDataActionHandler(this.ActionRequested));
				view.MainTitle = "Images";
				view.SubTitle = "";
				view.ViewOnlyRights = !DataSystem.User.ImageRights.CanEdit;
				cwTabPanelControl1.AddTab("","",view);
			}
			else
			{
				view.ViewOnlyRights = !DataSystem.User.ImageRights.CanEdit;
				cwTabPanelControl1.SelectTab(view);
			}
			
			cwTabPanelControl1.SetTitles(view);
		}

		/// <summary>
		/// Creating images needs CanCreate and opens or selects the same Images tab that
		/// Data_Image_Edit uses.
		/// </summary>
		private void Data_Image_New()
		{
			if (!DataSystem.User.ImageRights.CanCreate)
			{
				MessageBox.Show("You have insufficient rights to create images.","User "+DataSystem.User.Name+" rights",MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}

			EditImagesView view = cwTabPanelControl1.FindTab("Images") as EditImagesView;
			if (view == null)
			{
				view = new EditImagesView(new CWTabDropTreeDataActionHandler(this.ActionRequested));
				view.MainTitle = "Images";
				view.SubTitle = "";
				cwTabPanelControl1.AddTab("","",view);
			}
			else
			{
				cwTabPanelControl1.SelectTab(view);
			}
			
			cwTabPanelControl1.SetTitles(view);
		}
		/// <summary>
		/// An image can be deleted only if none of the nine collections checked reports its ID in
		/// use. The || chain stops at the first collection that does.
		/// </summary>
		private void Data_Image_Delete(ImageData imageData)
		{
			if (imageData == null)
			{
				throw new System.ArgumentException("data.image.delete: A valid ImageData object is required.");
			}
			if (!DataSystem.User.ImageRights.CanDelete)
			{
				MessageBox.Show("You have insufficient rights to delete images.","User "+DataSystem.User.Name+" rights",MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}
	
			if (    (DataSystem.Locations.UsesImage(imageData.ID))
				|| 
					(DataSystem.LocationClasses.UsesImage(imageData.ID))
				|| 
					(DataSystem.Customers.UsesImage(imageData.ID))
				|| 
					(DataSystem.CustomerClasses.UsesImage(imageData.ID))
				|| 
					(DataSystem.Extras.UsesImage(imageData.ID))
				|| 
					(DataSystem.ExtraClasses.UsesImage(imageData.ID))
				|| 
					(DataSystem.LocationFeatures.UsesImage(imageData.ID))
				|| 
					(DataSystem.LocationFeatureGroups.UsesImage(imageData.ID))
				||
					(DataSystem.Usages.UsesImage(imageData.ID))
				)
			{
				MessageBox.Show("This image has been used for one or more data items in the system.","Unable to delete image",MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			DataSystem.Images.Delete(imageData);
		}

		/// <summary>
		/// Passes the data object to the single-argument KillTab, whereas the delete commands also
		/// give a tab title.
		/// </summary>
		private void Window_Close(CWTabDropTreeData data)
		{
			cwTabPanelControl1.KillTab(data);
		}

		
		
		/// <summary>
		/// Opens the single Diary tab or selects it if it exists. A new diary gets the view whose
		/// ID is stored in the registry value LastViewID, or else the first view in
		/// DataSystem.Views, or, when there are no views, a newly created ViewData.
		/// </summary>
		private void Window_Open_Diary(ViewData viewData)
		{
			DiaryView view = cwTabPanelControl1.FindTab("Diary") as DiaryView;
			
			if (view == null)
			{
				view = new DiaryView(new CWTabDropTreeDataActionHandler(this.ActionRequested));
				// StrToInt turns the stored registry text into an ID. A null result from Find, as
				// tested below, triggers the fallback.
				ViewData theView = DataSystem.Views.Find(CWString.StrToInt(CWRegistry.GetRegValue("LastViewID")));

				if (theView == null)
				{
					if (DataSystem.Views.Count>0)
					{
						theView=DataSystem.Views[0];
					}
					else
					{
						theView = DataSystem.CreateViewData();
					}
				}
				view.SetViewSpec(theView);
				view.LocationImages = userImageList;
				view.ShowInfo+=new  ShowInfoEventHandler(this.ShowInfo);
				// Besides the handler given to the constructor, the form's ActionRequested is also
				// subscribed to the view's ActionRequested event.
				view.ActionRequested+=new	CWTabDropTreeDataActionHandler(this.ActionRequested);
				cwTabPanelControl1.AddTab("","",view);
			}
			else
			{
				cwTabPanelControl1.SelectTab(view);
			}
		}

		
		
		/// <summary>
		/// Opens the TO DO tab once and only selects it on later calls, without refreshing it.
		/// </summary>
		private void Window_Open_ToDoList()
		{
			ToDoListView view = cwTabPanelControl1.FindTab("TO DO") as ToDoListView;
			
			if (view == null)
			{
				view = new ToDoListView(new CWTabDropTreeDataActionHandler(this.ActionRequested));
				view.MainTitle = "TO DO";
				cwTabPanelControl1.AddTab("","",view);
			}
			else
			{
				cwTabPanelControl1.SelectTab(view);
			}		
			
			
		}

		/// <summary>
		/// Cancellation is governed by BookingRights.CanEdit. Provisional bookings and confirmed
		/// ones without an invoice need only a Yes, a confirmed invoiced booking needs a Yes to the
		/// credit-note warning, and archived or already cancelled bookings are refused.
		/// </summary>
		private void Data_Booking_Cancel(BookingData bookingData)
		{
			if (bookingData == null)			
				throw new System.ArgumentException("data.booking.cancel: A valid BookingData object is required.");			
			
			// Booking cancellation right is based on CANEDIT;
			if (!DataSystem.User.BookingRights.CanEdit)
			{
				MessageBox.Show("You have insufficient rights to cancel bookings.","User "+DataSystem.User.Name+" rights",MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}			

			bool cancelled = false;

			// A status not listed in this switch goes on to the cancellation below without a
			// prompt.
			switch (bookingData.BookingStatus)
			{
				case BookedStatus.Provisional:
					if (MessageBox.Show("Are you sure you want to cancel this booking?","Confirm cancellation",MessageBoxButtons.YesNo, MessageBoxIcon.Warning)!=DialogResult.Yes)
					{
						return;
					}
					break;
				case BookedStatus.Confirmed:
					if (bookingData.Invoice==null)
					{
						if (MessageBox.Show("Are you sure you want to cancel this booking?","Confirm cancellation",MessageBoxButtons.YesNo, MessageBoxIcon.Warning)!=DialogResult.Yes)
						{
							return;
						}	
					}
					else
					{
						if (MessageBox.Show("This booking has already been invoiced. If you cancel this booking, a credit note will be raised to cover this booking.\n\nAre you sure you want to cancel this booking?","Confirm cancellation",MessageBoxButtons.YesNo, MessageBoxIcon.Warning)!=DialogResult.Yes)
						{
							return;
						}
						// Marks that a credit note is due, and it is raised only after the new
						// status has been saved.
						cancelled = true;
					}
					break;
				case BookedStatus.Archived:
					MessageBox.Show("This booking has been archived, and cannot be cancelled.","Unable to cancel booking",MessageBoxButtons.OK,MessageBoxIcon.Error);
					return;
				case BookedStatus.Cancelled:
					MessageBox.Show("This booking has already been cancelled.","Unable to cancel booking",MessageBoxButtons.OK,MessageBoxIcon.Error);
					return;
			}

			// Example: a confirmed booking with an invoice, answered Yes, is saved as Cancelled,
			// and then Data_CreditNote_New receives that same invoice.
			bookingData.BookingStatus =BookedStatus.Cancelled;
			bookingData.Save("BookingStatus");
			if (cancelled)
			{
				Data_CreditNote_New(bookingData.Invoice);
			}
		}
	}
}
