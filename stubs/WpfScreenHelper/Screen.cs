// Stand-in for the WpfScreenHelper package, which no package registry serves. It hands on to
// Windows Forms for the real screens and gives their bounds in WPF's device-independent units.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace WpfScreenHelper
{
    /// <summary>
    /// One display attached to the computer.
    /// </summary>
    public class Screen
    {
        private readonly System.Windows.Forms.Screen mScreen;
        private readonly double mScale;

        private Screen(System.Windows.Forms.Screen screen)
        {
            mScreen = screen;
            using var graphics = System.Drawing.Graphics.FromHwnd(IntPtr.Zero);
            mScale = graphics.DpiX / 96.0;
        }

        public static IEnumerable<Screen> AllScreens => System.Windows.Forms.Screen.AllScreens.Select(s => new Screen(s));

        public string DeviceName => mScreen.DeviceName;

        public bool Primary => mScreen.Primary;

        public Rect Bounds => ToDeviceIndependent(mScreen.Bounds);

        public Rect WorkingArea => ToDeviceIndependent(mScreen.WorkingArea);

        private Rect ToDeviceIndependent(System.Drawing.Rectangle pixels)
        {
            return new Rect(pixels.X / mScale, pixels.Y / mScale, pixels.Width / mScale, pixels.Height / mScale);
        }
    }
}
