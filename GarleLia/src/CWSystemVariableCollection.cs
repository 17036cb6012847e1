/*
 * Typed list of CWSystemVariable name/value pairs built on CollectionBase, with lookup by name
 * done as a linear scan. GetValue and SetValue both go through Find, so a name resolves to the
 * first matching entry.
 */
using System;
using System.Collections;

namespace GarleLia
{
    public class CWSystemVariableCollection : CollectionBase
    {
        /// <summary>
        /// The cast assumes every stored item is a CWSystemVariable; an index out of range throws.
        /// </summary>
        public CWSystemVariable this[int index]
        {
            get { return ((CWSystemVariable)List[index]); }
            set { List[index] = value; }
        }

        public void Add(CWSystemVariable value)
        {
            List.Add(value);
        }


        /// <summary>
        /// Duplicate names are not checked; a later entry with the same name is hidden from Find by
        /// the earlier one.
        /// </summary>
        public CWSystemVariable Add(string Name, string Value)
        {
            CWSystemVariable csv = new CWSystemVariable(Name, Value);
            Add(csv);
            return csv;
        }

        public bool Contains(CWSystemVariable value)
        {
            return List.Contains(value);
        }

        public int IndexOf(CWSystemVariable value)
        {
            return List.IndexOf(value);
        }

        public void Insert(int index, CWSystemVariable value)
        {
            List.Insert(index, value);
        }

        public void Remove(CWSystemVariable value)
        {
            List.Remove(value);
        }

        /// <summary>
        /// Exact, case-sensitive comparison, returning the first match or null if none matches.
        /// </summary>
        public CWSystemVariable Find(string Name)
        {
            for (int i= 0; i<this.Count; i++)
            {
                if (this[i].Name== Name)
                {
                    return this[i];
                }
            }
            return null;
        }
        
        public string GetValue(string Name)
        {
            return GetValue(Name,"");
        }

        /// <summary>
        /// DefaultValue is returned only when the name is absent; a found variable's value is
        /// returned as it is.
        /// </summary>
        public string GetValue(string Name, string DefaultValue)
        {
            CWSystemVariable csv = Find(Name);
            if (csv == null)
            {
                return DefaultValue;
            }
            return csv.Value;
        }

        public void SetValue(string Name, string Value)
        {
            SetValue(Name,Value,true);
        }
        
        /// <summary>
        /// When the name is absent and CreateIfRequired is false, nothing changes.
        /// </summary>
        public void SetValue(string Name, string Value, bool CreateIfRequired)
        {
            CWSystemVariable csv = Find(Name);
            if (csv == null)
            {
                if (CreateIfRequired)
                {
                    csv = new CWSystemVariable(Name, Value);
                    Add(csv);
                    return;
                }
            }
            else
            {
                csv.Value = Value;
            }
            
        }
    }
}
