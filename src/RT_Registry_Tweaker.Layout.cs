/*
 * Builds the main form's controls in code and sizes each group box through Place.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Tweaks
{
	public partial class RT_Registry_Tweaker : Form
	{
		public RT_Registry_Tweaker()
		{
			Load += Form1_Load;
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.GroupBox1 = new System.Windows.Forms.GroupBox();
			this.GroupBox2 = new System.Windows.Forms.GroupBox();
			this.GroupBox3 = new System.Windows.Forms.GroupBox();
			this.GroupBox4 = new System.Windows.Forms.GroupBox();
			this.GroupBox5 = new System.Windows.Forms.GroupBox();
			this.GroupBox6 = new System.Windows.Forms.GroupBox();
			this.GroupBox7 = new System.Windows.Forms.GroupBox();
			this.GroupBox8 = new System.Windows.Forms.GroupBox();
			this.GroupBox14 = new System.Windows.Forms.GroupBox();
			this.GroupBox15 = new System.Windows.Forms.GroupBox();
			this.CheckBox13 = new System.Windows.Forms.CheckBox();
			this.CheckBox16 = new System.Windows.Forms.CheckBox();
			this.CheckBox21 = new System.Windows.Forms.CheckBox();
			this.CheckBox27 = new System.Windows.Forms.CheckBox();
			this.CheckBox30 = new System.Windows.Forms.CheckBox();
			this.CheckBox35 = new System.Windows.Forms.CheckBox();
			this.CheckBox37 = new System.Windows.Forms.CheckBox();
			this.CheckBox78 = new System.Windows.Forms.CheckBox();
			this.CheckBox79 = new System.Windows.Forms.CheckBox();
			this.CheckBox80 = new System.Windows.Forms.CheckBox();
			this.CheckBox81 = new System.Windows.Forms.CheckBox();
			this.CheckBox82 = new System.Windows.Forms.CheckBox();
			this.CheckBox83 = new System.Windows.Forms.CheckBox();
			this.CheckBox84 = new System.Windows.Forms.CheckBox();
			this.CheckBox85 = new System.Windows.Forms.CheckBox();
			this.CheckBox86 = new System.Windows.Forms.CheckBox();
			this.CheckBox87 = new System.Windows.Forms.CheckBox();
			this.CheckBox88 = new System.Windows.Forms.CheckBox();
			this.CheckBox89 = new System.Windows.Forms.CheckBox();
			this.CheckBox90 = new System.Windows.Forms.CheckBox();
			this.CheckBox91 = new System.Windows.Forms.CheckBox();
			this.CheckBox92 = new System.Windows.Forms.CheckBox();
			this.CheckBox93 = new System.Windows.Forms.CheckBox();
			this.CheckBox94 = new System.Windows.Forms.CheckBox();
			this.CheckBox95 = new System.Windows.Forms.CheckBox();
			this.CheckBox96 = new System.Windows.Forms.CheckBox();
			this.Label1 = new System.Windows.Forms.Label();
			this.Label2 = new System.Windows.Forms.Label();
			this.Label3 = new System.Windows.Forms.Label();
			this.Label4 = new System.Windows.Forms.Label();
			this.Label5 = new System.Windows.Forms.Label();
			this.cbo_Controlpanelview = new System.Windows.Forms.ComboBox();
			this.cbo_taskbarbutton = new System.Windows.Forms.ComboBox();
			this.cbo_Startmenuaction = new System.Windows.Forms.ComboBox();
			this.cbo_Recentitems = new System.Windows.Forms.ComboBox();
			this.cbo_display = new System.Windows.Forms.ComboBox();
			this.btn_ChangeServices = new System.Windows.Forms.Button();
			this.btn_Apply = new System.Windows.Forms.Button();
			this.btn_Reset = new System.Windows.Forms.Button();
			this.btn_About = new System.Windows.Forms.Button();
			this.btn_Exit = new System.Windows.Forms.Button();
			this.GroupBox1.SuspendLayout();
			this.SuspendLayout();
			//
			// GroupBox2: one box per "A_" key of ht_Explorer_View
			//
			this.GroupBox2.Text = "Add to Control Panel";
			this.GroupBox2.SetBounds(8, 18, 230, 0);
			Place(this.GroupBox2, 1, Boxes("My Computer", "User Directory", "Network", "Recycle Bin", "Internet Explorer", "Group Policy", "User Account 2", "Registry", "Windows switcher", "Libraries"));
			//
			// GroupBox14
			//
			this.GroupBox14.Text = "Internet Explorer";
			this.GroupBox14.SetBounds(8, 270, 230, 0);
			this.CheckBox13.Text = "Skip first run wizard";
			this.CheckBox16.Text = "Blank start page";
			this.CheckBox21.Text = "Allow 10 downloads at a time";
			this.CheckBox27.Text = "Disable script debugging";
			Place(this.GroupBox14, 1, this.CheckBox13, this.CheckBox16, this.CheckBox21, this.CheckBox27);
			//
			// GroupBox8
			//
			this.GroupBox8.Text = "System";
			this.GroupBox8.SetBounds(8, 390, 230, 0);
			this.CheckBox78.Text = "Disable Windows Error Reporting";
			this.CheckBox79.Text = "Disable hibernation";
			this.CheckBox80.Text = "Disable paging executive";
			this.CheckBox81.Text = "Clear page file at shutdown";
			this.CheckBox82.Text = "Disable Remote Assistance";
			this.CheckBox83.Text = "Verbose status messages";
			this.btn_ChangeServices.Text = "Services...";
			Place(this.GroupBox8, 1, this.CheckBox78, this.CheckBox79, this.CheckBox80, this.CheckBox81, this.CheckBox82, this.CheckBox83, this.btn_ChangeServices);
			this.btn_ChangeServices.Height = 26;
			this.GroupBox8.Height += 6;
			//
			// GroupBox3
			//
			this.GroupBox3.Text = "Desktop";
			this.GroupBox3.SetBounds(244, 18, 390, 0);
			Place(this.GroupBox3, 1, Boxes("Personalization", "Allow change desktop background", "Font Smoothing", "Tool tips", "Menu Show Delay", "Auto EndTask", "Application TimeOut", "Wait to Kill Application TimeOut", "Lowlevel Hooks TimeOut", "Show Hidden Wallpapers and Themes", "Paint Desktop Version", "Show Desktop Icons", "Welcome Center"));
			//
			// GroupBox5
			//
			this.GroupBox5.Text = "Taskbar and Start Menu";
			this.GroupBox5.SetBounds(244, 336, 390, 0);
			Place(this.GroupBox5, 1, Boxes("Disable recently opened programs in the start menu", "Disable recently opened items in the start menu and taskbar", "Unlock the taskbar", "Disable Taskbar animations", "Use small icons", "Show run on start menu", "Show start menu Administrative tools", "Disable Aero peek"));
			//
			// GroupBox4: one box per "S_" key of ht_Explorer_View
			//
			this.GroupBox4.Text = "Add to Computer";
			this.GroupBox4.SetBounds(640, 18, 640, 0);
			Place(this.GroupBox4, 3, Boxes("Control Panel", "Search", "Run", "Power Options", "TaskBar and Start Menu", "Set User Default", "Workspace Center", "Windows Update", "Windows Firewall", "Phone and Modem", "Speech Recognizer", "Mobility Center", "Regional Language", "Mouse", "Folder Options", "Key Board", "Device Manager", "Windows Card Space", "Programes and Features", "Tablet PC Setting", "NetWork and Sharing Center", "Parental Controls", "Auto Play", "Windows Side Bar", "Internet Option", "Color Management", "Backup and Restore", "Display", "Welcome Center", "Administrative Tools", "Ease Of Access", "Date and Time", "Windows Side Show", "Personalization", "Sounds", "Sensor - Locator and Other Sensors", "Fonts", "Trouble Shooting"));
			//
			// GroupBox6
			//
			this.GroupBox6.Text = "Security";
			this.GroupBox6.SetBounds(640, 336, 310, 0);
			this.CheckBox84.Text = "Disable User Account Control";
			this.CheckBox85.Text = "Disable AutoRun on all drives";
			this.CheckBox86.Text = "Disable Task Manager";
			this.CheckBox87.Text = "Disable Registry Editor";
			this.CheckBox88.Text = "Disable Command Prompt";
			this.CheckBox89.Text = "Disable Control Panel";
			this.CheckBox90.Text = "Hide last user name at logon";
			this.CheckBox91.Text = "Disable Windows Script Host";
			Place(this.GroupBox6, 1, this.CheckBox84, this.CheckBox85, this.CheckBox86, this.CheckBox87, this.CheckBox88, this.CheckBox89, this.CheckBox90, this.CheckBox91);
			//
			// GroupBox7
			//
			this.GroupBox7.Text = "Visual Effects";
			this.GroupBox7.SetBounds(956, 336, 324, 0);
			this.CheckBox92.Text = "Disable window animations";
			this.CheckBox93.Text = "Show window contents while dragging";
			this.CheckBox94.Text = "Show thumbnails instead of icons";
			this.CheckBox95.Text = "Disable icon label shadows";
			this.CheckBox96.Text = "Show translucent selection rectangle";
			Place(this.GroupBox7, 1, this.CheckBox92, this.CheckBox93, this.CheckBox94, this.CheckBox95, this.CheckBox96);
			//
			// GroupBox15
			//
			this.GroupBox15.Text = "Media Player";
			this.GroupBox15.SetBounds(956, 478, 324, 0);
			this.CheckBox30.Text = "Skip Media Player first run";
			this.CheckBox35.Text = "Disable Media Player auto updates";
			this.CheckBox37.Text = "Prevent media library sharing";
			Place(this.GroupBox15, 1, this.CheckBox30, this.CheckBox35, this.CheckBox37);
			//
			// Label1..5 and the combo boxes
			//
			this.Label1.Text = "Control Panel view";
			this.Label1.SetBounds(8, 580, 248, 18);
			this.cbo_Controlpanelview.Items.AddRange(new object[] { "Category", "Small icons", "Large icons" });
			this.cbo_Controlpanelview.SetBounds(8, 600, 248, 21);
			this.Label2.Text = "Taskbar buttons";
			this.Label2.SetBounds(262, 580, 248, 18);
			this.cbo_taskbarbutton.Items.AddRange(new object[] { "Always combine, hide labels", "Combine when taskbar is full", "Never combine" });
			this.cbo_taskbarbutton.SetBounds(262, 600, 248, 21);
			this.Label3.Text = "Power button action";
			this.Label3.SetBounds(516, 580, 248, 18);
			this.cbo_Startmenuaction.Items.AddRange(new object[] { "Shut down", "Switch user", "Log off", "Lock", "Restart", "Sleep" });
			this.cbo_Startmenuaction.SetBounds(516, 600, 248, 21);
			this.Label4.Text = "Recent items in jump lists";
			this.Label4.SetBounds(770, 580, 248, 18);
			this.cbo_Recentitems.Items.AddRange(new object[] { "10", "20", "30" });
			this.cbo_Recentitems.SetBounds(770, 600, 248, 21);
			this.Label5.Text = "Visual effects";
			this.Label5.SetBounds(1024, 580, 248, 18);
			this.cbo_display.Items.AddRange(new object[] { "Let Windows choose", "Adjust for best appearance", "Adjust for best performance" });
			this.cbo_display.SetBounds(1024, 600, 248, 21);
			this.cbo_Controlpanelview.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbo_taskbarbutton.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbo_Startmenuaction.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbo_Recentitems.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbo_display.DropDownStyle = ComboBoxStyle.DropDownList;
			//
			// GroupBox1
			//
			this.GroupBox1.Text = "Options";
			this.GroupBox1.SetBounds(8, 8, 1288, 632);
			this.GroupBox1.Controls.AddRange(new Control[] { this.GroupBox2, this.GroupBox14, this.GroupBox8, this.GroupBox3, this.GroupBox5, this.GroupBox4, this.GroupBox6, this.GroupBox7, this.GroupBox15, this.Label1, this.cbo_Controlpanelview, this.Label2, this.cbo_taskbarbutton, this.Label3, this.cbo_Startmenuaction, this.Label4, this.cbo_Recentitems, this.Label5, this.cbo_display });
			//
			// buttons
			//
			this.btn_Apply.Text = "Apply";
			this.btn_Apply.SetBounds(8, 648, 80, 26);
			this.btn_Reset.Text = "Reset";
			this.btn_Reset.SetBounds(94, 648, 80, 26);
			this.btn_About.Text = "About";
			this.btn_About.SetBounds(180, 648, 80, 26);
			this.btn_Exit.Text = "Exit";
			this.btn_Exit.SetBounds(266, 648, 80, 26);
			//
			// RT_Registry_Tweaker
			//
			this.ClientSize = new System.Drawing.Size(1304, 684);
			this.Controls.AddRange(new Control[] { this.GroupBox1, this.btn_Apply, this.btn_Reset, this.btn_About, this.btn_Exit });
			this.Text = "RT Registry Tweaker";
			this.GroupBox1.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private static CheckBox[] Boxes(params string[] texts)
		{
			return Array.ConvertAll(texts, t => new CheckBox { Text = t });
		}

		/// <summary>
		/// Places controls row by row in equal columns and sets the box height to fit them. For
		/// example, GroupBox4 is 640 wide with 3 columns and 38 boxes, so its columns are 209
		/// pixels wide and it has 13 rows, giving a height of 26 + 13 × 22 = 312.
		/// </summary>
		private void Place(GroupBox gb, int columns, params Control[] ctls)
		{
			int w = (gb.Width - 12) / columns;
			for (int i = 0; i < ctls.Length; i++)
			{
				ctls[i].SetBounds(6 + (i % columns) * w, 18 + (i / columns) * 22, w - 4, 21);
				gb.Controls.Add(ctls[i]);
			}
			gb.Height = 26 + (ctls.Length + columns - 1) / columns * 22;
		}
	}
}
