/*
 * A TextBox that paints a placeholder string over itself after its normal painting. The
 * placeholder appears only while the box has no text, is not focused and has a non-empty
 * WatermarkText. Setting WatermarkText invalidates the control so the change shows at once.
 */
using System.ComponentModel;
using System.Windows.Forms;
namespace App
{
	public class WatermarkTextBox : TextBox
	{
		private string watermarkText = StringDecoder.Decode("");
		[DefaultValue("")]
		[Category("\u8868\u793A")]
		[Description("\u30C6\u30AD\u30B9\u30C8\u304C\u7A7A\u306E\u5834\u5408\u306B\u8868\u793A\u3059\u308B\u6587\u5B57\u5217\u3067\u3059\u3002")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public string WatermarkText
		{
			get
			{
				return watermarkText;
			}
			set
			{
				watermarkText = value;
				Invalidate();
			}
		}

		protected override void WndProc(ref Message message)
		{
			base.WndProc(ref message);
			// Message 15 is the paint message. The base class paints first, so the placeholder is
			// drawn on top of the finished control.
			if (message.Msg != 15)
			{
				return;
			}
			if (!string.IsNullOrEmpty(Text))
			{
				return;
			}
			if (string.IsNullOrEmpty(WatermarkText))
			{
				return;
			}
			if (Focused)
			{
				return;
			}
			System.Drawing.Graphics graphics = System.Drawing.Graphics.FromHwnd(Handle);
			try
			{
				System.Drawing.Rectangle bounds = ClientRectangle;
				// The placeholder is drawn one pixel down and right, right-aligned, in the
				// ControlDark colour.
				bounds.Offset(1, 1);
				TextRenderer.DrawText(graphics, WatermarkText, Font, bounds, System.Drawing.SystemColors.ControlDark, TextFormatFlags.Right);
			}
			finally
			{
				if (graphics != null)
				{
					graphics.Dispose();
				}
			}
		}
	}
}
