/*
 * Provides static text helpers: template expansion, a small arithmetic evaluator, condition tests,
 * display formatting, fuzzy name matching, lenient number and date parsing, and quoted-printable
 * and Base64 encoding. Templates pass through ParseText, which replaces date tags, dataset fields,
 * variables and column values in turn, then hands bracketed metacodes to ParseMetaCodes.
 * ParseMetaCodes evaluates EVAL through ParseNumber and FORMAT through FormatText.
 * ParseConditional runs ParseText and then compares the two sides of an operator, mostly through
 * ParseNumber. The class has no fields, so calls share no state within it.
 */
using System;

using System.Data;

using System.Windows.Forms;

using System.Collections;

using System.Security.Cryptography;

// CWString/CWString

//This class holds various handy string relating functions

namespace CWSystem2 {
	public class CWString {
	
		public CWString() {
		}
		
		/// <summary>
		/// Returns the last space-separated word. If the word before it is DE, LE or VAN in any
		/// case, both words are returned, so "A B van C" gives "van C".
		/// </summary>
		public static string GetSurname(string fullname) {
		
			string gname=fullname;
			string[] split;
			bool bRes;
			string lastbit;
			
			// Splitting on single spaces keeps empty parts, so a trailing space makes the last
			// part empty and the result "".
			split=gname.Split(' ');
		
			if(split.Length>1) {
			
				// Find honorific such as "von" or "de" or "le" or "van".
			
				bRes=false;
			
				lastbit=split[split.Length-2].ToUpper();
			
				if(lastbit=="DE") bRes=true;
				if(lastbit=="LE") bRes=true;
				if(lastbit=="VAN") bRes=true;

				if(bRes) return(split[split.Length-2] + " " + split[split.Length-1]);
			
			}
		
			return(split[split.Length-1]);
		}
		
		/// <summary>
		/// Each entry is read as "name=value" and the name must match exactly, case included. The
		/// first matching entry wins, and entries without '=' are skipped.
		/// </summary>
		public static string FindParameter(string[] param_list, string param_name) {
		int count;
		string param;
		string[] split;
		string res;
		int i;
		
			for(count=0;count<param_list.Length;count++) {
				param=param_list[count];
				split=param.Split('=');
				if(split.Length>1 && param_name==split[0]) {
					res="";
					// The value is rebuilt from every part after the first '=', so "url=a=b"
					// yields "a=b".
					for(i=1;i<split.Length;i++) {
						if(i>1) res += "=";
						res += split[i];
					}
					return(res);
				}
			}
			
			// A missing name and a present but empty value both return "".
			return("");
		}
		
		/// <summary>
		/// Same lookup as the array overload; each element is cast to string before splitting.
		/// </summary>
		public static string FindParameter(ArrayList param_list, string param_name) {
		int count;
		string param;
		string[] split;
		string res;
		int i;
		
			for(count=0;count<param_list.Count;count++) {
				param=(string)param_list[count];
				split=param.Split('=');
				if(split.Length>1 && param_name==split[0]) {
					res="";
					for(i=1;i<split.Length;i++) {
						if(i>1) res += "=";
						res += split[i];
					}
					return(res);
				}
			}
			
			return("");
		}
		
		/// <summary>
		/// Evaluates the expression as text, where a leading 'm' marks a negative result. Example:
		/// "2*-3" becomes "2*m3", the multiply gives -6, stored as "m6", and this line turns that
		/// back into -6.
		/// </summary>
		public static double ParseNumber(string evaltext) {
			string resstr;
			
			resstr=ParseNumber(evaltext,true);
			
			// use "m" in the string to indicate a minus

			resstr=resstr.Replace("m","-");

			return(StrToDouble(resstr));
		}
		
		/// <summary>
		/// Each shorter overload passes null for the missing arguments, and a null argument skips
		/// that substitution stage in the full version.
		/// </summary>
		public static string	ParseText(string text) {
			return(ParseText(text,null,null,null,null,null,null));
		}
		
		public static string	ParseText(string text, ArrayList arrSystemVariables) {
			return(ParseText(text,arrSystemVariables,null,null,null,null,null));
		}
		
		public static string	ParseText(string text, ArrayList arrSystemVariables, ArrayList arrUserVariables) {
			return(ParseText(text,arrSystemVariables,arrUserVariables,null,null,null,null));
		}
		
		public static string	ParseText(string text, ArrayList arrSystemVariables, ArrayList arrUserVariables, ArrayList arrColumnData) {
			return(ParseText(text,arrSystemVariables,arrUserVariables,arrColumnData,null,null,null));
		}
		
		public static string	ParseText(string text, ArrayList arrSystemVariables, ArrayList arrUserVariables, ArrayList arrColumnData, ArrayList arrColumnNames) {
			return(ParseText(text,arrSystemVariables,arrUserVariables,arrColumnData,arrColumnNames,null,null));
		}
		
		public static string	ParseText(string text, ArrayList arrSystemVariables, ArrayList arrUserVariables, ArrayList arrColumnData, ArrayList arrColumnNames, DataRow row) {
			return(ParseText(text,arrSystemVariables,arrUserVariables,arrColumnData,arrColumnNames,row,null));
		}
		
		/// <summary>
		/// Stages run in a fixed order: today tags, relative dates, dataset fields, system
		/// variables, user variables, column values, then metacodes. A later stage sees the output
		/// of every earlier one, so a variable value may itself contain column tags or metacodes.
		/// </summary>
		public static string	ParseText(
			string text,  
			ArrayList arrSystemVariables, 
			ArrayList arrUserVariables, 
			ArrayList arrColumnData,
			ArrayList arrColumnNames,
			DataRow row,
			DataSet dataset) {
			
			string output=text;

			// <TODAY> uses the current culture's month names. <TODAYSQL> always uses invariant
			// MM/dd/yyyy wrapped in '#'.
			output=output.Replace("<TODAY>", DateTime.Today.ToString("dd-MMM-yyyy"));
			output=output.Replace("<TODAYSQL>", "#" + DateTime.Today.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture) + "#");
			
			// Resolve relative date tags <RELDATE:1D> <RELDATE:2W> <RELDATE:-1M> <RELDATE:3Y>

			bool finished=false;
			int pos0;
			int pos1;
			string rd;
			int rel;
			string date;
			string bef;

