/*
 * Partial Windows Forms class that holds a set of checkboxes, group boxes and combo boxes, fills a
 * name-keyed lookup table of GUID strings and registry key definitions when it loads, and runs the
 * form's buttons. Most members are properties over backing fields. Only the two button properties
 * do more: when the control is assigned, they also move its Click handler to the new instance.
 * Form1_Load must run before any code reads ht_Explorer_View, and the combo boxes need items by
 * then because it selects their first entry. Reset clears every checkbox under GroupBox1 and
 * restores those same combo selections. The other handlers end the process, request a restore
 * point through WMI, or launch the services console.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Tweaks
{
    public partial class RT_Registry_Tweaker : Form
    {
        /// <summary>
        /// Plain accessor pattern used by most controls here: the getter returns the backing field
        /// and the setter only stores it. MethodImplOptions.Synchronized makes the setter lock on
        /// the form instance, so two threads that assign at once are serialized. No event wiring
        /// happens in these setters.
        /// </summary>
        internal virtual CheckBox CheckBox96
        {
            [DebuggerNonUserCode()]
            get
            {
                return _CheckBox96;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _CheckBox96 = value;
            }
        }

        internal virtual CheckBox CheckBox95
        {
            [DebuggerNonUserCode()]
            get
            {
                return _CheckBox95;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _CheckBox95 = value;
            }
        }

        internal virtual CheckBox CheckBox94
        {
            [DebuggerNonUserCode()]
            get
            {
                return _CheckBox94;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _CheckBox94 = value;
            }
        }

        internal virtual CheckBox CheckBox93
        {
            [DebuggerNonUserCode()]
            get
            {
                return _CheckBox93;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _CheckBox93 = value;
            }
        }

        internal virtual CheckBox CheckBox92
        {
            [DebuggerNonUserCode()]
            get
            {
                return _CheckBox92;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _CheckBox92 = value;
            }
        }

        /// <summary>
        /// Group boxes matter to resetAll, which descends into any GroupBox it meets. A checkbox
        /// nested in one of these is cleared only if the group itself sits somewhere below
        /// GroupBox1.
        /// </summary>
        internal virtual GroupBox GroupBox7
        {
            [DebuggerNonUserCode()]
            get
            {
                return _GroupBox7;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _GroupBox7 = value;
            }
        }

        internal virtual CheckBox CheckBox91
        {
            [DebuggerNonUserCode()]
            get
            {
                return _CheckBox91;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _CheckBox91 = value;
            }
        }

        internal virtual CheckBox CheckBox90
        {
            [DebuggerNonUserCode()]
            get
            {
                return _CheckBox90;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _CheckBox90 = value;
            }
        }

        internal virtual CheckBox CheckBox89
        {
            [DebuggerNonUserCode()]
            get
            {
                return _CheckBox89;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _CheckBox89 = value;
            }
        }

        internal virtual CheckBox CheckBox88
        {
            [DebuggerNonUserCode()]
            get
            {
                return _CheckBox88;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _CheckBox88 = value;
            }
        }

        internal virtual CheckBox CheckBox87
        {
            [DebuggerNonUserCode()]
            get
            {
                return _CheckBox87;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _CheckBox87 = value;
            }
        }

        internal virtual CheckBox CheckBox86
        {
            [DebuggerNonUserCode()]
            get
            {
                return _CheckBox86;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _CheckBox86 = value;
            }
        }

        internal virtual CheckBox CheckBox85
        {
            [DebuggerNonUserCode()]
            get
            {
                return _CheckBox85;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _CheckBox85 = value;
            }
        }

        internal virtual CheckBox CheckBox84
        {
            [DebuggerNonUserCode()]
            get
            {
                return _CheckBox84;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _CheckBox84 = value;
            }
        }

        internal virtual GroupBox GroupBox6
        {
            [DebuggerNonUserCode()]
            get
            {
                return _GroupBox6;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _GroupBox6 = value;
            }
        }

        internal virtual CheckBox CheckBox83
        {
            [DebuggerNonUserCode()]
            get
            {
                return _CheckBox83;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _CheckBox83 = value;
            }
        }

        internal virtual CheckBox CheckBox82
        {
            [DebuggerNonUserCode()]
            get
            {
                return _CheckBox82;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _CheckBox82 = value;
            }
        }

        internal virtual CheckBox CheckBox81
        {
            [DebuggerNonUserCode()]
            get
            {
                return _CheckBox81;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _CheckBox81 = value;
            }
        }

        internal virtual CheckBox CheckBox80
        {
            [DebuggerNonUserCode()]
            get
            {
                return _CheckBox80;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _CheckBox80 = value;
            }
        }

        internal virtual CheckBox CheckBox79
        {
            [DebuggerNonUserCode()]
            get
            {
                return _CheckBox79;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _CheckBox79 = value;
            }
        }

        internal virtual CheckBox CheckBox78
        {
            [DebuggerNonUserCode()]
            get
            {
                return _CheckBox78;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _CheckBox78 = value;
            }
        }

        /// <summary>
        /// Unlike the plain properties, this setter keeps the Click subscription attached to
        /// whichever Button instance is currently assigned.
        /// </summary>
        internal virtual Button btn_ChangeServices
        {
            [DebuggerNonUserCode()]
            get
            {
                return _btn_ChangeServices;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                // A new delegate is built on each call. The -= below still removes the earlier
                // subscription because delegates compare equal when they share the same target
                // instance and method.
                var handler = new EventHandler(btn_ChangeServices_Click);
                // Detaching from the old button first means a replaced button stops calling
                // btn_ChangeServices_Click. The null check covers the first assignment, when the
                // field is still empty.
                if (_btn_ChangeServices != null)
                    _btn_ChangeServices.Click -= handler;
                // The field is updated between the detach and the attach, so the handler is never
                // hooked to both buttons at once.
                _btn_ChangeServices = value;
                // Assigning null leaves the handler detached everywhere. Assigning the same button
                // twice detaches and then re-attaches, so it still ends up with a single
                // subscription.
                if (_btn_ChangeServices != null)
                    _btn_ChangeServices.Click += handler;
            }
        }

        internal virtual Label Label1
        {
            [DebuggerNonUserCode()]
            get
            {
                return _Label1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _Label1 = value;
            }
        }

        /// <summary>
        /// The selected index of this combo box and of the four others is forced back to 0 on load
        /// and on reset. Each one therefore needs at least one item, because setting SelectedIndex
        /// to 0 on an empty list throws ArgumentOutOfRangeException.
        /// </summary>
        internal virtual ComboBox cbo_Controlpanelview
        {
            [DebuggerNonUserCode()]
            get
            {
                return _cbo_Controlpanelview;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _cbo_Controlpanelview = value;
            }
        }

        internal virtual ComboBox cbo_taskbarbutton
        {
            [DebuggerNonUserCode()]
            get
            {
                return _cbo_taskbarbutton;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _cbo_taskbarbutton = value;
            }
        }

        internal virtual Label Label2
        {
            [DebuggerNonUserCode()]
            get
            {
                return _Label2;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _Label2 = value;
            }
        }

        internal virtual ComboBox cbo_Startmenuaction
        {
            [DebuggerNonUserCode()]
            get
            {
                return _cbo_Startmenuaction;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _cbo_Startmenuaction = value;
            }
        }

        internal virtual Label Label3
        {
            [DebuggerNonUserCode()]
            get
            {
                return _Label3;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _Label3 = value;
            }
        }

        internal virtual GroupBox GroupBox14
        {
            [DebuggerNonUserCode()]
            get
            {
                return _GroupBox14;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _GroupBox14 = value;
            }
        }

        internal virtual CheckBox CheckBox27
        {
            [DebuggerNonUserCode()]
            get
            {
                return _CheckBox27;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _CheckBox27 = value;
            }
        }

        internal virtual CheckBox CheckBox21
        {
            [DebuggerNonUserCode()]
            get
            {
                return _CheckBox21;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _CheckBox21 = value;
            }
        }

        internal virtual CheckBox CheckBox16
        {
            [DebuggerNonUserCode()]
            get
            {
                return _CheckBox16;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _CheckBox16 = value;
            }
        }

        internal virtual CheckBox CheckBox13
        {
            [DebuggerNonUserCode()]
            get
            {
                return _CheckBox13;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _CheckBox13 = value;
            }
        }

        internal virtual GroupBox GroupBox15
        {
            [DebuggerNonUserCode()]
            get
            {
                return _GroupBox15;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _GroupBox15 = value;
            }
        }

        internal virtual CheckBox CheckBox37
        {
            [DebuggerNonUserCode()]
            get
            {
                return _CheckBox37;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _CheckBox37 = value;
            }
        }

        internal virtual CheckBox CheckBox35
        {
            [DebuggerNonUserCode()]
            get
            {
                return _CheckBox35;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _CheckBox35 = value;
            }
        }

        internal virtual CheckBox CheckBox30
        {
            [DebuggerNonUserCode()]
            get
            {
                return _CheckBox30;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _CheckBox30 = value;
            }
        }

        internal virtual Label Label4
        {
            [DebuggerNonUserCode()]
            get
            {
                return _Label4;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _Label4 = value;
            }
        }

        internal virtual ComboBox cbo_Recentitems
        {
            [DebuggerNonUserCode()]
            get
            {
                return _cbo_Recentitems;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _cbo_Recentitems = value;
            }
        }

        internal virtual Label Label5
        {
            [DebuggerNonUserCode()]
            get
            {
                return _Label5;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _Label5 = value;
            }
        }

        internal virtual ComboBox cbo_display
        {
            [DebuggerNonUserCode()]
            get
            {
                return _cbo_display;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _cbo_display = value;
            }
        }

        /// <summary>
        /// Same handler-moving setter as btn_ChangeServices, here bound to btn_About_Click. The
        /// detach, assign and re-attach order has the same reasons.
        /// </summary>
        internal virtual Button btn_About
        {
            [DebuggerNonUserCode()]
            get
            {
                return _btn_About;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                var handler = new EventHandler(btn_About_Click);
                if (_btn_About != null)
                    _btn_About.Click -= handler;
                _btn_About = value;
                if (_btn_About != null)
                    _btn_About.Click += handler;
            }
        }

        /// <summary>
        /// Runs when the form loads. It fills ht_Explorer_View and then puts every combo box on its
        /// first item, so later code can rely on both being ready.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            // Keys beginning with "S_" map to a single brace-wrapped GUID string. Keys beginning
            // with "A_" map either to a GUID string or, for three entries, to a jagged array of
            // registry key definitions. Code that reads a value has to check its runtime type
            // before using it.
            ht_Explorer_View.Add("S_Control Panel", "{67CA7650-96E6-4FDD-BB43-A8E774F73A57}");
            ht_Explorer_View.Add("S_Search", "{2559A1F0-21D7-11D4-BDAF-00C04F60B9F0}");
            ht_Explorer_View.Add("S_Run", "{2559A1F3-21D7-11D4-BDAF-00C04F60B9F0}");
            ht_Explorer_View.Add("S_Power Options", "{025A5937-A6BE-4686-A844-36FE4BEC8B6D}");
            ht_Explorer_View.Add("S_TaskBar and Start Menu", "{0DF44EAA-FF21-4412-828E-260A8728E7F1}");
            ht_Explorer_View.Add("S_Set User Default", "{17cd9488-1228-4b2f-88ce-4298e93e0966}");
            ht_Explorer_View.Add("S_Workspace Center", "{241D7C96-F8BF-4F85-B01F-E2B043341A4B}");
            ht_Explorer_View.Add("S_Windows Update", "{36eef7db-88ad-4e81-ad49-0e313f0c35f8}");
            ht_Explorer_View.Add("S_Windows Firewall", "{4026492F-2F69-46B8-B9BF-5654FC07E423}");
            ht_Explorer_View.Add("S_Phone and Modem", "{40419485-C444-4567-851A-2DD7BFA1684D}");
            ht_Explorer_View.Add("S_Speech Recognizer", "{58E3C745-D971-4081-9034-86E34B30836A}");
            ht_Explorer_View.Add("S_Mobility Center", "{5ea4f148-308c-46d7-98a9-49041b1dd468}");
            ht_Explorer_View.Add("S_Regional Language", "{62D8ED13-C9D0-4CE8-A914-47DD628FB1B0}");
            ht_Explorer_View.Add("S_Mouse", "{6C8EEC18-8D75-41B2-A177-8831D59D2D50}");
            ht_Explorer_View.Add("S_Folder Options", "{6DFD7C5C-2451-11d3-A299-00C04F8EF6AF}");
            ht_Explorer_View.Add("S_Key Board", "{725BE8F7-668E-4C7B-8F90-46BDB0936430}");
            ht_Explorer_View.Add("S_Device Manager", "{74246bfc-4c96-11d0-abef-0020af6b0b7a}");
            ht_Explorer_View.Add("S_Windows Card Space", "{78CB147A-98EA-4AA6-B0DF-C8681F69341C}");
            ht_Explorer_View.Add("S_Programes and Features", "{7b81be6a-ce2b-4676-a29e-eb907a5126c5}");
            ht_Explorer_View.Add("S_Tablet PC Setting", "{80F3F1D5-FECA-45F3-BC32-752C152E456E}");
            ht_Explorer_View.Add("S_NetWork and Sharing Center", "{8E908FC9-BECC-40f6-915B-F4CA0E70D03D}");
            ht_Explorer_View.Add("S_Parental Controls", "{96AE8D84-A250-4520-95A5-A47A7E3C548B}");
            ht_Explorer_View.Add("S_Auto Play", "{9C60DE1E-E5FC-40f4-A487-460851A8D915}");
            ht_Explorer_View.Add("S_Windows Side Bar", "{37efd44d-ef8d-41b1-940d-96973a50e9e0}");
            ht_Explorer_View.Add("S_Internet Option", "{A3DD4F92-658A-410F-84FD-6FBBBEF2FFFE}");
            ht_Explorer_View.Add("S_Color Management", "{B2C761C6-29BC-4f19-9251-E6195265BAF1}");
            ht_Explorer_View.Add("S_Backup and Restore", "{B98A2BEA-7D42-4558-8BD1-832F41BAC6FD}");
            ht_Explorer_View.Add("S_Display", "{C555438B-3C23-4769-A71F-B6D3D9B6053A}");
            ht_Explorer_View.Add("S_Welcome Center", "{CB1B7F8C-C50A-4176-B604-9E24DEE8D4D1}");
            ht_Explorer_View.Add("S_Administrative Tools", "{D20EA4E1-3957-11d2-A40B-0C5020524153}");
            ht_Explorer_View.Add("S_Ease Of Access", "{D555645E-D4F8-4c29-A827-D93C859C4F2A}");
            ht_Explorer_View.Add("S_Date and Time", "{E2E7934B-DCE5-43C4-9576-7FE4F75E7480}");
            ht_Explorer_View.Add("S_Windows Side Show", "{E95A4861-D57A-4be1-AD0F-35267E261739}");
            ht_Explorer_View.Add("S_Personalization", "{ED834ED6-4B5A-4bfe-8F11-A626DCB6A921}");
            ht_Explorer_View.Add("S_Sounds", "{F2DDFC82-8F12-4CDD-B7DC-D4FE1425AA4D}");
            ht_Explorer_View.Add("S_Sensor - Locator and Other Sensors", "{E9950154-C418-419e-A90A-20C5287AE24B}");
            ht_Explorer_View.Add("S_Fonts", "{9cd0827e-0ad1-4c27-93d0-29f4c4ecd3b2}");
            ht_Explorer_View.Add("S_Trouble Shooting", "{C58C4893-3BE0-4B45-ABB5-A63E4B8C8651}");
            // The "A_" group starts here. Its plain-string entries look the same as the "S_" ones
            // and differ only in the key prefix.
            ht_Explorer_View.Add("A_My Computer", "{20D04FE0-3AEA-1069-A2D8-08002B30309D}");
            ht_Explorer_View.Add("A_User Directory", "{59031a47-3f72-44a7-89c5-5595fe6b30ee}");
            ht_Explorer_View.Add("A_Network", "{F02C1A0D-BE21-4350-88B0-7367FC96EF3C}");
            ht_Explorer_View.Add("A_Recycle Bin", "{645FF040-5081-101B-9F08-00AA002F954E}");
            ht_Explorer_View.Add("A_Internet Explorer", "{871C5380-42A0-1069-A2EA-08002B30309D}");
            // Each inner array describes one registry key. Element 0 is a path under CLSID or
            // under the ControlPanel\NameSpace key. Any further elements hold a two-character
            // prefix ("S_" or "E_"), then a value name ("@" or a named value), "=", and the data.
            // A one-element array, such as the "Shell" entries, names a key that has no values.
            // The CLSID entries come before the NameSpace entry that refers to the same GUID.
            ht_Explorer_View.Add("A_Group Policy", new string[][] { new string[] { "CLSID\\{9cd0827e-0ad1-4c27-93d0-29f4c4ecd3b2}", "S_@=Group Policy Editor", "S_InfoTip=Starts the Group Policy Editor" }, new string[] { "CLSID\\{9cd0827e-0ad1-4c27-93d0-29f4c4ecd3b2}\\DefaultIcon", "S_@=%SYSTEMROOT%\\System32\\\\gpedit.dll" }, new string[] { "CLSID\\{9cd0827e-0ad1-4c27-93d0-29f4c4ecd3b2}\\Shell" }, new string[] { "CLSID\\{9cd0827e-0ad1-4c27-93d0-29f4c4ecd3b2}\\Shell\\Open" }, new string[] { "CLSID\\{9cd0827e-0ad1-4c27-93d0-29f4c4ecd3b2}\\Shell\\Open\\Command", "E_@=%SystemRoot%\\system32\\mmc.exe %SystemRoot%\\system32\\gpedit.msc" }, new string[] { "software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\ControlPanel\\NameSpace\\{9cd0827e-0ad1-4c27-93d0-29f4c4ecd3b2}", "S_@=Add Group Policy to Control Panel" } });
            // Every inner array in this entry has a path only, with no name=value elements, so it
            // describes key paths alone.
            ht_Explorer_View.Add("A_User Account 2", new string[][] { new string[] { "CLSID\\{98641F47-8C25-4936-BEE4-C2CE1298969D}\\Shell" }, new string[] { "CLSID\\{98641F47-8C25-4936-BEE4-C2CE1298969D}\\Shell\\Open" }, new string[] { "CLSID\\{98641F47-8C25-4936-BEE4-C2CE1298969D}\\Shell\\Open\\command" }, new string[] { "software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\ControlPanel\\NameSpace\\{98641F47-8C25-4936-BEE4-C2CE1298969D}" } });
            // Same layout as the Group Policy entry, with an extra named value,
            // "System.ControlPanel.Category=5", on the first key.
            ht_Explorer_View.Add("A_Registry", new string[][] { new string[] { "CLSID\\{77708248-f839-436b-8919-527c410f48b9}", "S_@=Registry Editor", "S_InfoTip=Starts the Registry Editor", "S_System.ControlPanel.Category=5" }, new string[] { "CLSID\\{77708248-f839-436b-8919-527c410f48b9}\\DefaultIcon", "S_@=%SYSTEMROOT%\\regedit.exe" }, new string[] { "CLSID\\{77708248-f839-436b-8919-527c410f48b9}\\Shell" }, new string[] { "CLSID\\{77708248-f839-436b-8919-527c410f48b9}\\Shell\\Open" }, new string[] { "CLSID\\{77708248-f839-436b-8919-527c410f48b9}\\Shell\\Open\\Command", "E_@=%SystemRoot%\\regedit.exe" }, new string[] { "software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\ControlPanel\\NameSpace\\{77708248-f839-436b-8919-527c410f48b9}", "S_@=Add Registry Editor to Control Panel" } });
            ht_Explorer_View.Add("A_Windows switcher", "{3080F90E-D7AD-11D9-BD98-0000947B0257}");
            ht_Explorer_View.Add("A_Libraries", "{031E4825-7B94-4dc3-B131-E946B44C8DD5}");
            // These selections come after the table is filled. Any SelectedIndexChanged handler
            // attached to these combos would fire here and could already read the table.
            cbo_Controlpanelview.SelectedIndex = 0;
            cbo_display.SelectedIndex = 0;
            cbo_Recentitems.SelectedIndex = 0;
            cbo_Startmenuaction.SelectedIndex = 0;
            cbo_taskbarbutton.SelectedIndex = 0;
        }

        /// <summary>
        /// Puts the form back in its loaded state. All checkboxes reachable through GroupBox1 are
        /// cleared, and the five combo boxes get the same index 0 that Form1_Load set.
        /// </summary>
        private void btn_Reset_Click(object sender, EventArgs e)
        {
            // Clears only checkboxes that resetAll can reach from GroupBox1. The combo boxes are
            // not CheckBoxes, so the lines that follow reset them one by one.
            resetAll(GroupBox1);
            cbo_Controlpanelview.SelectedIndex = 0;
            cbo_taskbarbutton.SelectedIndex = 0;
            cbo_Startmenuaction.SelectedIndex = 0;
            cbo_display.SelectedIndex = 0;
            cbo_Recentitems.SelectedIndex = 0;
        }

        /// <summary>
        /// Walks the controls in gb depth-first. Each CheckBox is unchecked, and each nested
        /// GroupBox is searched the same way. Other containers, such as panels or tab pages, are
        /// not entered, so checkboxes inside them keep their state. An empty group does nothing.
        /// Each nested level adds one stack frame.
        /// </summary>
        private void resetAll(GroupBox gb)
        {
            foreach (Control c in gb.Controls)
            {
                // A CheckBox is never a GroupBox, so the if/else if order only decides which test
                // runs first. Controls of any other type are skipped.
                if (c is CheckBox)
                    ((CheckBox)c).Checked = false;            // reset if the control is checkbox
                else if (c is GroupBox)                         // repeat for group box 
                    resetAll((GroupBox)c);
            }
        }

        /// <summary>
        /// Exits through ProjectData.EndApp, the Visual Basic runtime routine behind End, which
        /// stops the process at once instead of closing the form in the normal way.
        /// </summary>
        private void btn_Exit_Click(object sender, EventArgs e)
        {
            ProjectData.EndApp();
        }

        /// <summary>
        /// Requests a system restore point through the WMI SystemRestore class. The style argument
        /// plays no part in the call.
        /// </summary>
        public void CreatePoint(bool style)
        {
            // The moniker asks for impersonation and binds to the SystemRestore class in the
            // root/default namespace. GetObject throws if WMI cannot resolve that path.
            object systemRestore = Interaction.GetObject("winmgmts:{impersonationLevel=impersonate}!root/default:SystemRestore", null);
            // The method is invoked by late binding, so its name and argument list are checked
            // only at run time. The arguments are the description text and the two numbers exactly
            // as written. The final true tells LateCall to ignore the return value, so this method
            // does not see the result code.
            NewLateBinding.LateCall(systemRestore, null, "CreateRestorePoint", new object[] { "RT registry tweaks", 12, 100 }, null, null, null, true);
        }

        /// <summary>
        /// Opens the Services console when its button is clicked. The click is wired through the
        /// btn_ChangeServices property setter, not in this method.
        /// </summary>
        private void btn_ChangeServices_Click(object sender, EventArgs e)
        {
            // cmd /c runs services.msc and exits. AppWinStyle.Hide keeps the cmd window from
            // showing. Shell starts the process and returns without waiting for it to finish, so
            // the form stays responsive while the console opens.
            Interaction.Shell("cmd /c services.msc", AppWinStyle.Hide);
        }
    }
}
