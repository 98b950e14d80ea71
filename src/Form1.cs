/*
 * Edits a plain-text settings file of "LABEL: value" lines (SMTP server, sender address, database
 * path, ping interval and registration key), and starts or stops a background service by running
 * batch files. Form1_Load reads that file, or on first run gets a key from a web service and
 * writes defaults. It then checks the key against the machine's network adapter address and fills
 * the controls through GetConfigData and getInterval. Editing a text field enables Apply, whose
 * handler rebuilds the whole file from the controls and passes it to WriteData. Control properties
 * attach their event handlers when InitializeComponent assigns them, so no handler can fire before
 * that call.
 */
namespace MEDS_Configuration_Manager
{
	using System;
	using Microsoft.VisualBasic;
	using Microsoft.VisualBasic.CompilerServices;
	using Microsoft.Win32;
	using System.Drawing;
	using System.Diagnostics;
	using System.IO;
	using System.Windows.Forms;
	using System.ComponentModel;
	using System.Runtime.CompilerServices;
	using System.Management;

	public class Form1 : Form
	{
		/// <summary>
		/// Each backing field is read and written through the property named in its attribute, and
		/// only assigning the property attaches the control's event handlers; setting the field
		/// directly would leave the control unwired.
		/// </summary>
		[AccessedThroughProperty("Button1")]
		private Button _Button1;
		[AccessedThroughProperty("TabPage4")]
		private TabPage _TabPage4;
		[AccessedThroughProperty("Label11")]
		private Label _Label11;
		[AccessedThroughProperty("TabPage3")]
		private TabPage _TabPage3;
		[AccessedThroughProperty("TextBox10")]
		private TextBox _TextBox10;
		[AccessedThroughProperty("TabControl1")]
		private TabControl _TabControl1;
		[AccessedThroughProperty("TextBox13")]
		private TextBox _TextBox13;
		[AccessedThroughProperty("Label14")]
		private Label _Label14;
		[AccessedThroughProperty("Label15")]
		private Label _Label15;
		[AccessedThroughProperty("Label16")]
		private Label _Label16;
		[AccessedThroughProperty("Label17")]
		private Label _Label17;
		[AccessedThroughProperty("TextBox14")]
		private TextBox _TextBox14;
		[AccessedThroughProperty("LinkLabel1")]
		private LinkLabel _LinkLabel1;
		[AccessedThroughProperty("TabPage2")]
		private TabPage _TabPage2;
		[AccessedThroughProperty("Label1")]
		private Label _Label1;
		[AccessedThroughProperty("TextBox1")]
		private TextBox _TextBox1;
		[AccessedThroughProperty("Label2")]
		private Label _Label2;
		[AccessedThroughProperty("Label3")]
		private Label _Label3;
		[AccessedThroughProperty("ComboBox1")]
		private ComboBox _ComboBox1;
		[AccessedThroughProperty("Button2")]
		private Button _Button2;
		[AccessedThroughProperty("Button4")]
		private Button _Button4;
		[AccessedThroughProperty("Label4")]
		private Label _Label4;
		[AccessedThroughProperty("Button3")]
		private Button _Button3;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Builds every control, nests the three tab pages and their fields, and places Apply and
		/// OK on the form itself. Layout is suspended on the containers until the end so that
		/// adding children does not trigger a relayout each time. Apply, Start Service and Stop
		/// Service start disabled; Form1_Load and the text handlers enable them later.
		/// </summary>
		[DebuggerStepThrough]
		private void InitializeComponent()
		{
			System.Resources.ResourceManager res = new System.Resources.ResourceManager(typeof(Form1));

			// Init components
			this.TabControl1 = new System.Windows.Forms.TabControl();
			this.TabPage3 = new System.Windows.Forms.TabPage();
			this.Label11 = new System.Windows.Forms.Label();
			this.TextBox10 = new System.Windows.Forms.TextBox();
			this.TextBox13 = new System.Windows.Forms.TextBox();
			this.Label14 = new System.Windows.Forms.Label();
			this.Label15 = new System.Windows.Forms.Label();
			this.TabPage2 = new System.Windows.Forms.TabPage();
			this.ComboBox1 = new System.Windows.Forms.ComboBox();
			this.Label1 = new System.Windows.Forms.Label();
			this.TextBox1 = new System.Windows.Forms.TextBox();
			this.Label2 = new System.Windows.Forms.Label();
			this.Label3 = new System.Windows.Forms.Label();
			this.TabPage4 = new System.Windows.Forms.TabPage();
			this.LinkLabel1 = new System.Windows.Forms.LinkLabel();
			this.TextBox14 = new System.Windows.Forms.TextBox();
			this.Label17 = new System.Windows.Forms.Label();
			this.Label16 = new System.Windows.Forms.Label();
			this.Button1 = new System.Windows.Forms.Button();
			this.Button2 = new System.Windows.Forms.Button();
			this.Label4 = new System.Windows.Forms.Label();
			this.Button3 = new System.Windows.Forms.Button();
			this.Button4 = new System.Windows.Forms.Button();

			// Suspend
			this.TabControl1.SuspendLayout();
			this.TabPage3.SuspendLayout();
			this.TabPage2.SuspendLayout();
			this.TabPage4.SuspendLayout();
			this.SuspendLayout();

			// TabControl1
			this.TabControl1.Controls.Add(this.TabPage3);
			this.TabControl1.Controls.Add(this.TabPage2);
			this.TabControl1.Controls.Add(this.TabPage4);
			this.TabControl1.Location = new System.Drawing.Point(8, 8);
			this.TabControl1.Name = "TabControl1";
			this.TabControl1.SelectedIndex = 0;
			this.TabControl1.Size = new System.Drawing.Size(272, 280);
			this.TabControl1.TabIndex = 0;

			// TabPage3
			this.TabPage3.Controls.Add(this.Label11);
			this.TabPage3.Controls.Add(this.TextBox10);
			this.TabPage3.Controls.Add(this.TextBox13);
			this.TabPage3.Controls.Add(this.Label14);
			this.TabPage3.Controls.Add(this.Label15);
			this.TabPage3.Location = new System.Drawing.Point(4, 22);
			this.TabPage3.Name = "TabPage3";
			this.TabPage3.Size = new System.Drawing.Size(264, 254);
			this.TabPage3.TabIndex = 2;
			this.TabPage3.Text = "E-Mail Settings";

			// Label11
			this.Label11.Location = new System.Drawing.Point(24, 17);
			this.Label11.Name = "Label11";
			this.Label11.Size = new System.Drawing.Size(216, 40);
			this.Label11.TabIndex = 26;
			this.Label11.Text = "The following Settings Indicate the SMTP settings for your e-mail alerts to use.";
			this.Label11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

			// TextBox10
			this.TextBox10.Location = new System.Drawing.Point(20, 89);
			this.TextBox10.Name = "TextBox10";
			this.TextBox10.Size = new System.Drawing.Size(224, 20);
			this.TextBox10.TabIndex = 25;
			this.TextBox10.Text = "";

			// TextBox13
			this.TextBox13.Location = new System.Drawing.Point(20, 176);
			this.TextBox13.Name = "TextBox13";
			this.TextBox13.Size = new System.Drawing.Size(224, 20);
			this.TextBox13.TabIndex = 22;
			this.TextBox13.Text = "";

			// Label14
			this.Label14.Location = new System.Drawing.Point(20, 160);
			this.Label14.Name = "Label14";
			this.Label14.Size = new System.Drawing.Size(224, 24);
			this.Label14.TabIndex = 19;
			this.Label14.Text = "Alert From E-mail Address";

			// Label15
			this.Label15.Location = new System.Drawing.Point(20, 73);
			this.Label15.Name = "Label15";
			this.Label15.Size = new System.Drawing.Size(224, 23);
			this.Label15.TabIndex = 18;
			this.Label15.Text = "SMTP Server IP or Domain Name";

			this.TabPage2.Controls.Add(this.Button4);
			this.TabPage2.Controls.Add(this.Button3);
			this.TabPage2.Controls.Add(this.Label4);
			this.TabPage2.Controls.Add(this.ComboBox1);
			this.TabPage2.Controls.Add(this.Label1);
			this.TabPage2.Controls.Add(this.TextBox1);
			this.TabPage2.Controls.Add(this.Label2);
			this.TabPage2.Controls.Add(this.Label3);
			this.TabPage2.Location = new System.Drawing.Point(4, 22);
			this.TabPage2.Name = "TabPage2";
			this.TabPage2.Size = new System.Drawing.Size(264, 254);
			this.TabPage2.TabIndex = 5;
			this.TabPage2.Text = "Data Settings";

			// ComboBox1
			this.ComboBox1.Location = new System.Drawing.Point(24, 136);
			this.ComboBox1.Name = "ComboBox1";
			this.ComboBox1.Size = new System.Drawing.Size(224, 21);
			this.ComboBox1.TabIndex = 32;
            this.ComboBox1.Text = "Ping Every 5 Minutes";

			// Label1
			this.Label1.Location = new System.Drawing.Point(24, 16);
			this.Label1.Name = "Label1";
			this.Label1.Size = new System.Drawing.Size(216, 40);
			this.Label1.TabIndex = 31;
			this.Label1.Text = "Adjust the location of your database and your ping intervals with the form below" + ".";
			this.Label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

			// TextBox1
			this.TextBox1.Location = new System.Drawing.Point(20, 88);
			this.TextBox1.Name = "TextBox1";
			this.TextBox1.Size = new System.Drawing.Size(224, 20);
			this.TextBox1.TabIndex = 30;
			this.TextBox1.Text = "";

			// Label2
			this.Label2.Location = new System.Drawing.Point(20, 120);
			this.Label2.Name = "Label2";
			this.Label2.Size = new System.Drawing.Size(224, 24);
			this.Label2.TabIndex = 28;
			this.Label2.Text = "Ping Interval";

			// Label3
			this.Label3.Location = new System.Drawing.Point(20, 72);
			this.Label3.Name = "Label3";
			this.Label3.Size = new System.Drawing.Size(224, 23);
			this.Label3.TabIndex = 27;
			this.Label3.Text = "Database Path";

			this.TabPage4.Controls.Add(this.LinkLabel1);
			this.TabPage4.Controls.Add(this.TextBox14);
			this.TabPage4.Controls.Add(this.Label17);
			this.TabPage4.Controls.Add(this.Label16);
			this.TabPage4.Location = new System.Drawing.Point(4, 22);
			this.TabPage4.Name = "TabPage4";
			this.TabPage4.Size = new System.Drawing.Size(264, 254);
			this.TabPage4.TabIndex = 3;
			this.TabPage4.Text = "Registration Key";

			// LinkLabel1
			this.LinkLabel1.Location = new System.Drawing.Point(16, 144);
			this.LinkLabel1.Name = "LinkLabel1";
			this.LinkLabel1.Size = new System.Drawing.Size(224, 72);
			this.LinkLabel1.TabIndex = 3;
			this.LinkLabel1.TabStop = true;
			this.LinkLabel1.Text = "To obtain a licensed Registration Key contact the Contoso Labs sales departme" + "nt.";
			this.LinkLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

			// TextBox14
			this.TextBox14.Location = new System.Drawing.Point(16, 120);
			this.TextBox14.Name = "TextBox14";
			this.TextBox14.Size = new System.Drawing.Size(232, 20);
			this.TextBox14.TabIndex = 2;
			this.TextBox14.Text = "";

			// Label17
			this.Label17.Location = new System.Drawing.Point(16, 96);
			this.Label17.Name = "Label17";
			this.Label17.Size = new System.Drawing.Size(232, 23);
			this.Label17.TabIndex = 1;
			this.Label17.Text = "REGISTRATION KEY";
			this.Label17.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

			// Label16
			this.Label16.Location = new System.Drawing.Point(16, 24);
			this.Label16.Name = "Label16";
			this.Label16.Size = new System.Drawing.Size(232, 56);
			this.Label16.TabIndex = 0;
			this.Label16.Text = "The Registration Key allows you to use this software beyond its trial period.";
			this.Label16.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

			// Button1
			this.Button1.Enabled = false;
			this.Button1.Location = new System.Drawing.Point(200, 304);
			this.Button1.Name = "Button1";
			this.Button1.TabIndex = 1;
			this.Button1.Text = "Apply";

			// Button2
			this.Button2.Location = new System.Drawing.Point(112, 304);
			this.Button2.Name = "Button2";
			this.Button2.TabIndex = 2;
			this.Button2.Text = "OK";
			
			// Label4
			this.Label4.Location = new System.Drawing.Point(20, 176);
			this.Label4.Name = "Label4";
			this.Label4.Size = new System.Drawing.Size(224, 32);
			this.Label4.TabIndex = 33;
			this.Label4.Text = "Use the buttons below to start and stop the pinging service.";
			
			// Button3
			this.Button3.Enabled = false;
			this.Button3.Location = new System.Drawing.Point(48, 216);
			this.Button3.Name = "Button3";
			this.Button3.Size = new System.Drawing.Size(80, 23);
			this.Button3.TabIndex = 34;
			this.Button3.Text = "Start Service";

			this.Button4.Enabled = false;
			this.Button4.Location = new System.Drawing.Point(144, 216);
			this.Button4.Name = "Button4";
			this.Button4.Size = new System.Drawing.Size(80, 23);
			this.Button4.TabIndex = 35;
			this.Button4.Text = "Stop Service";

			// Form1
			this.AutoScale = false;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 358);
			this.Controls.Add(this.Button2);
			this.Controls.Add(this.Button1);
			this.Controls.Add(this.TabControl1);
			this.Icon = ((System.Drawing.Icon)(res.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "Form1";
			this.Text = "QRNA 2.0 Configurations";
			this.TabControl1.ResumeLayout(false);
			this.TabPage3.ResumeLayout(false);
			this.TabPage2.ResumeLayout(false);
			this.TabPage4.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		[STAThread]
		public static void Main()
		{
			// Blocks on the message loop until the form closes or Application.Exit is called from
			// the OK button.
			Application.Run(new Form1());
		}

		public Form1()
		{
			// Load only fires when the form is shown, which is after InitializeComponent has
			// finished, so the controls exist by the time Form1_Load uses them.
			this.Load += new EventHandler(this.Form1_Load);
			this.InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			// Only an explicit Dispose call releases the component container; when called from a
			// finalizer, managed objects are left alone and only the base class runs.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		internal virtual TabControl TabControl1
		{
			get
			{
				return this._TabControl1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				// The old control is unhooked before the field is replaced, so a discarded control
				// no longer calls into this form and the handler is never attached twice. The
				// Synchronized attribute locks on the form instance for the duration of the set.
				if (this._TabControl1 != null)
				{
					this._TabControl1.SelectedIndexChanged -= new System.EventHandler(this.TabControl1_SelectedIndexChanged);
				}
				this._TabControl1 = value;
				if (this._TabControl1 != null)
				{
					this._TabControl1.SelectedIndexChanged += new System.EventHandler(this.TabControl1_SelectedIndexChanged);
				}
			}
		}

		internal virtual TabPage TabPage3
		{
			get
			{
				return this._TabPage3;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				if (this._TabPage3 != null)
				{
					this._TabPage3.Click -= new System.EventHandler(this.TabPage3_Click);
				}
				this._TabPage3 = value;
				if (this._TabPage3 != null)
				{
					this._TabPage3.Click += new System.EventHandler(this.TabPage3_Click);
				}
			}
		}

		internal virtual TabPage TabPage4
		{
			get
			{
				return this._TabPage4;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				this._TabPage4 = value;
			}
		}

		internal virtual Button Button1
		{
			get
			{
				return this._Button1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				if (this._Button1 != null)
				{
					this._Button1.Click -= new System.EventHandler(this.Button1_Click);
				}
				this._Button1 = value;
				if (this._Button1 != null)
				{
					this._Button1.Click += new System.EventHandler(this.Button1_Click);
				}
			}
		}

		internal virtual Button Button2
		{
			get
			{
				return this._Button2;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				if (this._Button2 != null)
				{
					this._Button2.Click -= new System.EventHandler(this.Button2_Click);
				}
				this._Button2 = value;
				if (this._Button2 != null)
				{
					this._Button2.Click += new System.EventHandler(this.Button2_Click);
				}
			}
		}

		internal virtual Label Label11
		{
			get
			{
				return this._Label11;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				if (this._Label11 != null)
				{
					this._Label11.Click -= new System.EventHandler(this.Label11_Click);
				}
				this._Label11 = value;
				if (this._Label11 != null)
				{
					this._Label11.Click += new System.EventHandler(this.Label11_Click);
				}
			}
		}

		internal virtual TextBox TextBox10
		{
			get
			{
				return this._TextBox10;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				if (this._TextBox10 != null)
				{
					this._TextBox10.TextChanged -= new System.EventHandler(this.TextBox10_TextChanged);
				}
				this._TextBox10 = value;
				if (this._TextBox10 != null)
				{
					this._TextBox10.TextChanged += new System.EventHandler(this.TextBox10_TextChanged);
				}
			}
		}

		internal virtual TextBox TextBox13
		{
			get
			{
				return this._TextBox13;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				if (this._TextBox13 != null)
				{
					this._TextBox13.TextChanged -= new System.EventHandler(this.TextBox13_TextChanged);
				}
				this._TextBox13 = value;
				if (this._TextBox13 != null)
				{
					this._TextBox13.TextChanged += new System.EventHandler(this.TextBox13_TextChanged);
				}
			}
		}

		internal virtual Label Label14
		{
			get
			{
				return this._Label14;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				if (this._Label14 != null)
				{
					this._Label14.Click -= new System.EventHandler(this.Label14_Click);
				}
				this._Label14 = value;
				if (this._Label14 != null)
				{
					this._Label14.Click += new System.EventHandler(this.Label14_Click);
				}
			}
		}

		internal virtual Label Label15
		{
			get
			{
				return this._Label15;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				if (this._Label15 != null)
				{
					this._Label15.Click -= new System.EventHandler(this.Label15_Click);
				}
				this._Label15 = value;
				if (this._Label15 != null)
				{
					this._Label15.Click += new System.EventHandler(this.Label15_Click);
				}
			}
		}

		internal virtual Label Label16
		{
			get
			{
				return this._Label16;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				this._Label16 = value;
			}
		}

		internal virtual Label Label17
		{
			get
			{
				return this._Label17;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				this._Label17 = value;
			}
		}

		internal virtual TextBox TextBox14
		{
			get
			{
				return this._TextBox14;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				if (this._TextBox14 != null)
				{
					this._TextBox14.TextChanged -= new System.EventHandler(this.TextBox14_TextChanged);
				}
				this._TextBox14 = value;
				if (this._TextBox14 != null)
				{
					this._TextBox14.TextChanged += new System.EventHandler(this.TextBox14_TextChanged);
				}
			}
		}

		internal virtual LinkLabel LinkLabel1
		{
			get
			{
				return this._LinkLabel1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				if (this._LinkLabel1 != null)
				{
					this._LinkLabel1.LinkClicked -= new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabel1_LinkClicked);
				}
				this._LinkLabel1 = value;
				if (this._LinkLabel1 != null)
				{
					this._LinkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabel1_LinkClicked);
				}
			}
		}

		internal virtual TabPage TabPage2
		{
			get
			{
				return this._TabPage2;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				this._TabPage2 = value;
			}
		}

		internal virtual Label Label1
		{
			get
			{
				return this._Label1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				this._Label1 = value;
			}
		}

		internal virtual TextBox TextBox1
		{
			get
			{
				return this._TextBox1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				if (this._TextBox1 != null)
				{
					this._TextBox1.TextChanged -= new System.EventHandler(this.TextBox1_TextChanged);
				}
				this._TextBox1 = value;
				if (this._TextBox1 != null)
				{
					this._TextBox1.TextChanged += new System.EventHandler(this.TextBox1_TextChanged);
				}
			}
		}

		internal virtual Label Label2
		{
			get
			{
				return this._Label2;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				this._Label2 = value;
			}
		}

		internal virtual Label Label3
		{
			get
			{
				return this._Label3;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				this._Label3 = value;
			}
		}

		/// <summary>
		/// Its SelectedIndexChanged handler is empty, so choosing a different interval does not by
		/// itself enable Apply.
		/// </summary>
		internal virtual ComboBox ComboBox1
		{
			get
			{
				return this._ComboBox1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				if (this._ComboBox1 != null)
				{
					this._ComboBox1.SelectedIndexChanged -= new System.EventHandler(this.ComboBox1_SelectedIndexChanged);
				}
				this._ComboBox1 = value;
				if (this._ComboBox1 != null)
				{
					this._ComboBox1.SelectedIndexChanged += new System.EventHandler(this.ComboBox1_SelectedIndexChanged);
				}
			}
		}

		internal virtual Label Label4
		{
			get
			{
				return this._Label4;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				this._Label4 = value;
			}
		}

		internal virtual Button Button3
		{
			get
			{
				return this._Button3;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				if (this._Button3 != null)
				{
					this._Button3.Click -= new System.EventHandler(this.Button3_Click);
				}
				this._Button3 = value;
				if (this._Button3 != null)
				{
					this._Button3.Click += new System.EventHandler(this.Button3_Click);
				}
			}
		}

		internal virtual Button Button4
		{
			get
			{
				return this._Button4;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				if (this._Button4 != null)
				{
					this._Button4.Click -= new System.EventHandler(this.Button4_Click);
				}
				this._Button4 = value;
				if (this._Button4 != null)
				{
					this._Button4.Click += new System.EventHandler(this.Button4_Click);
				}
			}
		}

		/// <summary>
		/// Exits the application without writing anything, so edits are kept only if Apply was
		/// clicked first.
		/// </summary>
		private void Button2_Click(object sender, EventArgs e)
		{
			Application.Exit();
		}

		private void TextBox1_TextChanged(object sender, EventArgs e)
		{
			// Apply stays disabled until a field changes. The TextBox1, 10, 13 and 14 setters hook
			// their handlers, which also fire when Form1_Load fills the fields, so Apply becomes
			// enabled right after loading.
			this.Button1.Enabled = true;
		}

        /// <summary>
        /// Runs four steps in order: fill the interval list, choose which service button is
        /// enabled, load or create the settings file and verify its key, then copy the file's
        /// values into the controls.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            string configData;
            string configText;
            string rege = null;

            MEDS_Configuration_Manager.net.branovia.webspinner.Service1 Service1 = new MEDS_Configuration_Manager.net.branovia.webspinner.Service1();

            // These labels must match getInterval's strings exactly, because it compares them
            // case-sensitively to translate between labels and millisecond values.
            this.ComboBox1.Items.Add("Ping Every Minute");
            this.ComboBox1.Items.Add("Ping Every 5 Minutes");
            this.ComboBox1.Items.Add("Ping Every 10 Minutes");
            this.ComboBox1.Items.Add("Ping Every 30 Minutes");
            this.ComboBox1.Items.Add("Ping Every Hour");

            // The presence of the service's install-state file is taken to mean the service is
            // installed, so only Stop is offered; otherwise only Start is offered.
            if (File.Exists(@"C:\Program Files\QRNA 2.0\qrna service.InstallState"))
            {
                this.Button4.Enabled = true;
                this.Button3.Enabled = false;
            }
            else
            {
                this.Button3.Enabled = true;
                this.Button4.Enabled = false;
            }

            try
            {
                // ReadFile throws when the settings file is absent, which sends control into the
                // first-run branch below.
                rege = ((string)(ReadFile(@"C:\Program Files\QRNA 2.0\configfile.txt")));
                rege = ((string)(GetConfigData(rege, "KEY:")));
            }
            catch (Exception)
            {
                // The service's answer is converted to a number; a positive value means this
                // adapter address is already registered, and then no defaults are written, so rege
                // stays null.
                if (System.Convert.ToDouble(Service1.IsRegistered(System.Convert.ToString(getMac()))) > 0)
                {
                    MessageBox.Show("QRNA 2.0 Error X44: Please contact support@contoso.example to attain proper licensing for this" + " software.");
                }
                else
                {
                    // A trial key is requested for this adapter address and stored as the KEY line
                    // of a freshly written default file.
                    rege = Service1.KeyVerify("TRAILPRODUCT-KEYCODE", System.Convert.ToString(getMac()));
                    configData = "SMTP: localhost\r\n";
                    configData = (configData + "EMAIL: mailman@contoso.example\r\n");
                    configData = (configData + "DBPATH: C:\\InetPub\\wwwroot\\qrna\\pinger.mdb\r\n");
                    // 300000 ms is five minutes, which getInterval maps back to "Ping Every 5
                    // Minutes", the combo box's designer default.
                    configData = (configData + "INTERVAL: 300000\r\n");
                    configData = (configData + ("KEY: " + rege));
                    WriteData(configData);
                }
            }


            try
            {
                // Only an exact, case-sensitive "valid" answer passes. Any other answer, including
                // one for a null key, shows the invalid-key message, while a failed call shows the
                // connectivity message instead.
                if ((0 == string.CompareOrdinal(Service1.KeyVerify(rege, System.Convert.ToString(getMac())), "valid")) == false)
                {
                    MessageBox.Show("Your Registration Key is invalid. Please contact our support at support@contoso.example" +
                    " to attain a working registration key.");
                }
            }
            catch (Exception)
            {
                MessageBox.Show("Unable to verify network connectivity. Job cannot run.");
            }

            // This reads the file again so that the form shows whatever the first-run branch may
            // just have written. If the file is still missing, the fields keep their defaults.
            if (!File.Exists(@"C:\Program Files\QRNA 2.0\configfile.txt"))
            {
                return;
            }
            configText = ((string)(ReadFile(@"C:\Program Files\QRNA 2.0\configfile.txt")));
            // The stored value is in milliseconds, so getInterval turns it back into a list label.
            // An unrecognised value yields null, which leaves the combo box text empty.
            this.ComboBox1.Text = (string)getInterval(GetConfigData(configText, "INTERVAL:"));
            this.TextBox10.Text = ((string)(GetConfigData(configText, "SMTP:")));
            this.TextBox13.Text = ((string)(GetConfigData(configText, "EMAIL:")));
            this.TextBox14.Text = ((string)(GetConfigData(configText, "KEY:")));
            this.TextBox1.Text = ((string)(GetConfigData(configText, "DBPATH:")));
        }

