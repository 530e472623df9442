/*
 * Drives the insert-function and insert-operator dialogs through their private controls, reached
 * by reflection. Each test checks that choosing a list entry updates the preview text, the example
 * picture and the text the dialog hands back. Only the selection is set, so the dialogs must
 * refresh these from their own selection-changed handling.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using TalviMex.Control;
using TalviMex.Desktop;
using TalviMex.Manager;
using Xunit;

namespace TalviMex.Tests
{
    public class DialogTests
    {
        /// <summary>
        /// These flags match private instance fields only, so the helper below cannot reach public
        /// or static members.
        /// </summary>
        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>
        /// Looks up a field by name and casts its value. A misspelled name makes GetField return
        /// null, and the test then ends in a NullReferenceException rather than a failed assertion.
        /// </summary>
        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, Private).GetValue(owner);
        }

        [Theory]
        [InlineData("det", "det(mat(3;i;-5;1;3;i;i;2;1;3;3)) = -1+7·i", "det(")]
        [InlineData("linterp", "linterp(mat(1;2;3;3;1);mat(2;3;4;3;1);1.5) = 2.5", "linterp(;;")]
        [InlineData("diff", "diff(x^2;x) → 2·x", "diff(;")]
        [InlineData("writefile", "writefile(a+b;fileName)=1", "writefile(;")]
        [InlineData("lim", "lim(#)", "lim(;;")]
        public void FunctionDialogPreviewsTheChosenFunctionsExample(string function, string preview, string inserted)
        {
            using (InsertFunctionDialog dialog = new InsertFunctionDialog())
            {
                ListBox functions = Field<ListBox>(dialog, "listBoxFunctions");
                // Items are matched by Name, so if two items share a name the later one stays
                // selected.
                foreach (InsertFunctionDialog.ListBoxItem item in functions.Items)
                {
                    if (item.Name == function)
                        functions.SelectedItem = item;
                }
                Assert.Equal(preview, Field<MathRegion>(dialog, "math").Text);
                Assert.NotNull(Field<PictureBox>(dialog, "exampleImage").BackgroundImage);
                Assert.Equal(inserted, dialog.GetFunction);
            }
        }

        [Fact]
        public void OperatorDialogDescribesAndDrawsTheChosenOperator()
        {
            using (InsertOperators dialog = new InsertOperators())
            {
                dialog.Show();
                ListBox operators = Field<ListBox>(dialog, "listBoxOperators");
                // Selects the last operator in the list. Its description is two tooltip strings on
                // separate lines, and its inserted text is a single '!'.
                operators.SelectedIndex = operators.Items.Count - 1;
                Assert.Equal(GlobalParams.StringsToolTip[150] + Environment.NewLine + GlobalParams.StringsToolTip[126], Field<TextBox>(dialog, "textBox1").Text);
                Assert.NotNull(Field<PictureBox>(dialog, "exampleImage").BackgroundImage);
                Assert.Equal("!", dialog.GetOperator);
            }
        }
    }
}
