/*
 * Drives the TestApp's main window through its own private handlers and controls, reached by
 * reflection, and checks what the engine and the controls show afterwards. Each test hands a body
 * to WithWindow, which builds a shown frmMain on its own STA thread while a 50 ms WinForms timer
 * calls Answer to deal with modal windows from a queue of answers; the texts it sees are handed
 * back to the body. Get and Click reach private members, Load, Add and QueuedTypes wrap common
 * steps, and PumpUntil spins the message loop until a condition holds. frmMain.Engine is static,
 * so engine state carries from test to test, and the assembly-wide attribute that disables
 * parallel tests keeps them from overlapping. Exceptions on the UI thread are rethrown on the test
 * thread, so a failed assertion inside a body fails its test.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using MFireDLL;
using MFireDLL.Events;
using TestApp;
using Xunit;

namespace MFire.Tests
{
    /// <summary>
    /// The TestApp's jobs, clicked through frmMain's own handlers on a shown window (Xvfb).
    /// </summary>
    public class TestAppTests
    {
        /// <summary>
        /// Non-public instance members only: every handler, control and dialog field below is
        /// looked up with these flags, so a public or static member of the same name is not found.
        /// </summary>
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>
        /// Runs once, before the first test of this class touches frmMain.
        /// </summary>
        static TestAppTests()
        {
            // Form1_Load copies the examples from beside the executable, which under the test runner is
            // the runner's folder: put them where that first start leaves them.
            string examples = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/MFIRE/Examples";
            // Only a missing folder is filled; an existing one is left as it is, even if its files
            // are older or incomplete.
            if (!Directory.Exists(examples))
            {
                Directory.CreateDirectory(examples);
                // Copies every file beside example.xml, flat; the folder was just created, so no
                // name can already exist and File.Copy without overwrite cannot collide.
                foreach (string file in Directory.GetFiles(Path.GetDirectoryName(ConfigTests.Example("example.xml"))))
                    File.Copy(file, Path.Combine(examples, Path.GetFileName(file)));
            }
        }

        /// <summary>
        /// Runs body on a UI thread with a shown frmMain. Dialogs that open meanwhile are answered: a
        /// message box is closed (its text goes to seen), taking the next answer ("Yes", "No") when it
        /// has more than an OK button; a file dialog takes the next answer as file name ("" cancels);
        /// any other modal window is closed and its type name goes to seen.
        /// </summary>
        static void WithWindow(Action<frmMain, List<string>> body, params string[] answers)
        {
            // Written on the UI thread and read only after Join, which orders the write before the
            // read.
            Exception error = null;
            Thread thread = new Thread(() =>
            {
                // Message box texts and type names of other closed windows, in the order Answer
                // met them.
                List<string> seen = new List<string>();
                // Consumed in order: each file dialog and each message box with more than an OK
                // button takes one; Dequeue on an empty queue throws InvalidOperationException.
                Queue<string> queue = new Queue<string>(answers);
                // Windows already answered, so one still open on the next tick (its DialogResult
                // set but not yet closed) does not take a second answer.
                HashSet<Form> answered = new HashSet<Form>();
                frmMain form = null;
                // A WinForms timer ticks through whatever message loop runs on this thread,
                // including a modal dialog's own loop, which is what lets Answer reach a dialog
                // that blocks the body.
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
                timer.Tick += (s, e) => Answer(form, seen, queue, answered);
                // Exceptions thrown in handlers run by the message loop land here rather than
                // ending the thread; this handler keeps only the first, though one escaping body
                // below overwrites it.
                Application.ThreadException += (s, e) => error = error ?? e.Exception;
                try
                {
                    form = new frmMain();
                    // Started before Show so that any dialog raised while the window loads is
                    // answered too.
                    timer.Start();
                    form.Show();
                    // Lets the new window handle its pending load and layout messages before the
                    // body reads its controls.
                    Application.DoEvents();
                    // The body runs on the UI thread itself, so it may touch controls directly
                    // without Invoke.
                    body(form, seen);
                }
                catch (Exception ex)
                {
                    // MethodInfo.Invoke, used by Click, wraps a handler's exception in
                    // TargetInvocationException; unwrapping keeps the assertion's own type and
                    // message.
                    error = ex is TargetInvocationException ? ex.InnerException : ex;
                }
                finally
                {
                    // Stopped first so no tick runs Answer against a form that is closing.
                    timer.Stop();
                    form?.Close();
                    form?.Dispose();
                }
            });
            // Common dialogs need a single-threaded apartment; without it, opening them on this
            // thread fails.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            // ExceptionDispatchInfo keeps the UI thread's stack trace in the rethrown exception.
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>
        /// Called on every tick: answers each open modal window other than main not answered yet,
        /// as a file dialog, a message box or anything else, in that order of checks.
        /// </summary>
        static void Answer(frmMain main, List<string> seen, Queue<string> answers, HashSet<Form> answered)
        {
            // A file dialog shows the same window each time.
            answered.RemoveWhere(f => !f.Visible);
            // A snapshot, because answering closes windows and so changes OpenForms while the loop
            // runs.
            foreach (Form open in Application.OpenForms.Cast<Form>().ToList())
            {
                // answered.Add returns false for a window already in the set, so this one test
                // both skips old windows and records new ones.
                if (open == main || !open.Modal || !answered.Add(open))
                    continue;
                // Matches the window against each FileDialog held in a private field of frmMain
                // through the dialog's private "form" field; a dialog kept anywhere else is not
                // recognised and falls to the branches below.
                FileDialog dialog = typeof(frmMain).GetFields(Private).Select(f => f.GetValue(main)).OfType<FileDialog>()
                    .FirstOrDefault(d => typeof(CommonDialog).GetField("form", Private).GetValue(d) == open);
                // Message box windows are told apart by a private msgbox_text field; for every
                // other window type this is null.
                FieldInfo text = open.GetType().GetField("msgbox_text", Private);
                if (dialog != null)
                {
                    // An empty answer cancels the dialog; any other is typed as the file name and
                    // confirmed with the open/save button.
                    string name = answers.Dequeue();
                    Get<ComboBox>(dialog, "fileNameComboBox").Text = name;
                    Get<Button>(dialog, name == "" ? "cancelButton" : "openSaveButton").PerformClick();
                }
                else if (text != null)
                {
                    seen.Add((string)text.GetValue(open));
                    // An OK-only box takes nothing from the queue; any other takes the next
                    // answer, parsed by name, so "Yes" gives DialogResult.Yes and a name not in
                    // DialogResult makes Enum.Parse throw.
                    bool okOnly = (MessageBoxButtons)open.GetType().GetField("msgbox_buttons", Private).GetValue(open) == MessageBoxButtons.OK;
                    // Setting DialogResult on a modal form ends its modal loop and closes it.
                    open.DialogResult = okOnly ? DialogResult.OK : (DialogResult)Enum.Parse(typeof(DialogResult), answers.Dequeue());
                }
                else
                {
                    // Any other modal window is only recorded by type name and closed, so a test
                    // can assert which window opened.
                    seen.Add(open.GetType().Name);
                    open.Close();
                }
            }
        }

        /// <summary>
        /// Walks from the runtime type up through its base types, because GetField with these flags
        /// does not return private fields declared in a base class; for example a dialog's controls
        /// declared on FileDialog are found from an OpenFileDialog. The first match wins, and the
        /// cast throws InvalidCastException if the field is not a T.
        /// </summary>
        static T Get<T>(object owner, string field)
        {
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo info = type.GetField(field, Private);
                if (info != null)
                    return (T)info.GetValue(owner);
            }
            // No type in the chain declares the field.
            throw new MissingFieldException(owner.GetType().Name, field);
        }

        /// <summary>
        /// Calls a private handler as its event would, with owner as sender; the lookup is on the
        /// runtime type only, so a handler declared in a base class is not found and GetMethod
        /// yields null.
        /// </summary>
        static void Click(object owner, string handler, EventArgs e = null)
        {
            // Handlers that read their arguments as KeyEventArgs, MouseEventArgs and the like need
            // e passed explicitly; EventArgs.Empty is only for those that ignore it.
            owner.GetType().GetMethod(handler, Private).Invoke(owner, new object[] { owner, e ?? EventArgs.Empty });
        }

        /// <summary>
        /// Pumps messages every 10 ms so that timers, handlers and invokes posted to this thread
        /// get to run, until done holds or time runs out; the default 10000 ms gives roughly 1000
        /// rounds. The last call to done is the result, so a condition that turns true at the
        /// deadline still passes.
        /// </summary>
        static bool PumpUntil(Func<bool> done, int milliseconds = 10000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return done();
        }

        /// <summary>
        /// Types the file name into the configuration box and presses Enter.
        /// </summary>
        static void Load(frmMain form, string file)
        {
            // Setting the text alone loads nothing; the key handler below does.
            Get<TextBox>(form, "txtConfigFile").Text = file;
            // Plays the Enter key into the box's own KeyDown handler.
            Click(form, "txtConfigFile_KeyDown", new KeyEventArgs(Keys.Return));
        }

        static string TempFile(string extension)
        {
            // The 32-hex-digit GUID makes every name unique; the file itself is not created here.
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + extension);
        }

        static List<string> QueuedTypes(frmMain form)
        {
            // Column 1 of the queue grid shows each event's type as formatted text (column 0 its
            // time), in the grid's row order.
            return Get<DataGridView>(form, "dgEventQueue").Rows.Cast<DataGridViewRow>().Select(r => r.Cells[1].FormattedValue.ToString()).ToList();
        }

        /// <summary>
        /// Fills an editor's fields ("txtValue=1;cbAirwayNumber=2": combo boxes by item text) and presses its Add button.
        /// </summary>
        static void Add(frmMain form, string editor, string fields)
        {
            // The editor is a user control held in a private field of the form, and its controls
            // are private fields of the editor.
            object control = Get<object>(form, editor);
            // "txtValue=1;cbAirwayNumber=2" gives the pairs {txtValue, 1} and {cbAirwayNumber, 2};
            // "txtEventTimestamp=" gives an empty value, which clears the box.
            foreach (string[] pair in fields.Split(';').Select(f => f.Split('=')))
            {
                Control field = Get<Control>(control, pair[0]);
                // Combo boxes are set by index so their selection handlers run; FindStringExact
                // returns -1 when no item matches, which clears the selection.
                if (field is ComboBox combo)
                    combo.SelectedIndex = combo.FindStringExact(pair[1]);
                else
                    field.Text = pair[1];
            }
            // The editor's own Add button handler, run with the editor as sender.
            Click(control, "btnAddEvent_Click");
        }

        [Fact]
        public void WindowOpensInLegacyModeAndLoadsTheExample()
        {
            WithWindow((form, seen) =>
            {
                // A fresh window starts in legacy mode with the 10000.0 scale and nothing to run.
                Assert.True(Get<ToolStripMenuItem>(form, "legacyModeToolStripMenuItem").Checked);
                Assert.Equal("10000.0", Get<ComboBox>(form, "scaleComboBox").Text);
                Assert.False(Get<Button>(form, "btnRunSimulation").Enabled);

                Load(form, ConfigTests.Example("example.xml"));

                Assert.Equal("MFire - " + ConfigTests.Example("example.xml"), form.Text);
                Assert.True(Get<Button>(form, "btnRunSimulation").Enabled);
                Assert.True(Get<TabControl>(form, "tabControl1").Enabled);
                Assert.False(Get<ComboBox>(form, "cbEvents").Enabled);
                // example.xml brings three events of its own, shown in the queue grid as soon as
                // it loads.
                Assert.Equal(new[] { "DataReport", "CLEAR_AIRWAY", "CLEAR_FIRE" }, QueuedTypes(form));
                TreeNode root = Get<TreeView>(form, "tvModel").Nodes["ModelRootNode"];
                // Tree path: root node, then the Airways group, then Airway_2, then its Length
                // entry, whose one child holds the value.
                Assert.Equal("1500", root.Nodes["Airways"].Nodes["Airway_2"].Nodes["Length"].Nodes[0].Text);
                Assert.Empty(seen);
            });
        }

        [Fact]
        public void OpenExampleFileLoadsTheChosenLegacyFile()
        {
            // Environment variables set here stay set for the rest of the test process.
            Environment.SetEnvironmentVariable("ProgramFiles(x86)", Path.GetTempPath());
            WithWindow((form, seen) =>
            {
                // The file dialog this opens takes the example.txt path from the answers below.
                Click(form, "openExampleFileToolStripMenuItem_Click");
                Assert.Equal(ConfigTests.Example("example.txt"), Get<TextBox>(form, "txtConfigFile").Text);
                // The engine is a static of frmMain, so the file the handler loaded can be read
                // from it directly.
                Assert.Equal(new List<int> { 1, 2, 3, 4, 5, 6 }, frmMain.Engine.GetAirwayNumbers());
                Assert.Empty(seen);
            }, ConfigTests.Example("example.txt"));
        }

        [Fact]
        public void UnitsMenusSetTheEngineAndTheEditorLabels()
        {
            WithWindow((form, seen) =>
            {
                Click(form, "inputMetricToolStripMenuItem_Click");
                Click(form, "outputMetricToolStripMenuItem_Click");
                Assert.Equal(EngineeringUnits.Metric, frmMain.Engine.GetInputUnits());
                Assert.Equal(EngineeringUnits.Metric, frmMain.Engine.GetOutputUnits());
                Assert.False(Get<ToolStripMenuItem>(form, "inputImperialToolStripMenuItem").Checked);
                Assert.True(Get<ToolStripMenuItem>(form, "outputMetricToolStripMenuItem").Checked);
                Assert.Equal("Units: IN=Metric, OUT=Metric", Get<ToolStripStatusLabel>(form, "lblUnits").Text);
                // The event editors' unit labels follow the input units.
                Assert.Equal("Heat Input (W):", Get<Label>(Get<object>(form, "fireEvent1"), "label3").Text);
                Assert.Equal("Std. Resistance (N*sec2/m8):", Get<Label>(Get<object>(form, "clearAirwayEvent1"), "label3").Text);
                Assert.Equal("Air Flow (m3/sec):", Get<Label>(Get<object>(form, "fanEvent1"), "label2").Text);

                // Switching only the input units back is enough to turn the fire editor's label
                // back to Btu/min.
                Click(form, "inputImperialToolStripMenuItem_Click");
                Assert.Equal(EngineeringUnits.Imperial, frmMain.Engine.GetInputUnits());
                Assert.Equal("Heat Input (Btu/min):", Get<Label>(Get<object>(form, "fireEvent1"), "label3").Text);
            });
        }

        [Fact]
        public void RunModesSwitchTheScaleTheEventsAndTheEngine()
        {
            WithWindow((form, seen) =>
            {
                ComboBox scale = Get<ComboBox>(form, "scaleComboBox");
                Click(form, "newModeToolStripMenuItem_Click");
                Assert.False(Get<ToolStripMenuItem>(form, "legacyModeToolStripMenuItem").Checked);
                Assert.True(Get<ToolStripMenuItem>(form, "newModeOptionsToolStripMenuItem").Enabled);
                // New mode offers seven scales and starts at 1.00.
                Assert.Equal(7, scale.Items.Count);
                Assert.Equal("1.00", scale.Text);
                Assert.Equal("Run Mode: New (Delayed, Fixed Timespan)", Get<ToolStripStatusLabel>(form, "lblRunMode").Text);

                // Real time needs a loaded configuration.
                Click(form, "realTimeModeToolStripMenuItem_Click");
                Assert.Equal(new[] { "Real-time mode requires a configuration to be loaded first." }, seen);
                Assert.False(Get<ToolStripMenuItem>(form, "realTimeModeToolStripMenuItem").Checked);

                Load(form, ConfigTests.Example("example.xml"));
                Assert.True(Get<ComboBox>(form, "cbEvents").Enabled);
                Assert.True(Get<Control>(form, "fireEvent1").Visible);

                // Continuous mode is now allowed because a configuration is loaded.
                Click(form, "continuousModeToolStripMenuItem_Click");
                Assert.True(frmMain.Engine.IsContinuousMode());
                Assert.Equal("Total Simulation Time:  CONTINUOUS", Get<Label>(form, "lblTotalSimulationTime1").Text);

                // A scale under 0.1 typed and entered falls back to 1.00.
                scale.Text = "0.01";
                // Enter on the scale box validates what was typed.
                Click(form, "scaleComboBox_KeyUp", new KeyEventArgs(Keys.Return));
                Assert.Equal("Invalid Scale entered, resetting to default.", seen.Last());
                Assert.Equal("1.00", scale.Text);

                // The listed scales are read with their point whatever the culture.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                // Under de-DE the comma is the decimal separator, so reading back 0.5 shows the
                // point is honoured; the culture change stays on this UI thread, which ends with
                // the test.
                scale.Text = "0.50";
                Click(form, "scaleComboBox_KeyUp", new KeyEventArgs(Keys.Return));
                // Reads the engine's private scale field, since the window's text alone would not
                // show what was parsed.
                Assert.Equal(0.5, Get<double>(frmMain.Engine, "m_EngineScale"));

                // Back in legacy mode the scale, the continuous flag and the event picker all
                // return to their first state.
                Click(form, "legacyModeToolStripMenuItem_Click");
                Assert.False(frmMain.Engine.IsContinuousMode());
                Assert.Equal("10000.0", scale.Text);
                Assert.False(scale.Enabled);
                Assert.False(Get<ComboBox>(form, "cbEvents").Enabled);
                Assert.Equal("Run Mode: Legacy", Get<ToolStripStatusLabel>(form, "lblRunMode").Text);
            });
        }

        [Theory]
        [InlineData("querySimulationModelEvent1", "QUERY_SIMULATION_MODEL", "txtEventTimestamp=5;txtInterval=0", EventType.ModelQuery)]
        [InlineData("changeParameter1", "DPARAMETER", "txtEventTimestamp=5;cbParameter=TimeSpan;txtValue=100", EventType.ChangeParameter)]
        [InlineData("showDetailedJunctionOutputEvent1", "DETAILED_JUNCTION_OUTPUT", "txtEventTimestamp=5;cbJunctionNumber=3", EventType.DETAILED_JUNCTION_OUTPUT)]
        [InlineData("fireEvent1", "DFIRE", "txtEventTimestamp=5;cbAirwayNumber=2;txtHeatInput=1000", EventType.DFIRE)]
        [InlineData("fanEvent1", "DFAN", "txtEventTimestamp=5;cbAirwayNumber=6", EventType.DFAN)]
        [InlineData("clearFireEvent1", "CLEAR_FIRE", "txtEventTimestamp=5;cbAirwayNumber=2", EventType.CLEAR_FIRE)]
        [InlineData("clearAirwayEvent1", "CLEAR_AIRWAY", "txtEventTimestamp=5;cbAirwayNumber=4;txtResistance=2", EventType.CLEAR_AIRWAY)]
        [InlineData("changeTimeIncrementEvent1", "TIME_INCREMENT", "txtEventTimestamp=5;txtTimeIncrement=1", EventType.TIME_INCREMENT)]
        [InlineData("changeOutputTimeIntervalEvent1", "OUTPUT_INTERVAL", "txtEventTimestamp=5;txtOutputInterval=10", EventType.OUTPUT_INTERVAL)]
        public void EachEditorQueuesItsEvent(string editor, string item, string fields, EventType queued)
        {
            WithWindow((form, seen) =>
            {
                Load(form, ConfigTests.Example("example.xml"));
                // New mode enables the event picker, which legacy mode keeps disabled.
                Click(form, "newModeToolStripMenuItem_Click");
                // As picked by the user, from another event than the one shown first.
                Get<ComboBox>(form, "cbEvents").SelectedItem = item == "DFAN" ? "DFIRE" : "DFAN";
                Get<ComboBox>(form, "cbEvents").SelectedItem = item;
                Assert.True(Get<Control>(form, editor).Visible);

                Add(form, editor, fields);

                Assert.Empty(seen);
                // A timestamp of 5 minutes is shown as 00:05:00, and exactly one row has it with
                // the expected type, beside the three events the example brings.
                Assert.Single(Get<DataGridView>(form, "dgEventQueue").Rows.Cast<DataGridViewRow>(),
                    r => r.Cells[0].FormattedValue.Equals("00:05:00") && r.Cells[1].FormattedValue.Equals(queued.ToString()));
            });
        }

        [Fact]
        public void EventPickerOffersOneEntryForEachEditor()
        {
            WithWindow((form, seen) =>
            {
                Click(form, "newModeToolStripMenuItem_Click");
                // One entry per editor, in alphabetical order.
                Assert.Equal(new[] { "CLEAR_AIRWAY", "CLEAR_FIRE", "DETAILED_JUNCTION_OUTPUT", "DFAN", "DFIRE", "DPARAMETER", "OUTPUT_INTERVAL", "QUERY_SIMULATION_MODEL", "TIME_INCREMENT" },
                    Get<ComboBox>(form, "cbEvents").Items.Cast<string>());
            });
        }

        [Fact]
        public void FanEditorShowsTheFansOwnPoints()
        {
            // The example with a second fan, of two points, on airway 3.
            string twoFans = TempFile(".txt");
            // The edit relies on the text using \n line ends and holding these exact substrings;
            // where either is absent Replace leaves the text as it was.
            File.WriteAllText(twoFans, File.ReadAllText(ConfigTests.Example("example.txt")).Replace("\n6 1 1 ", "\n6 2 1 ")
                .Replace("140000 2.0\n", "140000 2.0\n3 2 0\n40000 3.0 80000 1.0\n"));
            WithWindow((form, seen) =>
            {
                Load(form, twoFans);
                Click(form, "newModeToolStripMenuItem_Click");
                Get<ComboBox>(form, "cbEvents").SelectedItem = "DFAN";
                object editor = Get<object>(form, "fanEvent1");
                ComboBox airway = Get<ComboBox>(editor, "cbAirwayNumber");
                // Airway 6's fan shows its third point, and no fourth.
                airway.SelectedIndex = airway.FindStringExact("6");
                Assert.True(Get<CheckBox>(editor, "cbDataSet3").Checked);
                Assert.Equal("140000", Get<TextBox>(editor, "txtAirFlow3").Text);
                Assert.False(Get<CheckBox>(editor, "cbDataSet4").Checked);

                // The next airway's fan has two points: the third of airway 6 is not added with them.
                airway.SelectedIndex = airway.FindStringExact("3");
                // Picking the next airway clears the points its fan does not have.
                Assert.False(Get<CheckBox>(editor, "cbDataSet3").Checked);
                Add(form, "fanEvent1", "txtEventTimestamp=5");
                // Only the two points shown for airway 3 go into the queued fan event.
                Assert.Equal(2, frmMain.Engine.GetConfig().FanEvents.Single().Data.Count);
            });
        }

        [Fact]
        public void EditorsRejectBadInputAndTheFireEditorFollowsTheRunMode()
        {
            WithWindow((form, seen) =>
            {
                Load(form, ConfigTests.Example("example.xml"));
                // The next four attempts are all refused, each with one message; seen[2], the bad
                // time increment, is left unchecked.
                Add(form, "changeTimeIncrementEvent1", "txtEventTimestamp=500;txtTimeIncrement=1");
                Add(form, "changeTimeIncrementEvent1", "txtEventTimestamp=soon;txtTimeIncrement=1");
                Add(form, "changeTimeIncrementEvent1", "txtEventTimestamp=5;txtTimeIncrement=x");
                Add(form, "fireEvent1", "txtEventTimestamp=;cbAirwayNumber=2;txtHeatInput=1000");
                Assert.Equal(4, seen.Count);
                Assert.Equal("Event timestamp is past the end of the simulation.", seen[0]);
                Assert.Equal("Invalid minutes format, must be a floating point value.", seen[1]);
                Assert.Equal(TestApp.Util.ErrorMessages.NotInNewMode, seen[3]);
                // Only the three events the example brought remain: none of the four refused ones
                // were queued.
                Assert.Equal(3, frmMain.Engine.GetEventQueue().Count);

                // In new mode a fire without a time, engine stopped, replaces the primary fire from time 0.
                Click(form, "newModeToolStripMenuItem_Click");
                // An empty timestamp is accepted here, and no message is shown.
                Add(form, "fireEvent1", "txtEventTimestamp=;cbAirwayNumber=3;txtHeatInput=1000");
                Assert.Equal(4, seen.Count);
                List<SimulationEvent> queue = frmMain.Engine.GetEventQueue();
                Assert.Contains(queue, e => e.TS == 0 && e.EventType == (int)EventType.CLEAR_FIRE);
                Assert.Contains(queue, e => e.TS == 0 && e.EventType == (int)EventTypes.Airway_Fire);
            });
        }

        [Fact]
        public void QueuedEventsCanBeRemovedAndCleared()
        {
            WithWindow((form, seen) =>
            {
                Load(form, ConfigTests.Example("example.xml"));
                DataGridView grid = Get<DataGridView>(form, "dgEventQueue");
                grid.ClearSelection();
                // Rows are DataReport, CLEAR_AIRWAY, CLEAR_FIRE, so row 1 is the CLEAR_AIRWAY
                // event.
                grid.Rows[1].Selected = true;
                Click(form, "btnRemoveEvent_Click");
                Assert.Equal(new[] { "DataReport", "CLEAR_FIRE" }, QueuedTypes(form));
                Assert.Equal(2, frmMain.Engine.GetEventQueue().Count);

                // Clearing empties both the grid and the engine's own queue.
                Click(form, "btnClearEventQueue_Click");
                Assert.Empty(QueuedTypes(form));
                Assert.Empty(frmMain.Engine.GetEventQueue());
            });
        }

        [Fact]
        public void RunStartsAndEndsFromTheHotkeys()
        {
            WithWindow((form, seen) =>
            {
                Load(form, ConfigTests.Example("example.xml"));
                // Ctrl+R starts the run and locks the options menu while it goes.
                Click(form, "frmMain_KeyDown", new KeyEventArgs(Keys.Control | Keys.R));
                Assert.True(Get<Button>(form, "btnEndSimulation").Enabled);
                Assert.False(Get<ToolStripMenuItem>(form, "optionsToolStripMenuItem").Enabled);
                // Waits for either the clock to advance or a fatal error, then asserts which one,
                // so a failing start fails here rather than after a timeout.
                Assert.True(PumpUntil(() => frmMain.Engine.GetEngineState() == EngineState.FATAL_ERROR || frmMain.Engine.GetTime() > 0));
                Assert.NotEqual(EngineState.FATAL_ERROR, frmMain.Engine.GetEngineState());
                Click(form, "btnPause_Click");
                Assert.True(PumpUntil(() => frmMain.Engine.GetEngineState() == EngineState.PAUSED));
                Assert.Equal("Continue", Get<Button>(form, "btnPause").Text);

                // Ctrl+E ends the run at once: the state is STOPPED without pumping, and the
                // controls are back to their idle state.
                Click(form, "frmMain_KeyDown", new KeyEventArgs(Keys.Control | Keys.E));
                Assert.Equal(EngineState.STOPPED, frmMain.Engine.GetEngineState());
                Assert.Equal("Engine State: STOPPED", Get<ToolStripStatusLabel>(form, "lblEngineState").Text);
                Assert.False(Get<Button>(form, "btnEndSimulation").Enabled);
                Assert.True(Get<Button>(form, "btnBrowseForConfig").Enabled);
                Assert.Empty(seen);
            });
        }

        [Fact]
        public void LogFilterShowsOneSeverityAndAFailedLoadIsLogged()
        {
            string bad = TempFile(".xml");
            File.WriteAllText(bad, "<NotAConfiguration/>");
            WithWindow((form, seen) =>
            {
                // The failed load shows one message box and writes its detail to the log.
                Load(form, bad);
                Assert.Equal(new[] { "Error loading configuration. Please refer to log for more detail." }, seen);

                // Filtering on ERROR brings the error box to the front (child index 0) and makes
                // only it reachable by Tab.
                Get<ComboBox>(form, "cbLogMode").SelectedItem = "ERROR";
                RichTextBox error = Get<RichTextBox>(form, "txtLogError");
                Assert.Equal(0, error.Parent.Controls.GetChildIndex(error));
                Assert.True(error.TabStop);
                Assert.False(Get<RichTextBox>(form, "txtLogAll").TabStop);
                // The first logged error appears in the full log but not in the info log.
                string line = error.Lines[0];
                Assert.NotEmpty(line);
                Assert.Contains(line, Get<RichTextBox>(form, "txtLogAll").Text);
                Assert.DoesNotContain(line, Get<RichTextBox>(form, "txtLogInfo").Text);

                Click(form, "btnClearLog_Click");
                Assert.Empty(error.Text);
                Assert.Empty(Get<RichTextBox>(form, "txtLogAll").Text);
            });
        }

        [Fact]
        public void SavedLogIsWrittenAsTxt()
        {
            // The dialog is given a .log name; the handler writes the log under the same name with
            // .txt.
            string chosen = TempFile(".log");
            WithWindow((form, seen) =>
            {
                Click(form, "btnSaveLog_Click");
                // TrimEnd because the saved file has no trailing line break that the box's text
                // may hold.
                Assert.Equal(Get<RichTextBox>(form, "txtLogAll").Text.TrimEnd(), File.ReadAllText(Path.ChangeExtension(chosen, ".txt")));
            }, chosen);
        }

        [Fact]
        public void ModelTreeLeafGoesOnTheMonitor()
        {
            WithWindow((form, seen) =>
            {
                Load(form, ConfigTests.Example("example.xml"));
                Click(form, "newModeToolStripMenuItem_Click");
                // Selecting tab 2 and then EnsureVisible with DoEvents lays the leaf out, so its
                // Bounds give a point to click on.
                Get<TabControl>(form, "tabControl1").SelectedIndex = 2;
                TreeNode leaf = Get<TreeView>(form, "tvModel").Nodes["ModelRootNode"].Nodes["ReferenceTemperature"].Nodes[0];
                leaf.EnsureVisible();
                Application.DoEvents();
                // A right click two pixels inside the leaf's bounds, through the tree's own
                // MouseUp handler.
                Click(form, "tvModel_MouseUp", new MouseEventArgs(MouseButtons.Right, 1, leaf.Bounds.X + 2, leaf.Bounds.Y + 2, 0));
                ContextMenuStrip menu = Get<ContextMenuStrip>(form, "monitorContextMenu");
                Assert.True(menu.Visible);
                Assert.True(Get<ToolStripMenuItem>(form, "addToMonitorToolStripMenuItem").Enabled);
                Assert.False(Get<ToolStripMenuItem>(form, "removeFromMonitorToolStripMenuItem").Enabled);
                Click(form, "addToMonitorToolStripMenuItem_Click");
                menu.Close();

                // What the engine publishes on each step is written for the monitored entries.
                form.GetType().GetMethod("OnEngineMonitorPublished", Private).Invoke(form, new object[] { frmMain.Engine.GetSimulationSnapshot() });
                Assert.Contains("Model.ReferenceTemperature:  " + leaf.Text, Get<TextBox>(form, "txtMonitor").Text);

                // Reopening the menu on a leaf already monitored swaps which item is enabled.
                Click(form, "monitorContextMenu_Opening", new System.ComponentModel.CancelEventArgs());
                Assert.False(Get<ToolStripMenuItem>(form, "addToMonitorToolStripMenuItem").Enabled);
                Assert.True(Get<ToolStripMenuItem>(form, "removeFromMonitorToolStripMenuItem").Enabled);

                // A key of the model's top level that a nested entry also has gets its own node.
                TreeNode root = Get<TreeView>(form, "tvModel").Nodes["ModelRootNode"];
                // "Level" is both a top-level key and a key nested under "Extra".
                Dictionary<string, object> model = new Dictionary<string, object> { { "Extra", new Dictionary<string, object> { { "Level", 1 } } }, { "Level", 2 } };
                form.GetType().GetMethod("ModelPublishedUISafeHandler", Private).Invoke(form, new object[] { model });
                Assert.Equal("2", root.Nodes["Level"].Nodes[0].Text);
                Assert.Equal("1", root.Nodes["Extra"].Nodes["Level"].Nodes[0].Text);
            });
        }

        [Fact]
        public void ConversionsDialogWritesFactorsInScientificNotation()
        {
            // The dialog is only constructed, never shown: its table text is filled by the time
            // the constructor returns.
            using (frmConversionUnits dialog = new frmConversionUnits())
            {
                string table = Get<Label>(dialog, "lblConversionInfo").Text;
                Assert.Contains(" 0.8953e1 ", table);
                Assert.Contains(" 0.3875e5 ", table);
            }
        }

        [Fact]
        public void SaveAndSaveAsWriteTheConfiguration()
        {
            // Working on a temporary copy keeps the saves below away from the shipped example.
            string xml = ConfigTests.TempCopy("example.xml");
            string fromTxt = TempFile(".xml");
            string other = TempFile(".xml");
            WithWindow((form, seen) =>
            {
                // Saving before anything is loaded only shows a message.
                Click(form, "saveCurrentConfigToolStripMenuItem_Click");
                Assert.Equal("Please load configuration.", seen.Last());

                // A legacy file is saved under an XML name the user picks.
                Load(form, ConfigTests.TempCopy("example.txt"));
                // A loaded legacy file prompts for a name; the dialog takes fromTxt, the first
                // answer.
                Click(form, "saveCurrentConfigToolStripMenuItem_Click");
                Assert.Equal(fromTxt, Get<TextBox>(form, "txtConfigFile").Text);
                Assert.True(File.Exists(fromTxt));

                // An XML file is saved over itself, with what was queued since.
                Load(form, xml);
                Add(form, "changeTimeIncrementEvent1", "txtEventTimestamp=5;txtTimeIncrement=1");
                Click(form, "saveCurrentConfigToolStripMenuItem_Click");
                Assert.Equal("Current configuration saved.", seen.Last());
                MFireEngine reloaded = new MFireEngine();
                // A fresh engine reads the saved file back from disk, so the check sees what was
                // written rather than what is in memory.
                Assert.True(reloaded.LoadConfig(xml));
                Assert.Single(reloaded.GetConfig().ChangeTimeIncrementEvents);

                // Save As takes the second answer, other, and the window's title follows it.
                Click(form, "saveCurrentConfigAsToolStripMenuItem_Click");
                Assert.Equal("MFire - " + other, form.Text);
                Assert.True(File.Exists(other));
            }, fromTxt, other);
        }

        [Theory]
        [InlineData("toImperialXMLToolStripMenuItem_Click", "Examples/example.txt", EngineeringUnits.Imperial)]
        [InlineData("toMeticXMLToolStripMenuItem_Click", "Examples/example.txt", EngineeringUnits.Metric)]
        [InlineData("toXMLImperialToolStripMenuItem_Click", "Data/metric.txt", EngineeringUnits.Imperial)]
        [InlineData("toXMLMetricToolStripMenuItem_Click", "Data/metric.txt", EngineeringUnits.Metric)]
        [InlineData("fromXMlImperialToXMLMetricToolStripMenuItem_Click", "Examples/example.xml", EngineeringUnits.Metric)]
        [InlineData("fromXMLMetricToXMLImperialToolStripMenuItem_Click", "metric.xml", EngineeringUnits.Imperial)]
        public void ConversionsWriteTheChosenXml(string handler, string source, EngineeringUnits units)
        {
            // Sources are looked up beside the test assembly.
            source = Path.Combine(Path.GetDirectoryName(typeof(TestAppTests).Assembly.Location), source);
            // Without a metric XML file beside the tests, one is made by converting example.xml to
            // metric and saving it under a temporary name.
            if (!File.Exists(source))
                Assert.True(MFireConfig.ConvertMFire(ConfigTests.Example("example.xml"), EngineeringUnits.Imperial, EngineeringUnits.Metric).Save(source = TempFile(".xml")));
            // The answers go in order: the first dialog opens source, the second saves to target.
            string target = TempFile(".xml");
            WithWindow((form, seen) =>
            {
                Click(form, handler);
                // Exactly one message is shown, the one confirming the save.
                Assert.EndsWith(" saved.", Assert.Single(seen));
                Assert.Equal("MFire - " + target, form.Text);
                Assert.Contains("<InputUnits>" + units + "</InputUnits>", File.ReadAllText(target));
            }, source, target);
        }

        [Fact]
        public void ConversionOfAFileThatIsNoConfigurationShowsTheError()
        {
            string bad = TempFile(".xml");
            File.WriteAllText(bad, "<NotAConfiguration/>");
            WithWindow((form, seen) =>
            {
                // The open dialog takes the file that is no configuration; the conversion fails
                // with a single message.
                Click(form, "fromXMlImperialToXMLMetricToolStripMenuItem_Click");
                Assert.StartsWith("Error occured during engineering units conversion process.", Assert.Single(seen));
            }, bad);
        }

        [Theory]
        [InlineData("aboutToolStripMenuItem_Click", "frmAbout")]
        [InlineData("showUnitConversionsToolStripMenuItem_Click", "frmConversionUnits")]
        [InlineData("moreNORBETORMiningResourcesToolStripMenuItem_Click", "MoreNORBETORResources")]
        [InlineData("mFireReferenceManualToolStripMenuItem_Click", "Could not locate help file.")]
        [InlineData("openAMSMonitorToolStripMenuItem_Click", "Unable to open the AMS Monitor: ")]
        public void HelpMenuItemsOpenTheirWindows(string handler, string shown)
        {
            WithWindow((form, seen) =>
            {
                Click(form, handler);
                // MoreNORBETORResources is still open after the handler returns, so it is not
                // shown modally and Answer never sees it; it is recorded and closed here.
                foreach (MoreNORBETORResources resources in Application.OpenForms.OfType<MoreNORBETORResources>().ToList())
                {
                    seen.Add(resources.GetType().Name);
                    resources.Close();
                }
                // StartsWith, because some of these messages go on with further text after the
                // part tested.
                Assert.StartsWith(shown, Assert.Single(seen));
            });
        }
    }
}
