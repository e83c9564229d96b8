/*
 * Broadcasts page orientation statically; the event's sender is a boxed bool, true when height
 * exceeds width.
 */
using System;
using Xamarin.Forms;

namespace PrivaTia
{
    public class Events
    {
        public static bool IsPortrait(Page p) => p.Width < p.Height;

        public static event EventHandler OrientationChanged_Event;
        public static void OrientationChanged(Page page) => OrientationChanged_Event?.Invoke(IsPortrait(page), EventArgs.Empty);

    }
}
