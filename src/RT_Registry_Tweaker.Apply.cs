/*
 * Writes the user's choices to the registry once an Apply click is confirmed. btn_Apply_Click runs
 * a fixed sequence of writers. Each writer walks the check boxes of one group box, or reads a
 * drop-down's SelectedIndex, and writes the matching keys through the shared registrykey1 field,
 * which every block opens, fills and closes in turn. Check boxes are matched by their exact
 * trimmed label text, so the labels set in the layout code decide which writes happen. Exceptions
 * inside the per-box try blocks are caught and dropped, so one failing item does not stop the
 * others.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Tweaks
{
	public partial class RT_Registry_Tweaker : Form
	{
		/// <summary>
		/// Nothing is written unless the Conformation dialog returns OK. The writers then run in
		/// the order below, and the restart prompt appears only after all of them have returned.
		/// </summary>
		private void btn_Apply_Click(object sender, EventArgs e)
		{
			if (My.MyProject.Forms.Conformation.ShowDialog() == DialogResult.OK)
			{
				// CreatePoint runs only when the dialog's check box was ticked, and it runs before
				// the first registry write.
				if (My.MyProject.Forms.Conformation.CheckBox1.Checked)
					CreatePoint(true);
				AddControlPanelReg();
				Taskbar_Desktop();
				Add_Reg_Desktop();
				Add_reg_Explorer();
				Add_Reg_Security();
				Add_Reg_System();
				Add_Reg_VisualEffects();
				Add_reg_InternetExplorer();
				Add_reg_Mediacenter();

				// On OK, shutdown /r /t 10 asks Windows to restart after ten seconds; Shell starts
				// cmd minimized with Wait set to false, so this handler returns without waiting
				// for the command.
				if (My.MyProject.Forms.Restart.ShowDialog() == DialogResult.OK)
					Interaction.Shell("cmd /c shutdown /r /t 10", AppWinStyle.MinimizedFocus, false, -1);
			}
		}
		/// <summary>
		/// Handles the GroupBox2 check boxes, then the Control Panel view drop-down. Each ticked
		/// box looks up "A_" plus its label in ht_Explorer_View. A string[][] entry describes
		/// several keys and values; any other entry is appended as a name to the ControlPanel
		/// NameSpace path.
		/// </summary>
		private void AddControlPanelReg()
		{
			foreach (Control tt in GroupBox2.Controls)
			{
				if  (tt is CheckBox && ((CheckBox)tt).Checked)
			    {
					// Each box gets its own try, so a malformed entry or a registry error abandons
					// only that box's remaining rows.
					try
					{
						if  (ht_Explorer_View["A_" + tt.Text] is string[][])
				{
							string[][] vl = (string[][]) ht_Explorer_View["A_" + tt.Text];
							// Each row describes one key: element 0 is the subkey path, and every
							// later element is a value written as T_name=data, or an entry
							// containing "@" for the key's default value.
							for  (int i = 0; i < vl.Length; i++)
							{
								for  (int j = 0; j < vl[i].Length; j++)
								{
									if  (j == 0)
									{
										// The last row's path is created under HKEY_LOCAL_MACHINE
										// and every earlier row under HKEY_CLASSES_ROOT, so a
										// one-row entry writes only under LocalMachine.
										if  (vl.Length - 1 == i)
											registrykey1 = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(vl[i][j]);
										else
										{
											registrykey1 = Microsoft.Win32.Registry.ClassesRoot.CreateSubKey(vl[i][j]);
										}
									}
									else if  (vl[i][j].Contains("@"))
									{
										// Any element containing "@", even inside its data, sets
										// the unnamed default value to the text between the first
										// and second '='. The kind still comes from the element's
										// first character, so "S@=Text" stores the string "Text".
										registrykey1.SetValue("", vl[i][j].Split('=')[1], regkeyType(vl[i][j]));
									}
									else
									{
										// The name is the text between the first and second
										// underscore before '=', and the data is the text between
										// the first and second '='. For example, "D_Attributes=1"
										// gives the name Attributes, data "1" and kind DWord. A
										// name holding another underscore is cut at it, and an
										// element without '=' or '_' throws, which ends this box.
										registrykey1.SetValue(vl[i][j].Split('=')[0].Split('_')[1], vl[i][j].Split('=')[1], regkeyType(vl[i][j]));
									}
								}
								// The key is closed after every row because the next row opens a
								// different key into the same field.
								registrykey1.Close();
							}
						}
						else
						{
							// A single entry creates HKLM NameSpace\<entry> with no values;
							// Operators.AddObject joins the fixed path and the table value before
							// conversion to a string.
							registrykey1 = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(Conversions.ToString(Operators.AddObject("Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\ControlPanel\\NameSpace\\", ht_Explorer_View["A_" + tt.Text])));
							registrykey1.Close();
						}
					}
                    catch (Exception ex)
					{
					}
                    finally
					{
						// This runs for every ticked box, also after an exception, and closes
						// whatever key the shared field last held.
						if (!(registrykey1 == null))
							registrykey1.Close();
					}
				}
			}
			try
			{
				// Index 1 writes AllItemsIconView 1 and StartupPage 1, and index 2 writes 0 and 1.
				// Index 0 ("Category") or no selection (-1) writes 0 and 0, all to the same
				// current-user key.
				if  (cbo_Controlpanelview.SelectedIndex == 1)
				{
					registrykey1 = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\ControlPanel");
					registrykey1.SetValue("AllItemsIconView", 1, Microsoft.Win32.RegistryValueKind.DWord);
					registrykey1.SetValue("StartupPage", 1, Microsoft.Win32.RegistryValueKind.DWord);
					registrykey1.Close();
				}
				else if  (cbo_Controlpanelview.SelectedIndex == 2)
				{
					registrykey1 = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\ControlPanel");
					registrykey1.SetValue("AllItemsIconView", 0, Microsoft.Win32.RegistryValueKind.DWord);
					registrykey1.SetValue("StartupPage", 1, Microsoft.Win32.RegistryValueKind.DWord);
					registrykey1.Close();
				}
				else
				{
					registrykey1 = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\ControlPanel");
					registrykey1.SetValue("AllItemsIconView", 0, Microsoft.Win32.RegistryValueKind.DWord);
					registrykey1.SetValue("StartupPage", 0, Microsoft.Win32.RegistryValueKind.DWord);
					registrykey1.Close();
				}
			}
			catch (Exception ex)
			{
			}
			finally
			{
				if (!(registrykey1 == null))
					registrykey1.Close();
			}
		}
		/// <summary>
		/// Maps the type letter at the start of a table element to a RegistryValueKind: S, E, B, D,
		/// Q and M give String, ExpandString, Binary, DWord, QWord and MultiString.
		/// </summary>
		private Microsoft.Win32.RegistryValueKind regkeyType(string strTemp)
		{
			// LSet keeps exactly one character, so "E_Path=x" becomes "E". The comparisons below
			// are binary and case-sensitive, so a lowercase letter also falls through to Unknown.
			strTemp = Strings.LSet(strTemp, 1);
			if  (Operators.CompareString(strTemp, "S", false) == 0)
				return Microsoft.Win32.RegistryValueKind.String;
			else if  (Operators.CompareString(strTemp, "E", false) == 0)
				return Microsoft.Win32.RegistryValueKind.ExpandString;
			else if  (Operators.CompareString(strTemp, "B", false) == 0)
				return Microsoft.Win32.RegistryValueKind.Binary;
			else if  (Operators.CompareString(strTemp, "D", false) == 0)
				return Microsoft.Win32.RegistryValueKind.DWord;
			else if  (Operators.CompareString(strTemp, "Q", false) == 0)
				return Microsoft.Win32.RegistryValueKind.QWord;
			else if  (Operators.CompareString(strTemp, "M", false) == 0)
				return Microsoft.Win32.RegistryValueKind.MultiString;
			else
			{
				return Microsoft.Win32.RegistryValueKind.Unknown;
			}
		}
		/// <summary>
		/// Handles the GroupBox3 check boxes. Each ticked box is compared, by trimmed text and
		/// case-sensitively, with every label below, so a label changed in the layout matches
		/// nothing and its box writes nothing. Each matching branch opens its key, sets fixed
		/// values and closes it.
		/// </summary>
		private void Add_Reg_Desktop()
		{
			try
			{
				foreach (Control ctl in GroupBox3.Controls)
				{
					if  (ctl is CheckBox && ((CheckBox)ctl).Checked)
				    {
						try
						{
							if  (Operators.CompareString(ctl.Text.Trim(), "Personalization", false) == 0)
							{
								registrykey1 = Microsoft.Win32.Registry.LocalMachine.CreateSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Personalization");
								registrykey1.SetValue("AllowPersonalization", 1, Microsoft.Win32.RegistryValueKind.DWord);
								registrykey1.Close();
							}
							if  (Operators.CompareString(ctl.Text.Trim(), "Allow change desktop background", false) == 0)
							{
								registrykey1 = Microsoft.Win32.Registry.LocalMachine.CreateSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Personalization");
								registrykey1.SetValue("AllowChangeDesktopBackground", 1, Microsoft.Win32.RegistryValueKind.DWord);
								registrykey1.Close();
							}
							if  (Operators.CompareString(ctl.Text.Trim(), "Font Smoothing", false) == 0)
							{
								registrykey1 = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Control Panel\\Desktop");
								// FontSmoothing is stored as a string, while the other three font
								// values are DWords.
								registrykey1.SetValue("FontSmoothing", "2", Microsoft.Win32.RegistryValueKind.String);
								registrykey1.SetValue("FontSmoothingType", 2, Microsoft.Win32.RegistryValueKind.DWord);
								registrykey1.SetValue("FontSmoothingGamma", 1000, Microsoft.Win32.RegistryValueKind.DWord);
								registrykey1.SetValue("FontSmoothingOrientation", 1, Microsoft.Win32.RegistryValueKind.DWord);
								registrykey1.Close();
							}
							if  (Operators.CompareString(ctl.Text.Trim(), "Tool tips", false) == 0)
							{
								registrykey1 = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced");
								registrykey1.SetValue("ShowInfoTip", 0, Microsoft.Win32.RegistryValueKind.DWord);
								registrykey1.Close();
							}
							if  (Operators.CompareString(ctl.Text.Trim(), "Menu Show Delay", false) == 0)
							{
								registrykey1 = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Control Panel\\Desktop");
								registrykey1.SetValue("MenuShowDelay", "4", Microsoft.Win32.RegistryValueKind.String);
								registrykey1.Close();
							}
							if  (Operators.CompareString(ctl.Text.Trim(), "Auto EndTask", false) == 0)
							{
								registrykey1 = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Control Panel\\Desktop");
								registrykey1.SetValue("AutoEndTasks", "1", Microsoft.Win32.RegistryValueKind.String);
								registrykey1.Close();
							}
							if  (Operators.CompareString(ctl.Text.Trim(), "Application TimeOut", false) == 0)
							{
								registrykey1 = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Control Panel\\Desktop");
								registrykey1.SetValue("HungAppTimeout", "2000", Microsoft.Win32.RegistryValueKind.String);
								registrykey1.Close();
							}
							if  (Operators.CompareString(ctl.Text.Trim(), "Wait to Kill Application TimeOut", false) == 0)
							{
								registrykey1 = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Control Panel\\Desktop");
								registrykey1.SetValue("WaitToKillAppTimeout", "2000", Microsoft.Win32.RegistryValueKind.String);
								registrykey1.Close();
							}
							if  (Operators.CompareString(ctl.Text.Trim(), "Lowlevel Hooks TimeOut", false) == 0)
							{
								registrykey1 = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Control Panel\\Desktop");
								registrykey1.SetValue("LowLevelHooksTimeout", "2000", Microsoft.Win32.RegistryValueKind.String);
								registrykey1.Close();
							}
							if  (Operators.CompareString(ctl.Text.Trim(), "Show Hidden Wallpapers and Themes", false) == 0)
							{
								registrykey1 = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Wallpapers\\KnownFolders\\0\\Windows Wallpapers\\MergeFolders");
								registrykey1.SetValue("%windir%\\Globalization\\MCT\\MCT-AU\\Wallpaper", "", Microsoft.Win32.RegistryValueKind.String);
								registrykey1.SetValue("%windir%\\Globalization\\MCT\\MCT-CA\\Wallpaper", "", Microsoft.Win32.RegistryValueKind.String);
								registrykey1.SetValue("%windir%\\Globalization\\MCT\\MCT-GB\\Wallpaper", "", Microsoft.Win32.RegistryValueKind.String);
								registrykey1.SetValue("%windir%\\Globalization\\MCT\\MCT-US\\Wallpaper", "", Microsoft.Win32.RegistryValueKind.String);
								registrykey1.SetValue("%windir%\\Globalization\\MCT\\MCT-ZA\\Wallpaper", "", Microsoft.Win32.RegistryValueKind.String);
								registrykey1.Close();
							}
							if  (Operators.CompareString(ctl.Text.Trim(), "Paint Desktop Version", false) == 0)
							{
								registrykey1 = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Control Panel\\Desktop");
								registrykey1.SetValue("PaintDesktopVersion", 1, Microsoft.Win32.RegistryValueKind.DWord);
								registrykey1.Close();
							}
							if  (Operators.CompareString(ctl.Text.Trim(), "Show Desktop Icons", false) == 0)
							{
								registrykey1 = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\HideDesktopIcons\\NewStartPanel");
								// Each GUID-named value is set to DWord 0, and all six are written
								// to this one key.
								registrykey1.SetValue("{871C5380-42A0-1069-A2EA-08002B30309D}", 0, Microsoft.Win32.RegistryValueKind.DWord);
								registrykey1.SetValue("{59031a47-3f72-44a7-89c5-5595fe6b30ee}", 0, Microsoft.Win32.RegistryValueKind.DWord);
								registrykey1.SetValue("{20D04FE0-3AEA-1069-A2D8-08002B30309D}", 0, Microsoft.Win32.RegistryValueKind.DWord);
								registrykey1.SetValue("{F02C1A0D-BE21-4350-88B0-7367FC96EF3C}", 0, Microsoft.Win32.RegistryValueKind.DWord);
								registrykey1.SetValue("{5399E694-6CE5-4D6C-8FCE-1D8870FDCBA0}", 0, Microsoft.Win32.RegistryValueKind.DWord);
								registrykey1.SetValue("{645FF040-5081-101B-9F08-00AA002F954E}", 0, Microsoft.Win32.RegistryValueKind.DWord);
								registrykey1.Close();
							}
							if  (Operators.CompareString(ctl.Text.Trim(), "Welcome Center", false) == 0)
							{
								registrykey1 = Microsoft.Win32.Registry.LocalMachine.CreateSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Run");
								// The value goes to the machine-wide Run key as ExpandString,
								// holding a full command line with literal paths.
								registrykey1.SetValue("Welcome Center", "C:\\Windows\\system32\\rundll32.exe C:\\Windows\\system32\\OobeFldr.dll,ShowWelcomeCenter LaunchedBy_StartMenuShortcut", Microsoft.Win32.RegistryValueKind.ExpandString);
								registrykey1.Close();
							}
						}
                        catch (Exception ex)
						{
						}
                        finally
						{
							if (!(registrykey1 == null))
								registrykey1.Close();
						}
					}
				}
			}
			finally {}
		}
		/// <summary>
		/// Handles the GroupBox5 check boxes with the same label matching as Add_Reg_Desktop, then
		/// writes TaskbarGlomLevel and Start_PowerButtonAction from two drop-downs. Every value
		/// goes under the current user's Explorer\Advanced key, except Aero peek, which goes under
		/// DWM.
		/// </summary>
		private void Taskbar_Desktop()
		{
			try
			{
				foreach (Control ctl in GroupBox5.Controls)
				{
					if  (ctl is CheckBox && ((CheckBox)ctl).Checked)
				    {
						try
						{
							if  (Operators.CompareString(ctl.Text.Trim(), "Disable recently opened programs in the start menu", false) == 0)
							{
								registrykey1 = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced");
								registrykey1.SetValue("Start_TrackProgs", 0, Microsoft.Win32.RegistryValueKind.DWord);
								registrykey1.Close();
							}
							if  (Operators.CompareString(ctl.Text.Trim(), "Disable recently opened items in the start menu and taskbar", false) == 0)
							{
								registrykey1 = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced");
								registrykey1.SetValue("Start_TrackDocs", 0, Microsoft.Win32.RegistryValueKind.DWord);
								registrykey1.Close();
							}
							if  (Operators.CompareString(ctl.Text.Trim(), "Unlock the taskbar", false) == 0)
							{
								registrykey1 = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced");
								registrykey1.SetValue("TaskbarSizeMove", 1, Microsoft.Win32.RegistryValueKind.DWord);
								registrykey1.Close();
							}
							if  (Operators.CompareString(ctl.Text.Trim(), "Disable Taskbar animations", false) == 0)
							{
								registrykey1 = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced");
								registrykey1.SetValue("TaskbarAnimations", 0, Microsoft.Win32.RegistryValueKind.DWord);
								registrykey1.Close();
							}
							if  (Operators.CompareString(ctl.Text.Trim(), "Use small icons", false) == 0)
							{
								registrykey1 = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced");
								registrykey1.SetValue("TaskbarSmallIcons", 1, Microsoft.Win32.RegistryValueKind.DWord);
								registrykey1.Close();
							}
							if  (Operators.CompareString(ctl.Text.Trim(), "Show run on start menu", false) == 0)
							{
								registrykey1 = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced");
								registrykey1.SetValue("Start_ShowRun", 1, Microsoft.Win32.RegistryValueKind.DWord);
								registrykey1.Close();
							}
							if  (Operators.CompareString(ctl.Text.Trim(), "Show start menu Administrative tools", false) == 0)
							{
								registrykey1 = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced");
								registrykey1.SetValue("Start_AdminToolsRoot", 2, Microsoft.Win32.RegistryValueKind.DWord);
								registrykey1.SetValue("StartMenuAdminTools", 1, Microsoft.Win32.RegistryValueKind.DWord);
								registrykey1.Close();
							}
							if  (Operators.CompareString(ctl.Text.Trim(), "Disable Aero peek", false) == 0)
							{
								registrykey1 = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\Windows\\DWM");
								registrykey1.SetValue("EnableAeroPeek", 0, Microsoft.Win32.RegistryValueKind.DWord);
								registrykey1.Close();
							}
						}
                        catch (Exception ex)
						{
						}
                        finally
						{
							if (!(registrykey1 == null))
								registrykey1.Close();
						}
					}
				}
			}
			finally {}
			// These drop-down writes sit outside any try, so an exception here reaches
			// btn_Apply_Click and the writers after this one do not run. Index 1 and index 2 store
			// their own number; index 0 or no selection stores 0.
			if  (cbo_taskbarbutton.SelectedIndex == 1)
			{
				registrykey1 = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced");
				registrykey1.SetValue("TaskbarGlomLevel", 1, Microsoft.Win32.RegistryValueKind.DWord);
				registrykey1.Close();
			}
			else if  (cbo_taskbarbutton.SelectedIndex == 2)
			{
				registrykey1 = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced");
				registrykey1.SetValue("TaskbarGlomLevel", 2, Microsoft.Win32.RegistryValueKind.DWord);
				registrykey1.Close();
			}
			else
			{
				registrykey1 = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced");
				registrykey1.SetValue("TaskbarGlomLevel", 0, Microsoft.Win32.RegistryValueKind.DWord);
				registrykey1.Close();
			}
			// Each index from 1 to 5 stores its own fixed DWord; index 0 ("Shut down") or no
			// selection stores 2.
			if  (cbo_Startmenuaction.SelectedIndex == 1)
			{
				registrykey1 = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced");
				registrykey1.SetValue("Start_PowerButtonAction", 256, Microsoft.Win32.RegistryValueKind.DWord);
				registrykey1.Close();
			}
			else if  (cbo_Startmenuaction.SelectedIndex == 2)
			{
				registrykey1 = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced");
				registrykey1.SetValue("Start_PowerButtonAction", 1, Microsoft.Win32.RegistryValueKind.DWord);
				registrykey1.Close();
			}
			else if  (cbo_Startmenuaction.SelectedIndex == 3)
			{
				registrykey1 = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced");
				registrykey1.SetValue("Start_PowerButtonAction", 512, Microsoft.Win32.RegistryValueKind.DWord);
				registrykey1.Close();
			}
			else if  (cbo_Startmenuaction.SelectedIndex == 4)
			{
				registrykey1 = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced");
				registrykey1.SetValue("Start_PowerButtonAction", 4, Microsoft.Win32.RegistryValueKind.DWord);
				registrykey1.Close();
			}
			else if  (cbo_Startmenuaction.SelectedIndex == 5)
			{
				registrykey1 = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced");
				registrykey1.SetValue("Start_PowerButtonAction", 2097168, Microsoft.Win32.RegistryValueKind.DWord);
				registrykey1.Close();
			}
			else
			{
				registrykey1 = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced");
				registrykey1.SetValue("Start_PowerButtonAction", 2, Microsoft.Win32.RegistryValueKind.DWord);
				registrykey1.Close();
			}
		}
	}
}
