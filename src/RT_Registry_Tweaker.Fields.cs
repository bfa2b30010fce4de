/*
 * Holds the main form's state shared by the apply code: the single RegistryKey field that every
 * write goes through, the table of registry data for the add-to lists, and the backing fields and
 * wrapping properties of the form's controls. The Button properties re-attach their Click handlers
 * whenever a new button is assigned, so the assignments in InitializeComponent are what wire
 * Apply, Reset and Exit. The About handler reports the form caption and the assembly version.
 */
using Microsoft.Win32;
using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Tweaks
{
    public partial class RT_Registry_Tweaker : Form
    {
        /// <summary>
        /// Every Apply method shares this field: each block opens a key into it, sets values and
        /// closes it. The finally blocks close whatever key it last held, which may already have
        /// been closed by an earlier step.
        /// </summary>
        private RegistryKey registrykey1;
        /// <summary>
        /// AddControlPanelReg reads entries keyed "A_" plus a GroupBox2 label. A value is either a
        /// string[][] of key paths and T_name=data elements, or a single object appended to the
        /// ControlPanel NameSpace path.
        /// </summary>
        private Hashtable ht_Explorer_View = new Hashtable();

        private CheckBox _CheckBox96;
        private CheckBox _CheckBox95;
        private CheckBox _CheckBox94;
        private CheckBox _CheckBox93;
        private CheckBox _CheckBox92;
        private GroupBox _GroupBox7;
        private CheckBox _CheckBox91;
        private CheckBox _CheckBox90;
        private CheckBox _CheckBox89;
        private CheckBox _CheckBox88;
        private CheckBox _CheckBox87;
        private CheckBox _CheckBox86;
        private CheckBox _CheckBox85;
        private CheckBox _CheckBox84;
        private GroupBox _GroupBox6;
        private CheckBox _CheckBox83;
        private CheckBox _CheckBox82;
        private CheckBox _CheckBox81;
        private CheckBox _CheckBox80;
        private CheckBox _CheckBox79;
        private CheckBox _CheckBox78;
        private Button _btn_ChangeServices;
        private Label _Label1;
        private ComboBox _cbo_Controlpanelview;
        private ComboBox _cbo_taskbarbutton;
        private Label _Label2;
        private ComboBox _cbo_Startmenuaction;
        private Label _Label3;
        private GroupBox _GroupBox14;
        private CheckBox _CheckBox27;
        private CheckBox _CheckBox21;
        private CheckBox _CheckBox16;
        private CheckBox _CheckBox13;
        private GroupBox _GroupBox15;
        private CheckBox _CheckBox37;
        private CheckBox _CheckBox35;
        private CheckBox _CheckBox30;
        private Label _Label4;
        private ComboBox _cbo_Recentitems;
        private Label _Label5;
        private ComboBox _cbo_display;
        private Button _btn_About;
        private GroupBox _GroupBox1;
        private GroupBox _GroupBox2;
        private GroupBox _GroupBox3;
        private GroupBox _GroupBox4;
        private GroupBox _GroupBox5;
        private GroupBox _GroupBox8;
        private Button _btn_Apply;
        private Button _btn_Reset;
        private Button _btn_Exit;

        /// <summary>
        /// The setter is Synchronized, so it runs under a lock on this form instance; unlike the
        /// Button properties, it wires no events.
        /// </summary>
        internal virtual GroupBox GroupBox1
        {
            [DebuggerNonUserCode()]
            get
            {
                return _GroupBox1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _GroupBox1 = value;
            }
        }

        internal virtual GroupBox GroupBox2
        {
            [DebuggerNonUserCode()]
            get
            {
                return _GroupBox2;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _GroupBox2 = value;
            }
        }

        internal virtual GroupBox GroupBox3
        {
            [DebuggerNonUserCode()]
            get
            {
                return _GroupBox3;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _GroupBox3 = value;
            }
        }

        internal virtual GroupBox GroupBox4
        {
            [DebuggerNonUserCode()]
            get
            {
                return _GroupBox4;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _GroupBox4 = value;
            }
        }

        internal virtual GroupBox GroupBox5
        {
            [DebuggerNonUserCode()]
            get
            {
                return _GroupBox5;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _GroupBox5 = value;
            }
        }

        internal virtual GroupBox GroupBox8
        {
            [DebuggerNonUserCode()]
            get
            {
                return _GroupBox8;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _GroupBox8 = value;
            }
        }

        internal virtual Button btn_Apply
        {
            [DebuggerNonUserCode()]
            get
            {
                return _btn_Apply;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                // A new delegate for the same method on the same form compares equal to the one
                // attached earlier, so -= detaches the handler from the old button before the new
                // button gets it. Assigning null leaves no button wired, and assigning the same
                // button twice still ends with one handler.
                var handler = new EventHandler(btn_Apply_Click);
                if (_btn_Apply != null)
                    _btn_Apply.Click -= handler;
                _btn_Apply = value;
                if (_btn_Apply != null)
                    _btn_Apply.Click += handler;
            }
        }

        internal virtual Button btn_Reset
        {
            [DebuggerNonUserCode()]
            get
            {
                return _btn_Reset;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                // Same rewiring as btn_Apply, here for btn_Reset_Click.
                var handler = new EventHandler(btn_Reset_Click);
                if (_btn_Reset != null)
                    _btn_Reset.Click -= handler;
                _btn_Reset = value;
                if (_btn_Reset != null)
                    _btn_Reset.Click += handler;
            }
        }

        internal virtual Button btn_Exit
        {
            [DebuggerNonUserCode()]
            get
            {
                return _btn_Exit;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                // Same rewiring as btn_Apply, here for btn_Exit_Click.
                var handler = new EventHandler(btn_Exit_Click);
                if (_btn_Exit != null)
                    _btn_Exit.Click -= handler;
                _btn_Exit = value;
                if (_btn_Exit != null)
                    _btn_Exit.Click += handler;
            }
        }

        private void btn_About_Click(object sender, EventArgs e)
        {
            // Joins the form caption and the four-part assembly version with one space.
            MessageBox.Show(Text + " " + GetType().Assembly.GetName().Version.ToString(), "About");
        }
    }
}
