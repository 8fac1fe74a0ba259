/*
 * A dialog with two radio options that resets to the first option on every load, and its public
 * fields let the owner read the choice. Pressing OK calls AddStation on mainForm and then closes
 * with OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
namespace App
{
	public class ChoiceDialog : Form
	{
		/// <summary>
		/// This must be set before OK is pressed, because OkButton_Click calls mainForm directly.
		/// </summary>
		public StationEditorForm mainForm;
		private System.ComponentModel.IContainer components = null;
		private Button okButton;
		private Panel panel;
		private Label messageLabel;
		public RadioButton alternateOption;
		public RadioButton defaultOption;
		public ChoiceDialog()
		{
			InitializeComponent();
		}
		private void OkButton_Click(object sender, EventArgs e)
		{
			mainForm.AddStation();
			DialogResult = DialogResult.OK;
			Close();
		}
		private void ChoiceDialog_Load(object sender, EventArgs e)
		{
			defaultOption.Checked = true;
			alternateOption.Checked = false;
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
			okButton = new Button();
			panel = new Panel();
			messageLabel = new Label();
			alternateOption = new RadioButton();
			defaultOption = new RadioButton();
			panel.SuspendLayout();
			SuspendLayout();
			okButton.DialogResult = DialogResult.OK;
			okButton.FlatStyle = FlatStyle.System;
			okButton.Font = new Font(StringDecoder.Decode("ュㆧ㋨㎫"), 9f, FontStyle.Regular, GraphicsUnit.Point, 128);
			okButton.Location = new Point(265, 150);
			okButton.Name = StringDecoder.Decode("MŊ");
			okButton.Size = new Size(93, 25);
			okButton.TabIndex = 2;
			okButton.Text = StringDecoder.Decode("MŊ");
			okButton.UseVisualStyleBackColor = true;
			okButton.Click += new EventHandler(OkButton_Click);
			panel.BackColor = SystemColors.Window;
			panel.Controls.Add(messageLabel);
			panel.Controls.Add(alternateOption);
			panel.Controls.Add(defaultOption);
			panel.Location = new Point(0, 0);
			panel.Name = StringDecoder.Decode("\x0050\x0061\x006E\x0065\x006C\x0031");
			panel.Size = new Size(370, 126);
			panel.TabIndex = 4;
			messageLabel.AutoSize = true;
			messageLabel.FlatStyle = FlatStyle.System;
			messageLabel.Font = new Font(StringDecoder.Decode("\u004D\u0053\u0020\u30B4\u30B7\u30C3\u30AF"), 9f, FontStyle.Regular, GraphicsUnit.Point, 128);
			messageLabel.Location = new Point(71, 24);
			messageLabel.Name = StringDecoder.Decode("guf_MmSea㉂㑄㵆慈ļဌ搎案");
			messageLabel.Size = new Size(237, 19);
			messageLabel.TabIndex = 6;
			messageLabel.Text = StringDecoder.Decode("\u8A00\u8A9E\u30D5\u30A9\u30EB\u30C0");
			alternateOption.AutoSize = true;
			alternateOption.FlatStyle = FlatStyle.System;
			alternateOption.Font = new Font(StringDecoder.Decode("\u004D\u0053\u0020\u30B4\u30B7\u30C3\u30AF"), 9f, FontStyle.Regular, GraphicsUnit.Point, 128);
			alternateOption.Location = new Point(110, 81);
			alternateOption.Name = StringDecoder.Decode("\x0052\x0061\x0064\x0069\x006F\x0042\x0075\x0074\x0074\x006F\x006E\x0032");
			alternateOption.Size = new Size(139, 24);
			alternateOption.TabIndex = 5;
			alternateOption.TabStop = true;
			alternateOption.Text = StringDecoder.Decode("\u30E2\u30FC\u30C0\u30EB\u8868\u793A");
			alternateOption.UseVisualStyleBackColor = true;
			defaultOption.AutoSize = true;
			defaultOption.FlatStyle = FlatStyle.System;
			defaultOption.Font = new Font(StringDecoder.Decode("\u004D\u0053\u0020\u30B4\u30B7\u30C3\u30AF"), 9f, FontStyle.Regular, GraphicsUnit.Point, 128);
			defaultOption.Location = new Point(110, 51);
			defaultOption.Name = StringDecoder.Decode("\x0052\x0061\x0064\x0069\x006F\x0042\x0075\x0074\x0074\x006F\x006E\x0031");
			defaultOption.Size = new Size(154, 24);
			defaultOption.TabIndex = 4;
			defaultOption.TabStop = true;
			defaultOption.Text = StringDecoder.Decode("\u30E2\u30FC\u30C9\u30EC\u30B9");
			defaultOption.UseVisualStyleBackColor = true;
			AcceptButton = okButton;
			base.AutoScaleMode = AutoScaleMode.None;
			ClientSize = new Size(370, 187);
			Controls.Add(panel);
			Controls.Add(okButton);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = StringDecoder.Decode("\x004F\x0070\x0074\x0069\x006F\x006E");
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = StringDecoder.Decode("駁㆑愽剤");
			Load += new EventHandler(ChoiceDialog_Load);
			panel.ResumeLayout(false);
			panel.PerformLayout();
			ResumeLayout(false);
		}
	}
}
