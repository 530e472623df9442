/*
 * Runs the built program end to end in two ways. First it starts the program as a separate process
 * in command-line mode and reads its standard output. Then it opens the main window and calls its
 * private toolbar handlers by reflection, while a timer accepts whatever dialog each handler
 * opens.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using TalviMex.Desktop;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TalviMex.Tests
{
    public class ProgramTests
    {
        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        [Fact]
        public void CommandLineModeWritesEachResultAndGoesOnPastAnError()
        {
            // Starts the program through mono with the numeric first argument followed by three
            // expressions. The middle one, "2+", is incomplete.
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TalviMex.exe") + "\" 1904689316 2+3 2+ 2*3");
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            string output;
            using (Process program = Process.Start(start))
            {
                // Output is read to the end before WaitForExit so the child cannot block on a full
                // redirected pipe.
                output = program.StandardOutput.ReadToEnd();
                program.WaitForExit();
            }
            // Each expression yields one line, and "*" is printed as "·". The failing input's line
            // starts with the input and a colon, and evaluation continues with the next
            // expression.
            string[] lines = output.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(3, lines.Length);
            Assert.Equal("2+3 = 5", lines[0]);
            Assert.StartsWith("2+: ", lines[1]);
            Assert.Equal("2·3 = 6", lines[2]);
        }

        [Fact]
        public void MainWindowOpensFilesAndPutsEachDialogsResultAtTheCaret()
        {
            string file = Path.GetTempFileName();
            File.WriteAllLines(file, new[] { "1+2", "x←3" });
            using (MainForm form = new MainForm(new[] { file }))
            {
                form.Show();
                TextBox worksheet = (TextBox)typeof(MainForm).GetField("worksheet", Private).GetValue(form);
                // Each file line goes into the worksheet followed by a newline, the last one
                // included.
                Assert.Equal("1+2" + Environment.NewLine + "x←3" + Environment.NewLine, worksheet.Text);
                foreach (ToolStripItem command in ((ToolStrip)typeof(MainForm).GetField("toolStrip", Private).GetValue(form)).Items)
                    Assert.NotNull(command.Image);

                // Puts the caret at the end so inserted text lands after the final newline.
                worksheet.Select(worksheet.Text.Length, 0);
                Assert.IsType<InsertOperators>(Click(form, "InsertOperator_Click"));
                Assert.EndsWith(Environment.NewLine + "≡", worksheet.Text);

                worksheet.Text = "";
                Assert.IsType<InsertFunctionDialog>(Click(form, "InsertFunction_Click"));
                Assert.Matches(@"^\w+\(;*\)$", worksheet.Text);

                worksheet.Text = "";
                // With InsertInsideArea set, the snippet is wrapped in a "[name]" … "[/name]" pair
                // around at least one expression line.
                Assert.IsType<SnippetsManager>(Click(form, "Snippets_Click", dialog => ((SnippetsManager)dialog).InsertInsideArea = true));
                string[] lines = worksheet.Text.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                Assert.Matches(@"^\[.+\]$", lines[0]);
                Assert.Equal("[/" + lines[0].Substring(1), lines[lines.Length - 1]);
                Assert.True(lines.Length > 2);
            }
            File.Delete(file);
        }

        /// <summary>
        /// Runs a command of the main window and confirms the dialog it opens; returns that dialog.
        /// </summary>
        private static Form Click(MainForm form, string handler, Action<Form> prepare = null)
        {
            // The handler blocks inside the dialog's modal loop, where the timer keeps ticking.
            // Each tick picks a visible form other than the main window, and the last such form in
            // OpenForms wins. Once one is found, the tick stops the timer, applies prepare and
            // sets DialogResult to OK, which closes a modal dialog.
            Form shown = null;
            using (Timer timer = new Timer())
            {
                timer.Interval = 100;
                timer.Tick += delegate
                {
                    foreach (Form open in Application.OpenForms)
                        if (open != form && open.Visible)
                            shown = open;
                    if (shown == null)
                        return;
                    timer.Stop();
                    if (prepare != null)
                        prepare(shown);
                    shown.DialogResult = DialogResult.OK;
                };
                timer.Start();
                typeof(MainForm).GetMethod(handler, Private).Invoke(form, new object[] { null, EventArgs.Empty });
            }
            // Returns null if the handler came back without any other form becoming visible.
            return shown;
        }
    }
}
