/*
 * Groups Windows helpers that share no state except the CWD field: finding and killing processes
 * by case-insensitive name, shrinking fonts on large-font displays, registry Run entries, a
 * machine identifier and sound playback. The font methods walk from a form down its control tree,
 * and each first checks UsingLargeFonts. GetCWD returns an empty string until SaveCWD has run.
 */
using System;
using Microsoft.Win32;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Management;

namespace CWSystem2
{
	public class CWCore
	{
		public CWCore()
		{
		}

		[ DllImport( "winmm.dll" ) ]
		private static extern bool PlaySound( 
			string szSound, 
			IntPtr hMod, 
			uint flags );

		/// <summary>
		/// Names are compared upper-cased, so "notepad" matches "NOTEPAD". Every matching process
		/// is killed unless TestOnly is set, and the result is true if at least one matched. An
		/// exception shows a message box and returns whatever was found before it.
		/// </summary>
		public static bool KillProcess(string ProcessName, bool TestOnly)
		{
			bool retVal = false;
			try
			{
				foreach( System.Diagnostics.Process p 
					in System.Diagnostics.Process.GetProcesses() ) 
				{        
					if( p.ProcessName.ToUpper() == ProcessName.ToUpper() ) 
					{
						if (TestOnly == false) p.Kill();
						retVal = true;
					}
				}
			}
			catch(System.Exception e) 
			{
				System.Windows.Forms.MessageBox.Show("Unable to kill process '" + ProcessName + "'\n\n" + e.Message, "Unable to kill process");
			}
			return retVal;
		}

		/// <summary>
		/// Measures how Windows Forms would auto-scale a 9.75-point Arial font; a scaled height of
		/// 16 or more counts as large fonts.
		/// </summary>
		public static bool UsingLargeFonts()
		{
			if (System.Windows.Forms.Form.GetAutoScaleSize(new System.Drawing.Font("Arial", 9.75f)).Height < 16) return false;
			return true;
		}

		/// <summary>
		/// Shrinks the form font to 80 percent, so 10 points becomes 8, then hands each direct
		/// child to ResizeControlFonts. Failures are swallowed per control so one bad control does
		/// not stop the rest.
		/// </summary>
		public static void ResizeFormFonts(System.Windows.Forms.Form theForm)
		{
			if (UsingLargeFonts() == false) return;
			try
			{
			theForm.Font= new System.Drawing.Font(theForm.Font.Name, (float)(theForm.Font.Size * 0.8), theForm.Font.Style, theForm.Font.Unit, theForm.Font.GdiCharSet);
			}
			catch (Exception) {}
			for (int x=0; x<theForm.Controls.Count; x++)
			{
				try 
				{
					System.Windows.Forms.Control ctrl = theForm.Controls[x] ;				
					ResizeControlFonts(ctrl);
				}
				catch (Exception) {}
			}
		}

		public static void ResizeControlFonts(System.Windows.Forms.Control ctrl)
		{
			if (UsingLargeFonts() == false) return;
			try 
			{
				// a control that inherits its parent's font has it shrunk with the parent already
				if (ctrl.Parent == null || !object.ReferenceEquals(ctrl.Font, ctrl.Parent.Font))
					ctrl.Font= new System.Drawing.Font(ctrl.Font.Name, (float)(ctrl.Font.Size * 0.8), ctrl.Font.Style, ctrl.Font.Unit, ctrl.Font.GdiCharSet);
			}
			catch (Exception) {}
			// Recurses into the children after this control's own font is handled, so nested
			// containers are covered.
			for (int x=0; x<ctrl.Controls.Count; x++)
			{
				try 
				{
					System.Windows.Forms.Control ctrl2 = ctrl.Controls[x] ;				
					ResizeControlFonts(ctrl2);
				}
				catch (Exception) {}
			}
		}

		private static string CWD = "";
		/// <summary>
		/// Lowercases the startup folder and strips every "\bin", "\debug" and "\release"
		/// substring, so "C:\App\bin\Debug" becomes "c:\app\".
		/// </summary>
		public static void SaveCWD()
		{
			CWD = System.Windows.Forms.Application.StartupPath + "\\";
			CWD = CWD.ToLower();
			CWD = CWD.Replace("\\bin", "");
			CWD = CWD.Replace("\\debug", "");
			CWD = CWD.Replace("\\release", "");
		}

		public static string GetCWD()
		{
			return CWD;
		}

		public bool IsProcessRunning(string ProcessName)
		{
			string pn = ProcessName.ToUpper();
			foreach( System.Diagnostics.Process p 
				in System.Diagnostics.Process.GetProcesses() ) 
			{        
				if( p.ProcessName.ToUpper() == pn ) 
				{
					return true;
				}
			}
			return false;
		}

		public string GetVolumeSerial()
		{
			string strDrive;

			try {
				// The drive letter is the first character of the system directory, such as "C",
				// and is looked up through WMI as a win32_logicaldisk.
				strDrive = System.Environment.SystemDirectory;
				strDrive = strDrive.Substring(0, 1);

				ManagementObject disk = new ManagementObject(
					"win32_logicaldisk.deviceid=\"" + strDrive+ ":\"");
				disk.Get();
				return disk["VolumeSerialNumber"].ToString();
			}
			catch (Exception) 
			{
				//If VolumeSerialNumber can't be read, fake out with
				//part of the product ID string
				RegistryKey key;
				string ProductID;
				key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion", false);
				ProductID = key.GetValue("ProductID", "").ToString();
				// The fallback keeps the last 13 characters of ProductID, drops the dashes and
				// parses the digits. It returns them as at least eight hex digits and keeps the
				// last eight: a tail of "123-4567-8901" gives 1234567890, which is hex "499602D2".
				// A value that is too short or not numeric yields "".
				if (ProductID.Length <13) return "";
				try
				{
					ProductID = ProductID.Substring(ProductID.Length-13, 13).Replace("-", "");
					long x = Convert.ToInt64(ProductID);
					ProductID = "00000000" + String.Format("{0:X}", x);
					return ProductID.Substring(ProductID.Length-8, 8);
				}
				catch (Exception)
				{
					return "";
				}
			}
		}

		/// <summary>
		/// Determins whether a program should start automatically when Windows starts.
		/// </summary>
		public static bool GetStartUp(string ProgramName)
		{
			// True when the HKLM Run key holds a non-empty value named ProgramName; the key is
			// opened read-only.
			RegistryKey runKey =
				Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", false);
			if (runKey.GetValue(ProgramName,"").ToString() != "")
			{ 
				return true;
			}
			else 
			{
				return false;
			}
		}

		/// <summary>
		/// Set whether a program should start automatically when Windows starts
		/// </summary>
		public static void SetStartUp(string ProgramName, string ExePath, bool start)
		{
			RegistryKey runKey;
			if (start == true) 
			{
				runKey= Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", true);
				// The path is wrapped in quotes so that a path containing spaces stays one
				// command.
				runKey.SetValue(ProgramName, "\"" + ExePath + "\"");
				runKey.Close();
			}
			else 
			{
				RegistryKey runKey2 =Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", true);
				// Passing false makes DeleteValue return quietly when no such value exists.
				runKey2.DeleteValue(ProgramName, false);
			}
		}

		public static bool PlayMediaFile(string filename)
		{
			return PlaySound(filename, IntPtr.Zero, 0);
		}
	}
}
