// Stand-in for EasyMobile's native sharing: prints what the share sheet would send.
using System;
using UnityEngine;

namespace EasyMobile
{
    public static class Sharing
    {
        public static void ShareTexture2D(Texture2D texture, string subject, string message, string title)
        {
            Console.WriteLine("[Share] subject: " + subject + " message: " + message);
        }
    }
}
