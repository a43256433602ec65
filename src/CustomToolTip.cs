/*
 * Draws tooltips by hand with a font file from the program folder. The constructor adds that font
 * to a private collection when the file exists. The Popup handler sizes each tip from its measured
 * text, and the Draw handler paints a light box with a gray border and centred text. When the file
 * is missing, TooltipFont stays null and both handlers use the system default font.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Windows.Forms;

namespace Stop_Automatic_Windows_Update
{
    // ToolTip drawn with the program's Cairo font
    public class CustomToolTip : ToolTip
    {
        /// <summary>
        /// Kept as a field so the collection stays reachable as long as the tooltip whose font uses
        /// one of its families.
        /// </summary>
        private readonly PrivateFontCollection pfc = new PrivateFontCollection();

        public Font TooltipFont { get; set; }

        public CustomToolTip()
        {
            string fontPath = Path.Combine(AppContext.BaseDirectory, "fonts", "Cairo-Regular.ttf");
            if (File.Exists(fontPath))
            {
                pfc.AddFontFile(fontPath);
                // Only one file is added, so Families[0] is that file's family.
                TooltipFont = new Font(pfc.Families[0], 10f, FontStyle.Regular);
            }
            OwnerDraw = true;
            Popup += CustomToolTip_Popup;
            Draw += CustomToolTip_Draw;
        }

        private void CustomToolTip_Popup(object sender, PopupEventArgs e)
        {
            Size textSize = TextRenderer.MeasureText(GetToolTip(e.AssociatedControl) ?? "", TooltipFont ?? SystemFonts.DefaultFont);
            // Adds 16 px of width and 8 px of height as padding: text measured at 100×18 gives a
            // 116×26 tip, and Draw centres the text inside it.
            e.ToolTipSize = new Size(textSize.Width + 16, textSize.Height + 8);
        }

        private void CustomToolTip_Draw(object sender, DrawToolTipEventArgs e)
        {
            e.Graphics.FillRectangle(Brushes.WhiteSmoke, e.Bounds);
            // One is taken off the width and height because DrawRectangle would otherwise put the
            // right and bottom lines one pixel outside the bounds.
            e.Graphics.DrawRectangle(Pens.Gray, new Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Width - 1, e.Bounds.Height - 1));
            TextRenderer.DrawText(e.Graphics, e.ToolTipText, TooltipFont ?? SystemFonts.DefaultFont, e.Bounds, Color.FromArgb(31, 41, 55),
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }
}
