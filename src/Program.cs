/*
 * Starts the Windows Forms app: when any lowercased argument equals a looked-up flag, the other
 * arguments go to ArgumentRunner and no window opens; otherwise the main form runs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

static internal class Program {
  [STAThread]
  static void Main(string[] args ) {
    Application.EnableVisualStyles();
    Application.SetCompatibleTextRenderingDefault(false);
    bool runArguments = false;
    List<string> remaining = new List<string>();
    foreach (string arg in args) {
      if (arg.ToLower() == ResourceKeyLookup.aez(1904689316))
        runArguments = true;
      else
        remaining.Add(arg);
    }
    if (runArguments == false) {
      // No flag was seen on this path, so args holds the same items as remaining.
      Application.Run(new MainForm(args));
    } else {
      // The instance is not kept, so any work it does happens during construction.
      new ArgumentRunner(remaining);
      Application.Exit();
    }
  }
}
