/*
 * Builds a fixed-size dialog with five labelled rows and OK and Cancel buttons for editing
 * preferences. The caller sets UserPreferences to fill the controls from a preferences object, the
 * user edits them, and the caller reads UserPreferences to get a new object built from the
 * controls. The lists use DropDownList style, so their selection is always one of the listed
 * objects or none.
 */
using System.Drawing;
using System.Windows.Forms;

namespace UBT
{
    /// <summary>
    /// Window where the user edits the script's preferences
    /// </summary>
    public class ConfigWindow : Form
    {
        #region Controls
        private readonly CheckBox enableSound = new CheckBox { Text = "Enable sound", AutoSize = true };

        /// <summary>
        /// Linear and Exponential take one step per tick interval and need at least one
        /// </summary>
        private readonly NumericUpDown functionDuration = new NumericUpDown { Minimum = CommonSettings.DefaultTickInterval, Maximum = int.MaxValue, Increment = CommonSettings.DefaultTickInterval };

        /// <summary>
        /// The getter casts SelectedItem to DistributionFunction, so the listed items must be
        /// DistributionFunction objects; with nothing selected the cast gives null.
        /// </summary>
        private readonly ComboBox distributionFunction = NewList(CommonSettings.AvailableDistroFunctions);

        private readonly ComboBox engageKey = NewList(CommonSettings.AvailableUserKeys);

        private readonly ComboBox disengageKey = NewList(CommonSettings.AvailableUserKeys);
        #endregion

        #region Constructors
        public ConfigWindow()
        {
            Text = CommonSettings.AssemblyTitle + " preferences";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            // The height of 210 fits five rows 32 px apart, the last starting at y=138, plus the
            // buttons at y=175.
            ClientSize = new Size(300, 210);
            AddRow(0, "Duration (ms)", functionDuration);
            AddRow(1, "Function", distributionFunction);
            AddRow(2, "Engage key", engageKey);
            AddRow(3, "Disengage key", disengageKey);
            AddRow(4, "", enableSound);
            // A button with a DialogResult closes a form shown as a dialog with that result, and
            // AcceptButton and CancelButton let Enter and Esc click them.
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(130, 175) };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(215, 175) };
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Set fills the controls; get returns new preferences made from them
        /// </summary>
        public UBTUserPreferences UserPreferences
        {
            get
            {
                // Each get builds a new object, so later edits in the window never change the
                // object passed to set.
                return new UBTUserPreferences
                {
                    EnableSound = enableSound.Checked,
                    BTFunctionDuration = (int)functionDuration.Value,
                    DistributionFunction = (DistributionFunction)distributionFunction.SelectedItem,
                    EngageKey = (UserKey)engageKey.SelectedItem,
                    DisengageKey = (UserKey)disengageKey.SelectedItem
                };
            }
            set
            {
                enableSound.Checked = value.EnableSound;
                // NumericUpDown throws ArgumentOutOfRangeException if the value is below Minimum,
                // so a duration below the tick interval fails here.
                functionDuration.Value = value.BTFunctionDuration;
                // By name, because the defaults are not the instances listed.
                distributionFunction.SelectedIndex = distributionFunction.FindStringExact(value.DistributionFunction.ToString());
                // FindStringExact returns -1 when no item has that text, and SelectedIndex -1
                // clears the selection, so the getter then yields null for this key.
                engageKey.SelectedIndex = engageKey.FindStringExact(value.EngageKey.Name);
                disengageKey.SelectedIndex = disengageKey.FindStringExact(value.DisengageKey.Name);
            }
        }
        #endregion

        #region Privates
        private static ComboBox NewList(object[] items)
        {
            // DropDownList blocks typed text, so users can only pick listed items.
            var list = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 160 };
            list.Items.AddRange(items);
            return list;
        }

        private void AddRow(int row, string label, Control control)
        {
            // The label sits 3 px lower than its control to line up the text; for example, row 4
            // puts the label at y=141 and the control at y=138.
            Controls.Add(new Label { Text = label, Location = new Point(10, 13 + row * 32), AutoSize = true });
            control.Location = new Point(120, 10 + row * 32);
            Controls.Add(control);
        }
        #endregion
    }
}
