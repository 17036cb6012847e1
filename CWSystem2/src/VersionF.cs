using System;
using System.Windows.Forms;

namespace CWSystem2
{   
    public enum CloseMatch { Match, Close, NoMatch }

    /// <summary>
    /// event generator wrapper for the ParseCOMObjectArgs
    /// </summary>
    public delegate void ParseCOMObjectEvent(object sender, ParseCOMObjectArgs e);

    public enum ChangeType 
    { 
        Added, 
        Modified, 
        Deleted 
    }

    /// <summary>
    /// Enum that defines the type of data stored in a key/value pair
    /// </summary>
    public enum FieldTypeEnum
    {
        /// <summary>
        /// Datatype is String
        /// </summary>
        String,
        /// <summary>
        /// Datatype is integer
        /// </summary>
        Number,
        /// <summary>
        /// Datatype is a double
        /// </summary>
        Double,
        /// <summary>
        /// Datatype is DateTime
        /// </summary>
        DateTime
    };

    public struct SERVER_INFO_100
    {
        public int sv100_platform_id;
        public string sv100_name;
    } ; //SERVER_INFO_100
}