		/// <summary>
		/// Reads the whole file into one string. File.OpenText throws if the path does not exist,
		/// so callers either catch the exception or check File.Exists first.
		/// </summary>
		private object ReadFile(object filePath)
		{
			StreamReader openedFile = File.OpenText(System.Convert.ToString(filePath));
			object readFile = openedFile.ReadToEnd();
			openedFile.Close();
			if ((openedFile != null))
			{
				openedFile.Close();
			}
			return readFile;
		}

		/// <summary>
		/// Returns the text after a label up to the next CRLF. For "SMTP: localhost\r\n…" and
		/// "SMTP:", InStr gives 1 and Len gives 5, so curLoc is 6. Right drops the first six
		/// characters, "SMTP: ", leaving "localhost\r\n…". The next CRLF is at position 10, so Left
		/// keeps "localhost\r", and Trim yields "localhost". A value with no CRLF after it comes
		/// back empty, because Left with 0 returns nothing.
		/// </summary>
		public object GetConfigData(string configString, string element)
		{
			string result = configString;
			// Exactly one character after the label is always cut off, namely the space that
			// Button1_Click and the first-run branch put after each colon.
			int curLoc = (Strings.InStr(result, element, CompareMethod.Binary) + Strings.Len(element));
			result = Strings.Right(result, (result.Length - curLoc));
			curLoc = Strings.InStr(result, Microsoft.VisualBasic.Constants.vbCrLf, CompareMethod.Binary);
			result = Strings.Left(result, curLoc);
			// Only the blanks around the value are removed, so a database path keeps its spaces.
			result = result.Trim();
			// A count of -1 removes every occurrence, so NUL, CR, LF and tab characters are also
			// stripped from inside the value, not just from its ends.
			result = Strings.Replace(result, Microsoft.VisualBasic.Constants.vbNullChar, "", 1, -1, CompareMethod.Binary);
			result = Strings.Replace(result, Microsoft.VisualBasic.Constants.vbCr, "", 1, -1, CompareMethod.Binary);
			result = Strings.Replace(result, Microsoft.VisualBasic.Constants.vbLf, "", 1, -1, CompareMethod.Binary);
			result = Strings.Replace(result, Microsoft.VisualBasic.Constants.vbTab, "", 1, -1, CompareMethod.Binary);
			return result;
		}

