using System;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;

namespace Tweaks
{
	public partial class RT_Registry_Tweaker : Form
	{
		private void Add_reg_Explorer()
		{
			try
			{
				foreach (Control ctl in GroupBox4.Controls)
				{
					if  (ctl is CheckBox && ((CheckBox)ctl).Checked)
				    {
						try
						{
							registrykey1 = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(Conversions.ToString(Operators.AddObject("Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\MyComputer\\NameSpace\\", ht_Explorer_View["S_" + ctl.Text])));
							registrykey1.Close();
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
			if  (cbo_Recentitems.SelectedIndex == 1)
			{
				registrykey1 = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced");
				registrykey1.SetValue("Start_JumpListItems", 20, Microsoft.Win32.RegistryValueKind.DWord);
				registrykey1.Close();
			}
			else if  (cbo_Recentitems.SelectedIndex == 2)
			{
				registrykey1 = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced");
				registrykey1.SetValue("Start_JumpListItems", 30, Microsoft.Win32.RegistryValueKind.DWord);
				registrykey1.Close();
			}
			else
			{
				registrykey1 = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced");
				registrykey1.SetValue("Start_JumpListItems", 10, Microsoft.Win32.RegistryValueKind.DWord);
				registrykey1.Close();
			}
		}
		private void Add_Reg_System()
		{
			try
			{
				foreach (Control ctl in GroupBox8.Controls)
				{
					if  (ctl is CheckBox && ((CheckBox)ctl).Checked)
				    {
						try
						{
							if  (Operators.CompareString(ctl.Text.Trim(), "Disable Windows Error Reporting", false) == 0)
							{
								registrykey1 = Microsoft.Win32.Registry.LocalMachine.CreateSubKey("Software\\Microsoft\\Windows\\Windows Error Reporting");
								registrykey1.SetValue("Disabled", 1, Microsoft.Win32.RegistryValueKind.DWord);
								registrykey1.Close();
							}
							if  (Operators.CompareString(ctl.Text.Trim(), "Disable hibernation", false) == 0)
							{
								registrykey1 = Microsoft.Win32.Registry.LocalMachine.CreateSubKey("System\\CurrentControlSet\\Control\\Power");
								registrykey1.SetValue("HibernateEnabled", 0, Microsoft.Win32.RegistryValueKind.DWord);
								registrykey1.Close();
							}
							if  (Operators.CompareString(ctl.Text.Trim(), "Disable paging executive", false) == 0)
							{
								registrykey1 = Microsoft.Win32.Registry.LocalMachine.CreateSubKey("System\\CurrentControlSet\\Control\\Session Manager\\Memory Management");
								registrykey1.SetValue("DisablePagingExecutive", 1, Microsoft.Win32.RegistryValueKind.DWord);
								registrykey1.Close();
							}
							if  (Operators.CompareString(ctl.Text.Trim(), "Clear page file at shutdown", false) == 0)
							{
								registrykey1 = Microsoft.Win32.Registry.LocalMachine.CreateSubKey("System\\CurrentControlSet\\Control\\Session Manager\\Memory Management");
								registrykey1.SetValue("ClearPageFileAtShutdown", 1, Microsoft.Win32.RegistryValueKind.DWord);
								registrykey1.Close();
							}
							if  (Operators.CompareString(ctl.Text.Trim(), "Disable Remote Assistance", false) == 0)
							{
								registrykey1 = Microsoft.Win32.Registry.LocalMachine.CreateSubKey("System\\CurrentControlSet\\Control\\Remote Assistance");
								registrykey1.SetValue("fAllowToGetHelp", 0, Microsoft.Win32.RegistryValueKind.DWord);
								registrykey1.Close();
							}
							if  (Operators.CompareString(ctl.Text.Trim(), "Verbose status messages", false) == 0)
							{
								registrykey1 = Microsoft.Win32.Registry.LocalMachine.CreateSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\System");
								registrykey1.SetValue("VerboseStatus", 1, Microsoft.Win32.RegistryValueKind.DWord);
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
		private void Add_Reg_Security()
		{
			try
			{
				foreach (Control ctl in GroupBox6.Controls)
				{
					if  (ctl is CheckBox && ((CheckBox)ctl).Checked)
				    {
						try
						{
							if  (Operators.CompareString(ctl.Text.Trim(), "Disable User Account Control", false) == 0)
							{
								registrykey1 = Microsoft.Win32.Registry.LocalMachine.CreateSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\System");
								registrykey1.SetValue("EnableLUA", 0, Microsoft.Win32.RegistryValueKind.DWord);
								registrykey1.Close();
							}
							if  (Operators.CompareString(ctl.Text.Trim(), "Disable AutoRun on all drives", false) == 0)
							{
								registrykey1 = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer");
								registrykey1.SetValue("NoDriveTypeAutoRun", 255, Microsoft.Win32.RegistryValueKind.DWord);
								registrykey1.Close();
							}
							if  (Operators.CompareString(ctl.Text.Trim(), "Disable Task Manager", false) == 0)
							{
								registrykey1 = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\System");
								registrykey1.SetValue("DisableTaskMgr", 1, Microsoft.Win32.RegistryValueKind.DWord);
								registrykey1.Close();
							}
							if  (Operators.CompareString(ctl.Text.Trim(), "Disable Registry Editor", false) == 0)
							{
								registrykey1 = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\System");
								registrykey1.SetValue("DisableRegistryTools", 1, Microsoft.Win32.RegistryValueKind.DWord);
								registrykey1.Close();
							}
							if  (Operators.CompareString(ctl.Text.Trim(), "Disable Command Prompt", false) == 0)
							{
								registrykey1 = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Policies\\Microsoft\\Windows\\System");
								registrykey1.SetValue("DisableCMD", 1, Microsoft.Win32.RegistryValueKind.DWord);
								registrykey1.Close();
							}
							if  (Operators.CompareString(ctl.Text.Trim(), "Disable Control Panel", false) == 0)
							{
								registrykey1 = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer");
								registrykey1.SetValue("NoControlPanel", 1, Microsoft.Win32.RegistryValueKind.DWord);
								registrykey1.Close();
							}
							if  (Operators.CompareString(ctl.Text.Trim(), "Hide last user name at logon", false) == 0)
							{
								registrykey1 = Microsoft.Win32.Registry.LocalMachine.CreateSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\System");
								registrykey1.SetValue("DontDisplayLastUserName", 1, Microsoft.Win32.RegistryValueKind.DWord);
								registrykey1.Close();
							}
							if  (Operators.CompareString(ctl.Text.Trim(), "Disable Windows Script Host", false) == 0)
							{
								registrykey1 = Microsoft.Win32.Registry.LocalMachine.CreateSubKey("Software\\Microsoft\\Windows Script Host\\Settings");
								registrykey1.SetValue("Enabled", 0, Microsoft.Win32.RegistryValueKind.DWord);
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
		private void Add_Reg_VisualEffects()
		{
			try
			{
				foreach (Control ctl in GroupBox7.Controls)
				{
					if  (ctl is CheckBox && ((CheckBox)ctl).Checked)
				    {
						try
						{
							if  (Operators.CompareString(ctl.Text.Trim(), "Disable window animations", false) == 0)
							{
								registrykey1 = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Control Panel\\Desktop\\WindowMetrics");
								registrykey1.SetValue("MinAnimate", "0", Microsoft.Win32.RegistryValueKind.String);
								registrykey1.Close();
							}
							if  (Operators.CompareString(ctl.Text.Trim(), "Show window contents while dragging", false) == 0)
							{
								registrykey1 = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Control Panel\\Desktop");
								registrykey1.SetValue("DragFullWindows", "1", Microsoft.Win32.RegistryValueKind.String);
								registrykey1.Close();
							}
							if  (Operators.CompareString(ctl.Text.Trim(), "Show thumbnails instead of icons", false) == 0)
							{
								registrykey1 = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced");
								registrykey1.SetValue("IconsOnly", 0, Microsoft.Win32.RegistryValueKind.DWord);
								registrykey1.Close();
							}
							if  (Operators.CompareString(ctl.Text.Trim(), "Disable icon label shadows", false) == 0)
							{
								registrykey1 = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced");
								registrykey1.SetValue("ListviewShadow", 0, Microsoft.Win32.RegistryValueKind.DWord);
								registrykey1.Close();
							}
							if  (Operators.CompareString(ctl.Text.Trim(), "Show translucent selection rectangle", false) == 0)
							{
								registrykey1 = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced");
								registrykey1.SetValue("ListviewAlphaSelect", 1, Microsoft.Win32.RegistryValueKind.DWord);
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
			if  (cbo_display.SelectedIndex == 1)
			{
				registrykey1 = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\VisualEffects");
				registrykey1.SetValue("VisualFXSetting", 1, Microsoft.Win32.RegistryValueKind.DWord);
				registrykey1.Close();
			}
			else if  (cbo_display.SelectedIndex == 2)
			{
				registrykey1 = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\VisualEffects");
				registrykey1.SetValue("VisualFXSetting", 2, Microsoft.Win32.RegistryValueKind.DWord);
				registrykey1.Close();
			}
			else
			{
				registrykey1 = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\VisualEffects");
				registrykey1.SetValue("VisualFXSetting", 0, Microsoft.Win32.RegistryValueKind.DWord);
				registrykey1.Close();
			}
		}
		private void Add_reg_InternetExplorer()
		{
			try
			{
				foreach (Control ctl in GroupBox14.Controls)
				{
					if  (ctl is CheckBox && ((CheckBox)ctl).Checked)
				    {
						try
						{
							if  (Operators.CompareString(ctl.Text.Trim(), "Skip first run wizard", false) == 0)
							{
								registrykey1 = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Policies\\Microsoft\\Internet Explorer\\Main");
								registrykey1.SetValue("DisableFirstRunCustomize", 1, Microsoft.Win32.RegistryValueKind.DWord);
								registrykey1.Close();
							}
							if  (Operators.CompareString(ctl.Text.Trim(), "Blank start page", false) == 0)
							{
								registrykey1 = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\Internet Explorer\\Main");
								registrykey1.SetValue("Start Page", "about:blank", Microsoft.Win32.RegistryValueKind.String);
								registrykey1.Close();
							}
							if  (Operators.CompareString(ctl.Text.Trim(), "Allow 10 downloads at a time", false) == 0)
							{
								registrykey1 = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Internet Settings");
								registrykey1.SetValue("MaxConnectionsPerServer", 10, Microsoft.Win32.RegistryValueKind.DWord);
								registrykey1.SetValue("MaxConnectionsPer1_0Server", 10, Microsoft.Win32.RegistryValueKind.DWord);
								registrykey1.Close();
							}
							if  (Operators.CompareString(ctl.Text.Trim(), "Disable script debugging", false) == 0)
							{
								registrykey1 = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\Internet Explorer\\Main");
								registrykey1.SetValue("Disable Script Debugger", "yes", Microsoft.Win32.RegistryValueKind.String);
								registrykey1.SetValue("DisableScriptDebuggerIE", "yes", Microsoft.Win32.RegistryValueKind.String);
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
		private void Add_reg_Mediacenter()
		{
			try
			{
				foreach (Control ctl in GroupBox15.Controls)
				{
					if  (ctl is CheckBox && ((CheckBox)ctl).Checked)
				    {
						try
						{
							if  (Operators.CompareString(ctl.Text.Trim(), "Skip Media Player first run", false) == 0)
							{
								registrykey1 = Microsoft.Win32.Registry.LocalMachine.CreateSubKey("Software\\Policies\\Microsoft\\WindowsMediaPlayer");
								registrykey1.SetValue("GroupPrivacyAcceptance", 1, Microsoft.Win32.RegistryValueKind.DWord);
								registrykey1.Close();
							}
							if  (Operators.CompareString(ctl.Text.Trim(), "Disable Media Player auto updates", false) == 0)
							{
								registrykey1 = Microsoft.Win32.Registry.LocalMachine.CreateSubKey("Software\\Policies\\Microsoft\\WindowsMediaPlayer");
								registrykey1.SetValue("DisableAutoUpdate", 1, Microsoft.Win32.RegistryValueKind.DWord);
								registrykey1.Close();
							}
							if  (Operators.CompareString(ctl.Text.Trim(), "Prevent media library sharing", false) == 0)
							{
								registrykey1 = Microsoft.Win32.Registry.LocalMachine.CreateSubKey("Software\\Policies\\Microsoft\\WindowsMediaPlayer");
								registrykey1.SetValue("PreventLibrarySharing", 1, Microsoft.Win32.RegistryValueKind.DWord);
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
	}
}
