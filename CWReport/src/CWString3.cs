namespace CWReport
{
	using System;
	using System.Collections;
	using System.Data;
	using CWSystem2;

	#region CWString3

	public class CWString3
	{
		public string CurrencySymbol="£";

		public CWString3(string CurrencySymbol)
		{
			this.CurrencySymbol=CurrencySymbol;
		}

		public string ParseText(string text)
		{
			return ParseText(text, null, null, null, null, null, null);
		}

		public string ParseText(string text, ArrayList arrSystemVariables)
		{
			return ParseText(text, arrSystemVariables, null, null, null, null, null);
		}

		public string ParseText(string text, ArrayList arrSystemVariables, ArrayList arrUserVariables)
		{
			return ParseText(text, arrSystemVariables, arrUserVariables, null, null, null, null);
		}

		public string ParseText(string text, ArrayList arrSystemVariables, ArrayList arrUserVariables, ArrayList arrColumnData)
		{
			return ParseText(text, arrSystemVariables, arrUserVariables, arrColumnData, null, null, null);
		}

		public string ParseText(string text, ArrayList arrSystemVariables, ArrayList arrUserVariables, ArrayList arrColumnData, ArrayList arrColumnNames)
		{
			return ParseText(text, arrSystemVariables, arrUserVariables, arrColumnData, arrColumnNames, null, null);
		}

		public string ParseText(string text, ArrayList arrSystemVariables, ArrayList arrUserVariables, ArrayList arrColumnData, ArrayList arrColumnNames, DataRow row)
		{
			return ParseText(text, arrSystemVariables, arrUserVariables, arrColumnData, arrColumnNames, row, null);
		}

		public string ParseText(string text, ArrayList arrSystemVariables, ArrayList arrUserVariables, ArrayList arrColumnData, ArrayList arrColumnNames, DataRow row, DataSet dataset)
		{
			string s0=text;

			// Replace header text codes
            s0=s0.Replace("<TODAY>", DateTime.Today.ToString("dd-MMM-yyyy"));
			s0=s0.Replace("<TODAYSQL>", "#"+DateTime.Today.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture)+"#");

			// Replace relative date codes
			bool stop=false;
			while(!stop)
			{
				int pos=s0.IndexOf("<RELDATE:");
				if(pos==-1) stop=true;
				else
				{
					int poscl=s0.IndexOf(">",pos);
					if(poscl==-1) stop=true;
					else
					{
						string period=s0.Substring(poscl-1,1).ToUpper();
						int num=CWString.StrToInt(s0.Substring(pos+9, poscl-pos-10));

						string s4=DateTime.Today.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture);
						if(period=="D") s4=DateTime.Today.AddDays(num).ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture);
						if(period=="W") s4=DateTime.Today.AddDays(7*num).ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture);
						if(period=="M") s4=DateTime.Today.AddMonths(num).ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture);
						if(period=="Y") s4=DateTime.Today.AddYears(num).ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture);

						string s3="";
						if(pos>0) s3=s0.Substring(0, pos);
						s3=s3+s4;
						if(poscl<s0.Length-1) s3=s3+s0.Substring(poscl+1);

						s0=s3;
					}
				}
			}

			s0=ParseFieldText(s0, row, dataset);

			if(arrSystemVariables!=null)
			{
				for(int i=0; i<arrSystemVariables.Count; i++)
				{
					string s=(string)arrSystemVariables[i];
					s=s.Replace("@=", "$$$CWEQUALS$$$");
					string[] sParts=s.Split('=');

					if(sParts.Length==2)
					{
						sParts[0]=sParts[0].Replace("$$$CWEQUALS$$$", "=");
						sParts[1]=sParts[1].Replace("$$$CWEQUALS$$$", "=");

						s0=s0.Replace(sParts[0], sParts[1]);
					}
				}
			}

			if(arrUserVariables!=null)
			{
				for(int i=0; i<arrUserVariables.Count; i++)
				{
					string s=(string)arrUserVariables[i];
					s=s.Replace("@=", "$$$CWEQUALS$$$");
					string[] sParts=s.Split('=');

					if(sParts.Length==2)
					{
						sParts[0]=sParts[0].Replace("$$$CWEQUALS$$$", "=");
						sParts[1]=sParts[1].Replace("$$$CWEQUALS$$$", "=");

						s0=s0.Replace(sParts[0], sParts[1]);
					}
				}
			}

			if(arrColumnData!=null)
			{
				for(int i=0; i<arrColumnData.Count; i++)
				{
					string s=(string)arrColumnData[i];
					s=s.Replace("'", "''");
					s0=s0.Replace("<COL#"+i.ToString()+">", s);

					if(arrColumnNames!=null && arrColumnNames.Count>i)
						s0=s0.Replace("<COL:"+(string)arrColumnNames[i]+">", s);
				}
			}

			s0=s0.Replace("@[", "$$$CWOPEN$$$");
			s0=s0.Replace("@]", "$$$CWCLOSE$$$");
			s0=ParseMetaCodes(s0);
			s0=s0.Replace("$$$CWOPEN$$$", "[");
			s0=s0.Replace("$$$CWCLOSE$$$", "]");

			return s0;
		}

		public string ParseMetaCodes(string text)
		{
            string s0=text;

			bool stop=false;
			while(!stop)
			{
				int open=s0.IndexOf("[");
				if(open==-1) stop=true;
				else
				{
					int close=open+1;
					int indent=1;
					while(indent>0 && close<s0.Length)
					{
						string s=s0.Substring(close, 1); 
						if(s=="[") indent++;
						if(s=="]") indent--;
						if(indent>0) close++;
					}

					if(indent>0) stop=true;
					else
					{
                        // Resolve any meta codes that are nested within this meta code
						string s1=s0.Substring(open+1, close-open-1);
						s1=ParseMetaCodes(s1);

						s1=s1.Replace("@:", "$$$CWCOLON$$$");
						string[] sParts=s1.Split(':');

						sParts[0]=sParts[0].ToUpper();

						for(int i=1; i<sParts.Length; i++) sParts[i]=sParts[i].Replace("$$$CWCOLON$$$", ":");
						string replace="";

                        // These are the library variable tags
						if(sParts[0]=="EVAL")
						{
							if(sParts.Length==2)
							{
								double d=CWNumeric.RoundOff(this.ParseNumber(sParts[1]));
								replace=d.ToString();
							}
							else replace="#ERROR#";
						}

						if(sParts[0]=="SQL" && sParts.Length==2) replace=CWDatabase.GetSingleString(sParts[1]);

                        if(sParts[0]=="FORMAT")
						{
							if(sParts.Length==3) replace=this.FormatText(sParts[2],sParts[1]);
							else replace="#ERROR#";
						}

						string s3="";
						if(open>0) s3=s0.Substring(0, open);
						s3=s3+replace;
						if(close<s0.Length-1) s3=s3+s0.Substring(close+1);
						s0=s3;
					}
				}
			}
			return s0;
		}

		/* Method: ParseFieldText
		 * Description: This converts {format:field} codes into the relevant data
		 * Sample format codes:
		 * {N:field}		Displays the number as an integer
		 * {C:field}		Displays the number with a currency symbol
		 * {D:field}		Displays the date in dd-MMM-yyyy format
		 */
		public string ParseFieldText(string text, DataRow row)
		{
			return this.ParseFieldText(text, row, null);
		}

		public string ParseFieldText(string text, DataSet dataset)
		{
			return this.ParseFieldText(text, null, dataset);
		}

		public string ParseFieldText(string text, DataRow row, DataSet ds)
		{
			bool stop=false;
			if(row==null && ds==null) return text;

			string s0=text;
			while(!stop)
			{
				int open=s0.IndexOf("{");
				if(open==-1) stop=true;
				else
				{
					int close=s0.IndexOf("}", open);
					if(close==-1) stop=true;
					else
					{
                        // Pull out the code between the brackets
						string sCode=s0.Substring(open+1, close-open-1);

						string replace=this.GetFormattedField(row, ds, sCode);

                        // Construct the replacement code
						string s3="";
						if(open>0) s3=s0.Substring(0, open);
						s3=s3+replace;
						if(close<s0.Length-1) s3=s3+s0.Substring(close+1);

                        // Store the new string for the loop
						s0=s3;
					}
				}
			}
			return s0;
		}

		/* Method: ParseFieldText
		 * Description: Identical to previous method but uses simple varname=value arrays rather than data records.
		 * Used for SavedList reports.
		 * Sample format codes:
		 * {N:field}		Displays the number as an integer
		 * {C:field}		Displays the number with a currency symbol
		 * {F:field}		Displays the number with a thousand comma every 3 digits and 2 decimals
		 * {D:field}		Displays the date in dd-MMM-yyyy format
		 */
		public string ParseFieldText(string text, ArrayList arrValues)
		{
			bool stop=false;
			if(arrValues==null) return text;

			string s0=text;
			while(!stop)
			{
				int open=s0.IndexOf("{");
				if(open==-1) stop=true;
				else
				{
					int close=s0.IndexOf("}", open);
					if(close==-1) stop=true;
					else
					{
                        // Pull out the code between the brackets
						string sCode=s0.Substring(open+1, close-open-1);

						string replace=this.GetFormattedField(arrValues, sCode);

                        // Construct the replacement code
						string s3="";
						if(open>0) s3=s0.Substring(0, open);
						s3=s3+replace;
						if(close<s0.Length-1) s3=s3+s0.Substring(close+1);

                        // Store the new string for the loop
						s0=s3;
					}
				}
			}
			return s0;
		}

        // Function to format a string, e.g. FormatText("123", "N") returns "123"
        // e.g. FormatText("123", "C") returns "£ 123.00"
		public string FormatText(string text, string format)
		{
            // Do not format
			if(format=="")
			{
				format="T";
			}

			bool negative=false;
			if(format.Substring(0,1)=="-" && format.Length>1)
			{
				negative=true;
				format=format.Substring(1);
			}

			string s_format=format.Substring(0,1);


			if(format.Length==1)
			{
				// Integer
				if(s_format=="N")
				{
					int i=CWString.StrToInt(text);
					if(negative) i=0-i;
					return i.ToString();
				}

				// Format currency, negative format is -0.00
				if(s_format=="C" || s_format=="R")
				{
					double d=CWString.StrToDouble(text);
					if(negative) d=0-d;
					if(s_format=="C" || d>=0) return string.Format("{0} {1:#,###,##0.00}", this.CurrencySymbol, d);
					else return "<FONT COLOR=\"Red\">"+string.Format("{0} {1:#,###,##0.00}", this.CurrencySymbol, d)+"</FONT>";
				}

				// Format currency, negative format is ( 0.00)
				if(s_format=="A")
				{
					double d=CWString.StrToDouble(text);
					if(negative) d=0-d;
					if(d<0)
					{
						d=0-d;
						return "("+string.Format("{0} {1:#,###,##0.00}", this.CurrencySymbol, d)+")";
					}
					else return string.Format("{0} {1:#,###,##0.00}", this.CurrencySymbol, d)+" ";
				}

				// Format as a date
				if(s_format=="D")
				{
					DateTime dt=CWString.StrToDate(text);
					if(dt==CWDateTime.UnassignedDate) return "";
					return dt.ToString("dd-MMM-yyyy");
				}

				// Format as a blanking string
				if(s_format=="B")
				{
					if(text.Trim()=="") return "(blank)";
                    else return text;
				}
			}
			else
			{
				string s_parameter=format.Substring(1);

				// Integer
				if(s_format=="N")
				{
					int i=CWString.StrToInt(text);
					if(negative) i=0-i;
					return i.ToString(s_parameter);
				}

				// Format currency, negative format is -0.00
				if(s_format=="C" || s_format=="R")
				{
					double d=CWString.StrToDouble(text);
					if(negative) d=0-d;
                    if(s_format=="C" || d>=0) return d.ToString(s_parameter);
					else return "<FONT COLOR=\"Red\">"+d.ToString(s_parameter)+"</FONT>";
				}

				// Format currency, negative format is ( 0.00)
				if(s_format=="A")
				{
					double d=CWString.StrToDouble(text);
					if(negative) d=0-d;
					if(d<0)
					{
						d=0-d;
						return "("+d.ToString(s_parameter)+")";
					}
					else return d.ToString(s_parameter)+" ";
				}

				// Format as a date
				if(s_format=="D")
				{
					DateTime dt=CWString.StrToDate(text);
					if(dt==CWDateTime.UnassignedDate) return "";
					return dt.ToString(s_parameter);
				}

				// Format as a blanking string
				if(s_format=="B")
				{
					if(text.Trim()=="") return "(blank)";
                    else return text;
				}
			}

			return text;
		}

		/*
		 * Method: ParseNumber
		 * Description: This takes a formula of numbers in text format and calculates the result
		 * Example: ParseNumber("1 + 3 * 5") returns 16
		 */
		public double ParseNumber(string evaltext)
		{
			string s2=this.ParseNumber(evaltext, true);
			s2=s2.Replace("m","-");
			return CWString.StrToDouble(s2);
		}

		public string ParseNumber(string evaltext, bool dummy)
		{
            // The result
			string text=evaltext.Replace(" ", "");
			text=text.Replace("£", "");
			text=text.Replace("$", "");

			text=text.Replace("+-", "-");
			text=text.Replace("--", "+");
			text=text.Replace("*-", "*m");
			text=text.Replace("/-", "/m");

			bool stop=false;
			while(!stop)
			{
				int open=text.IndexOf("(");
				if(open==-1) stop=true;
				else
				{
					int indent=1;
					int close=open+1;
					while(indent>0)
					{
                        // Formula not well formed
						if(close>=text.Length) return "0";
                        
						string chtest=text.Substring(close,1);
						if(chtest=="(") indent++;
						if(chtest==")") indent--;
						close++;
					}

                    // Pull out the result of the bracketed code & parse into a number
					string result=this.ParseNumber(text.Substring(open+1, close-open-2), true);
                    // Construct the new string code
					string sRep="";
					if(open>0) sRep=text.Substring(0, open);
					sRep=sRep+result.ToString();
					if(close<text.Length) sRep=sRep+text.Substring(close);
					text=sRep;
				}
			}

			stop=false;
			while(!stop)
			{
				int pos=text.IndexOfAny(new char[] {'*','/'});
				if(pos==-1) stop=true;
				else
				{
					int oppos1=pos;
					int oppos2=pos;
					double sleft=this.GetLeftOperand(text, ref oppos1);
					double sright=this.GetRightOperand(text, ref oppos2);
                    
					double result=(text[pos]=='*') ? sleft*sright : ((sright!=0) ? sleft/sright : 0);
					string sRep="";
					if(oppos1>-1) sRep=text.Substring(0, oppos1+1);
					sRep=sRep+result.ToString().Replace("-","m");
					if(oppos2<text.Length) sRep=sRep+text.Substring(oppos2);
					text=sRep;
				}
			}

			stop=false;
			while(!stop)
			{
				int pos=text.IndexOfAny(new char[] {'+','-'});
				if(pos==-1) stop=true;
				else
				{
					int oppos1=pos;
					int oppos2=pos;
					double sleft=this.GetLeftOperand(text, ref oppos1);
					double sright=this.GetRightOperand(text, ref oppos2);
					
					double result=(text[pos]=='+') ? sleft+sright : sleft-sright;
					string sRep="";
					if(oppos1>-1) sRep=text.Substring(0, oppos1+1);
					sRep=sRep+result.ToString().Replace("-","m");
					if(oppos2<text.Length) sRep=sRep+text.Substring(oppos2);
					text=sRep;
				}
			}

			return text;
		}

		private double GetLeftOperand(string evaltext, ref int oppos)
		{
            // the result
			string s1="";

            // Move onto last char
			oppos=oppos-1;
			bool stop=false;
			while(!stop && oppos>-1)
			{
                // The character that the pointer corresponds to
				string ch=evaltext.Substring(oppos,1);
                // An operator has been encountered
				if(ch=="*") stop=true;
				if(ch=="+") stop=true;
				if(ch=="-") stop=true;
				if(ch=="/") stop=true;
                // Skip operators and separator characters
                bool backok=false;
                if(stop) backok=true;
                if(ch==",") backok=true;
				if(ch=="£") backok=true;
				if(ch=="$") backok=true;
				if(ch=="m") ch="-";

                // If the character is part of the number then add it on to the number string
				if(!backok) s1=ch+s1;
				if(!stop) oppos=oppos-1;
			}

			return CWString.StrToDouble(s1);
		}

		private double GetRightOperand(string evaltext, ref int oppos)
		{
            // The result
			string s1="";

            // Move on to the next character
			oppos=oppos+1;
			bool stop=false;
			while(!stop && oppos<evaltext.Length)
			{
                // The character that the pointer corresponds to
				string ch=evaltext.Substring(oppos,1);
                // An operator has been encountered
				if(ch=="*") stop=true;
				if(ch=="+") stop=true;
				if(ch=="-") stop=true;
				if(ch=="/") stop=true;
                // Skip operators and separator characters
                bool backok=false;
				if(stop) backok=true;
                if(ch==",") backok=true;
				if(ch=="£") backok=true;
				if(ch=="m") ch="-";

                // if the character is part of the number then add it on to the result string
                if(!backok) s1=s1+ch;
				if(!stop) oppos=oppos+1;
			}

			return CWString.StrToDouble(s1);
		}

		/* Function: GetFormattedField
		 * Description: Retrieves the raw value of a table field, optionally as an integer,
		 * in currency format or as a date.  Without a row the field is summed over the dataset.
		 * Formats: N - Integer
		 * C - Currency
		 * D - Date
		 * -x - Return a negative
		 * 
		 * Examples
         * {N:Total} returns "123"
         * {C:Total} returns "£ 123"
         * {D:Total} returns "19-Dec-2002"
         * {-C:Total} returns "£ -123"
		 */
		
		private string GetFormattedField(DataRow row, DataSet dataset, string fieldname)
		{
			if(fieldname.Length<2) return "";

			// field and format
			string[] fNames=fieldname.Split(':');			
			if(fNames.Length!=2) return "#ERROR#";
			if(fNames[0]=="") return "#ERROR#";
			if(fNames[1]=="") return "#ERROR#";

			// is negative flagged
			bool negative=false;
			if(fNames[0].Substring(0,1)=="-")
			{
				if(fNames[0].Length<2) return "#ERROR#";
				negative=true;
				fNames[0]=fNames[0].Substring(1);
			}

			// value from the row, or the total over the dataset
			string s;
			if(row!=null) s=CWDatabase.GetString(row, fNames[1]);
			else
			{
				double d=0;
				for(int i=0; i<dataset.Tables[0].Rows.Count; i++) d=d+CWDatabase.GetDouble(dataset.Tables[0].Rows[i], fNames[1]);
				s=d.ToString();
			}

			string f=fNames[0].Substring(0, 1);
			if(fNames[0].Length==1)
			{
				if(f=="N")
				{
					int i=CWString.StrToInt(s);
					if(negative) i=0-i;
					return i.ToString();
				}
				if(f=="C")
				{
					double d=CWString.StrToDouble(s);
					if(negative) d=0-d;
					return string.Format("{0} {1:#,###,##0}", this.CurrencySymbol, d);
				}
				if(f=="D")
				{
					DateTime dt=CWString.StrToDate(s);
					return dt.ToString("dd-MMM-yyyy");
				}
			}
			else
			{
				string sul=fNames[0].Substring(1);
				if(f=="N")
				{
					int i=CWString.StrToInt(s);
					if(negative) i=0-i;
					return i.ToString(sul);
				}
				if(f=="C")
				{
					double d=CWString.StrToDouble(s);
					if(negative) d=0-d;
					return d.ToString(sul);
				}
				if(f=="D")
				{
					DateTime dt=CWString.StrToDate(s);
					return dt.ToString(sul);
				}
			}

			return s;
		}

		/* Function: GetFormattedField
		 * Description: Identical to previous function but uses simple varname=value array
		 * rather than data records.  Used for SavedList reports.
		 * Examples
         * {N:Total} returns "123"
         * {C:Total} returns "£ 123"
         * {F:Total} returns "123.45"
         * {D:Total} returns "19-Dec-2002"
         * {-C:Total} returns "£ -123"
		 */

		private string GetFormattedField(ArrayList arrValues, string fieldname)
		{
			if(fieldname.Length<2) return "";

			// field and format
			string[] fNames=fieldname.Split(':');
			if(fNames.Length!=2) return CWString.ParseText(fieldname, arrValues);
			if(fNames[0]=="") return "#ERROR#";
			if(fNames[1]=="") return "#ERROR#";

			// is negative flagged
			bool negative=false;
			if(fNames[0].Substring(0,1)=="-")
			{
				if(fNames[0].Length<2) return "#ERROR#";
				negative=true;
				fNames[0]=fNames[0].Substring(1);
			}

			string s=fieldname;
			for(int i=0; i<arrValues.Count; i++)
			{
                string sVarVal=arrValues[i].ToString();
                int pos=sVarVal.IndexOf("=");
                if(pos>0 && sVarVal.Substring(0, pos)==fNames[1])
                {
					if(pos<sVarVal.Length-1) s=sVarVal.Substring(pos+1);
					else s="";

					i=arrValues.Count;
                }
			}

			string f=fNames[0].Substring(0, 1);
			if(fNames[0].Length==1)
			{
				if(f=="N")
				{
					int i=CWString.StrToInt(s);
					if(negative) i=0-i;
					return i.ToString();
				}
				if(f=="C")
				{
					double d=CWString.StrToDouble(s);
					if(negative) d=0-d;
					return string.Format("{0} {1:#,###,##0}", this.CurrencySymbol, d);
				}
				if(f=="F")
				{
					double d=CWString.StrToDouble(s);
					if(negative) d=0-d;
					return string.Format("{0:#,##0.00}", d);
				}
				if(f=="D")
				{
					DateTime dt=CWString.StrToDate(s);
					return dt.ToString("dd-MMM-yyyy");
				}
			}
			else
			{
				string sul=fNames[0].Substring(1);
				if(f=="N")
				{
					int i=CWString.StrToInt(s);
					if(negative) i=0-i;
					return i.ToString(sul);
				}
				if(f=="C")
				{
					double d=CWString.StrToDouble(s);
					if(negative) d=0-d;
					return d.ToString(sul);
				}
				if(f=="F")
				{
					double d=CWString.StrToDouble(s);
					if(negative) d=0-d;
					return d.ToString(sul);
				}
				if(f=="D")
				{
					DateTime dt=CWString.StrToDate(s);
					return dt.ToString(sul);
				}
			}

			return s;
		}
	}

	#endregion
}
