/*
 * Tests the millisecond and collection editors by calling UITypeEditor.EditValue with an
 * EditorContext whose drop-down and dialog callbacks pass the editor's control or form to a test
 * lambda. The lambdas play the user: they read or set the unit NumericUpDowns and the disabled
 * CheckBox, or press dialog buttons found by their text. Each test then checks the returned value.
 * The millisecond tests cover splitting a value into units, clamping, rounding and the disabled
 * value. The collection tests check that OK changes the passed collection or set in place and
 * returns that same object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using BriviNex.EasyOpc.Design;
using BriviNex.EasyOpc.UA.AddressSpace;
using BriviNex.EasyOpc.UA.Design;
using BriviNex.EasyOpc.UA.OperationModel;
using Xunit;

namespace BriviNex.Tests
{
    public class MillisecondsAndCollectionEditorTests
    {
        /// <summary>
        /// Names of the editor's NumericUpDowns, largest unit first, so that reading them in this
        /// order lists the value's parts.
        /// </summary>
        private static readonly string[] Units = { "days", "hours", "minutes", "seconds", "milliseconds" };

        /// <summary>
        /// Runs the editor on the value; <paramref name="drive"/> plays the user on its drop-down or dialog, the dialog
        /// shown modeless so that the driver can press its buttons at once.
        /// </summary>
        private static object Edit(UITypeEditor editor, object value, Action<Control> drive = null)
        {
            // A no-op default lets the dialog callback call drive without a null check when a test
            // only needs the returned value.
            drive = drive ?? (control => { });
            var context = new EditorContext
            {
                DropDown = drive,
                Dialog = dialog =>
                {
                    // Show rather than ShowDialog keeps the call from blocking, so drive runs at
                    // once and OK is reported however the form was left.
                    dialog.Show();
                    try
                    {
                        drive(dialog);
                    }
                    finally
                    {
                        dialog.Dispose();
                    }
                    return DialogResult.OK;
                },
            };
            // The context is passed both as the type descriptor context and as the service
            // provider, so the editor reaches its drop-down and dialog services through it.
            return editor.EditValue(context, context, value);
        }

        /// <summary>
        /// Lists every nested control depth-first, each parent before its children, so a button
        /// inside panels is still found.
        /// </summary>
        private static IEnumerable<Control> Descendants(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(child => new[] { child }.Concat(Descendants(child)));

        /// <summary>
        /// Matches on Name through all nested children; Single throws unless exactly one control
        /// has that name.
        /// </summary>
        private static T Find<T>(Control parent, string name) where T : Control => (T)parent.Controls.Find(name, true).Single();

        /// <summary>
        /// Matches on the button's Text, not its Name; Single fails if no button or more than one
        /// button has that text.
        /// </summary>
        private static Button Button(Control form, string text) => Descendants(form).OfType<Button>().Single(button => button.Text == text);

        [Fact]
        public void Int32EditorShowsTheValueInUnitsAndReturnsTheEntry()
        {
            var editor = new OpcMillisecondsInt32Editor();
            decimal[] shown = null;
            // 90061001 ms is 86400000 + 3600000 + 60000 + 1000 + 1, so every unit should show 1.
            var result = Edit(editor, 90061001, control =>
            {
                shown = Units.Select(unit => Find<NumericUpDown>(control, unit).Value).ToArray();
                // Raising seconds from 1 to 30 adds 29000 ms, giving 90090001.
                Find<NumericUpDown>(control, "seconds").Value = 30;
            });

            Assert.Equal(UITypeEditorEditStyle.DropDown, editor.GetEditStyle(null));
            Assert.Equal(new decimal[] { 1, 1, 1, 1, 1 }, shown);
            Assert.Equal(90090001, result);
        }

        [Fact]
        public void ValuesOutOfRangeAreClampedAndRoundedToTheDecimals()
        {
            // Below zero is clamped up to 0; a 99999-day entry exceeds the Int32 range and is
            // clamped to int.MaxValue.
            Assert.Equal(0, Edit(new OpcMillisecondsInt32Editor(), -5));
            Assert.Equal(int.MaxValue, Edit(new OpcMillisecondsInt32Editor(), 0, control => Find<NumericUpDown>(control, "days").Value = 99999));
            // For the double editor int.MaxValue means disabled (see below), so the largest
            // enabled value is one less. 1.23456 is rounded to three decimals, giving 1.235.
            Assert.Equal(int.MaxValue - 1.0, Edit(new UAMillisecondsDoubleEditor(), 1e10));
            Assert.Equal(1.235, Edit(new UAMillisecondsDoubleEditor(), 1.23456));
        }

        [Fact]
        public void DisabledValueIsShownAndPicked()
        {
            bool shownDisabled = false;
            // -1 is the Int32 editor's disabled value; the box must already be checked when the
            // drop-down opens.
            Assert.Equal(-1, Edit(new OpcMillisecondsInt32Editor(), -1, control => shownDisabled = Find<CheckBox>(control, "disabled").Checked));
            Assert.True(shownDisabled);
            Assert.Equal((double)int.MaxValue, Edit(new UAMillisecondsDoubleEditor(), 5.5, control => Find<CheckBox>(control, "disabled").Checked = true));
            // Enabling again takes the smallest value.
            Assert.Equal(0, Edit(new OpcMillisecondsInt32Editor(), -1, control => Find<CheckBox>(control, "disabled").Checked = false));
        }

        [Fact]
        public void NonZeroEditorRefusesZero()
        {
            // Zero is raised to 1 whether it comes in or is entered, while the disabled -1 passes
            // through unchanged.
            Assert.Equal(1, Edit(new OpcNonZeroMillisecondsInt32Editor(), 0));
            Assert.Equal(1, Edit(new OpcNonZeroMillisecondsInt32Editor(), 5, control => Find<NumericUpDown>(control, "milliseconds").Value = 0));
            Assert.Equal(-1, Edit(new OpcNonZeroMillisecondsInt32Editor(), -1));
        }

        [Fact]
        public void MonitoredItemsEditorIsLargeWithoutOrderingAndReplacesTheItemsOnOk()
        {
            var first = new UAMonitoredItemArguments { NodeId = new UANodeId("ns=2;s=First") };
            var second = new UAMonitoredItemArguments { NodeId = new UANodeId("ns=2;s=Second") };
            var collection = new UAMonitoredItemArgumentsCollection { first, second };
            // The property grid finds the editor through the collection type's [Editor].
            var editor = Assert.IsType<UAMonitoredItemArgumentsCollectionEditor>(TypeDescriptor.GetEditor(typeof(UAMonitoredItemArgumentsCollection), typeof(UITypeEditor)));

            var result = Edit(editor, collection, form =>
            {
                // The form must be at least 600 pixels wide, and no Up or Dn buttons may be
                // visible.
                Assert.True(form.Width >= 600, $"width {form.Width}");
                Assert.DoesNotContain(Descendants(form).OfType<Button>(), button => button.Visible && (button.Text == "Up" || button.Text == "Dn"));
                // The first item is selected when the form opens.
                Button(form, "Remove").PerformClick();
                // Removing the selected first item and pressing OK must leave only the second item
                // in the original collection object.
                Button(form, "OK").PerformClick();
            });

            Assert.Same(collection, result);
            Assert.Equal(new[] { second }, collection);
        }

        [Fact]
        public void NodeIdSetEditorAddsAndRemovesAndDropsDuplicates()
        {
            var set = new HashSet<UANodeId> { new UANodeId("ns=2;s=A"), new UANodeId("ns=2;s=B") };

            var result = Edit(new UANodeIdSetEditor(), set, form =>
            {
                // Add puts a new UANodeId into the property grid for editing.
                Button(form, "Add").PerformClick();
                // The user types the new id into the grid; it repeats one already in the set.
                var added = (UANodeId)Descendants(form).OfType<PropertyGrid>().Single().SelectedObject;
                // Setting ExpandedText through its property descriptor acts as a grid edit; the
                // new id now equals B, which is already in the set.
                TypeDescriptor.GetProperties(added)[nameof(UANodeId.ExpandedText)].SetValue(added, "ns=2;s=B");
                // Selecting index 0 and removing it drops A, so with the duplicate merged only B
                // remains.
                Descendants(form).OfType<ListBox>().Single().SelectedIndex = 0;
                Button(form, "Remove").PerformClick();
                Button(form, "OK").PerformClick();
            });

            Assert.Same(set, result);
            Assert.Equal(new[] { new UANodeId("ns=2;s=B") }, set);
        }
    }
}
