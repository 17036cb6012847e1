/*
 * Holds one defined report line: whether it shows before the report, plus an untyped list of its
 * column data.
 */
using System.Collections;
using System.Windows.Forms;

using CWSystem2;

namespace GarleLia
{
    /// <summary>
    /// Class to hold a report definition
    /// for instance for a blank table (CWTableFrame = CWTBL,0,2,100,10,REPORT) an array of defined lines would be defined.
    /// 
    /// CWRP,0,0,*,10,R,,<report name>
    /// CWRD,0,0,20,10,R,,Customer
    /// CWRD,21,0,20,10,R,,<customer name>
    /// CWRD,40,0,20,10,R,,Date
    /// CWRD,60,0,20,10,R,,<todays date>
    /// CWRD,80,0,20,10,R,,Page
    /// CWRD,100,0,10,10,R,,<pageno>            
    /// 
    /// a list of CWReportDefinedLine's will be created for the above containing one primary key and a variable amount of data
    /// 
    /// </summary>
    public class CWReportDefinedLine
    {
        /// <summary>
        /// The default is always overwritten by the only constructor.
        /// </summary>
        public bool BeforeReport = true;

        /// <summary>
        /// Untyped list that starts empty; callers fill it and must cast the items they read back.
        /// </summary>
        public ArrayList arrColData = new ArrayList();

        public CWReportDefinedLine(bool ShowBeforeReport)
        {
            BeforeReport = ShowBeforeReport;
        }
    }
}
