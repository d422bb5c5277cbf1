using System;
using System.Windows.Forms;

namespace ObveDex.Mobile.UIParts
{
    /// <summary>Sizes of the pages' controls, laid out for a 96 dpi screen, on the screen in use.</summary>
    public static class FormLocation
    {
        /// <summary>Design resolution of the pages (dots per inch).</summary>
        private const float DesignDpi = 96F;

        private static float s_ScreenDpi;

        /// <summary>A width in design pixels, in pixels of the screen in use.</summary>
        public static int GetWidth(int width)
        {
            return (int)Math.Round(width * ScreenDpi / DesignDpi);
        }

        private static float ScreenDpi
        {
            get
            {
                if (s_ScreenDpi > 0) return s_ScreenDpi;
                try
                {
                    using (Control control = new Control())
                    using (System.Drawing.Graphics g = control.CreateGraphics())
                    {
                        s_ScreenDpi = g.DpiX;
                    }
                }
                catch (Exception)
                {
                    s_ScreenDpi = DesignDpi;
                }
                return s_ScreenDpi;
            }
        }
    }
}