		/// <summary>
		/// Opens the contact page in the default browser, building the launch differently on Unix
		/// and on Windows.
		/// </summary>
		private void LinkLabel1_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			string url = "http://www.contoso.example/?action=contact&Subject=QRNA Product Key";
			// Mono on Linux does not hand a URL to xdg-open by itself, so there it is given to
			// xdg-open directly, whole, in double quotes: it holds spaces and an ampersand.
			if (Environment.OSVersion.Platform == PlatformID.Unix)
			{
				Process.Start("xdg-open", "\"" + url + "\"");
			}
			else
			{
				Process.Start(url);
			}
		}

		private void TabControl1_SelectedIndexChanged(object sender, EventArgs e)
		{
		}

		private void POP3S_TextChanged(object sender, EventArgs e)
		{
			this.Button1.Enabled = true;
		}

		private void MUNAME_TextChanged(object sender, EventArgs e)
		{
			this.Button1.Enabled = true;
		}

		private void EMAILA_TextChanged(object sender, EventArgs e)
		{
			this.Button1.Enabled = true;
		}

		private void MPASS_TextChanged(object sender, EventArgs e)
		{
			this.Button1.Enabled = true;
		}

		private void TextBox9_TextChanged(object sender, EventArgs e)
		{
			this.Button1.Enabled = true;
		}

