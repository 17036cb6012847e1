/*
 * Keeps a typed list of Report objects loaded from the ".rep" files in a folder and filtered by
 * section and keywords. Alongside the list it keeps a shared variable dictionary whose keys are
 * normalised to "<name>" form. Each Report is constructed with this collection as its owner.
 * AddToDropDown turns the entries into menu items that carry their Report in Tag.
 */
namespace CWReport {
    using System;
    using System.Collections;
    using System.IO;
    using System.Windows.Forms;
    using GarleLia;
    using CWSystem2;
    using System.Collections.Generic;
    using System.Drawing;

    public class ReportCollection : System.Collections.CollectionBase
    {
        /// <summary>
        /// Keys added through AddVariables are always in "&lt;name&gt;" form; the dictionary is
        /// public, so direct additions skip that normalisation.
        /// </summary>
        public Dictionary<string, string> Variables = new Dictionary<string, string>();
        public string CurrencyChar = "£";

        public ReportCollection()
            : base() {

        }

        public Report this[int index] {
            get
            {
                return ((Report)(List[index]));
            }
            set
            {
                List[index] = value;
            }
        }

        public void Add(Report value)
        {
            List.Add(value);
        }

        public bool Contains(Report value)
        {
            return List.Contains(value);
        }

        public int IndexOf(Report value)
        {
            return List.IndexOf(value);
        }

        public void Insert(int index, Report value)
        {
            List.Insert(index, value);
        }

        public void Remove(Report value)
        {
            List.Remove(value);
        }

        public void Load(string FolderName, string SectionName, string Keyword)
        {
            string[] Keywords = new string[1];
            Keywords[0] = Keyword;
            Load(FolderName, SectionName, Keywords);
        }

        /// <summary>
        /// Every ".rep" file is constructed as a Report, even one that is filtered out afterwards.
        /// Matches are appended without clearing earlier entries, and an empty SectionName matches
        /// every section.
        /// </summary>
        public void Load(string FolderName, string SectionName, string[] Keywords)
        {
            string[] Files = System.IO.Directory.GetFiles(FolderName, "*.rep");

            foreach (string FileName in Files)
            {
                Report MyReport = new Report(this, FileName);

                if ((SectionName == "") || (SectionName == MyReport.Section))
                {
                    // add this report if there are no keywords, or any of the keywords matches
                    bool AddMe = true;

                    // Filtering applies unless Keywords is null, empty or a single empty string; a
                    // report is then added when its Keywords contain any one of them.
                    if ((Keywords != null) && (Keywords.Length > 0) && ((Keywords.Length > 1) || (Keywords[0] != "")))
                    {
                        AddMe = false;
                        for (int i = 0; i < Keywords.Length && !AddMe; i++)
                        {
                            if (MyReport.Keywords.Contains(Keywords[i]))
                                AddMe = true;
                        }
                    }
                    
                    if (AddMe)
                        Add(MyReport);
                }
            }
        }


        /// <summary>
        /// Replaces an existing value; "Client" and "&lt;Client&gt;" refer to the same key.
        /// </summary>
        public void AddVariables(string Name, string Value) {
            Name = MakeVariableName(Name);
            if (Variables.ContainsKey(Name))
                Variables.Remove(Name);
            Variables.Add(Name, Value);
        }

        public void ClearVariables() {
            Variables.Clear();
        }

        public string GetVariable(string Name) {
            Name = MakeVariableName(Name);
            string Result;
            if (!Variables.TryGetValue(Name, out Result)) {
                return "";
            }
            return Result;
        }

        /// <summary>
        /// Adds whichever bracket is missing, so "Client" and "&lt;Client" both become
        /// "&lt;Client&gt;".
        /// </summary>
        private string MakeVariableName(string PlainName) {
            if (PlainName[0] != '<')
                PlainName = "<" + PlainName;
            if (PlainName[PlainName.Length - 1] != '>')
                PlainName += ">";
            return PlainName;
        }

        /// <summary>
        /// The target is cleared first, so it ends up holding exactly this collection's variables.
        /// </summary>
        public void CopyVariablesTo(Dictionary<string, string> CopyVariables) {
            CopyVariables.Clear();
            foreach (string key in Variables.Keys) {
                CopyVariables.Add(key, GetVariable(key));
            }
        }

        /// <summary>
        /// Image load failures are ignored and fall back to DefaultImage; Tag holds the Report so
        /// the click handler can tell which report was chosen.
        /// </summary>
        public void AddToDropDown(ToolStripMenuItem mnuHeader, Image DefaultImage, EventHandler click_handler) {
            for (int i = 0; i < this.Count; i++) {
                ToolStripMenuItem MenuItem = new ToolStripMenuItem(this[i].Name);
                MenuItem.Click += click_handler;
                if (this[i].ImageFile != "") {
                    try {
                        MenuItem.Image = Image.FromFile(this[i].ImageFile);
                    }
                    catch (Exception) { }
                }
                if (MenuItem.Image == null)
                    MenuItem.Image = DefaultImage;

                MenuItem.Tag = this[i];
                mnuHeader.DropDownItems.Add(MenuItem);
            }
        }

    } // End of ReportCollection
}
