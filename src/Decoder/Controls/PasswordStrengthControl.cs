using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Decoder.Controls.PasswordStrength
{
	public enum StrengthStyle
	{
		Solid,
		Gradient
	}

	/// <summary>
	/// A bar filled Strength/MaxStrength of its width, split into MaxStrength segments, with
	/// StrengthText drawn over it.
	/// </summary>
	public class PasswordStrengthControl : Control
	{
		private int _strength;
		private string _strengthText = string.Empty;

		public PasswordStrengthControl ()
		{
			SetStyle (ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
		}

		public StrengthStyle ControlStyle { get; set; }

		public Color ForeGroundColor { get; set; }

		public int MaxStrength { get; set; }

		/// <summary>
		/// The pixels between two segments.
		/// </summary>
		public int SegmentationGap { get; set; }

		public int Strength
		{
			get { return _strength; }
			set
			{
				_strength = value;
				Invalidate ();
			}
		}

		public string StrengthText
		{
			get { return _strengthText; }
			set
			{
				_strengthText = value;
				Invalidate ();
			}
		}

		protected override void OnPaint (PaintEventArgs e)
		{
			base.OnPaint (e);
			var bounds = ClientRectangle;
			// The empty part of the bar is dark, so that the text reads over all of it.
			e.Graphics.FillRectangle (Brushes.DimGray, bounds);
			if (MaxStrength > 0 && bounds.Width > 0)
			{
				var segmentWidth = (bounds.Width - SegmentationGap * (MaxStrength - 1)) / (float) MaxStrength;
				using (Brush brush = ControlStyle == StrengthStyle.Gradient
					? (Brush) new LinearGradientBrush (bounds, Color.Red, Color.LimeGreen, LinearGradientMode.Horizontal)
					: new SolidBrush (Color.LimeGreen))
				{
					for (var segment = 0; segment < Strength && segment < MaxStrength; segment++)
					{
						e.Graphics.FillRectangle (brush, segment * (segmentWidth + SegmentationGap), 0, segmentWidth, bounds.Height);
					}
				}
			}
			TextRenderer.DrawText (e.Graphics, StrengthText, Font, bounds, ForeGroundColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
		}
	}
}
