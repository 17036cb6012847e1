/*
 * Holds location classes, which form a tree through their ParentID values, where 0 marks a root
 * class. LoadAll reads every row in LocationClassIndex order, attaches the caller's handler to
 * each class, and then resolves the Parent references. The combo-box loaders walk the tree depth
 * first and can place each class's locations under it. Each LocationClassData loads, saves,
 * reloads and deletes its own row, and answers parameter lookups that can reach into its parent or
 * its icon.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using CWSystem2;
using GarleLia;
using CWAccounting.UK;

namespace Premises2009
{
    public class LocationClassDataCollection : CWTabDropTreeDataCollection
    {
        public LocationClassData this[int index]
        {
            get { return (LocationClassData)List[index]; }
            set { List[index] = value; }
        }
        public void Add(LocationClassData value) { List.Add(value); }
        public bool Contains(LocationClassData value) { return List.Contains(value); }
        public int IndexOf(LocationClassData value) { return List.IndexOf(value); }
        public void Insert(int index, LocationClassData value) { List.Insert(index, value); }
        public void Remove(LocationClassData value) { List.Remove(value); }

        /// <summary>
        /// If the query returns null, the list keeps its current contents.
        /// </summary>
        public void LoadAll(CWTabDropTreeDataActionHandler eventHandler)
        {
            string SQL = "SELECT * FROM LocationClass ORDER BY LocationClassIndex";
            DataSet set = CWDatabase.GetDataSet(SQL);
            if (set == null)
                return;

            List.Clear();
            for (int t = 0; t < set.Tables[0].Rows.Count; ++t)
            {
                LocationClassData LocationClass = new LocationClassData(set.Tables[0].Rows[t]);
                LocationClass.Action += eventHandler;
                List.Add(LocationClass);
            }

            // LoadData already called SetParent while the rows were being read. That lookup goes
            // through MainForm.DataSystem.LocationClasses, and when that collection is this one, a
            // parent that sorts later had not been added yet. This second pass runs the lookup
            // again once every row is in the list.
            for (int t = 0; t < Count; ++t)
                this[t].SortParenting();
        }

        /// <summary>
        /// Linear scan that returns the first class with a matching ID, or null when no class
        /// matches.
        /// </summary>
        public LocationClassData Find(int ID)
        {
            for (int t = 0; t < Count; ++t)
            {
                if (this[t].ID == ID)
                    return this[t];
            }
            return null;
        }

        public void LoadIntoCWImageComboBox(CWImageComboBox combo)
        {
            LoadIntoCWImageComboBox(combo, false);
        }

        public void LoadIntoCWImageComboBox(CWImageComboBox combo, bool AddItems)
        {
            LoadIntoCWImageComboBox(combo, AddItems, false);
        }

        public void LoadIntoCWImageComboBox(CWImageComboBox combo, bool AddItems, bool DisableParents)
        {
            LoadIntoCWImageComboBox(combo, AddItems, DisableParents, false);
        }

        public void LoadIntoCWImageComboBox(CWImageComboBox combo, bool AddItems, bool DisableParents, bool IgnoreArchived)
        {
            combo.Items.Clear();
            // The walk starts at ParentID 0, so only classes whose ancestor chain reaches a root
            // are listed.
            LoadIntoCWImageComboBoxRecurse(combo,0, 0, AddItems, DisableParents, IgnoreArchived);
        }

        private void LoadIntoCWImageComboBoxRecurse(CWImageComboBox combo, int ParentID, int Indentation, bool AddItems, bool DisableParents, bool IgnoreArchived)
        {
            // Each level adds 20, so levels with indentation 0 through 400 are filled (21 levels),
            // and anything deeper is dropped. This also stops the recursion if the ParentID links
            // form a cycle.
            if (Indentation > 400)
                return;

            for (int t = 0; t < Count; ++t)
            {
                if (this[t].ParentID == ParentID)
                {
                    // The skip happens before the recursive call, so an archived class hides its
                    // whole subtree as well as itself.
                    if (IgnoreArchived && this[t].Archived)
                        continue;
                    // Convert the image into a format the combo box can understand
                    CWImageComboBoxItem item;
                    if (this[t].IconImage != null)
                        item = new CWImageComboBoxItem(this[t].Name, this[t].IconImage.InternalImage, this[t]);
                    else
                        item = new CWImageComboBoxItem(this[t].Name, "", this[t]);

                    item.ItemIndent = Indentation;
                    // This applies to every class entry, whether or not it has children.
                    item.Selectable = !DisableParents;
                    combo.Items.Add(item);

                    // This interleaves each class's locations with its subclasses. For example, a
                    // root class sits at indent 0, its locations at 10, a child class at 20, and
                    // that child's locations at 30.
                    if (AddItems)
                        MainForm.DataSystem.Locations.LoadIntoCWImageComboBox(this[t].ID, combo, Indentation + 10, IgnoreArchived);

                    LoadIntoCWImageComboBoxRecurse(combo, this[t].ID, Indentation + 20, AddItems, DisableParents, IgnoreArchived);
                }
            }
        }

        /// <summary>
        /// Compares the resolved Parent reference, so it counts only direct children, and only once
        /// SortParenting has linked them.
        /// </summary>
        public int CountSubClasses(LocationClassData ParentClass)
        {
            int Amount = 0;
            for (int t = 0; t < Count; ++t)
            {
                if (this[t].Parent == ParentClass)
                    ++Amount;
            }
            return Amount;
        }

        //
        // Deletes the specified location class
        //
        public void Delete(LocationClassData LocationClass)
        {
            LocationClass.Delete(this);
        }
    }

    public class LocationClassData : PremisesData
    {
        public LocationClassData Parent;
        public int Index;

        public LocationClassData()
        {
            // The image object is created first and is then replaced by the lookup in
            // SetLocationClassImage whenever LoadData runs.
            IconImage = MainForm.DataSystem.CreateImageData();
        }

        public LocationClassData(DataRow row)
        {
            IconImage = MainForm.DataSystem.CreateImageData();
            LoadData(row);
        }

        //
        // Reloads the location class data from the database
        //
        public void Reload()
        {
            // If the row no longer exists, the fields are left unchanged.
            DataSet set = CWDatabase.GetDataSet("SELECT * FROM LocationClass WHERE LocationClassID = " + ID.ToString());
            if (set == null)
                return;
            if (set.Tables[0].Rows.Count == 0)
                return;

            LoadData(set.Tables[0].Rows[0]);
        }

        public void LoadData(DataRow row)
        {
            ID = CWDatabase.GetInt(row, "LocationClassID");
            Name = CWDatabase.GetString(row, "LocationClassName");
            Index = CWDatabase.GetInt(row, "LocationClassIndex");
            Archived = MainForm.StrToBool(CWDatabase.GetString(row, "Archived"));

            // Set parent and link for sorting
            SetParent(CWDatabase.GetInt(row, "LocationClassParentID"));

            // Load image
            ImageID = CWDatabase.GetInt(row, "LocationClassIconID");
            SetLocationClassImage(ImageID);
        }

        /// <summary>
        /// Inside this method, Parent is the parameter, which shadows the field. If a non-null item
        /// is not a LocationClassData, the field becomes null while ParentID still takes that
        /// item's ID.
        /// </summary>
        public override void SetParent(CWTabDropTreeData Parent)
        {
            this.Parent = Parent as LocationClassData;
            if (Parent == null)
                ParentID = 0;
            else
                ParentID = Parent.ID;
        }

        public override void SetParent(int ParentID)
        {
            this.ParentID = ParentID;
            // The result is null when the parent has not been loaded yet, or when ParentID is 0.
            Parent = MainForm.DataSystem.LocationClasses.Find(ParentID);
        }

        public void SortParenting()
        {
            SetParent(ParentID);
        }

        // Sets the locationclass icon
        private void SetLocationClassImage(int LocationClassImageID)
        {
			IconImage = MainForm.DataSystem.Images.Find(LocationClassImageID);
        }

        public override void Save(string ActionData)
        {
            CWTabDropTreeDataActionType ActionType = CWTabDropTreeDataActionType.Create;

            // The type is decided before Execute replaces ID. A new class with ID 0 reports
            // Create, while an existing one reports Save.
            if (ID > 0)
                ActionType = CWTabDropTreeDataActionType.Save;

            CWTabDropTreeDataSaveInfo SaveInfo = new CWTabDropTreeDataSaveInfo("LocationClass", "LocationClassID", ID);
            SaveInfo.AddField("LocationClassName", Name);
            SaveInfo.AddField("LocationClassParentID", Parent);
            SaveInfo.AddField("LocationClassIconID", IconImage);
            SaveInfo.AddField("LocationClassIndex", Index);
            SaveInfo.AddField("Archived", Archived);

            ID = SaveInfo.Execute();

            // A null ActionData saves the row without notifying listeners.
            if (ActionData != null)
                DoAction(ActionType, ActionData);
        }

        public override string ToSortString()
        {
            return Index.ToString();
        }

        protected override void BuildParamList()
        {
            AddParam("Index");
        }

        protected override string DoGetParam(string ParamName)
        {
            if (ParamName == "Index")
                return Index.ToString();
            // A name such as "Parent.Name" is split at its first dot into "Parent" and "Name", and
            // "Name" is then asked of the parent. Because o must be greater than 0, a leading dot
            // falls through to "(unknown field)".
            int o = ParamName.IndexOf(".");
            if (o > 0)
            {
                string FirstPart = ParamName.Substring(0, o);
                string SecondPart = ParamName.Substring(o+1);

                CWTabDropTreeData ExtraItem = null;
                if (FirstPart == "Parent")
                {
                    // A root class has no parent object, so it reports this label instead.
                    if (Parent == null)
                        return "ALL LOCATIONS";

                    ExtraItem = Parent;
                }

                if (FirstPart == "Image")
                    ExtraItem = IconImage;

                // Reached for any prefix other than Parent or Image, and also for Image when
                // IconImage is null.
                if (ExtraItem == null)
                    return "(null)";

                return ExtraItem.GetParam(SecondPart);
            }
            return "(unknown field)";
        }

        protected override void DoPassAction(CWTabDropTreeData Item, CWTabDropTreeDataActionType Action, object Data)
        {
            // A Reload action makes this class reload even when the action is about another item.
            if (Item == this || Action == CWTabDropTreeDataActionType.Reload)
            {
                // We are being asked to reload our data - from a forwarded action
                Reload();
            }
        }

        public void Delete(LocationClassDataCollection owner)
        {
            // The row is deleted first, and then the object is removed from the owner before
            // listeners are told, so handlers of DeleteMe no longer find it in the list.
            CWDatabase.ExecuteQuery("DELETE * FROM LocationClass WHERE LocationClassID = " + ID.ToString());

            //we don't want to be anywhere in the collection now
            owner.Remove(this);

            // Let everybody know that this location class is no longer available
            DoAction(CWTabDropTreeDataActionType.DeleteMe, "Deleted");
        }


        /// <summary>
        /// A class counts as a subclass of itself. Otherwise the method climbs the Parent chain:
        /// with A as the parent of B, B.IsSubClassOf(A) is true and A.IsSubClassOf(B) is false.
        /// </summary>
        public bool IsSubClassOf(LocationClassData locationClass)
        {
            if (this == locationClass) return true;
            if (Parent == null) return false; 
            return Parent.IsSubClassOf(locationClass);
        }

    }
}
