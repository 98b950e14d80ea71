/*
 * Drives the configuration window end to end under Mono. A shared fixture copies the stub .bat
 * scripts into the program folder under the filesystem root and keeps a local licence server
 * listening. Each test writes or omits the config file, runs the program's own entry point on an
 * STA thread, acts on the loaded window, then checks the fields, message-box texts and files left
 * behind. Every test gets a fresh temporary current folder. Tests that stop or replace the shared
 * licence server restart the default one in finally, because the other tests still need it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using MEDS_Configuration_Manager;
using Xunit;

// Puts the pinging service's stand-in scripts where Form1 runs them under Mono and starts the
// licence stand-in, both from stubs/.
public class StandIns : IDisposable
{
	/// <summary>
	/// Walks up from the test binaries' folder to the first ancestor that holds stubs/, so relative
	/// stub paths resolve from there.
	/// </summary>
	public static readonly string Root = FindRoot(AppDomain.CurrentDomain.BaseDirectory);
	/// <summary>
	/// The running licence server; StopLicence kills it and StartLicence replaces it.
	/// </summary>
	private Process licence;

	public StandIns()
	{
		// mkdir -p lets repeated runs succeed, and the single quotes keep the space in the folder
		// name.
		Sh("mkdir -p '/Program Files/QRNA 2.0' && cp stubs/*.bat '/Program Files/QRNA 2.0/'", Root);
		StartLicence();
	}

	/// <summary>
	/// TrimEnd comes first because BaseDirectory ends in a slash, and GetDirectoryName of "/a/b/"
	/// is "/a/b", the same folder; trimmed, each call climbs one level.
	/// </summary>
	private static string FindRoot(string dir) =>
		Directory.Exists(Path.Combine(dir, "stubs")) ? dir : FindRoot(Path.GetDirectoryName(dir.TrimEnd('/')));

	/// <summary>
	/// The command sits inside double quotes for sh -c, so callers quote paths with single quotes.
	/// The call blocks until the shell exits.
	/// </summary>
	public static void Sh(string command, string folder) =>
		Process.Start(new ProcessStartInfo("/bin/sh", "-c \"" + command + "\"") { UseShellExecute = false, WorkingDirectory = folder }).WaitForExit();

	public void StartLicence(string arguments = "stubs/licence_service.py")
	{
		// Runs from Root so the relative script path resolves. A caller may pass a whole -c
		// program instead of a script path.
		licence = Process.Start(new ProcessStartInfo("python3", arguments) { UseShellExecute = false, WorkingDirectory = Root });
		// Returns only once a TCP connect to the server's port succeeds, so no test starts the
		// window before the server listens.
		Form1Jobs.WaitFor(() =>
		{
			try { new TcpClient("127.0.0.1", 18731).Close(); return true; }
			catch (SocketException) { return false; }
		});
	}

	public void StopLicence()
	{
		licence.Kill();
		// Waiting for exit ensures the old server has ended before StartLicence binds the same
		// port again.
		licence.WaitForExit();
	}

	public void Dispose() => StopLicence();
}

/// <summary>
/// xUnit builds one StandIns for the class but a new Form1Jobs for each test, so the constructor's
/// temporary folder is per test.
/// </summary>
public class Form1Jobs : IClassFixture<StandIns>
{
	private const string ConfigFile = @"C:\Program Files\QRNA 2.0\configfile.txt";
	private const string InstallState = @"C:\Program Files\QRNA 2.0\qrna service.InstallState";
	private const string Refused = "Your Registration Key is invalid. Please contact our support at support@contoso.example to attain a working registration key.";
	private readonly StandIns standIns;

	public Form1Jobs(StandIns standIns)
	{
		this.standIns = standIns;
		// Under Mono the program's Windows paths name files in the current folder: one folder a test.
		Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
	}

	/// <summary>
	/// Polls every 100 ms. The check fails once tries reaches 100 with the condition still false,
	/// after about 10 s.
	/// </summary>
	internal static void WaitFor(Func<bool> condition)
	{
		for (int tries = 0; !condition(); tries++)
		{
			Assert.True(tries < 100, "waited 10 s in vain");
			Thread.Sleep(100);
		}
	}

	/// <summary>
	/// CRLF-separated "NAME: value" lines. INTERVAL is in milliseconds: 600000 appears as "Ping
	/// Every 10 Minutes".
	/// </summary>
	private static void WriteConfig() => File.WriteAllText(ConfigFile,
		"SMTP: mail.example.org\r\nEMAIL: alerts@example.org\r\nDBPATH: C:\\Program Files\\QRNA 2.0\\pinger.mdb\r\nINTERVAL: 600000\r\nKEY: ABCD-1234\r\n");

	// Starts the program by its own entry point, Form1.Main, on a thread of its own. A timer on that
	// thread closes each message box, keeping its text; once the window has loaded, it runs act on
	// the window and then closes it, unless act is to close it itself.
	private static List<string> Run(Action<Form1> act, bool close = true)
	{
		// The thread's lambdas write these two values, and Join makes those writes visible here.
		List<string> messages = new List<string>();
		Exception failure = null;
		Thread thread = new Thread(() =>
		{
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
			timer.Tick += (sender, e) =>
			{
				// Any open form other than Form1 is treated as a message box, and its text is read
				// from its private msgbox_text field.
				List<Form> open = Application.OpenForms.Cast<Form>().ToList();
				Form box = open.FirstOrDefault(f => !(f is Form1));
				if (box != null)
				{
					messages.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box));
					box.Close();
				}
				else if (open.FirstOrDefault() is Form1 form && form.Visible)
				{
					// The timer stops before act, so act runs only once.
					timer.Stop();
					try { act(form); }
					catch (Exception ex) { failure = ex; }
					// On failure the window is closed regardless, so Main returns and the thread
					// ends instead of running into the 30 s limit.
					if (close || failure != null) form.Close();
				}
			};
			timer.Start();
			// An exception that the window's own code lets out, which would end the program.
			ThreadExceptionEventHandler thrown = (sender, e) => failure = e.Exception;
			Application.ThreadException += thrown;
			// Main runs the message loop and returns only when the window closes.
			Form1.Main();
			Application.ThreadException -= thrown;
		});
		// Windows Forms needs a single-threaded apartment.
		thread.SetApartmentState(ApartmentState.STA);
		thread.Start();
		Assert.True(thread.Join(30000), "the window is still open");
		// Rethrown on the test thread so xUnit reports it, with the original kept as the inner
		// exception.
		if (failure != null) throw new Exception("on the window: " + failure.Message, failure);
		return messages;
	}

	private static void AssertShown(Form1 form, string smtp, string email, string dbPath, string interval, string key)
	{
		// TextBox10, TextBox13, TextBox1, ComboBox1 and TextBox14 show SMTP, EMAIL, DBPATH,
		// INTERVAL and KEY, in that order.
		Assert.Equal(smtp, form.TextBox10.Text);
		Assert.Equal(email, form.TextBox13.Text);
		Assert.Equal(dbPath, form.TextBox1.Text);
		Assert.Equal(interval, form.ComboBox1.Text);
		Assert.Equal(key, form.TextBox14.Text);
	}

	[Fact]
	public void StartOpensTheWindowWithItsTabsApplyAndOk()
	{
		WriteConfig();
		Run(form =>
		{
			Assert.Equal(new[] { "E-Mail Settings", "Data Settings", "Registration Key" }, form.TabControl1.TabPages.Cast<TabPage>().Select(p => p.Text));
			Assert.Equal("Apply", form.Button1.Text);
			Assert.Equal("OK", form.Button2.Text);
		});
	}

	[Fact]
	public void FirstRunWritesTheDefaultConfigAndShowsIt()
	{
		// With no config file in the fresh folder, the default interval 300000 appears as "Ping
		// Every 5 Minutes". StartsWith leaves the saved KEY value unchecked.
		Run(form => AssertShown(form, "localhost", "mailman@contoso.example", @"C:\InetPub\wwwroot\qrna\pinger.mdb", "Ping Every 5 Minutes", ""));
		Assert.StartsWith("SMTP: localhost\r\nEMAIL: mailman@contoso.example\r\nDBPATH: C:\\InetPub\\wwwroot\\qrna\\pinger.mdb\r\nINTERVAL: 300000\r\nKEY: ", File.ReadAllText(ConfigFile));
	}

	[Fact]
	public void TheLicenceStandInRefusesTheKeyAtStart()
	{
		WriteConfig();
		// The default server refuses the key, so exactly one box appears.
		Assert.Equal(new[] { Refused }, Run(form => { }));
	}

	[Fact]
	public void WithTheLicenceServiceDownTheFieldsStillLoad()
	{
		WriteConfig();
		standIns.StopLicence();
		try
		{
			List<string> messages = Run(form => Assert.Equal("mail.example.org", form.TextBox10.Text));
			Assert.Equal(new[] { "Unable to verify network connectivity. Job cannot run." }, messages);
		}
		finally
		{
			standIns.StartLicence();
		}
	}

	[Fact]
	public void AMachineRegisteredBeforeWithNoConfigFileGetsTheErrorAndTheWindowWithItsDefaults()
	{
		standIns.StopLicence();
		// The licence stand-in with every answer "1": this machine has a registration, and its key is refused.
		standIns.StartLicence("-c \"import sys; sys.path.insert(0, 'stubs'); import licence_service as s; s.answer = lambda *a: '1'; s.ThreadingHTTPServer(('127.0.0.1', 18731), s.Handler).serve_forever()\"");
		try
		{
			List<string> messages = Run(form => AssertShown(form, "", "", "", "Ping Every 5 Minutes", ""));
			Assert.Equal(new[] { "QRNA 2.0 Error X44: Please contact support@contoso.example to attain proper licensing for this software.", Refused }, messages);
			// In this case no config file is written, unlike a first run on an unregistered
			// machine.
			Assert.False(File.Exists(ConfigFile));
		}
		finally
		{
			standIns.StopLicence();
			standIns.StartLicence();
		}
	}

	[Fact]
	public void LoadFillsTheFieldsFromTheConfigFileKeepingSpaces()
	{
		WriteConfig();
		Run(form => AssertShown(form, "mail.example.org", "alerts@example.org", @"C:\Program Files\QRNA 2.0\pinger.mdb", "Ping Every 10 Minutes", "ABCD-1234"));
	}

	[Fact]
	public void ApplySavesTheEditsAndTheNextStartShowsThem()
	{
		WriteConfig();
		Run(form =>
		{
			// Disabling Apply first lets the next assert prove that editing a field re-enables it.
			form.Button1.Enabled = false;
			form.TextBox1.Text = @"D:\Ping Data\pinger.mdb";
			Assert.True(form.Button1.Enabled);
			form.ComboBox1.Text = "Ping Every Hour";
			form.Button1.PerformClick();
		});
		// "Ping Every Hour" is saved as 3600000 ms.
		Assert.Contains("INTERVAL: 3600000\r\n", File.ReadAllText(ConfigFile));
		Run(form => AssertShown(form, "mail.example.org", "alerts@example.org", @"D:\Ping Data\pinger.mdb", "Ping Every Hour", "ABCD-1234"));
	}

	[Fact]
	public void OkClosesTheProgram()
	{
		WriteConfig();
		// close is false because OK closes the window itself; Run returning within its time limit
		// shows Main ended.
		Run(form => form.Button2.PerformClick(), close: false);
	}

	[Fact]
	public void TheSalesLinkHandsTheWholeContactUrlToTheBrowser()
	{
		WriteConfig();
		// The fake browser writes its first argument to a temporary file and then renames it, so
		// the wait never reads a half-written url.txt.
		File.WriteAllText("browser", "#!/bin/sh\nprintf %s \"$1\" > url.tmp && mv url.tmp url.txt\n");
		StandIns.Sh("chmod +x browser", Environment.CurrentDirectory);
		Environment.SetEnvironmentVariable("BROWSER", Path.GetFullPath("browser"));
		Run(form =>
		{
			form.TabControl1.SelectedTab = form.TabPage4;
			// What a click on the link calls: it raises LinkClicked, into the handler the setter hooked.
			typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.Instance | BindingFlags.NonPublic)
				.Invoke(form.LinkLabel1, new object[] { new LinkLabelLinkClickedEventArgs(form.LinkLabel1.Links[0]) });
			// Following the link leaves the window open.
			Assert.True(form.Visible);
		});
		// The browser runs as its own process, so the file may appear only after Run returns.
		WaitFor(() => File.Exists("url.txt"));
		Assert.Equal("http://www.contoso.example/?action=contact&Subject=QRNA Product Key", File.ReadAllText("url.txt"));
	}

	[Fact]
	public void StartServiceRunsTheStartScriptAndTheNextStartOffersStop()
	{
		WriteConfig();
		Run(form =>
		{
			// Without the InstallState file, only Start is enabled.
			Assert.True(form.Button3.Enabled && !form.Button4.Enabled);
			form.TabControl1.SelectedTab = form.TabPage2;
			form.Button3.PerformClick();
			Assert.True(form.Button4.Enabled && !form.Button3.Enabled);
		});
		// The stub start script creates InstallState asynchronously, and the next start reads it
		// to offer Stop.
		WaitFor(() => File.Exists(InstallState));
		Run(form => Assert.True(form.Button4.Enabled && !form.Button3.Enabled));
	}

	[Fact]
	public void StopServiceRunsTheStopScriptAndTheNextStartOffersStart()
	{
		WriteConfig();
		// An empty file is enough, since the window only checks that it exists.
		File.WriteAllText(InstallState, "");
		Run(form =>
		{
			form.TabControl1.SelectedTab = form.TabPage2;
			form.Button4.PerformClick();
			Assert.True(form.Button3.Enabled && !form.Button4.Enabled);
		});
		WaitFor(() => !File.Exists(InstallState));
		Run(form => Assert.True(form.Button3.Enabled && !form.Button4.Enabled));
	}
}
