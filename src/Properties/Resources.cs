/*
 * Loads the four tray icons from .ico files embedded in the assembly, building a new Icon from the
 * stream on every property read.
 */
using System.Drawing;

namespace TeldaLor.Properties
{
    /// <summary>
    /// The tray icons, embedded from the Resources folder (blank placeholders).
    /// </summary>
    internal static class Resources
    {
        internal static Icon ACAConnected { get { return Load("ACAConnected"); } }

        internal static Icon ACAMissedCall { get { return Load("ACAMissedCall"); } }

        internal static Icon ACAVM { get { return Load("ACAVM"); } }

        internal static Icon ACAMissedCallVM { get { return Load("ACAMissedCallVM"); } }

        private static Icon Load(string name)
        {
            // The resource name is the default namespace, the folder and the file name, so
            // "ACAConnected" is looked up as "TeldaLor.Resources.ACAConnected.ico".
            return new Icon(typeof(Resources).Assembly.GetManifestResourceStream("TeldaLor.Resources." + name + ".ico"));
        }
    }
}
