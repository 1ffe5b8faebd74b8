/*
 * Reads the embedded UNotepad.exe manifest resource fully into a byte array, anew on every read of
 * the property.
 */
using System.IO;

namespace UNotepad_Updater {
    internal static class Resources {

        // The new UNotepad.exe, embedded by the build
        internal static byte[] UNotepad {
            get {
                using (Stream s = typeof(Resources).Assembly.GetManifestResourceStream("UNotepad.exe")) {
                    MemoryStream m = new MemoryStream();
                    s.CopyTo(m);
                    // ToArray copies the buffer, so each get allocates the whole file again.
                    return m.ToArray();
                }
            }
        }
    }
}
