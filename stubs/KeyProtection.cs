// Stand-in for the hardware protection key check (a USB key that this machine does not have).
// It is not the real check: it never finds a key, so the scheduler stays stopped, as on a
// machine without the key.
using System;

namespace Week_Scheduler
{
    public class KeyProtection
    {
        public KeyProtection(IntPtr windowHandle)
        {
        }

        public bool keyExist
        {
            get { return false; }
        }
    }
}
