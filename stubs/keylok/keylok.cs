// Stand-in for the KEYLOK dongle's API (keylokCSharpDemo.keylok), a device that is not here.
// It always reports that no key is present, so OpenSeesPLDoc keeps the program at the Edu
// version. It holds no key and reads none.
using System;

namespace keylokCSharpDemo
{
    public static class keylok
    {
        public static bool IsPresent()
        {
            return false;
        }

        public static void AuthorizeRead()
        {
        }

        public static UInt16 ReadSerialNo()
        {
            return 0;
        }

        public static UInt16 ReadRegister(int register)
        {
            return 0;
        }

        public static string GetExpDate()
        {
            return "";
        }
    }
}
