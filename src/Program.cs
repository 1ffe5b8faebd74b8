using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace UNotepad_Updater {
    internal class Program {

        /// <summary>
        /// Resolved against the working directory, not the updater's own folder, so the tool must
        /// be started from the editor's folder.
        /// </summary>
        static string InstallPath { get; set; } = Path.GetFullPath(".\\" + "UNotepad.exe");

        static void Main(string[] args) {
            Console.Title = "Updater";
            Install();
        }

        //UNotepadProcessを終了させる関数
        // Tells whether it closed any.
        private static bool KillUNotepadProcess() {
            bool killed = false;
            Process[] processes = Process.GetProcessesByName("UNotepad");
            foreach (Process p in processes) {
                try {
                    Thread.Sleep(1000);
                    p.Kill();
                    killed = true;
                }
                catch {
                }
                p.Dispose();
            }
            return killed;
        }

        private static void Install() {
            Thread.Sleep(5000);
            Console.WriteLine("Waiting for closing all UNotepad processes...");
            // Loops until no process named UNotepad remains, since one pass may miss copies
            // started meanwhile or fail to kill some.
            // Stops when a pass closes none, as when killing is denied.
            while (Process.GetProcessesByName("UNotepad").Length != 0) {
                if (!KillUNotepadProcess()) {
                    break;
                }
            }
            Console.WriteLine("Starting updating UNotepad...");
            if (File.Exists(InstallPath)) {
                // Deleting first means a failed write leaves no editor file at all.
                File.Delete(InstallPath);
            }
            File.WriteAllBytes(InstallPath, Resources.UNotepad);
            Console.WriteLine("Install Complete!");
            Console.WriteLine("Starting UNotepad...");
            // A failed restart is ignored; the update still counts as complete.
            try {
                Process.Start(InstallPath);
            }
            catch {
            }
            Thread.Sleep(2000);
        }
    }
}
