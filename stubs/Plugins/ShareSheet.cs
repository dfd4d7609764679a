// Stand-in for the phone's share sheet (a device service: a plain stand-in): it prints the link and
// the image it was handed.
using UnityEngine;

public static class ShareSheet
{
    public static void Share(string link, string imageUrl)
    {
        Engine.Output.WriteLine("[share] link " + link + ", image " + imageUrl);
    }
}