			// Each pass replaces the first tag found, so the loop ends once no "<RELDATE:" remains
			// or one has no closing '>' after it.
			while(!finished) {
				pos0=output.IndexOf("<RELDATE:");
			
				if(pos0==-1) {
					finished=true;
				} else {
					pos1=output.IndexOf(">",pos0);
					if(pos1==-1) {
						finished=true;
					} else {
						// The unit is the character just before '>' and the count lies between the
						// nine-character prefix and the unit. For "<RELDATE:-1M>" at position 0,
						// '>' is at 12, so the count is the substring from 9 of length 2, "-1".
						rd=output.Substring(pos1-1,1).ToUpper();
						rel=StrToInt(output.Substring(pos0+9,pos1-pos0-10));
					
						// An unrecognised unit letter leaves today's date unchanged.
						date=DateTime.Today.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture);
						
						if(rd=="D") {
							date=DateTime.Today.AddDays(rel).ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture);
						}
						if(rd=="W") {
							date=DateTime.Today.AddDays(7*rel).ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture);
						}
						if(rd=="M") {
							date=DateTime.Today.AddMonths(rel).ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture);
						}
						if(rd=="Y") {
							date=DateTime.Today.AddYears(rel).ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture);
						}
					
						// Rebuilds the text as the part before the tag, the date, and the part
						// after '>'.
						bef="";
						if(pos0>0) {
							bef=output.Substring(0,pos0);
						}
						bef += date;
						if(pos1<output.Length-1) {
							bef += output.Substring(pos1+1);
						}

						output=bef;
					}
				}
			}
			
			// Parse fields from a dataset.

			output=CWDatabase.ParseFieldText(output,row,dataset);
			
			// Entries are "name=value" with plain text replacement of every occurrence of name.
			// The list order matters, because a later entry can match text produced by an earlier
			// one.
			if(arrSystemVariables!=null) {
				for(int i=0;i<arrSystemVariables.Count;i++) {
					string str=(string)arrSystemVariables[i];
					// "@=" stands for a literal '=' in a name or value. It is swapped for a marker
					// before splitting and restored afterwards.
					str=str.Replace("@=","$$$CWEQUALS$$$");
					string[] split=str.Split('=');
					// Entries with no unescaped '=', or with more than one, are ignored.
					if(split.Length==2) {
						split[0]=split[0].Replace("$$$CWEQUALS$$$","=");
						split[1]=split[1].Replace("$$$CWEQUALS$$$","=");
						output=output.Replace(split[0],split[1]);
					}
				}
			}
			
			// User variables are applied after system variables, so names appearing inside system
			// variable values are replaced as well.
			if(arrUserVariables!=null) {
				for(int i=0;i<arrUserVariables.Count;i++) {
					string str=(string)arrUserVariables[i];
					str=str.Replace("@=","$$$CWEQUALS$$$");
					string[] split=str.Split('=');
					if(split.Length==2) {
						split[0]=split[0].Replace("$$$CWEQUALS$$$","=");
						split[1]=split[1].Replace("$$$CWEQUALS$$$","=");
						output=output.Replace(split[0],split[1]);
					}
				}
			}
			
			// Column values fill <COL#n>, where n is the zero-based index. They fill <COL:name>
			// only when a name exists at that index.
			if(arrColumnData!=null) {
				for(int i=0;i<arrColumnData.Count;i++) {
					string str=(string)arrColumnData[i];
					// Single quotes are doubled before substitution, so the values fit inside
					// single-quoted SQL literals.
					str=str.Replace("'","''");
					output=output.Replace("<COL#"+i.ToString()+">",str);
					if(arrColumnNames!=null && arrColumnNames.Count>i) {
						output=output.Replace("<COL:"+(string)arrColumnNames[i]+">",str);
					}
				}
			}
		
			// "@[" and "@]" are hidden from ParseMetaCodes and restored as plain brackets
			// afterwards, so they appear literally in the output.
			output=output.Replace("@[","$$$CWOPEN$$$");
			output=output.Replace("@]","$$$CWCLOSE$$$");
			
			output=ParseMetaCodes(output);
			
			// Sort out escaped codes 
			
			output=output.Replace("$$$CWOPEN$$$","[");
			output=output.Replace("$$$CWCLOSE$$$","]");
			
			return(output);
		}
		
		/// <summary>
		/// Returns whether a "left operator right" expression holds after template expansion.
		/// Example: "{COUNT} &gt;= 5" compares the row count of the first table with 5.
		/// </summary>
		public static bool ParseConditional(string text, DataSet ds, DataRow row, ArrayList arrVariables) {
		int i;
		string bef;
		string aft;
		bool aftmode;
		string curchar;
		string condition;
		bool ret;
	
			// An empty condition always counts as true.
			if(text=="") return(true);
			
			// The variable list is applied as system variables, together with the row; no dataset
			// is passed here.
			text=ParseText(text,arrVariables,null,null,null,row);

			bef="";
			aft="";
			condition="";
			aftmode=false;
			
			// Every '=', '<', '>' or '!' anywhere in the text joins the operator, and the
			// characters after the first of them form the right side. So "a=b>c" yields operator
			// "=>", which matches no case and returns false.
			for(i=0;i<text.Length;i++) {
				curchar=text.Substring(i,1);
				if(curchar=="=" || curchar=="<" || curchar==">" || curchar=="!") {
					aftmode=true;
					condition += curchar;
				} else {
					if(aftmode) {
						aft += curchar;
					} else {
						bef += curchar;
					}
				}
			}
			
			// {COUNT} is replaced only once splitting is done; it needs ds to hold at least one
			// table.
			if(ds!=null) {
				bef = bef.Replace("{COUNT}",ds.Tables[0].Rows.Count.ToString());
				aft = aft.Replace("{COUNT}",ds.Tables[0].Rows.Count.ToString());
			}
			
			bef=bef.Trim();
			aft=aft.Trim();
		
			ret=false;
			
			// With no operator at all, the condition is true.
			if(condition=="") ret=true;
			
			// These operators compare the sides as evaluated numbers, so non-numeric text counts
			// as 0. Any operator combination not listed leaves the result false.
			if(condition==">") {
				if(ParseNumber(bef)>ParseNumber(aft)) ret=true;
			}
			if(condition==">=") {
				if(ParseNumber(bef)>=ParseNumber(aft)) ret=true;
			}
			if(condition=="<") {
				if(ParseNumber(bef)<ParseNumber(aft)) ret=true;
			}
			if(condition=="<=") {
				if(ParseNumber(bef)<=ParseNumber(aft)) ret=true;
			}
			if(condition=="=") {
				if(ParseNumber(bef)==ParseNumber(aft)) ret=true;
			}
			if(condition=="!=") {
				if(ParseNumber(bef)!=ParseNumber(aft)) ret=true;
			}
			// "==" and "!==" compare the trimmed sides as exact, case-sensitive strings.
			if(condition=="==") {
				if(bef==aft) ret=true;
			}
			if(condition=="!==") {
				if(bef!=aft) ret=true;
			}
						
			return(ret);
		}
		
		/// <summary>
		/// The first letter of format picks the kind: N integer, C currency, R currency shown red
		/// in an HTML font tag when negative, A accounting with parentheses, D date, B blank
		/// marker. Any further characters are a .NET format string.
		/// </summary>
		public static string FormatText(string text, string format) {
		int n;
		double d;
		string sub;
		bool OverrideNeg;
		
			// "T" matches no kind, so an empty format returns the text unchanged.
			if(format=="") format="T";
			
			OverrideNeg=false;
			
			// A leading '-' negates the value before formatting. A lone "-" is kept as the format
			// and, matching no kind, returns the text as is.
			if(format.Substring(0,1)=="-" && format.Length>1) {
				OverrideNeg=true;
				format=format.Substring(1);
			}
		
			sub=format.Substring(0,1);
			
			// Currency uses the current culture's "C" pattern, and dates use dd-MMM-yyyy.
			if(format.Length==1) { // Standard format
			
				if(sub=="N") {
					n=StrToInt(text);
					if(OverrideNeg) n=-n;
					return(n.ToString());
				}

				if(sub=="C" || sub=="R") {
					d=StrToDouble(text);
					if(OverrideNeg) d=-d;
					// "C" always formats plainly; "R" does so only for values of zero or more.
					if(sub=="C" || d>=0.0d) return(String.Format("{0:C}",d));
					return("<FONT COLOR=\"Red\">" + String.Format("{0:C}",d) + "</FONT>");
				}

				if(sub=="A") {
					d=StrToDouble(text);
					if(OverrideNeg) d=-d;
					// Negative values are made positive and wrapped in parentheses. Positive
					// values get a trailing space, so both forms end one character after the
					// digits.
					if(d<0) {
						d=-d;
						return("(" + String.Format("{0:C}",d) + ")");
					}
					else return(String.Format("{0:C}",d) + " ");
				}

				if(sub=="D") {
					DateTime td = CWString.StrToDate(text);
					// Text that Convert.ToDateTime cannot parse gives UnassignedDate, which is
					// shown as "".
					if(td==CWDateTime.UnassignedDate) return("");
					return(td.ToString("dd-MMM-yyyy"));
				}

				if(sub=="B") {
					// Empty or whitespace-only text is shown as "(blank)"; anything else is
					// returned untouched.
					if(text.Trim()=="") return("(blank)");
					return(text);
				}

			} else {
			
				// Example: format "N000" with text "7" gives 7.ToString("000"), which is "007".
				string subformat=format.Substring(1);
			
				if(sub=="N") {
					n=StrToInt(text);
					if(OverrideNeg) n=-n;
					return(n.ToString(subformat));
				}

				if(sub=="C" || sub=="R") {
					d=StrToDouble(text);
					if(OverrideNeg) d=-d;
					if(sub=="C" || d>=0.0d) return(d.ToString(subformat));
					return("<FONT COLOR=\"Red\">" + d.ToString(subformat) + "</FONT>");
				}

				if(sub=="A") {
					d=StrToDouble(text);
					if(OverrideNeg) d=-d;
					if(d<0) {
						d=-d;
						return("(" + d.ToString(subformat) + ")");
					}
					else return(d.ToString(subformat) + " ");
				}

				if(sub=="D") {
					DateTime td = CWString.StrToDate(text);
					if(td==CWDateTime.UnassignedDate) return("");
					return(td.ToString(subformat));
				}

				if(sub=="B") {
					if(text.Trim()=="") return("(blank)");
					return(text);
				}

			}
			
			// Unknown kind letters fall through and return the text unchanged.
			return(text);
		}
		
		// Metacodes are used to perform tasks such as evaluating an expression or formatting numbers.
		private static string ParseMetaCodes(string text) {
		
		int pop;				// Open brace position
		int ocount;			//In count
		int curr;				// Current position at n+1
		string curchar;		// the current character being examined
		int pcp;				// Closing brace position
		string bef;
		string res;
		string[] split;
		int index;
		string output;
		
		string result=text;
		
		bool done=false;
		// Always handles the first '[' in the current text and splices in its result, then
		// searches again from the start until no '[' remains.
		while(!done) {
		
			// Find the first opening brace

			pop=result.IndexOf("[");
	
			if(pop==-1) {
				done=true;
			} else {
	
				// There is a metacode
			
				curr=pop+1;
				ocount=1;
				// Counts nesting depth until it returns to zero, so curr stops on the ']' that
				// matches the opening one.
				while(ocount>0 && curr<result.Length) {
					curchar=result.Substring(curr,1);
					if(curchar=="[") ocount++;
					if(curchar=="]") ocount--;
					if(ocount>0) curr++;
				}
				
				// An unclosed '[' ends processing and leaves the rest of the text as it is.
				if(ocount>0) {	// No end
					
					done=true;
					
				} else {
				
					pcp=curr;

					res=result.Substring(pop+1,pcp-pop-1);
					
					// Inner codes are evaluated first. "[FORMAT:N000:[EVAL:2*3]]" becomes
					// "FORMAT:N000:6", and then FormatText gives "006".
					res=ParseMetaCodes(res);
					
					// "@:" protects a literal colon in an argument from the split below.
					res=res.Replace("@:","$$$CWCOLON$$$");
					
					split=res.Split(':');
					
					split[0]=split[0].ToUpper();
					
					for(index=1;index<split.Length;index++) {
						split[index]=split[index].Replace("$$$CWCOLON$$$",":");
					}
					
					// An unknown keyword is replaced by an empty string.
					output="";
					
					// EVAL takes exactly one argument, so any colon in the expression must be
					// written as "@:". Otherwise "#ERROR#" is output.
					if(split[0]=="EVAL") {
						if(split.Length==2) {
							output=CWNumeric.RoundOff(ParseNumber(split[1])).ToString();
						} else {
							output="#ERROR#";
						}
					}
					
					// The single argument is passed to CWDatabase.GetSingleString; any other
					// argument count yields "".
					if(split[0]=="SQL") {
						if(split.Length==2) {
							output=CWDatabase.GetSingleString(split[1]);
						}
					}
					
					if(split[0]=="FORMAT") {
						if(split.Length==3) {
							// The format comes first and the value second, the reverse of
							// FormatText's parameter order.
							output=FormatText(split[2],split[1]);
						} else {
							output="#ERROR#";
						}
					}
					
					// Replace meta code with result

					bef="";
					// Splices the output in place of the whole bracketed code, brackets included.
					if(pop>0) {
						bef=result.Substring(0,pop);
					}
					bef += output;
					if(pcp<result.Length-1) {
						bef += result.Substring(pcp+1);
					}

					result=bef;

				}
			
			}
			
		}
		
		return(result);
		
		}
		
		/// <summary>
		/// Evaluates + - * / and parentheses on the text and returns the result as text, with 'm'
		/// in place of a minus sign. Multiplication and division are done left to right before
		/// addition and subtraction.
		/// </summary>
		public static string ParseNumber(string evaltext, bool Dummy) {
		string curchar;
		string cleantext;
		string command;
		string val;
		string result;
		
		// void these chars

			string result1=evaltext.Replace(" ","");
			// Spaces and currency signs are removed first, so "£ 1 + 2" is read as "1+2".
			result1=result1.Replace("£","");
			result1=result1.Replace("$","");

			cleantext=result1;
			
			// Doubled signs collapse into one, and a minus right after * or / becomes 'm', so it
			// belongs to the operand and is not read as subtraction.
			cleantext=cleantext.Replace("+-","-");
			cleantext=cleantext.Replace("--","+");
			
			cleantext=cleantext.Replace("*-","*m");
			cleantext=cleantext.Replace("/-","/m");
			
			// Sort out sub expressions

			bool done=false;
			int popos;
			int ccount;
			int curr;
			int pcpos;
			
			while(!done) {

				// Each pass takes the first '(' and evaluates its bracketed content recursively,
				// so nested groups resolve from the inside of each outer group.
				popos=cleantext.IndexOf("(");
			
				if(popos==-1) {
					done=true;
				} else {
				
					// sub expression found...
				
					// look for closing parentheses
					ccount=1;
					curr=popos+1;
					while(ccount>0) {
						// A '(' without a matching ')' makes the whole evaluation return "0".
						if(curr>=cleantext.Length) return("0"); // oops, missing close paren
						curchar=cleantext.Substring(curr,1);
						if(curchar=="(") {
							ccount++;
						}
						if(curchar==")") {
							ccount--;
						}
						curr++;
					}
				
					// calculate sub expression
				
					pcpos=curr;
					// curr ends one past the matching ')'. For "(1+2)*3", pcpos is 5 and the
					// command is the 3 characters "1+2", so the text becomes "3*3".
					command=cleantext.Substring(popos+1,pcpos-popos-2);
					
					val=ParseNumber(command,true);

					// replace sub expression in cleantext with result
				
					// only part the result before the open parentheses
					result="";
					if(popos>0) {
						result=cleantext.Substring(0,popos);
					}
				
					result += val.ToString();
					
					// only part the result after the close parentheses
					if(pcpos<cleantext.Length) {
						result += cleantext.Substring(pcpos);
					}
				
					cleantext=result;
				
				}
			
			}
			
			done=false;
			while(!done) {
			
				// Example "1+2*3": the '*' at index 3 has left operand 2, ending at the '+', and
				// right operand 3, so the text becomes "1+" plus "6". The add loop then gives "7".
				int opindex=cleantext.IndexOfAny(new char[] {'*','/'});
				
				if(opindex==-1) {
					done=true;
				} else {
					int lopos=opindex;
					int ropos=opindex;
					// After these calls lopos sits on the operator before the left operand, or at
					// -1, and ropos on the operator after the right operand, or at the end.
					double cleft=GetLeftOperand(cleantext,ref lopos);
					double cright=GetRightOperand(cleantext,ref ropos);
					double sumval2=0.0d;
					if(cleantext[opindex]=='*') sumval2=cleft*cright;
					else if(cright!=0.0d) sumval2=cleft/cright;
					string s="";
					// The prefix keeps everything up to and including the operator in front of the
					// left operand.
					if(lopos>-1) s = cleantext.Substring(0,lopos+1);
					// Negative results are written with 'm', so later scans do not treat the sign
					// as a subtraction.
					s += sumval2.ToString().Replace("-","m");
					if(ropos<cleantext.Length) s += cleantext.Substring(ropos);
					cleantext=s;
				}
			}
			
			done=false;
			while(!done) {
			
				// A leading '-' has an empty left operand, read as 0. So "-5+3" first becomes
				// "m5+3", then "m2".
				int opindex=cleantext.IndexOfAny(new char[] {'+','-'});
		
				if(opindex==-1) {
					done=true;
				} else {
					int lopos=opindex;
					int ropos=opindex;
					double cleft=GetLeftOperand(cleantext,ref lopos);
					double cright=GetRightOperand(cleantext,ref ropos);
					double sumval2=(cleantext[opindex]=='+') ? cleft+cright : cleft-cright;
					string s="";
					if(lopos>-1) s = cleantext.Substring(0,lopos+1);
					s += sumval2.ToString().Replace("-","m");
					if(ropos<cleantext.Length) s += cleantext.Substring(ropos);
					cleantext=s;
				}
			}
			
			return(cleantext);
		}
		
		/// <summary>
		/// Reads characters leftwards from just before the operator until another operator or the
		/// start, turning 'm' into '-' and skipping commas, '£' and '$'. oppos is left on that
		/// operator, or at -1.
		/// </summary>
		private static double GetLeftOperand(string evaltext, ref int oppos) {
		string curchar;
		string result;
		
			result="";
			oppos=oppos-1;
			bool done=false;
			while(!done && oppos>-1) {
			
				curchar=evaltext.Substring(oppos,1);
				
				if(curchar=="*") done=true;
				if(curchar=="+") done=true;
				if(curchar=="-") done=true;
				if(curchar=="/") done=true;
				
				// is this char an operator?
				
				bool skipchar=false;
				if(done) skipchar=true;
				
				if(curchar==",") skipchar=true;
				if(curchar=="£") skipchar=true;
				if(curchar=="$") skipchar=true;
				
				if(curchar=="m") curchar="-";
				
				if(!skipchar) {
					result=curchar + result;
				}
				
				if(!done) oppos=oppos-1;

			}
			
			return(StrToDouble(result));
			
		}
		
		/// <summary>
		/// Mirror of GetLeftOperand reading rightwards, which skips commas and '£'. oppos ends on
		/// the next operator or at the string length.
		/// </summary>
		private static double GetRightOperand(string evaltext, ref int oppos) {
		string curchar;
		string result;
		
			result="";
			oppos=oppos+1;
			bool done=false;
			while(!done && oppos<evaltext.Length) {
			
				curchar=evaltext.Substring(oppos,1);
				
				if(curchar=="*") done=true;
				if(curchar=="+") done=true;
				if(curchar=="-") done=true;
				if(curchar=="/") done=true;
				
				// is this char an operator?
				
				bool skipchar=false;
				if(done) skipchar=true;
				
				if(curchar==",") skipchar=true;
				if(curchar=="£") skipchar=true;
				
				if(curchar=="m") curchar="-";
				
				if(!skipchar) {
					result=result + curchar;
				}
				
				if(!done) oppos=oppos+1;

			}
			
			return(StrToDouble(result));
			
		}

		/// <summary>
		/// Uppercases the first character and lowercases the rest. With AllWordsCapitalised, the
		/// character after each space is uppercased too, so "hELLO wORLD" becomes "Hello World".
		/// </summary>
		public static string MakeSentanceCase(string text, bool AllWordsCapitalised) {
		int i;
		string curchar;
		string res;
		bool capchar;
		
			res="";
			capchar=true;
			
			for(i=0;i<text.Length;i++) {
				curchar=text.Substring(i,1);
				if(capchar) {
					res = res + curchar.ToUpper();
					capchar=false;
				} else {
					res = res + curchar.ToLower();
					// Only a space starts a new word; hyphens and other punctuation do not.
					if(curchar==" ") {
						if(AllWordsCapitalised) capchar=true;
					}
				}
			}
			
			return(res);
		}
		
		public enum CloseMatch { Match, Close, NoMatch }
		
		/// <summary>
		/// Comparison ignores case and surrounding spaces. Equal texts give Match, either text
		/// inside the other gives Close, and a proximity above 0.4 also gives Close.
		/// </summary>
		public static CloseMatch GetMatch(string text, string matching) {

		string ftext=text.ToUpper().Trim();
		string fmatching=matching.ToUpper().Trim();
		double prox;
		
			if(ftext==fmatching) {
				return(CloseMatch.Match);
			}
			
			if(ftext=="" || fmatching=="") {
				return(CloseMatch.NoMatch);
			}
			
			if(ftext.IndexOf(fmatching)>-1) {
				return(CloseMatch.Close);
			}

			if(fmatching.IndexOf(ftext)>-1) {
				return(CloseMatch.Close);
			}
			
			prox=GetProximity(ftext,fmatching);
			
			// GetProximity returns 0.9 for a one-character difference in length and at most 0.8
			// otherwise, so the 0.4 threshold applies only to the scored cases.
			if(prox>0.4) return(CloseMatch.Close);
			
			return(CloseMatch.NoMatch);
		}
		
		public static double GetProximity(string text, string compareto) {
			return(GetProximity(text,compareto,""));
		}
		
		/// <summary>
		/// Scores similarity from 0 to 1. Identical gives 1.0, either empty gives 0.0, and one
		/// extra character gives 0.9. Otherwise the best of the word, forward-character and
		/// backward-character scores is taken, capped at 0.8.
		/// </summary>
		public static double GetProximity(string text, string compareto, string revcompareto) {
		
		string ftext=text.ToUpper();
		string fcompareto=compareto.ToUpper();
		
		double proximity=0.0d;
		int matchcount;
		int i;
		string j;

		string[] ss;
		int index;
		int comparelen;
		double sp;
		double rsp;
		
			if(ftext==fcompareto) {
				return(1.0);
			}
			
			if(ftext=="" || fcompareto=="") {
				return(0.0);
			}
			
			// Allow one spurious character at the start or end

			if(ftext.Length==fcompareto.Length+1) {	
			
				// Tries deleting each character of the longer text in turn; if any deletion makes
				// the two equal, the score is 0.9.
				for(i=0;i<ftext.Length;i++) {
				
					j="";
					if(i>0) {
						j=ftext.Substring(0,i);
					}
					if(i<ftext.Length-1) {
						j+=ftext.Substring(i+1);
					}
				
					if(j==fcompareto) return(0.9);
				
				}
		
			}
			
			if(fcompareto.Length==ftext.Length+1) {	
			
				for(i=0;i<fcompareto.Length;i++) {
				
					j="";
					if(i>0) {
						j=fcompareto.Substring(0,i);
					}
					if(i<fcompareto.Length-1) {
						j+=fcompareto.Substring(i+1);
					}
				
					if(j==ftext) return(0.9);
				
				}
		
			}
			
			// Proximity by word
			
			ss=ftext.Split(' ');
			
			// The share of the text's words that occur anywhere inside compareto. For "JOHN SMITH"
			// against "SMITH", this is 1 of 2 words, giving 0.5.
			matchcount=0;
			for(index=0;index<ss.Length;index++) {
		
				if(fcompareto.IndexOf(ss[index])>-1) {
					matchcount++;
				}
			}
			
			proximity=((double)matchcount)/ss.Length;
			
			// Proximity by character, best of left to right or right to left

			comparelen=ftext.Length;
			if(fcompareto.Length<comparelen) comparelen=fcompareto.Length;
			
			sp=GetSimpleProximity(ftext,fcompareto);
			
			// A caller may pass compareto already reversed, which is then used in place of
			// reversing it here.
			if(revcompareto!="") {
				rsp=GetSimpleProximity(ReverseString(ftext),revcompareto.ToUpper());
			} else {
				rsp=GetSimpleProximity(ReverseString(ftext),ReverseString(fcompareto));
			}
			
			if(rsp>proximity) proximity=rsp;

			if(sp>proximity) proximity=sp;
			
			// The cap keeps every inexact match below the 0.9 given for a single extra character.
			if(proximity>0.8) proximity=0.8;
			
			return(proximity);
		
		}
		
		/// <summary>
		/// Each position shared by both strings scores 1 for equal characters. Otherwise it scores
		/// 0.5 for each neighbour of text1 that equals text2's character. "SMITH" against "SMYTH"
		/// scores 4 of 5, giving 0.8.
		/// </summary>
		public static double GetSimpleProximity(string text1, string text2) {
		
			// proximity by character using left to right only
			
			int comparelen=text1.Length;
			if(text2.Length<comparelen) comparelen=text2.Length;
			
			double proximity=0.0d;
			
			for(int i=0;i<comparelen;i++) {
				
				if(text2.Substring(i,1)==text1.Substring(i,1)) {
					proximity=proximity+1.0d;
				} else {
					// detect single skipped or inserted character
					if(i>0)
						if(text2.Substring(i,1)==text1.Substring(i-1,1)) {
							// found skipped char in search text
							proximity=proximity+0.5d;
						}
					if(i<text1.Length-1)
						if(text2.Substring(i,1)==text1.Substring(i+1,1)) {
							// found skipped char in ftext
							proximity+=0.5d;
						}
				}
			
			}
			
			// The total is divided by the shorter length, so trailing extra characters in the
			// longer string cost nothing.
			proximity=proximity/comparelen;

			return(proximity);
		}

		public static string ReverseString(string text) {
			string output="";
			for(int i=text.Length-1;i>=0;i--) {
				output=output+text.Substring(i,1);
			}
			return(output);
		}

		/// <summary>
		/// Case-insensitive prefix test; a match longer than fullstring is false.
		/// </summary>
		public static bool StringStarts(string fullstring, string match) {
		
			if(fullstring.Length<match.Length) return(false);
			if(fullstring.Substring(0,match.Length).ToUpper()==match.ToUpper()) return(true);
			return(false);
		}
		
		/// <summary>
		/// Parses with Convert.ToDateTime in the current culture; any parse failure returns
		/// CWDateTime.UnassignedDate.
		/// </summary>
		public static DateTime StrToDate(string Text) {	// Parses dd-MMM-yyyy
		DateTime datedesc=CWDateTime.UnassignedDate;
					
			try {
		
				datedesc=Convert.ToDateTime(Text);
				
			} catch(Exception) {}
					
			return(datedesc);
		}

		/// <summary>
		/// Requires exactly 14 characters. Non-digit fields read as 0, and out-of-range values make
		/// the constructor throw, so both return UnassignedDate.
		/// </summary>
		public static DateTime StrToDate2(string Text) { // Parses yyyyMMddhhmmss
		int yearpart;
		int monthpart;
		int daypart;
		int hourpart;
		int minpart;
		int secpart;
		
			if(Text.Length!=14) return(CWDateTime.UnassignedDate);
					
			yearpart=StrToInt(Text.Substring(0,4));
			monthpart=StrToInt(Text.Substring(4,2));
			daypart=StrToInt(Text.Substring(6,2));
			hourpart=StrToInt(Text.Substring(8,2));
			minpart=StrToInt(Text.Substring(10,2));
			secpart=StrToInt(Text.Substring(12,2));
			
			try {
				return(new DateTime(yearpart,monthpart,daypart,hourpart,minpart,secpart));
			} catch(Exception) {
				return(CWDateTime.UnassignedDate);
			}
		}

		/// <summary>
		/// Same as StrToDate but always parsed with en-US culture, whatever the machine's culture.
		/// </summary>
		public static DateTime StrToDateUS(string Text) {
		DateTime datedesc=CWDateTime.UnassignedDate;
	
		System.Globalization.CultureInfo cInfo = new System.Globalization.CultureInfo("en-US");

			try {
		
				datedesc=Convert.ToDateTime(Text,cInfo);	// parses MM/dd/yyyy 
				
			} catch(Exception) {}
					
			return(datedesc);
		}
		
		/// <summary>
		/// Missing minute or second parts are 0. Hours of 24 or more roll into days, so "26:30"
		/// gives 1 day, 2 hours and 30 minutes.
		/// </summary>
		public static TimeSpan StrToTimeSpan(string Text) { // Parses hh:mm:ss
		string[] ss;
		int hours;
		int mins;
		int secs;
	
			ss=Text.Split(':');
			
			hours=StrToInt(ss[0]);
			mins=0;
			secs=0;
			if(ss.Length>1) mins=StrToInt(ss[1]);
			if(ss.Length>2) secs=StrToInt(ss[2]);
			
			int days=hours/24;
			hours=hours%24;
			
			return(new TimeSpan(days,hours,mins,secs));
		}
		
		/// <summary>
		/// Reads the first 12 characters as two-digit fields, and extra characters are ignored.
		/// </summary>
		public static DateTime DBToDate(string DBText) {	// Parses yyMMddhhmmss
		string yearpart;
		string monthpart;
		string daypart;
		string hourpart;
		string minpart;
		string secpart;
		
			if(DBText.Length<12) return(CWDateTime.UnassignedDate);
			
			yearpart=DBText.Substring(0,2);
			monthpart=DBText.Substring(2,2);
			daypart=DBText.Substring(4,2);
			hourpart=DBText.Substring(6,2);
			minpart=DBText.Substring(8,2);
			secpart=DBText.Substring(10,2);
			
			int year=StrToInt(yearpart);
			// Two-digit years below 31 map to 2000 onwards and the rest to 1900s, so "05" gives
			// 2005 and "99" gives 1999.
			if(year<31) year+=2000;
			else year+=1900;
			int month=StrToInt(monthpart);
			int day=StrToInt(daypart);
			int hour=StrToInt(hourpart);
			int min=StrToInt(minpart);
			int sec=StrToInt(secpart);
			
			// Out-of-range fields are not checked here, so the DateTime constructor throws
			// ArgumentOutOfRangeException.
			return(new DateTime(year,month,day,hour,min,sec,0));
		}
		
		public static int StrToInt(string textvalue) {
			return(StrToInt(textvalue,0));
		}
		
		/// <summary>
		/// Reads the leading integer, skipping commas and stopping at the first other character, so
		/// "1,234abc" gives 1234. A '-' counts only as the first character.
		/// </summary>
		public static int StrToInt(string textvalue, int Default) {
		int i;
		string curchar;
		string outstr;
		bool finish;
		
			// Null returns 0 even when a different Default is given.
			if(textvalue==null) return(0);
		
			outstr="";
			finish=false;
		
			for(i=0;(!finish && i<textvalue.Length);i++) {
				curchar=textvalue.Substring(i,1);
				if((curchar[0]>='0' && curchar[0]<='9') || (curchar=="-" && i==0)) outstr+=curchar;
				else {
					if(curchar[0]!=',') finish=true;
				}
			}
		
			// No digits collected, or overflow and a bare "-" in Convert.ToInt32, give Default.
			if(outstr=="") return(Default);
			
			try {
				return(Convert.ToInt32(outstr));
			} catch(Exception) {
				return(Default);
			}
		}
		
		public static double StrToDouble(string textvalue) {
			return(StrToDouble(textvalue,0.0));
		}
		
		/// <summary>
		/// Like StrToInt but also accepts one decimal point, so "12.3.4" stops at the second point
		/// and gives 12.3.
		/// </summary>
		public static double StrToDouble(string textvalue, double Default) {
		int i;
		string curchar;
		string outstr;
		bool finish;
		bool decpnt;
		
			outstr="";
			finish=false;
			decpnt=false;
		
			for(i=0;(!finish && i<textvalue.Length);i++) {
				curchar=textvalue.Substring(i,1);
				if((curchar[0]>='0' && curchar[0]<='9') || (curchar=="." && !decpnt) || (curchar=="-" && i==0)) {
					outstr+=curchar;
					if(curchar==".") decpnt=true;
				}
				else {
					// Character 163 is '£'; it and commas are skipped, so "£1,234.50" reads as
					// 1234.5.
					if(curchar[0]!=',' && curchar[0]!=163) finish=true;	// Allow , and £ as decoration
				}
			}
		
			if(outstr=="") return(Default);
			
			try {
				return(Convert.ToDouble(outstr));
			} catch(Exception) {
				return(Default);
			}
		}
		
		/// <summary>
		/// Swaps the first two '/'-separated parts in place, turning dd/MM/yyyy into MM/dd/yyyy.
		/// The text needs at least two '/' or indexing fails.
		/// </summary>
		public static void ConvertToSQLDate(ref string textdate) {
		
			string[] sa = textdate.Split('/');
			
			textdate=sa[1] + "/" + sa[0] + "/" + sa[2];
		}
		
		public static string ConvertToSQLDate(DateTime dateTime) {
			// Formats invariantly as dd/MM/yyyy and then swaps it to MM/dd/yyyy.
			string stringdate = dateTime.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
			CWString.ConvertToSQLDate(ref stringdate);
			return(stringdate);
		}
		
		public static string GetTrueFalse(bool Value) {
			if(Value) return("True");
			return("False");
		}
		public static string BoolToStr(bool Value) {
			if(Value) return("Y");
			return("N");
		}
		public static bool StrToBool(string Value) {
			if(Value==null) return(false);
			if(Value=="") return(false);
			// Only a first character of 'Y' or 'y' is true, so "Yes" is true and "True" is false.
			if(Value.Substring(0,1).ToUpper()=="Y") return(true);
			return(false);
		}
		public static string ColorToStr(System.Drawing.Color Value) {
			// Writes RRGGBB in uppercase hex; alpha is dropped.
			return(Value.R.ToString("X2") + Value.G.ToString("X2") + Value.B.ToString("X2"));
		}
		/// <summary>
		/// Expects at least six characters laid out as RRGGBB; the colour comes back fully opaque.
		/// </summary>
		public static System.Drawing.Color StrToColor(string Value) {
		int r=CWNumeric.HexToInt(Value.Substring(0,2));
		int g=CWNumeric.HexToInt(Value.Substring(2,2));
		int b=CWNumeric.HexToInt(Value.Substring(4,2));
			return(System.Drawing.Color.FromArgb(r,g,b));
		}
		
		/// <summary>
		/// Each larger unit overwrites the previous text, and the one decimal place is truncated,
		/// not rounded. For 1536, 15360/1024 is 15, giving "1.5 kb"; for 1100, it gives "1 kb".
		/// </summary>
		public static string ShowFileSize(long FileSize) {
		string output=FileSize.ToString() + " bytes";
		
			if(FileSize>=1024) {
				long n=FileSize*10/1024;
				double d=(double)n/10.0d;
				output=d.ToString() + " kb";
			}
			
			if(FileSize>=1024*1024) {
				long n=FileSize*10/(1024*1024);
				double d=(double)n/10.0d;
				output=d.ToString() + " Mb";
			}
			
			if(FileSize>=1024*1024*1024) {
				long n=FileSize*10/(1024*1024*1024);
				double d=(double)n/10.0d;
				output=d.ToString() + " Gb";
			}

			return(output);
		}
		
		/// <summary>
		/// Returns the text before the first occurrence of killchar, or the whole text if it does
		/// not occur.
		/// </summary>
		public static string Killafter(string text, string killchar) {
			int index=text.IndexOf(killchar);
			if(index==-1) return(text);
			if(index==0) return("");
			return(text.Substring(0,index));
		}
		
		/// <summary>
		/// Decodes quoted-printable: "=XX" hex pairs become single characters, "=_" becomes a
		/// space, and soft line breaks are dropped.
		/// </summary>
		public static string QuotedPrintable_to_ASCII(string text) {
		char achar;
		string output;
		string postfix;
		bool finished;
		int index;
		string st;
		int ic;
		
			output="";
			
			postfix=text;
			finished=false;
			
			// Soft breaks are removed before scanning, so encoded pairs split across lines join up
			// again.
			postfix=postfix.Replace("=\r\n","");
			
			while(!finished) {
				index=postfix.IndexOf("=");
				if(index==-1) {
					output+=postfix;
					finished=true;
				} else {
					output+=postfix.Substring(0,index);
					bool skip=false;
					// An '=' within the last two characters cannot carry two hex digits, so it and
					// the rest of the text are dropped.
					if(index>postfix.Length-3) {
						// escape char is at or outside eof, ignore it
						skip=true;
						postfix="";
					} else {
						// escape of CR or LF signals continuation and should be ignored
						string sh=postfix.Substring(index+1,1);
						// For '=' followed by CR or LF, the '=' and the next two characters are
						// skipped.
						if(sh=="\n" || sh=="\r") {
							skip=true;
							postfix=postfix.Substring(index+3);
						}
						// escape of _ just means a space
						if(sh=="_") {
							skip=true;
							output+=" ";
							postfix=postfix.Substring(index+2);
						}
					}
					if(!skip) {
						// Example "=E9" gives the character with code 0xE9. If the pair is not
						// valid hex, only the '=' is dropped and scanning resumes at the next
						// character.
						st=postfix.Substring(index+1,2);
						try {
							ic=Convert.ToInt32(st,16);
							achar=(char)ic;
							output+=achar;
							postfix=postfix.Substring(index+3);
						} catch(Exception) {
							postfix=postfix.Substring(index+1);
						}
					}
				}
			}
				
			return(output);
		}
		
		/// <summary>
		/// Encodes as quoted-printable and wraps the result into lines no longer than 76
		/// characters. The output always ends with two CRLFs.
		/// </summary>
		public static string ASCII_to_QuotedPrintable(string text) {
		string output;
		string result;
		char[] carray;
		int i;
		string hexchars;
		int first;
		bool finish;
		
			output="";	//Convert text to hex characters
			
			hexchars="0123456789ABCDEF";
			
			carray=text.ToCharArray();
			
			for(i=0;i<text.Length;i++) {
				// Escapes characters above 127, '=' itself, and control characters other than CR
				// and LF. Each becomes '=' followed by the high and low hex digits of its low
				// eight bits.
				if(carray[i]>127 || carray[i]=='=' || (carray[i]<32 && carray[i]!='\r' && carray[i]!='\n')) { // if no dec value for char or incorrectly encoded char ...
			
				// (((textchar AND 240)/16 B_AND 15)*16)+(textchar B_AND 15)
			
					output = output + "=" + hexchars.Substring(((carray[i] & 240)>>4), 1) + hexchars.Substring(carray[i]&15, 1);
				} else {
					output+=text.Substring(i,1);
				}
			}

			string result2="";
			
			finish=false;
			
			while(!finish) {
				// A remainder shorter than 75 characters is emitted as the last line.
				if(output.Length<75) 
				{	// last line of text
					result2 = result2 + output;
					finish=true;
				} 
				else {
					// found CRLF current position?
					first = output.IndexOf("\r\n");
					// A hard line break within the first 72 characters ends the line there. A
					// space just before it is written as "=20".
					if(first > -1 && first < 72) 
					{	// add this line and start new one
						result = output.Substring(0, first);
						
						if(first > 0) {
							// soft line break with trailing space coded as =20
							if(output.Substring(first - 1, 1) == " ") {
								result = output.Substring(0, first - 1) + "=20";
							}
						}

						result2 = result2 + result + "\r\n";
						if(first < output.Length-2) {
							output=output.Substring(first+2);
						} else {
							finish=true;
						}
					} 
					else 
					{	// add line of 72 characters and start new one
						// Otherwise the line breaks after the last space in the first 72
						// characters, with a soft "=\r\n" break.
						first = 72;
						while(first>0 && output.Substring(first-1,1)!=" ") first--;	// find space to break at instead
						// With no space to break at, the cut moves back so it never falls inside
						// an "=XX" triple.
						if(first < 1) { // not likely but make sure break isn't between = and the two chars 
							first = 72;
							if(output.Substring(71,1)=="=") first=71;
							if(output.Substring(70,1)=="=") first=70;
							if(output.Substring(69,1)=="=") first=69;
						}
						result2 = result2 + output.Substring(0, first) + "=\r\n";
						output=output.Substring(first);
					}
				}
			}
				
			return(result2 + "\r\n\r\n");
					
		}
		
		/// <summary>
		/// Encodes each character's low byte as standard Base64, inserting CRLF after every 76
		/// output characters and ending with two CRLFs.
		/// </summary>
		public static string ASCII_to_Base64(string text) {
		string output;
		long l;
		string b64str;
		int linelen;
		int i;
		char[] tarray;
		int outchar1,outchar2,outchar3,outchar4;
		
			output="";
			l=0;
			b64str="ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789+/";
			linelen=0;
			
			// Two NULs are appended so the last group always has three characters to read; the
			// loop still stops at the original length.
			text+="\0\0";
			
			i=0;
			bool finish=false;
			
			while(!finish) {
				
				if(i>=(text.Length-2)) {
					finish=true;
				}
				else {
					
					tarray=text.ToCharArray(i,3);

					// (char1 B_and 252/4)&63
					// ((char1 B_and 3)*16 + (char2 B_and 240/16)) & 63
					// ((char2 B_and 15)*4 + (char3 B_and 192/64)) & 63
					// char3 B_and 63
					
					l=(tarray[0]<<16)+(tarray[1]<<8)+tarray[2];
				
					// Each mask-and-shift pulls one 6-bit index from the 24-bit group, highest
					// bits first.
					outchar1=(int)(l&16515072)>>18;
					outchar2=(int)(l&258048)>>12;
					outchar3=(int)(l&4032)>>6;
					outchar4=(int)(l&63);
					
					// Positions past the original text become '=' padding. "Ma" reads 'M', 'a' and
					// a NUL, and since i+2 is not below 2, it gives "TWE=".
					output=output + b64str.Substring(outchar1,1) + b64str.Substring(outchar2,1) + (i+1<text.Length-2 ? b64str.Substring(outchar3,1) : "=") + (i+2<text.Length-2 ? b64str.Substring(outchar4,1) : "=");
					
					linelen+=4;
					if(linelen==76) {
						output+="\r\n";
						linelen=0;
					}
				}
				
				i+=3;
			}
		
			return(output + "\r\n\r\n");
		}
		
		/// <summary>
		/// Decodes Base64 four valid characters at a time, ignoring characters outside the alphabet
		/// such as line breaks. '=' counts as a zero value.
		/// </summary>
		public static string Base64_to_ASCII(string text) {
		string output;
		int i;
		int j;
		int ic;
		bool finished;
		string g;
		long l;
		char c1,c2,c3;
		
			output="";
			i=0;
			finished=false;
			
			while(!finished) {
			
				ic=4;
				l=0;
				
				while(ic>0 && !finished) {
				
					if(i>=text.Length) {
						finished=true;
					} else {
					
						g=text.Substring(i,1);
					
						if(g=="=") {
							l=l*64;
							ic--;
						} else {
						
							j=Base64_index(g);
							if(j > -1) {
								l=l*64+j;
								ic--;
							}
						
						}
					
						i++;
					}
				}
				
				// A final group of fewer than four characters is discarded.
				if(!finished) {
					c1=(char)((l&16711680)>>16);
					c2=(char)((l&65280)>>8);
					c3=(char)(l&255);
					
					output=output + c1.ToString() + c2.ToString() + c3.ToString();
				}
						
			}
			
			// Remove null (00000000) characters
			
			char nullchar='\0';
			
			// Removing NULs drops the padding bytes, but it also drops any NUL that was really in
			// the data.
			output=output.Replace(nullchar.ToString(),"");
			
			return(output);
		}
		
		/// <summary>
		/// Returns the character's position in the Base64 alphabet, or -1 when it is not in it.
		/// </summary>
		private static int Base64_index(string onechar) {
		string base64;
		int i;
			base64="ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789+/";
			i=base64.IndexOf(onechar.Substring(0,1));
			return(i);
		}
		
		/// <summary>
		/// Quotes toggle quoted mode and are removed. Commas outside quotes become field breaks by
		/// way of a '|' marker, so a '|' already in the text also ends a field.
		/// </summary>
		private static string[] SplitCSV(string CSVText) {
		string buff;
		bool InString;
		int i;
		string c;
		
			buff="";
			InString=false;
			
			for(i=0;i<CSVText.Length;i++) {
				c=CSVText.Substring(i,1);
				if(c=="\"") {
					InString=!InString;
				} else {
					if(c=="," && !InString) {
						buff+="|";
					} else {
						buff+=c;
					}
				}
			}
			
			return(buff.Split('|'));
		}

		/// <summary>
		/// Replaces the single character at index with replace_text, so ("abc", 1, "XY") gives
		/// "aXYc".
		/// </summary>
		public static string ReplaceCharWithString(string text, int index, string replace_text) {
		string output;
		
			output="";
			
			if(index>0) output=text.Substring(0,index);
			
			output+=replace_text;
		
			if(index<text.Length-1) output+=text.Substring(index+1);
			
			return(output);
	
		}
	
	}

}
