using System;
using System.Diagnostics;
using System.Drawing;
using System.Media;
using System.Reflection;
using System.Windows.Forms;
namespace App
{
	public class AboutDialog : Form
	{
		private System.ComponentModel.IContainer components = null;
		private Button closeButton;
		private LinkLabel linkLabel;
		private Panel panel;
		private Label noteLabel;
		private Label infoLabel;
		public AboutDialog()
		{
			InitializeComponent();
		}
		private void LinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			Process.Start(StringDecoder.Decode(""));
		}
		private void AboutDialog_Load(object sender, EventArgs e)
		{
			SystemSounds.Asterisk.Play();
			AssemblyCopyrightAttribute copyright = (AssemblyCopyrightAttribute)Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyCopyrightAttribute));
			infoLabel.Text = Application.ProductName + StringDecoder.Decode("!") + Application.ProductVersion + Environment.NewLine + copyright.Copyright;
		}
		private void CloseButton_Click(object sender, EventArgs e)
		{
			Close();
		}
		private void AboutDialog_Shown(object sender, EventArgs e)
		{
			// The Shown event runs after the panel has auto-sized, so its real size is known here.
			// The extra 30 pixels leave room around the button.
			ClientSize = new Size(panel.Width, panel.Height + closeButton.Height + 30);
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			closeButton = new Button();
			linkLabel = new LinkLabel();
			panel = new Panel();
			infoLabel = new Label();
			noteLabel = new Label();
			panel.SuspendLayout();
			SuspendLayout();
			closeButton.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
			closeButton.DialogResult = DialogResult.OK;
			closeButton.FlatStyle = FlatStyle.System;
			closeButton.Font = new Font(StringDecoder.Decode("\u004D\u0053\u0020\u30B4\u30B7\u30C3\u30AF"), 9f, FontStyle.Regular, GraphicsUnit.Point, 128);
			closeButton.Location = new Point(271, 196);
			closeButton.Margin = new Padding(4);
			closeButton.Name = StringDecoder.Decode("\x0042\x0075\x0074\x0074\x006F\x006E\x0031");
			closeButton.Size = new Size(93, 25);
			closeButton.TabIndex = 6;
			closeButton.Text = StringDecoder.Decode("MŊ");
			closeButton.UseVisualStyleBackColor = true;
			closeButton.Click += new EventHandler(CloseButton_Click);
			linkLabel.AutoSize = true;
			linkLabel.Font = new Font(StringDecoder.Decode("\u004D\u0053\u0020\u30B4\u30B7\u30C3\u30AF"), 9f, FontStyle.Regular, GraphicsUnit.Point, 128);
			linkLabel.Location = new Point(143, 71);
			linkLabel.Margin = new Padding(4, 0, 4, 0);
			linkLabel.Name = StringDecoder.Decode("\x004C\x0069\x006E\x006B\x004C\x0061\x0062\x0065\x006C\x0031");
			linkLabel.Size = new Size(96, 23);
			linkLabel.TabIndex = 4;
			linkLabel.TabStop = true;
			linkLabel.Text = StringDecoder.Decode("DœɁ㍭吋宪");
			linkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(LinkLabel_LinkClicked);
			panel.AutoSize = true;
			panel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			panel.BackColor = SystemColors.Window;
			panel.Controls.Add(infoLabel);
			panel.Controls.Add(noteLabel);
			panel.Controls.Add(linkLabel);
			panel.Location = new Point(0, 0);
			panel.Margin = new Padding(8);
			panel.Name = StringDecoder.Decode("\x0050\x0061\x006E\x0065\x006C\x0031");
			panel.Padding = new Padding(15);
			panel.Size = new Size(258, 109);
			panel.TabIndex = 7;
			infoLabel.AutoSize = true;
			infoLabel.FlatStyle = FlatStyle.System;
			infoLabel.Font = new Font(StringDecoder.Decode("\u004D\u0053\u0020\u30B4\u30B7\u30C3\u30AF"), 9f, FontStyle.Regular, GraphicsUnit.Point, 128);
			infoLabel.Location = new Point(18, 20);
			infoLabel.Name = StringDecoder.Decode("eũɥͣѩ՛ٵݧࡳ");
			infoLabel.Size = new Size(118, 23);
			infoLabel.TabIndex = 6;
			infoLabel.Text = StringDecoder.Decode("\u006C\u006F\u0067\u006F");
			noteLabel.AutoSize = true;
			noteLabel.FlatStyle = FlatStyle.System;
			noteLabel.Font = new Font(StringDecoder.Decode("\u004D\u0053\u0020\u30B4\u30B7\u30C3\u30AF"), 9f, FontStyle.Regular, GraphicsUnit.Point, 128);
			noteLabel.Location = new Point(18, 71);
			noteLabel.Name = StringDecoder.Decode("\x0034");
			noteLabel.Size = new Size(118, 23);
			noteLabel.TabIndex = 5;
			noteLabel.Text = StringDecoder.Decode("\x0031\x002E\x0033");
			AcceptButton = closeButton;
			base.AutoScaleMode = AutoScaleMode.None;
			ClientSize = new Size(377, 234);
			ControlBox = false;
			Controls.Add(panel);
			Controls.Add(closeButton);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			Margin = new Padding(4);
			MaximizeBox = false;
			MinimizeBox = false;
			Name = StringDecoder.Decode("LŦɮͱ");
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = StringDecoder.Decode("\u0041\u0062\u006F\u0075\u0074\u0020\u0053\u0074\u0041\u0072\u0074\u0045\u0064\u0069\u0054");
			Load += new EventHandler(AboutDialog_Load);
			Shown += new EventHandler(AboutDialog_Shown);
			panel.ResumeLayout(false);
			panel.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