		private void TextBox8_TextChanged(object sender, EventArgs e)
		{
			this.Button1.Enabled = true;
		}

		private void TextBox7_TextChanged(object sender, EventArgs e)
		{
			this.Button1.Enabled = true;
		}

		private void TextBox6_TextChanged(object sender, EventArgs e)
		{
			this.Button1.Enabled = true;
		}

		private void TextBox10_TextChanged(object sender, EventArgs e)
		{
			this.Button1.Enabled = true;
		}

		private void TextBox13_TextChanged(object sender, EventArgs e)
		{
			this.Button1.Enabled = true;
		}

		private void TextBox12_TextChanged(object sender, EventArgs e)
		{
			this.Button1.Enabled = true;
		}

		private void TextBox11_TextChanged(object sender, EventArgs e)
		{
			this.Button1.Enabled = true;
		}

		private void TextBox14_TextChanged(object sender, EventArgs e)
		{
			this.Button1.Enabled = true;
		}

		/// <summary>
		/// The StreamWriter constructor truncates and overwrites the settings file. WriteLine adds
		/// a line break after the data, which guarantees a CRLF after the last value on Windows,
		/// and then a footer line is appended. The return value is always null.
		/// </summary>
		private object WriteData(object DataWrite)
		{
			StreamWriter writeFile = new StreamWriter(@"C:\Program Files\QRNA 2.0\configfile.txt");
			writeFile.WriteLine(DataWrite);
			writeFile.WriteLine("\r\nScript created by Contoso Labs / www.contoso.example");
			writeFile.Close();
			return null;
		}

