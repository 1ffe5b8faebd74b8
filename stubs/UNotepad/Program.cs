// Stand-in for the editor, UNotepad.exe, that the updater installs: the editor is not in this repo.
using System;
using System.IO;

namespace UNotepad {
    internal class Program {
        static void Main(string[] args) {
            Console.WriteLine("UNotepad started in " + Directory.GetCurrentDirectory());
        }
    }
}
