/*
 * Holds what a database tab needs: table definitions for an item table and its class table, the
 * list of selectable options, and a shared select clause. The class table's name is the base name
 * with "Class" appended. The two-argument constructor also loads the options from a definitions
 * table, one option per row with that tab name, in TabIndex order.
 */
using System;
using System.Text;
using CWSystem2;
using System.Data;

namespace GarleLia {
    public class CWTabDatabaseDefinition {
        public CWTabTableDefinition Classes;
        public CWTabTableDefinition Items;

        public CWTabDropTreeOptionCollection options;
        /// <summary>
        /// No constructor here assigns these two collections, so they start null.
        /// </summary>
        public CWTabDropTreeDataCollection ClassCollection;
        public CWTabDropTreeDataCollection ItemCollection;

        /// <summary>
        /// Starts empty; none of the constructors set it.
        /// </summary>
        public string selectClause = "";

        public CWTabDatabaseDefinition() {
            Classes = new CWTabTableDefinition();
            Items = new CWTabTableDefinition();
            options = new CWTabDropTreeOptionCollection();
        }

        public CWTabDatabaseDefinition( string baseTableName ) {
            Classes = new CWTabTableDefinition( baseTableName + "Class" );
            Items = new CWTabTableDefinition( baseTableName );
            options = new CWTabDropTreeOptionCollection();
        }

        /// <summary>
        /// Case-insensitive match of "true" only: "1", "yes" or an empty string all give false, and
        /// a null argument throws on ToLower.
        /// </summary>
        public static bool StrToBool( string text ) {
            return text.ToLower() == "true";
        }

        public CWTabDatabaseDefinition ( string baseTableName, string defsTableName ) {
            Classes = new CWTabTableDefinition( baseTableName + "Class" );
            Items = new CWTabTableDefinition( baseTableName );
            options = new CWTabDropTreeOptionCollection();

            DataSet ds;

            // Quotes in the tab name are doubled so the name stays inside the SQL literal, and a
            // null name is matched as an empty one.
            ds = CWDatabase.GetDataSet("Select * FROM " + defsTableName + " WHERE TabName = '" + ( baseTableName ?? "" ).Replace( "'", "''" ) + "' ORDER BY TabIndex" );

            // A null data set leaves the options list empty.
            if ( ds != null ) {
                for ( int i = 0; i < ds.Tables[0].Rows.Count; i++ ) {
                    DataRow r = ds.Tables[0].Rows[i];

                    // Each column maps by position to the option's constructor; the six Active and
                    // Sort flag columns pass through StrToBool.
                    options.Add( new CWTabDropTreeOption( CWDatabase.GetString( r, "TabOptionText" ), 
                                                          CWDatabase.GetString( r, "TabWhereClause" ),
                                                          CWDatabase.GetString( r, "TabParam" ),
                                                          CWDatabase.GetString( r, "TabCondition" ),
                                                          CWDatabase.GetString( r, "TabValue" ),
                                                          CWDatabase.GetString( r, "TabHeadingText" ),
                                                          CWDatabase.GetString( r, "TabShowText" ),
                                                          CWDatabase.GetString( r, "TabGroupBy" ),
                                                          StrToBool( CWDatabase.GetString( r, "TabActiveOnly" ) ),
                                                          CWDatabase.GetString( r, "TabSortItemBy" ),
                                                          StrToBool( CWDatabase.GetString( r, "TabSortItemDesc" ) ),
                                                          StrToBool( CWDatabase.GetString( r, "TabSortItemNumeric" ) ),
                                                          CWDatabase.GetString( r, "TabSortGroupBy" ),
                                                          StrToBool( CWDatabase.GetString( r, "TabSortGroupDesc" ) ),
                                                          StrToBool( CWDatabase.GetString( r, "TabSortGroupNumeric" ) ) ) );
                }
            }
        }
    }
}
