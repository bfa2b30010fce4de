/*
 * Drives the RT_Registry_Tweaker form from xUnit under Mono, where the registry is file-backed, so
 * each test can clear keys, work the form's controls and then read the values back. Private
 * controls, fields and methods are reached by name through Get and Call, and Check ticks a box by
 * its caption anywhere inside a group. Answering closes modal dialogs from a WinForms timer while
 * a click runs. Printed puts a shell script named cmd first on PATH, so any command the form
 * launches is captured as text. Tests that write the registry delete their keys first, so values
 * left by earlier runs cannot satisfy the asserts.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Tweaks;
using Xunit;

// RT Registry Tweaker under Mono (run with xvfb-run): Mono's registry is file-backed, so values are read back.
public class RegistryTweakerTests
{
	/// <summary>
	/// Covers instance and static, public and non-public members, so reflection reaches the form's
	/// private fields and methods.
	/// </summary>
	const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
	const string Adv = @"Software\Microsoft\Windows\CurrentVersion\Explorer\Advanced";
	const string Wallpapers = @"Software\Microsoft\Windows\CurrentVersion\Explorer\Wallpapers\KnownFolders\0\Windows Wallpapers\MergeFolders";
	static readonly string[] Combos = { "cbo_Controlpanelview", "cbo_taskbarbutton", "cbo_Startmenuaction", "cbo_Recentitems", "cbo_display" };

	/// <summary>
	/// A property is tried first and a field second. A name that is neither makes GetField return
	/// null, and the call then throws NullReferenceException.
	/// </summary>
	static object Get(object o, string name) => o.GetType().GetProperty(name, Any)?.GetValue(o) ?? o.GetType().GetField(name, Any).GetValue(o);
	static object Call(object o, string name, params object[] args) => o.GetType().GetMethod(name, Any).Invoke(o, args);
	static void Click(Form f, string button) => ((Button)Get(f, button)).PerformClick();
	/// <summary>
	/// Takes the check boxes directly under c, then recurses into every nested group box to any
	/// depth. Check boxes inside other kinds of container are not collected.
	/// </summary>
	static CheckBox[] Boxes(Control c) => c.Controls.OfType<CheckBox>().Concat(c.Controls.OfType<GroupBox>().SelectMany(Boxes)).ToArray();
	/// <summary>
	/// Single throws when no box or more than one box in the group has that caption, so captions
	/// must be unique within a group.
	/// </summary>
	static void Check(Form f, string group, string text) => Boxes((GroupBox)Get(f, group)).Single(b => b.Text == text).Checked = true;

	static RT_Registry_Tweaker Open()
	{
		var f = new RT_Registry_Tweaker();
		// Show raises Load, so every test sees the form after its load handling has run.
		f.Show();
		return f;
	}

	// Runs act while a timer answers every modal dialog it opens.
	static void Answering(Func<Form, DialogResult> answer, Action act)
	{
		using (var t = new System.Windows.Forms.Timer { Interval = 50 })
		{
			// The timer only ticks while a message loop runs, such as the modal loop of
			// ShowDialog. Setting DialogResult closes that dialog. ToArray snapshots OpenForms,
			// because closing a form changes the collection.
			t.Tick += (s, e) => { foreach (var d in Application.OpenForms.Cast<Form>().Where(d => d.Modal && d.Visible).ToArray()) d.DialogResult = answer(d); };
			t.Start();
			// act runs synchronously, and any dialog it opens is answered within about 50 ms.
			// Disposing the timer stops it once act returns.
			act();
		}
	}

	// Runs act with a `cmd` first on PATH that hands its arguments to stubs/cmd and keeps what that prints.
	static string Printed(Action act, [CallerFilePath] string me = "")
	{
		// me is this source file's path. Two GetDirectoryName steps go from
		// tests/RegistryTweakerTests.cs up to the root directory, which holds stubs/cmd.
		string root = Path.GetDirectoryName(Path.GetDirectoryName(me));
		string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "rt-cmd-" + Guid.NewGuid().ToString("N"))).FullName;
		string log = Path.Combine(dir, "out");
		// The script writes to out.tmp and then renames it to out, so the poll below never reads a
		// half-written file.
		File.WriteAllText(Path.Combine(dir, "cmd"), "#!/bin/sh\n\"" + Path.Combine(root, "stubs", "cmd") + "\" \"$@\" > \"" + log + ".tmp\"; mv \"" + log + ".tmp\" \"" + log + "\"\n");
		Process.Start("chmod", "+x " + Path.Combine(dir, "cmd")).WaitForExit();
		string path = Environment.GetEnvironmentVariable("PATH");
		// Prepends with the Unix ':' separator so this cmd wins the PATH lookup. The old PATH is
		// restored even if act throws.
		Environment.SetEnvironmentVariable("PATH", dir + ":" + path);
		try { act(); }
		finally { Environment.SetEnvironmentVariable("PATH", path); }
		// The launched process can outlive act, so this waits up to 100 × 50 ms = 5 s for output.
		// It returns null when nothing was printed.
		for (int i = 0; i < 100 && !File.Exists(log); i++)
			Thread.Sleep(50);
		return File.Exists(log) ? File.ReadAllText(log).Trim() : null;
	}

	[Fact]
	public void R1_LoadShowsEveryGroupFillsTheTableAndPutsCombosOnFirstItem()
	{
		using (var f = Open())
		{
			var groups = ((GroupBox)Get(f, "GroupBox1")).Controls.OfType<GroupBox>().ToArray();
			Assert.Equal(9, groups.Length);
			Assert.All(groups, g => Assert.True(g.Visible && Boxes(g).Length > 0));
			var ht = (Hashtable)Get(f, "ht_Explorer_View");
			// 48 = 10 entries keyed "A_" plus the caption of a GroupBox2 box, and 38 keyed "S_"
			// plus a GroupBox4 caption, as the next two asserts count.
			Assert.Equal(48, ht.Count);
			Assert.Equal(10, Boxes((GroupBox)Get(f, "GroupBox2")).Count(b => ht.ContainsKey("A_" + b.Text)));
			Assert.Equal(38, Boxes((GroupBox)Get(f, "GroupBox4")).Count(b => ht.ContainsKey("S_" + b.Text)));
			Assert.All(Combos, c => Assert.Equal(0, ((ComboBox)Get(f, c)).SelectedIndex));
		}
	}

	[Fact]
	public void R2_ApplyWritesOnlyAfterOkThenRestartRunsShutdown()
	{
		string ns = @"Software\Microsoft\Windows\CurrentVersion\Explorer\MyComputer\NameSpace\{67CA7650-96E6-4FDD-BB43-A8E774F73A57}";
		// These values are removed so the Cancel pass below can show that nothing was written.
		using (var k = Registry.CurrentUser.CreateSubKey(Adv))
			foreach (var v in new[] { "ShowInfoTip", "TaskbarSmallIcons", "TaskbarGlomLevel" })
				k.DeleteValue(v, false);
		using (var k = Registry.CurrentUser.CreateSubKey(@"Control Panel\Desktop"))
			k.DeleteValue("MenuShowDelay", false);
		Registry.CurrentUser.DeleteSubKeyTree(Wallpapers, false);
		Registry.LocalMachine.DeleteSubKeyTree(ns, false);
		using (var f = Open())
		{
			Check(f, "GroupBox3", "Tool tips");
			Check(f, "GroupBox3", "Menu Show Delay");
			Check(f, "GroupBox3", "Show Hidden Wallpapers and Themes");
			Check(f, "GroupBox5", "Use small icons");
			Check(f, "GroupBox4", "Control Panel");
			((ComboBox)Get(f, "cbo_taskbarbutton")).SelectedIndex = 2;
			((ComboBox)Get(f, "cbo_display")).SelectedIndex = 2;

			// Cancelling the confirmation must leave the registry untouched.
			Answering(d => DialogResult.Cancel, () => Click(f, "btn_Apply"));
			using (var k = Registry.CurrentUser.OpenSubKey(Adv))
				Assert.Null(k.GetValue("TaskbarSmallIcons"));

			// Printed wraps Answering, so OK both lets the writes happen and lets the restart
			// command run and be captured.
			string printed = Printed(() => Answering(d => DialogResult.OK, () => Click(f, "btn_Apply")));
			using (var k = Registry.CurrentUser.OpenSubKey(Adv))
			{
				Assert.Equal(0, k.GetValue("ShowInfoTip"));
				Assert.Equal(1, k.GetValue("TaskbarSmallIcons"));
				// Index 2 chosen in cbo_taskbarbutton is stored as TaskbarGlomLevel 2. Likewise,
				// cbo_display index 2 becomes VisualFXSetting 2.
				Assert.Equal(2, k.GetValue("TaskbarGlomLevel"));
			}
			using (var k = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Explorer\VisualEffects"))
				Assert.Equal(2, k.GetValue("VisualFXSetting"));
			using (var k = Registry.CurrentUser.OpenSubKey(@"Control Panel\Desktop"))
				Assert.Equal("4", k.GetValue("MenuShowDelay"));
			using (var k = Registry.CurrentUser.OpenSubKey(Wallpapers))
				Assert.Equal("", k?.GetValue(@"%windir%\Globalization\MCT\MCT-US\Wallpaper"));
			Assert.NotNull(Registry.LocalMachine.OpenSubKey(ns));
			Assert.Equal("cmd /c shutdown /r /t 10", printed);
		}
	}

	[Fact]
	public void R3_ResetClearsEveryBoxAndCombo()
	{
		using (var f = Open())
		{
			var boxes = Boxes((GroupBox)Get(f, "GroupBox1"));
			// 95 boxes is the count at every depth under GroupBox1, nested groups included.
			Assert.Equal(95, boxes.Length);
			foreach (var b in boxes)
				b.Checked = true;
			foreach (var c in Combos)
				((ComboBox)Get(f, c)).SelectedIndex = 2;
			Click(f, "btn_Reset");
			Assert.All(boxes, b => Assert.False(b.Checked));
			Assert.All(Combos, c => Assert.Equal(0, ((ComboBox)Get(f, c)).SelectedIndex));
		}
	}

	[Fact]
	public void R4_ServicesRunsServicesMsc()
	{
		using (var f = Open())
			Assert.Equal("cmd /c services.msc", Printed(() => Click(f, "btn_ChangeServices")));
	}

	[Fact]
	public void R5_AboutShowsNameAndVersion()
	{
		string shown = null;
		using (var f = Open())
			Answering(d => { shown = (string)Get(d, "msgbox_text"); return DialogResult.OK; }, () => Click(f, "btn_About"));
		Assert.Equal("RT Registry Tweaker " + typeof(RT_Registry_Tweaker).Assembly.GetName().Version, shown);
	}

	[Fact]
	public void R6_ExitEndsTheProgram()
	{
		// Exit ends the whole process, so it runs in Mono's C# shell, in a process of its own.
		string exe = typeof(RT_Registry_Tweaker).Assembly.Location;
		// Runs Mono's csharp with the assembly referenced and clicks btn_Exit. If Exit ends the
		// process, "alive" is never printed.
		var p = Process.Start(new ProcessStartInfo("csharp", "-r:\"" + exe + "\" -r:System.Windows.Forms -e " +
			"'var f = new Tweaks.RT_Registry_Tweaker(); f.Show(); ((System.Windows.Forms.Button)f.GetType().GetProperty(\"btn_Exit\", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(f)).PerformClick(); System.Console.WriteLine(\"alive\");'")
			{ UseShellExecute = false, RedirectStandardOutput = true });
		string output = p.StandardOutput.ReadToEnd();
		// Bounded at 30 s so a process that keeps running fails the test instead of hanging it.
		Assert.True(p.WaitForExit(30000));
		Assert.Equal(0, p.ExitCode);
		Assert.DoesNotContain("alive", output);
	}

	[Fact]
	public void RegkeyTypeMapsThePrefixToTheValueKind()
	{
		using (var f = new RT_Registry_Tweaker())
		{
			// Only the letter before the underscore picks the kind. "X" matches none of them and
			// maps to Unknown.
			var kinds = new[] { "S_a", "E_a", "B_a", "D_a", "Q_a", "M_a", "X_a" }.Select(s => (RegistryValueKind)Call(f, "regkeyType", s)).ToArray();
			Assert.Equal(new[] { RegistryValueKind.String, RegistryValueKind.ExpandString, RegistryValueKind.Binary, RegistryValueKind.DWord,
				RegistryValueKind.QWord, RegistryValueKind.MultiString, RegistryValueKind.Unknown }, kinds);
		}
	}

	[Fact]
	public void ControlPanelEntryGivenAsKeyListWritesEveryKeyAndValue()
	{
		string clsid = @"CLSID\{77708248-f839-436b-8919-527c410f48b9}";
		string ns = @"software\Microsoft\Windows\CurrentVersion\Explorer\ControlPanel\NameSpace\{77708248-f839-436b-8919-527c410f48b9}";
		Registry.ClassesRoot.DeleteSubKeyTree(clsid, false);
		Registry.LocalMachine.DeleteSubKeyTree(ns, false);
		using (var f = Open())
		{
			Check(f, "GroupBox2", "Registry");
			// Called directly rather than through Apply, so no confirmation dialog or restart is
			// involved.
			Call(f, "AddControlPanelReg");
		}
		using (var k = Registry.ClassesRoot.OpenSubKey(clsid))
		{
			Assert.Equal("Registry Editor", k.GetValue(""));
			Assert.Equal("5", k.GetValue("System.ControlPanel.Category"));
		}
		using (var k = Registry.ClassesRoot.OpenSubKey(clsid + @"\Shell\Open\Command"))
			Assert.Equal(RegistryValueKind.ExpandString, k.GetValueKind(""));
		using (var k = Registry.LocalMachine.OpenSubKey(ns))
			Assert.Equal("Add Registry Editor to Control Panel", k.GetValue(""));
	}
}
