/*
 * Serves as the main window of a desktop harness for the MFire simulation engine. On load it
 * creates working folders under Documents\MFIRE, copies the bundled examples there once, fills the
 * event and log-severity pickers, opens a timestamped .out file and creates the static Engine with
 * its callbacks. Engine callbacks run on the engine's thread. Each callback method here returns
 * early if the form is disposing, otherwise it marshals through Invoke to a paired UI-safe handler
 * that updates controls, log boxes and output files. The constructor must build _loggingLists and
 * _eventQueue before Form1_Load fills them, and Form1_Load opens _simulationWriter before the
 * engine exists, so output can always be written.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Data;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using MFireDLL;
using MFireDLL.Events;

using Newtonsoft.Json;

namespace TestApp
{
    public partial class frmMain : System.Windows.Forms.Form
    {
        #region Declarations ========================================================================================== 
        // Folders under Documents\MFIRE. EXAMPLES_FOLDER is also the folder beside the executable
        // that Form1_Load copies the examples from.
        private const string EXAMPLES_FOLDER = "Examples";
        private const string SIMULATION_FOLDER = "Simulations";
        private const string DATA_REPORT_FOLDER = "DataReports";
        private const string MODEL_SNAPSHOTS_FOLDER = "ModelSnapshots";

        /// <summary>
        /// The GDI anisotropic mapping mode, passed to GdipEmfToWmfBits. The same number appears as
        /// the 8 in the RTF \wmetafile8 keyword that ImageToRTF writes, so the picture data and its
        /// RTF header agree.
        /// </summary>
        private const int MM_ANISOTROPIC = 8;

        /// <summary>
        /// Only the default flag is declared, and it is the only value ImageToRTF passes.
        /// </summary>
        private enum EmfToWmfBitsFlags
        {
            EmfToWmfBitsFlagsDefault = 0x00000000
        }

        /// <summary>
        /// _warningImage and _errorImage are half-size copies of the system icons made by
        /// InitializeIcons. They are turned into the cached RTF strings _warningImageRTF and
        /// _errorImageRTF.
        /// </summary>
        Bitmap _warningImage = null;
        Bitmap _errorImage = null;
        /// <summary>
        /// Maps "ALL" and the severity names to their log RichTextBoxes. LogReceivedUISafeHandler
        /// looks entries up by severity.ToString(), so each key must spell an enum name exactly.
        /// </summary>
        Hashtable _loggingLists = null;
        /// <summary>
        /// Data source of dgEventQueue. The EventObject column holds the SimulationEvent itself and
        /// is hidden in the grid, so only the timestamp and type text show.
        /// </summary>
        DataTable _eventQueue = null;
        /// <summary>
        /// Opened in Form1_Load on Simulations\Simulation_&lt;yyyyMMdd_HHmmss&gt;.out. Every
        /// verbose output message is written here and flushed at once.
        /// </summary>
        TextWriter _simulationWriter = null;
        string _previousSimulationConfigFile = null;

        EngineeringUnits _selectedInputUnits = EngineeringUnits.Imperial;  // 0 = IMPERIAL, 1 = METRIC
        EngineeringUnits _selectedOutputUnits = EngineeringUnits.Imperial; // 0 = IMPERIAL, 1 = METRIC

        private Mutex _mutex;
        private Process helpProcess;
        private bool noUpdate;

        private object[] legacyModeList = { "10000.0" };
        private object[] newModeList = { "10.00", "5.00", "2.00", "1.00", "0.50", "0.20", "0.10" };

        private List<string> MonitorList = new List<string>();

        /// <summary>
        /// Static, so other code can reach the engine without a form reference. It is null until
        /// Form1_Load creates it, and every callback and UI-safe handler below reads it.
        /// </summary>
        public static MFireEngine Engine { get; set; }

        /// <summary>
        /// Warning and error use the same bold face. UpdateLog tells them apart by background
        /// colour, yellow or red, not by font.
        /// </summary>
        Font _fontWarning = new Font(new FontFamily("Courier New"), 9.75F, FontStyle.Bold);
        Font _fontError = new Font(new FontFamily("Courier New"), 9.75F, FontStyle.Bold);
        Font _fontDefault = new Font(new FontFamily("Courier New"), 9.75F, FontStyle.Regular);

        /// <summary>
        /// GDI+ export that converts an enhanced metafile handle into WMF bytes. ImageToRTF calls
        /// it twice: first with a null buffer and size 0 to learn the byte count, then with a
        /// buffer of that size to fill it.
        /// </summary>
        [DllImport("gdiplus.dll")]
        private static extern uint GdipEmfToWmfBits(
                                 IntPtr _hEmf, uint _bufferSize,
                                 byte[] _buffer, int _mappingMode,
                                 EmfToWmfBitsFlags _flags);

        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Timer timer1;
        private Button btnRunSimulation;
        private Button btnPause;
        private TextBox txtElapsedTime;
        private Label label6;
        private StatusStrip statusStrip1;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem loadConfigToolStripMenuItem;
        private ToolStripMenuItem exitToolStripMenuItem;
        private ToolStripMenuItem helpToolStripMenuItem;
        private SplitContainer splitContainer1;
        private ComboBox cbLogMode;
        private Label label1;
        private Button btnSaveLog;
        private Button btnClearLog;
        private Panel panel1;
        private OpenFileDialog openFileDialog1;
        private ToolStripStatusLabel lblEngineState;
        private TextBox txtRealTime;
        private Label label2;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private Panel panel2;
        private Panel panel3;
        private TabControl tabControl2;
        private TabPage tabPage2;
        private TabPage tabPage3;
        private Button btnClearVerboseData;
        private Button btnSaveVerboseData;
        private TextBox txtVerboseData;
        private SaveFileDialog saveFileDialog1;
        private Button btnBrowseForConfig;
        private TextBox txtConfigFile;
        private Label label3;
        private TabPage tabPage4;
        private DataGridView dgEventQueue;
        private ToolStripMenuItem saveConfigAsXMLToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private Panel panel5;
        private Button btnEndSimulation;
        private ToolStripMenuItem mFireReferenceManualToolStripMenuItem;
        private TabPage tabPage5;
        private Button btnClearData;
        private Button btnSaveData;
        private TextBox txtData;
        private CheckBox cbAutoSaveDataFiles;
        private TabPage tabPage6;
        private TreeView tvModel;
        private Label lblModelUpdated;
        private Label label5;
        private ToolStripStatusLabel lblModelStatus;
        private ToolStripMenuItem aboutToolStripMenuItem;
        private Button btnClearEventQueue;
        private RichTextBox txtLogAll;
        private RichTextBox txtLogInfo;
        private RichTextBox txtLogWarning;
        private RichTextBox txtLogError;
        private RichTextBox txtLogDebug;
        private RichTextBox txtLogFatal;
        private ToolStripMenuItem showUnitConversionsToolStripMenuItem;
        private ToolStripMenuItem optionsToolStripMenuItem;
        private TableLayoutPanel tableLayoutPanel1;
        private Panel panel4;
        private ComboBox cbEvents;
        private Label label4;
        private Panel pnlEventParameters;
        private TestApp.Controls.Events.QuerySimulationModelEvent querySimulationModelEvent1;
        private TestApp.Controls.Events.ChangeParameter changeParameter1;
        private TestApp.Controls.Events.ShowDetailedJunctionOutputEvent showDetailedJunctionOutputEvent1;
        private TestApp.Controls.Events.FireEvent fireEvent1;
        private TestApp.Controls.Events.FanEvent fanEvent1;
        private TestApp.Controls.Events.ClearFireEvent clearFireEvent1;
        private TestApp.Controls.Events.ClearAirwayEvent clearAirwayEvent1;
        private TestApp.Controls.Events.ChangeTimeIncrementEvent changeTimeIncrementEvent1;
        private TestApp.Controls.Events.ChangeOutputTimeIntervalEvent changeOutputTimeIntervalEvent1;
        private ToolStripStatusLabel lblUnits;
        private ToolStripMenuItem inputUnitsToolStripMenuItem;
        private ToolStripMenuItem inputImperialToolStripMenuItem;
        private ToolStripMenuItem inputMetricToolStripMenuItem;
        private Label lblTotalSimulationTime1;
        private ToolStripStatusLabel lblRunMode;
        private Label lblTotalSimulationTime2;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem outputUnitsToolStripMenuItem;
        private ToolStripMenuItem outputImperialToolStripMenuItem;
        private ToolStripMenuItem outputMetricToolStripMenuItem;
        private OpenFileDialog openFileDialog2;
        private SaveFileDialog saveFileDialog2;
        private ToolStripMenuItem imperialToolStripMenuItem;
        private ToolStripMenuItem metricToolStripMenuItem;
        private Button btnRemoveEvent;
        private DataGridViewTextBoxColumn TimestampCol;
        private DataGridViewTextBoxColumn EventTypeCol;
        private ToolStripMenuItem saveCurrentConfigToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem toImperialXMLToolStripMenuItem;
        private ToolStripMenuItem toMeticXMLToolStripMenuItem;
        private ToolStripMenuItem toXMLImperialToolStripMenuItem;
        private ToolStripMenuItem toXMLMetricToolStripMenuItem;
        private ToolStripMenuItem fromXMlImperialToXMLMetricToolStripMenuItem;
        private ToolStripMenuItem fromXMLMetricToXMLImperialToolStripMenuItem;
        private ToolStripMenuItem runModeToolStripMenuItem;
        private ToolStripMenuItem legacyModeToolStripMenuItem;
        private ToolStripMenuItem newModeToolStripMenuItem;
        private ToolStripMenuItem newModeOptionsToolStripMenuItem;
        private ToolStripMenuItem realTimeModeToolStripMenuItem;
        private ToolStripMenuItem continuousModeToolStripMenuItem;
        private ToolStripMenuItem saveCurrentConfigAsToolStripMenuItem;
        private ToolStripMenuItem simulationToolStripMenuItem;
        private ToolStripMenuItem runToolStripMenuItem;
        private ToolStripMenuItem endToolStripMenuItem;
        private ToolStripMenuItem pauseToolStripMenuItem;
        private ComboBox scaleComboBox;
        private ContextMenuStrip monitorContextMenu;
        private ToolStripMenuItem addToMonitorToolStripMenuItem;
        private ToolStripMenuItem removeFromMonitorToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripMenuItem clearAllFromMonitorToolStripMenuItem;
        private TabPage tabPage16;
        private Button btnClearMonitor;
        private Button btnSaveMonitorData;
        private TextBox txtMonitor;
        private TabPage tabPage7;
        private RichTextBox richTextBox1;
        private RichTextBox richTextBox2;
        private RichTextBox richTextBox3;
        private RichTextBox richTextBox4;
        private RichTextBox richTextBox5;
        private RichTextBox richTextBox6;
        private Button button1;
        private Button button2;
        private ComboBox comboBox1;
        private Label label7;
        private TabPage tabPage8;
        private Button button3;
        private Button button4;
        private TextBox textBox1;
        private TabPage tabPage9;
        private CheckBox checkBox1;
        private Button button5;
        private Button button6;
        private TextBox textBox2;
        private TabPage tabPage10;
        private RichTextBox richTextBox7;
        private RichTextBox richTextBox8;
        private RichTextBox richTextBox9;
        private RichTextBox richTextBox10;
        private RichTextBox richTextBox11;
        private RichTextBox richTextBox12;
        private Button button7;
        private Button button8;
        private ComboBox comboBox2;
        private Label label8;
        private TabPage tabPage11;
        private Button button9;
        private Button button10;
        private TextBox textBox3;
        private TabPage tabPage12;
        private CheckBox checkBox2;
        private Button button11;
        private Button button12;
        private TextBox textBox4;
        private TabPage tabPage13;
        private RichTextBox richTextBox13;
        private RichTextBox richTextBox14;
        private RichTextBox richTextBox15;
        private RichTextBox richTextBox16;
        private RichTextBox richTextBox17;
        private RichTextBox richTextBox18;
        private Button button13;
        private Button button14;
        private ComboBox comboBox3;
        private Label label9;
        private TabPage tabPage14;
        private Button button15;
        private Button button16;
        private TextBox textBox5;
        private TabPage tabPage15;
        private CheckBox checkBox3;
        private Button button17;
        private Button button18;
        private TextBox textBox6;
        private ImageList tvModelImageList;
        private ToolStripMenuItem openAMSMonitorToolStripMenuItem;
        private ToolStripMenuItem openSCRMToolStripMenuItem;
        private ToolStripMenuItem moreNORBETORMiningResourcesToolStripMenuItem;
        private ToolStripMenuItem openExampleFileToolStripMenuItem;
        #endregion // =========================================================================================================


        public frmMain()
        {
            // Builds the half-size icons and their RTF strings. It reads only system icons, not
            // controls, so it can run before InitializeComponent.
            InitializeIcons();

            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            _loggingLists = new Hashtable();

            // Three columns: two display strings plus the event object. The grid is bound to this
            // table right after it is built.
            _eventQueue = new DataTable("EventQueue");
            _eventQueue.Columns.Add("Timestamp", typeof(string));
            _eventQueue.Columns.Add("EventType", typeof(string));
            _eventQueue.Columns.Add("EventObject", typeof(SimulationEvent));
            dgEventQueue.DataSource = _eventQueue;

            // Hiding works only after binding, because the EventObject grid column is generated
            // from the table by the DataSource assignment.
            dgEventQueue.Columns["EventObject"].Visible = false;

            openFileDialog1.FileName = "";

            _previousSimulationConfigFile = "";

            // Both unit choices start as Imperial. Form1_Load applies them to the UI through
            // UpdateInputUnits and UpdateOutputUnits after the engine is created.
            _selectedInputUnits = EngineeringUnits.Imperial;
            _selectedOutputUnits = EngineeringUnits.Imperial;

            _mutex = new Mutex();
        }

        private void InitializeIcons()
        {
            // Each icon is scaled to half its size, e.g. a 32x32 system icon becomes 16x16. It is
            // then rendered to RTF once, so every log line reuses the cached string instead of
            // converting again.
            Bitmap errorImage = SystemIcons.Error.ToBitmap();
            Bitmap warningImage = SystemIcons.Warning.ToBitmap();

            _errorImage = new Bitmap(errorImage, new Size(errorImage.Width / 2, errorImage.Height / 2));
            _warningImage = new Bitmap(warningImage, new Size(warningImage.Width / 2, warningImage.Height / 2));

            _errorImageRTF = ImageToRTF(_errorImage);
            _warningImageRTF = ImageToRTF(_warningImage);
        }

        private void Form1_Load(object sender, System.EventArgs e)
        {
            //https://stackoverflow.com/questions/17096776/issue-copy-files-from-exe-folder-to-appdata-folder

            try
            {
                // SpecialFolder.Personal is the user's Documents folder. Every working folder
                // lives under Documents\MFIRE.
                string examplesPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\MFIRE\" + EXAMPLES_FOLDER;

                if (!Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\MFIRE\" + SIMULATION_FOLDER))
                    Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\MFIRE\" + SIMULATION_FOLDER);

                // Examples are copied only when the Examples folder does not exist yet. Once it
                // exists, user edits survive restarts, and files added beside the executable later
                // are not copied.
                if (!Directory.Exists(examplesPath))
                {
                    Directory.CreateDirectory(examplesPath);

                    string appPath = Path.GetDirectoryName(Application.ExecutablePath) + @"\" + EXAMPLES_FOLDER;

                    // GetFiles lists only top-level files, so subfolders of the bundled Examples
                    // folder are not copied. Copy overwrites same-named files in the new folder.
                    foreach (string sFile in Directory.GetFiles(appPath))
                    {
                        string sFilename = Path.GetFileName(sFile);
                        string destFile = Path.Combine(examplesPath, sFilename);
                        File.Copy(sFile, destFile, true);
                    }
                }

                if (!Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\MFIRE\" + DATA_REPORT_FOLDER))
                    Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\MFIRE\" + DATA_REPORT_FOLDER);

                if (!Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\MFIRE\" + MODEL_SNAPSHOTS_FOLDER))
                    Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\MFIRE\" + MODEL_SNAPSHOTS_FOLDER);
            }
            catch (Exception ex)
            {
                // Any exception here, such as a missing Examples folder beside the executable, is
                // shown in a message box. It skips the remaining folder steps, but loading goes on
                // with the pickers and the engine.
                MessageBox.Show(ex.ToString());
            }

            // The user's event picker gets every EventType name except those listed below, sorted
            // alphabetically.
            string[] events = Enum.GetNames(typeof(EventType));
            List<string> eventsFiltered = new List<string>();

            for (int i = 0; i < events.Length; i++)
            {
                // These event types are left out of the user's event picker, which keeps one name
                // for each event editor. The comparison is case-insensitive on the enum names.
                if (!events[i].ToLower().Equals("continuesimulation") &&
                        !events[i].ToLower().Equals("pausesimulation") &&
                        !events[i].ToLower().Equals("datareport") &&
                        !events[i].ToLower().Equals("changeparameter") &&
                        !events[i].ToLower().Equals("modelquery") &&
                        !events[i].ToLower().Equals("resumeaftertermination") &&
                        !events[i].ToLower().Equals("event_tick") &&
                        !events[i].ToLower().Equals("startfire")
                    )
                {
                    eventsFiltered.Add(events[i]);
                }
            }

            cbEvents.DataSource = eventsFiltered.OrderBy(name => name).ToList();
            
            // The severity names plus a synthetic "ALL" entry, sorted alphabetically. "ALL"
            // therefore lands wherever it sorts among the enum names, not necessarily at the end.
            List<string> severities = Enum.GetNames(typeof(LogSeverityLevel)).ToList();
            severities.Add("ALL");
            cbLogMode.DataSource = severities.OrderBy(name => name).ToList();

            // One RichTextBox per severity plus the combined box. Bringing txtLogAll to the front
            // makes the combined log the one shown first.
            _loggingLists.Add("ALL", txtLogAll);
            _loggingLists.Add("INFO", txtLogInfo);
            _loggingLists.Add("DEBUG", txtLogDebug);
            _loggingLists.Add("ERROR", txtLogError);
            _loggingLists.Add("WARNING", txtLogWarning);
            _loggingLists.Add("FATAL", txtLogFatal);
            txtLogAll.BringToFront();

            // Created before the engine and its callbacks, so OutputReceivedUISafeHandler always
            // has an open writer. The file name carries the start time down to the second.
            _simulationWriter = File.CreateText(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\MFIRE\" + SIMULATION_FOLDER + @"\Simulation_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".out");

            // Get the MFIRE Instance
            Engine = new MFireEngine();

            // You can register events to receive console, status, data and engine status updates
            // from the core MFIRE library
            Engine.RegisterLoggerCallback(new LogEventHandler(OnLogReceived));
            // Each callback below is invoked from the engine's thread and forwards to a UI-safe
            // handler in this form.
            Engine.RegisterOutputCallback(new OutputEventHandler(OnOutputReceived));
            Engine.RegisterDataReportCallback(new OutputEventHandler(OnDataReportReceived));
            Engine.RegisterEngineTickCallback(new EngineTickHandler(OnEngineTickReceived));
            Engine.RegisterEngineEventQueueCallback(new EngineEventQueueChangedHandler(OnEngineEventQueueChanged));
            Engine.RegisterEngineModelPublishedCallback(new EngineModelPublishedHandler(OnEngineModelPublished));
            Engine.RegisterEngineStateChangedCallback(new EngineStateChangedHandler(OnEngineStateChanged));
            Engine.RegisterEngineMonitorPublishedCallback(new EngineMonitorPublishedHandler(OnEngineMonitorPublished));
            
            // Runs only after Engine is set and every callback is registered.
            UpdateRunMode();

            UpdateInputUnits(_selectedInputUnits);
            UpdateOutputUnits(_selectedOutputUnits);

            // The event picker and fire editor stay unavailable until
            // EngineTickReceivedUISafeHandler first sees Engine.IsResuming() change value.
            cbEvents.Enabled = false;
            fireEvent1.Visible = false;
        }


        #region ========================================================================================== MFireEngine Callbacks
        /// <summary>
        /// Used to process change notifications and propagate them to the UI
        /// </summary>
        /// <param name="state">The new engine state</param>
        void OnEngineStateChanged(EngineState state)
        {
            // Engine callbacks arrive on the engine's thread. Invoke marshals the call to the UI
            // thread and blocks the engine until the handler returns. No marshalling happens once
            // the form is being disposed or is disposed.
            if (this.Disposing || this.IsDisposed)
                return;
            // The object array carries the state as the single argument of the UI-safe delegate.
            this.Invoke(new EngineStateChangedHandler(EngineStateChangedUISafeHandler), new object[] { state });
        }
        /// <summary>
        /// This is the UI safe code that applies an engine state change across threads
        /// </summary>
        /// <param name="state">The new engine state</param>
        private void EngineStateChangedUISafeHandler(EngineState state)
        {
            // The label shows the state's enum name.
            lblEngineState.Text = string.Format("Engine State: {0}", state);

            // While running, Pause is live and the save-config items are off, so the configuration
            // cannot be saved mid-run.
            if (state == EngineState.RUNNING)
            {
                btnPause.Enabled = true;
                btnPause.Text = "Pause";
                btnPause.ForeColor = Color.Red;

                pauseToolStripMenuItem.Enabled = true;
                pauseToolStripMenuItem.Text = "Pause";

                runToolStripMenuItem.Enabled = false;
                saveCurrentConfigToolStripMenuItem.Enabled = false;
                saveCurrentConfigAsToolStripMenuItem.Enabled = false;
                saveConfigAsXMLToolStripMenuItem.Enabled = false;
            }
            else if (state == EngineState.PAUSED)
            {
                btnPause.Enabled = true;
                btnPause.Text = "Continue";
                btnPause.ForeColor = Color.Blue;

                pauseToolStripMenuItem.Enabled = true;
                pauseToolStripMenuItem.Text = "Continue";
            }
            else if (state == EngineState.STOPPED)
            {
                btnBrowseForConfig.Enabled = true;
                optionsToolStripMenuItem.Enabled = true;

                btnEndSimulation.Enabled = false;
                endToolStripMenuItem.Enabled = false;

                btnPause.Enabled = false;
                pauseToolStripMenuItem.Enabled = false;

                runToolStripMenuItem.Enabled = true;
                saveCurrentConfigToolStripMenuItem.Enabled = true;
                saveCurrentConfigAsToolStripMenuItem.Enabled = true;
                saveConfigAsXMLToolStripMenuItem.Enabled = true;
            }
            else
            {
                btnPause.Enabled = false;
                pauseToolStripMenuItem.Enabled = false;

                saveCurrentConfigToolStripMenuItem.Enabled = true;
                saveCurrentConfigAsToolStripMenuItem.Enabled = true;
                saveConfigAsXMLToolStripMenuItem.Enabled = true;
            }
        }

        /// <summary>
        /// Used to process change notifications and propagate them to the UI
        /// </summary>
        /// <param name="model">A reference to the model</param>
        void OnEngineModelPublished(Dictionary<string, object> model)
        {
            if (this.Disposing || this.IsDisposed)
                return;
            // The dictionary is passed by reference to the UI thread, and the engine thread waits
            // until the handler returns.
            this.Invoke(new EngineModelPublishedHandler(ModelPublishedUISafeHandler), new object[] { model });
        }
        /// <summary>
        /// This is the UI safe code that may execute a background data model across threads
        /// </summary>
        /// <param name="model">the updated model</param>
        private void ModelPublishedUISafeHandler(Dictionary<string, object> model)
        {
            // Find with searchAllChildren set to false searches only the top-level nodes for the
            // key "ModelRootNode", and the first match is used. The tree must already hold that
            // root node.
            TreeNode[] rootNodes = tvModel.Nodes.Find("ModelRootNode", false);
            PopulateModelTree(rootNodes[0], model);
            // The stamp is the simulation elapsed time from the last tick, not wall-clock time.
            lblModelUpdated.Text = string.Format("Last Updated: {0}", txtElapsedTime.Text);

            // Write the model to a file to be used later to recreate the incidence matrix & node/airway list
            WriteModelToFile(model);
        }

        private void OnLogReceived(LogSeverityLevel severity, string message)
        {
            if (this.Disposing || this.IsDisposed)
                return;
            this.Invoke(new LogEventHandler(LogReceivedUISafeHandler), new object[] { severity, message });
        }

        /// <summary>
        /// RTF picture groups built once by InitializeIcons. Each is an empty string when the
        /// conversion could not be done, and AppendRTF then inserts nothing.
        /// </summary>
        private string _warningImageRTF;
        private string _errorImageRTF;

        /// <summary>
        /// Records the image into an in-memory enhanced metafile, converts that to WMF bytes
        /// through GDI+, and wraps the bytes as a hex-encoded RTF \pict group. It returns "" if the
        /// conversion is unavailable or incomplete.
        /// </summary>
        private string ImageToRTF(Image img)
        {
            MemoryStream memStr = new MemoryStream();

            Metafile metaFile = null;

            // Fallback resolution, replaced by the image's actual DPI read from its Graphics
            // below.
            float dpiX = 96.0F;
            float dpiY = 96.0F;

            using (Graphics g = Graphics.FromImage(img))
            {
                // The image's device context serves only as the reference device for the new
                // metafile. It is released before that Graphics is disposed.
                IntPtr hDC = g.GetHdc();
                metaFile = new System.Drawing.Imaging.Metafile(memStr, hDC);
                g.ReleaseHdc(hDC);

                dpiX = g.DpiX;
                dpiY = g.DpiY;
            }

            // Draws the bitmap at the origin into the metafile. Disposing this Graphics ends the
            // recording, which must happen before the handle is taken below.
            using (Graphics g = Graphics.FromImage(metaFile))
            {
                g.DrawImage(img, 0, 0);
            }

            IntPtr hEmf = metaFile.GetHenhmetafile();
            uint bufferSize;
            try
            {
                // With a null buffer and size 0, the call returns the number of bytes the WMF
                // needs.
                bufferSize = GdipEmfToWmfBits(hEmf, 0, null, MM_ANISOTROPIC, EmfToWmfBitsFlags.EmfToWmfBitsFlagsDefault);
            }
            catch (EntryPointNotFoundException)
            {
                // GDI+ without GdipEmfToWmfBits (Mono's libgdiplus): no icon, as when the
                // conversion falls short below.
                return "";
            }
            byte[] buffer = new byte[bufferSize];

            // The second call fills the buffer. A return value other than the requested size means
            // the conversion fell short, so no picture is produced.
            if (GdipEmfToWmfBits(hEmf, bufferSize, buffer,
                MM_ANISOTROPIC, EmfToWmfBitsFlags.EmfToWmfBitsFlagsDefault) != bufferSize)
                return "";

            StringBuilder sbRtf = new StringBuilder();

            // \picw and \pich are in hundredths of a millimetre (2540 per inch), and \picwgoal and
            // \pichgoal are in twips (1440 per inch). Example: a 16-pixel icon at 96 dpi gives
            // picw 16*2540/96 = 423 after truncation, and picwgoal 16*1440/96 = 240.
            sbRtf.AppendFormat(@"{{\pict\wmetafile8\picw{0}\pich{1}\picwgoal{2}\pichgoal{3} ",
                               (int)((img.Width * 2540) / dpiX),
                               (int)((img.Height * 2540) / dpiY),
                               (int)((img.Width * 1440) / dpiX),
                               (int)((img.Height * 1440) / dpiY));

            // Each byte becomes two uppercase hex digits, so the picture text is twice the WMF
            // size.
            for (int i = 0; i < buffer.Length; ++i)
            {
                sbRtf.Append(String.Format("{0:X2}", buffer[i]));
            }

            sbRtf.Append("}");

            return sbRtf.ToString();
        }

        private void AppendRTF (RichTextBox rtb, string text)
        {
            // An icon ImageToRTF could not build is empty; Mono's RichTextBox throws on an empty
            // RTF group, and there is nothing to insert.
            if (text.Length == 0)
                return;
            // An empty selection at the end of the text makes the SelectedRtf assignment an
            // append.
            rtb.Select(rtb.TextLength, 0);
            // SelectedRtf takes a whole RTF document, so the bare picture group is wrapped in a
            // minimal \rtf1 header.
            string rtfString = String.Format("{{\\rtf1\\ansi\\deff0\\uc1 {0}}}\r\n", text);
            rtb.SelectedRtf = rtfString;
        }

        /// <summary>
        /// Writes one log line: first an icon picture for warnings and errors, then the message in
        /// the font and colours for its severity.
        /// </summary>
        private void UpdateLog(RichTextBox log ,LogSeverityLevel severity, string message)
        {
            Font font = null;

            switch (severity)
            {
                case LogSeverityLevel.WARNING:
                    AppendRTF(log, _warningImageRTF);
                    break;
                case LogSeverityLevel.ERROR:
                    AppendRTF(log, _errorImageRTF);
                    break;
                default:
                    break;
            }

            // The insertion point is placed at the end of the text, so the font and colours set
            // below apply to the text appended next.
            int start = log.Text.Length;

            log.SelectionStart = start;
            log.SelectionLength = message.Length;

            switch (severity)
            {
                case LogSeverityLevel.WARNING:
                    font = _fontWarning;
                    log.SelectionBackColor = Color.Yellow;
                    break;
                case LogSeverityLevel.ERROR:
                    font = _fontError;
                    log.SelectionBackColor = Color.Red;
                    // Mono's RichTextBox does not paint SelectionBackColor, so white text would not
                    // show there.
                    log.SelectionColor = Type.GetType("Mono.Runtime") == null ? Color.White : Color.Red;
                    break;
                default:
                    font = _fontDefault;

                    break;
            }

            // Default severities get the regular font here. Only warning and error set colours.
            log.SelectionFont = font;
            log.AppendText(message + "\r\n");
        }

        private void LogReceivedUISafeHandler(LogSeverityLevel severity, string message)
        {
            // Each message goes to its own severity box and again to the combined box, so
            // txtLogAll holds every message in arrival order.
            UpdateLog(((RichTextBox)_loggingLists[severity.ToString()]), severity, message);
            UpdateLog(txtLogAll, severity, message);
        }
        private void OnOutputReceived(string message)
        {
            if (this.Disposing || this.IsDisposed)
                return;
            this.Invoke(new OutputEventHandler(OutputReceivedUISafeHandler), new object[] { message });
        }
        private void OutputReceivedUISafeHandler(string message)
        {
            // Flushing after every message keeps the .out file current even if the program stops
            // mid-run.
            _simulationWriter.Write(message);
            _simulationWriter.Flush();

            txtVerboseData.AppendText(message);
        }
        private void OnDataReportReceived(string message)
        {
            if (this.Disposing || this.IsDisposed)
                return;
            this.Invoke(new OutputEventHandler(DataReportReceivedUISafeHandler), new object[] { message });
        }
        private void DataReportReceivedUISafeHandler(string message)
        {
            // With auto-save on, each report gets its own file named to the second.
            // File.CreateText overwrites, so a second report in the same second replaces the file,
            // while txtData still gets every report.
            if (cbAutoSaveDataFiles.Checked)
            {
                string fileName = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\MFIRE\" + DATA_REPORT_FOLDER + @"\DataReport_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".txt";
                
                using (TextWriter tw = File.CreateText(fileName)) {
                    tw.WriteLine(message);
                    tw.Flush();
                    tw.Close();
                }
            }

            txtData.AppendText(message);
        }
        private void OnEngineTickReceived(double currentTime)
        {
            if (this.Disposing || this.IsDisposed)
                return;
            this.Invoke(new EngineTickHandler(EngineTickReceivedUISafeHandler), new object[] { currentTime });
        }
        private void EngineTickReceivedUISafeHandler(double currentTime)
        {
            // Ticks that arrive in any state other than RUNNING change nothing on screen.
            if (Engine.GetEngineState() == EngineState.RUNNING)
            {
                txtElapsedTime.Text = CommonFunctions.ToElapsedTimeString(currentTime);

                // noUpdate remembers the last IsResuming value, starting false. The block runs
                // only on a change, so the picker and fire editor are enabled the first time
                // resuming turns true, and nothing here turns them off again.
                if (Engine.IsResuming() != noUpdate) // FIX TO STOP UPDATING GRID ONCE SIMULATION TIME >= FIRE START TIME
                {
                    noUpdate = Engine.IsResuming();
                    cbEvents.Enabled = true;
                    fireEvent1.Visible = true;

                    // Only in new mode without real time: the scale box is locked while resuming,
                    // and its text becomes the engine delay. For example, "0.50" sets a delay of
                    // 0.5.
                    if (!realTimeModeToolStripMenuItem.Checked && newModeToolStripMenuItem.Checked)
                    {
                        scaleComboBox.Enabled = !Engine.IsResuming();
                        // The scale text comes from the mode lists, such as "0.50", and is parsed
                        // as the engine delay, with a point whatever the culture.
                        Engine.SetDelay(Double.Parse(scaleComboBox.Text, CultureInfo.InvariantCulture));
                    }
                }

                // The counts are read from the engine's current configuration on every running
                // tick.
                lblModelStatus.Text = string.Format("Model Status: Airways={0}, Fans={1}, Junctions={2}, Fires={3}", Engine.GetConfig().Airways.Count, Engine.GetConfig().Fans.Count, Engine.GetConfig().Junctions.Count, Engine.GetConfig().Fires.Count);
            }
        }

        private void OnEngineEventQueueChanged()
        {
            if (this.Disposing || this.IsDisposed)
                return;
            // The queue-changed delegate takes no arguments, so Invoke gets none.
            this.Invoke(new EngineEventQueueChangedHandler(EngineEventQueueChangedUISafeHandler));
        }
        /// <summary>
        /// This is the UI safe code that refreshes the event queue across threads
        /// </summary>
        private void EngineEventQueueChangedUISafeHandler()
        {
            PopulateEventQueue();
        }

        private void timer1_Tick(object sender, System.EventArgs e)
        {
            // Wall-clock time to the second, independent of the engine's simulated time.
            txtRealTime.Text = System.DateTime.Now.ToString("HH:mm:ss");
        }
        #endregion // =========================================================================================================
    }
}
