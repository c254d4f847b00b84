// Stand-in for the mobile plugin's sharing: each share prints what the player would post.
using UnityEngine;

public static class UM_ShareUtility
{
    public static void FacebookShare(string text, Texture2D texture = null)
    {
        // This only prints, and no share dialog opens as it would in the plugin.
        Engine.Out("Share: Facebook " + text + WithImage(texture));
    }

    public static void TwitterShare(string text, Texture2D texture = null)
    {
        Engine.Out("Share: Twitter " + text + WithImage(texture));
    }

    public static void ShareMedia(string caption, string message, Texture2D texture = null)
    {
        Engine.Out("Share: " + caption + " " + message + WithImage(texture));
    }

    public static void WhatsappShare(string text, Texture2D texture)
    {
        Engine.Out("Share: WhatsApp " + text + WithImage(texture));
    }

    static string WithImage(Texture2D texture)
    {
        return texture != null ? " (with image)" : "";
    }
}