		/// <summary>
		/// Rebuilds all five lines from the controls and rewrites the whole file, so no line from
		/// the previous file survives. The interval label is converted to milliseconds through
		/// getInterval; text that matches no label produces null, which is written as an empty
		/// INTERVAL value. Apply stays enabled after saving.
		/// </summary>
		private void Button1_Click(object sender, EventArgs e)
		{
			
            string DataWrite;
			DataWrite = "SMTP: " + this.TextBox10.Text + "\r\n";
			DataWrite = DataWrite + "EMAIL: " + this.TextBox13.Text + "\r\n";
			DataWrite = DataWrite + "DBPATH: " + this.TextBox1.Text + "\r\n";
			DataWrite = DataWrite + "INTERVAL: " + getInterval(this.ComboBox1.Text) + "\r\n";
			DataWrite = DataWrite + "KEY: " + this.TextBox14.Text + "\r\n";
			WriteData(DataWrite);
		}

		private void Label14_Click(object sender, EventArgs e)
		{
		}

		private void Label11_Click(object sender, EventArgs e)
		{
		}

		private void TabPage3_Click(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Queries WMI for every network adapter configuration and returns the MacAddress of the
		/// last IP-enabled adapter enumerated. If no adapter is IP-enabled, it returns null.
		/// </summary>
		private object getMac()
		{
			object result = default(object);
			ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
			ManagementObject mo = null;
			ManagementObjectCollection moc = mc.GetInstances();
			ManagementObjectCollection.ManagementObjectEnumerator enumerator = default(ManagementObjectCollection.ManagementObjectEnumerator);
			try
			{
				// The enumerator is disposed in finally so that the WMI objects it holds are
				// released even if reading a property throws.
				enumerator = moc.GetEnumerator();
				while (enumerator.MoveNext())
				{
					mo = ((ManagementObject)(enumerator.Current));
					// ObjTst returns 0 when IPEnabled equals true, so adapters without an IP
					// binding are skipped.
					if ((ObjectType.ObjTst(mo["IPEnabled"], true, false) == 0))
					{
						result = mo["MacAddress"].ToString();
					}
				}
			}
			finally
			{
				if ((enumerator != null))
				{
					((IDisposable)(object)(enumerator)).Dispose();
				}
			}
			return result;
		}

		/// <summary>
		/// Translates in both directions between list labels and millisecond strings. For example,
		/// "Ping Every 10 Minutes" gives "600000" and "600000" gives "Ping Every 10 Minutes".
		/// Comparisons are binary, so case and surrounding spaces must match exactly. Any other
		/// input falls through every branch and returns null.
		/// </summary>
		public object getInterval(object myInput)
		{
			object result = default(object);
			if ((ObjectType.ObjTst(myInput, "Ping Every Minute", false) == 0))
			{
				result = "60000";
			}
			else
			{
				if ((ObjectType.ObjTst(myInput, "Ping Every 5 Minutes", false) == 0))
				{
					result = "300000";
				}
				else
				{
					if ((ObjectType.ObjTst(myInput, "Ping Every 10 Minutes", false) == 0))
					{
						result = "600000";
					}
					else
					{
						if ((ObjectType.ObjTst(myInput, "Ping Every 30 Minutes", false) == 0))
						{
							result = "1800000";
						}
						else
						{
							if ((ObjectType.ObjTst(myInput, "Ping Every Hour", false) == 0))
							{
								result = "3600000";
							}
							else
							{
								if ((ObjectType.ObjTst(myInput, "60000", false) == 0))
								{
									result = "Ping Every Minute";
								}
								else
								{
									if ((ObjectType.ObjTst(myInput, "300000", false) == 0))
									{
										result = "Ping Every 5 Minutes";
									}
									else
									{
										if ((ObjectType.ObjTst(myInput, "600000", false) == 0))
										{
											result = "Ping Every 10 Minutes";
										}
										else
										{
											if ((ObjectType.ObjTst(myInput, "1800000", false) == 0))
											{
												result = "Ping Every 30 Minutes";
											}
											else
											{
												if ((ObjectType.ObjTst(myInput, "3600000", false) == 0))
												{
													result = "Ping Every Hour";
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
			return result;
		}

		private void Label15_Click(object sender, EventArgs e)
		{
		}

		private void ComboBox1_SelectedIndexChanged(object sender, EventArgs e)
		{
		}

		private void Button4_Click(object sender, EventArgs e)
		{
			// Process.Start returns without waiting for the batch file, so the buttons swap as
			// soon as it is launched rather than when the service has actually stopped.
			Process.Start(@"C:\Program Files\QRNA 2.0\Stop Service.bat");
			this.Button4.Enabled = false;
			this.Button3.Enabled = true;
		}

		private void Button3_Click(object sender, EventArgs e)
		{
			// Like Stop, this launches the batch file and swaps the buttons immediately, so at any
			// time only one of Start and Stop is enabled.
			Process.Start(@"C:\Program Files\QRNA 2.0\Start Service.bat");
			this.Button3.Enabled = false;
			this.Button4.Enabled = true;
		}
	}
}
