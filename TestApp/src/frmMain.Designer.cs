namespace TestApp
{
    partial class frmMain
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("Model");
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loadConfigToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openExampleFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveCurrentConfigToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveCurrentConfigAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.saveConfigAsXMLToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toImperialXMLToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toMeticXMLToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toXMLImperialToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toXMLMetricToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fromXMlImperialToXMLMetricToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fromXMLMetricToXMLImperialToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.inputUnitsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.inputImperialToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.inputMetricToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.outputUnitsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.outputImperialToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.outputMetricToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.runModeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.legacyModeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newModeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newModeOptionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.realTimeModeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.continuousModeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.simulationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.runToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pauseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.endToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mFireReferenceManualToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showUnitConversionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openAMSMonitorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.moreNORBETORMiningResourcesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.lblEngineState = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblRunMode = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblUnits = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblModelStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.txtConfigFile = new System.Windows.Forms.TextBox();
            this.btnBrowseForConfig = new System.Windows.Forms.Button();
            this.btnRunSimulation = new System.Windows.Forms.Button();
            this.btnPause = new System.Windows.Forms.Button();
            this.btnEndSimulation = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.txtElapsedTime = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtRealTime = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.scaleComboBox = new System.Windows.Forms.ComboBox();
            this.lblTotalSimulationTime1 = new System.Windows.Forms.Label();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.label4 = new System.Windows.Forms.Label();
            this.cbEvents = new System.Windows.Forms.ComboBox();
            this.lblTotalSimulationTime2 = new System.Windows.Forms.Label();
            this.pnlEventParameters = new System.Windows.Forms.Panel();
            this.querySimulationModelEvent1 = new TestApp.Controls.Events.QuerySimulationModelEvent();
            this.changeParameter1 = new TestApp.Controls.Events.ChangeParameter();
            this.showDetailedJunctionOutputEvent1 = new TestApp.Controls.Events.ShowDetailedJunctionOutputEvent();
            this.fireEvent1 = new TestApp.Controls.Events.FireEvent();
            this.fanEvent1 = new TestApp.Controls.Events.FanEvent();
            this.clearFireEvent1 = new TestApp.Controls.Events.ClearFireEvent();
            this.clearAirwayEvent1 = new TestApp.Controls.Events.ClearAirwayEvent();
            this.changeTimeIncrementEvent1 = new TestApp.Controls.Events.ChangeTimeIncrementEvent();
            this.changeOutputTimeIntervalEvent1 = new TestApp.Controls.Events.ChangeOutputTimeIntervalEvent();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.dgEventQueue = new System.Windows.Forms.DataGridView();
            this.TimestampCol = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.EventTypeCol = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.EventObjectCol = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnRemoveEvent = new System.Windows.Forms.Button();
            this.btnClearEventQueue = new System.Windows.Forms.Button();
            this.tabPage6 = new System.Windows.Forms.TabPage();
            this.tvModel = new System.Windows.Forms.TreeView();
            this.lblModelUpdated = new System.Windows.Forms.Label();
            this.tabControl2 = new System.Windows.Forms.TabControl();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.txtLogAll = new System.Windows.Forms.RichTextBox();
            this.txtLogInfo = new System.Windows.Forms.RichTextBox();
            this.txtLogWarning = new System.Windows.Forms.RichTextBox();
            this.txtLogError = new System.Windows.Forms.RichTextBox();
            this.txtLogDebug = new System.Windows.Forms.RichTextBox();
            this.txtLogFatal = new System.Windows.Forms.RichTextBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.cbLogMode = new System.Windows.Forms.ComboBox();
            this.btnSaveLog = new System.Windows.Forms.Button();
            this.btnClearLog = new System.Windows.Forms.Button();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.txtVerboseData = new System.Windows.Forms.TextBox();
            this.panel4 = new System.Windows.Forms.Panel();
            this.btnSaveVerboseData = new System.Windows.Forms.Button();
            this.btnClearVerboseData = new System.Windows.Forms.Button();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.txtData = new System.Windows.Forms.TextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnSaveData = new System.Windows.Forms.Button();
            this.btnClearData = new System.Windows.Forms.Button();
            this.cbAutoSaveDataFiles = new System.Windows.Forms.CheckBox();
            this.tabPage16 = new System.Windows.Forms.TabPage();
            this.txtMonitor = new System.Windows.Forms.TextBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.btnSaveMonitorData = new System.Windows.Forms.Button();
            this.btnClearMonitor = new System.Windows.Forms.Button();
            this.monitorContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addToMonitorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeFromMonitorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.clearAllFromMonitorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.openFileDialog2 = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.saveFileDialog2 = new System.Windows.Forms.SaveFileDialog();
            this.menuStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.panel5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.pnlEventParameters.SuspendLayout();
            this.tabPage4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgEventQueue)).BeginInit();
            this.panel2.SuspendLayout();
            this.tabPage6.SuspendLayout();
            this.tabControl2.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.panel4.SuspendLayout();
            this.tabPage5.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tabPage16.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.monitorContextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.optionsToolStripMenuItem,
            this.simulationToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(1000, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.loadConfigToolStripMenuItem,
            this.openExampleFileToolStripMenuItem,
            this.saveCurrentConfigToolStripMenuItem,
            this.saveCurrentConfigAsToolStripMenuItem,
            this.toolStripSeparator1,
            this.saveConfigAsXMLToolStripMenuItem,
            this.toolStripSeparator3,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // loadConfigToolStripMenuItem
            // 
            this.loadConfigToolStripMenuItem.Name = "loadConfigToolStripMenuItem";
            this.loadConfigToolStripMenuItem.Text = "&Load Configuration...";
            this.loadConfigToolStripMenuItem.Click += new System.EventHandler(this.loadConfigToolStripMenuItem_Click);
            // 
            // openExampleFileToolStripMenuItem
            // 
            this.openExampleFileToolStripMenuItem.Name = "openExampleFileToolStripMenuItem";
            this.openExampleFileToolStripMenuItem.Text = "Open &Example File...";
            this.openExampleFileToolStripMenuItem.Click += new System.EventHandler(this.openExampleFileToolStripMenuItem_Click);
            // 
            // saveCurrentConfigToolStripMenuItem
            // 
            this.saveCurrentConfigToolStripMenuItem.Name = "saveCurrentConfigToolStripMenuItem";
            this.saveCurrentConfigToolStripMenuItem.Text = "&Save Current Configuration";
            this.saveCurrentConfigToolStripMenuItem.Click += new System.EventHandler(this.saveCurrentConfigToolStripMenuItem_Click);
            // 
            // saveCurrentConfigAsToolStripMenuItem
            // 
            this.saveCurrentConfigAsToolStripMenuItem.Name = "saveCurrentConfigAsToolStripMenuItem";
            this.saveCurrentConfigAsToolStripMenuItem.Text = "Save Current Configuration &As...";
            this.saveCurrentConfigAsToolStripMenuItem.Click += new System.EventHandler(this.saveCurrentConfigAsToolStripMenuItem_Click);
            // 
            // saveConfigAsXMLToolStripMenuItem
            // 
            this.saveConfigAsXMLToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toImperialXMLToolStripMenuItem,
            this.toMeticXMLToolStripMenuItem,
            this.toXMLImperialToolStripMenuItem,
            this.toXMLMetricToolStripMenuItem,
            this.fromXMlImperialToXMLMetricToolStripMenuItem,
            this.fromXMLMetricToXMLImperialToolStripMenuItem});
            this.saveConfigAsXMLToolStripMenuItem.Name = "saveConfigAsXMLToolStripMenuItem";
            this.saveConfigAsXMLToolStripMenuItem.Text = "&Convert Configuration to XML";
            // 
            // toImperialXMLToolStripMenuItem
            // 
            this.toImperialXMLToolStripMenuItem.Name = "toImperialXMLToolStripMenuItem";
            this.toImperialXMLToolStripMenuItem.Text = "Legacy Imperial to XML Imperial...";
            this.toImperialXMLToolStripMenuItem.Click += new System.EventHandler(this.toImperialXMLToolStripMenuItem_Click);
            // 
            // toMeticXMLToolStripMenuItem
            // 
            this.toMeticXMLToolStripMenuItem.Name = "toMeticXMLToolStripMenuItem";
            this.toMeticXMLToolStripMenuItem.Text = "Legacy Imperial to XML Metric...";
            this.toMeticXMLToolStripMenuItem.Click += new System.EventHandler(this.toMeticXMLToolStripMenuItem_Click);
            // 
            // toXMLImperialToolStripMenuItem
            // 
            this.toXMLImperialToolStripMenuItem.Name = "toXMLImperialToolStripMenuItem";
            this.toXMLImperialToolStripMenuItem.Text = "Legacy Metric to XML Imperial...";
            this.toXMLImperialToolStripMenuItem.Click += new System.EventHandler(this.toXMLImperialToolStripMenuItem_Click);
            // 
            // toXMLMetricToolStripMenuItem
            // 
            this.toXMLMetricToolStripMenuItem.Name = "toXMLMetricToolStripMenuItem";
            this.toXMLMetricToolStripMenuItem.Text = "Legacy Metric to XML Metric...";
            this.toXMLMetricToolStripMenuItem.Click += new System.EventHandler(this.toXMLMetricToolStripMenuItem_Click);
            // 
            // fromXMlImperialToXMLMetricToolStripMenuItem
            // 
            this.fromXMlImperialToXMLMetricToolStripMenuItem.Name = "fromXMlImperialToXMLMetricToolStripMenuItem";
            this.fromXMlImperialToXMLMetricToolStripMenuItem.Text = "XML Imperial to XML Metric...";
            this.fromXMlImperialToXMLMetricToolStripMenuItem.Click += new System.EventHandler(this.fromXMlImperialToXMLMetricToolStripMenuItem_Click);
            // 
            // fromXMLMetricToXMLImperialToolStripMenuItem
            // 
            this.fromXMLMetricToXMLImperialToolStripMenuItem.Name = "fromXMLMetricToXMLImperialToolStripMenuItem";
            this.fromXMLMetricToXMLImperialToolStripMenuItem.Text = "XML Metric to XML Imperial...";
            this.fromXMLMetricToXMLImperialToolStripMenuItem.Click += new System.EventHandler(this.fromXMLMetricToXMLImperialToolStripMenuItem_Click);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Text = "E&xit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // optionsToolStripMenuItem
            // 
            this.optionsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.inputUnitsToolStripMenuItem,
            this.outputUnitsToolStripMenuItem,
            this.toolStripSeparator2,
            this.runModeToolStripMenuItem,
            this.newModeOptionsToolStripMenuItem});
            this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            this.optionsToolStripMenuItem.Text = "&Options";
            // 
            // inputUnitsToolStripMenuItem
            // 
            this.inputUnitsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.inputImperialToolStripMenuItem,
            this.inputMetricToolStripMenuItem});
            this.inputUnitsToolStripMenuItem.Name = "inputUnitsToolStripMenuItem";
            this.inputUnitsToolStripMenuItem.Text = "&Input Units";
            // 
            // inputImperialToolStripMenuItem
            // 
            this.inputImperialToolStripMenuItem.Checked = true;
            this.inputImperialToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.inputImperialToolStripMenuItem.Name = "inputImperialToolStripMenuItem";
            this.inputImperialToolStripMenuItem.Text = "Imperial";
            this.inputImperialToolStripMenuItem.Click += new System.EventHandler(this.inputImperialToolStripMenuItem_Click);
            // 
            // inputMetricToolStripMenuItem
            // 
            this.inputMetricToolStripMenuItem.Name = "inputMetricToolStripMenuItem";
            this.inputMetricToolStripMenuItem.Text = "Metric";
            this.inputMetricToolStripMenuItem.Click += new System.EventHandler(this.inputMetricToolStripMenuItem_Click);
            // 
            // outputUnitsToolStripMenuItem
            // 
            this.outputUnitsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.outputImperialToolStripMenuItem,
            this.outputMetricToolStripMenuItem});
            this.outputUnitsToolStripMenuItem.Name = "outputUnitsToolStripMenuItem";
            this.outputUnitsToolStripMenuItem.Text = "&Output Units";
            // 
            // outputImperialToolStripMenuItem
            // 
            this.outputImperialToolStripMenuItem.Checked = true;
            this.outputImperialToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.outputImperialToolStripMenuItem.Name = "outputImperialToolStripMenuItem";
            this.outputImperialToolStripMenuItem.Text = "Imperial";
            this.outputImperialToolStripMenuItem.Click += new System.EventHandler(this.outputImperialToolStripMenuItem_Click);
            // 
            // outputMetricToolStripMenuItem
            // 
            this.outputMetricToolStripMenuItem.Name = "outputMetricToolStripMenuItem";
            this.outputMetricToolStripMenuItem.Text = "Metric";
            this.outputMetricToolStripMenuItem.Click += new System.EventHandler(this.outputMetricToolStripMenuItem_Click);
            // 
            // runModeToolStripMenuItem
            // 
            this.runModeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.legacyModeToolStripMenuItem,
            this.newModeToolStripMenuItem});
            this.runModeToolStripMenuItem.Name = "runModeToolStripMenuItem";
            this.runModeToolStripMenuItem.Text = "&Run Mode";
            // 
            // legacyModeToolStripMenuItem
            // 
            this.legacyModeToolStripMenuItem.Checked = true;
            this.legacyModeToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.legacyModeToolStripMenuItem.Name = "legacyModeToolStripMenuItem";
            this.legacyModeToolStripMenuItem.Text = "Legacy Mode";
            this.legacyModeToolStripMenuItem.Click += new System.EventHandler(this.legacyModeToolStripMenuItem_Click);
            // 
            // newModeToolStripMenuItem
            // 
            this.newModeToolStripMenuItem.Name = "newModeToolStripMenuItem";
            this.newModeToolStripMenuItem.Text = "New Mode";
            this.newModeToolStripMenuItem.Click += new System.EventHandler(this.newModeToolStripMenuItem_Click);
            // 
            // newModeOptionsToolStripMenuItem
            // 
            this.newModeOptionsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.realTimeModeToolStripMenuItem,
            this.continuousModeToolStripMenuItem});
            this.newModeOptionsToolStripMenuItem.Enabled = false;
            this.newModeOptionsToolStripMenuItem.Name = "newModeOptionsToolStripMenuItem";
            this.newModeOptionsToolStripMenuItem.Text = "New Mode &Options";
            // 
            // realTimeModeToolStripMenuItem
            // 
            this.realTimeModeToolStripMenuItem.Name = "realTimeModeToolStripMenuItem";
            this.realTimeModeToolStripMenuItem.Text = "Real-time";
            this.realTimeModeToolStripMenuItem.Click += new System.EventHandler(this.realTimeModeToolStripMenuItem_Click);
            // 
            // continuousModeToolStripMenuItem
            // 
            this.continuousModeToolStripMenuItem.Name = "continuousModeToolStripMenuItem";
            this.continuousModeToolStripMenuItem.Text = "Continuous";
            this.continuousModeToolStripMenuItem.Click += new System.EventHandler(this.continuousModeToolStripMenuItem_Click);
            // 
            // simulationToolStripMenuItem
            // 
            this.simulationToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.runToolStripMenuItem,
            this.pauseToolStripMenuItem,
            this.endToolStripMenuItem});
            this.simulationToolStripMenuItem.Name = "simulationToolStripMenuItem";
            this.simulationToolStripMenuItem.Text = "&Simulation";
            // 
            // runToolStripMenuItem
            // 
            this.runToolStripMenuItem.Enabled = false;
            this.runToolStripMenuItem.Name = "runToolStripMenuItem";
            this.runToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+R";
            this.runToolStripMenuItem.Text = "&Run";
            this.runToolStripMenuItem.Click += new System.EventHandler(this.runToolStripMenuItem_Click);
            // 
            // pauseToolStripMenuItem
            // 
            this.pauseToolStripMenuItem.Enabled = false;
            this.pauseToolStripMenuItem.Name = "pauseToolStripMenuItem";
            this.pauseToolStripMenuItem.Text = "&Pause";
            this.pauseToolStripMenuItem.Click += new System.EventHandler(this.pauseToolStripMenuItem_Click);
            // 
            // endToolStripMenuItem
            // 
            this.endToolStripMenuItem.Enabled = false;
            this.endToolStripMenuItem.Name = "endToolStripMenuItem";
            this.endToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+E";
            this.endToolStripMenuItem.Text = "&End";
            this.endToolStripMenuItem.Click += new System.EventHandler(this.endToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mFireReferenceManualToolStripMenuItem,
            this.showUnitConversionsToolStripMenuItem,
            this.openAMSMonitorToolStripMenuItem,
            this.moreNORBETORMiningResourcesToolStripMenuItem,
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Text = "&Help";
            // 
            // mFireReferenceManualToolStripMenuItem
            // 
            this.mFireReferenceManualToolStripMenuItem.Name = "mFireReferenceManualToolStripMenuItem";
            this.mFireReferenceManualToolStripMenuItem.Text = "MFire &Reference Manual";
            this.mFireReferenceManualToolStripMenuItem.Click += new System.EventHandler(this.mFireReferenceManualToolStripMenuItem_Click);
            // 
            // showUnitConversionsToolStripMenuItem
            // 
            this.showUnitConversionsToolStripMenuItem.Name = "showUnitConversionsToolStripMenuItem";
            this.showUnitConversionsToolStripMenuItem.Text = "Show &Unit Conversions";
            this.showUnitConversionsToolStripMenuItem.Click += new System.EventHandler(this.showUnitConversionsToolStripMenuItem_Click);
            // 
            // openAMSMonitorToolStripMenuItem
            // 
            this.openAMSMonitorToolStripMenuItem.Name = "openAMSMonitorToolStripMenuItem";
            this.openAMSMonitorToolStripMenuItem.Text = "Open AMS &Monitor";
            this.openAMSMonitorToolStripMenuItem.Click += new System.EventHandler(this.openAMSMonitorToolStripMenuItem_Click);
            // 
            // moreNORBETORMiningResourcesToolStripMenuItem
            // 
            this.moreNORBETORMiningResourcesToolStripMenuItem.Name = "moreNORBETORMiningResourcesToolStripMenuItem";
            this.moreNORBETORMiningResourcesToolStripMenuItem.Text = "More NORBETOR Mining Resources";
            this.moreNORBETORMiningResourcesToolStripMenuItem.Click += new System.EventHandler(this.moreNORBETORMiningResourcesToolStripMenuItem_Click);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Text = "&About";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblEngineState,
            this.lblRunMode,
            this.lblUnits,
            this.lblModelStatus});
            this.statusStrip1.Location = new System.Drawing.Point(0, 678);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(1000, 22);
            this.statusStrip1.TabIndex = 3;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // lblEngineState
            // 
            this.lblEngineState.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.lblEngineState.Name = "lblEngineState";
            this.lblEngineState.Text = "Engine State: STOPPED";
            // 
            // lblRunMode
            // 
            this.lblRunMode.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.lblRunMode.Name = "lblRunMode";
            this.lblRunMode.Text = "Run Mode:";
            // 
            // lblUnits
            // 
            this.lblUnits.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.lblUnits.Name = "lblUnits";
            this.lblUnits.Text = "Units:";
            // 
            // lblModelStatus
            // 
            this.lblModelStatus.Name = "lblModelStatus";
            this.lblModelStatus.Visible = false;
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.label3);
            this.panel5.Controls.Add(this.txtConfigFile);
            this.panel5.Controls.Add(this.btnBrowseForConfig);
            this.panel5.Controls.Add(this.btnRunSimulation);
            this.panel5.Controls.Add(this.btnPause);
            this.panel5.Controls.Add(this.btnEndSimulation);
            this.panel5.Controls.Add(this.label6);
            this.panel5.Controls.Add(this.txtElapsedTime);
            this.panel5.Controls.Add(this.label2);
            this.panel5.Controls.Add(this.txtRealTime);
            this.panel5.Controls.Add(this.label5);
            this.panel5.Controls.Add(this.scaleComboBox);
            this.panel5.Controls.Add(this.lblTotalSimulationTime1);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel5.Location = new System.Drawing.Point(0, 24);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(1000, 88);
            this.panel5.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(8, 12);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(72, 13);
            this.label3.TabIndex = 20;
            this.label3.Text = "Configuration:";
            // 
            // txtConfigFile
            // 
            this.txtConfigFile.Location = new System.Drawing.Point(96, 8);
            this.txtConfigFile.Name = "txtConfigFile";
            this.txtConfigFile.Size = new System.Drawing.Size(640, 20);
            this.txtConfigFile.TabIndex = 0;
            this.txtConfigFile.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtConfigFile_KeyDown);
            // 
            // btnBrowseForConfig
            // 
            this.btnBrowseForConfig.Location = new System.Drawing.Point(742, 6);
            this.btnBrowseForConfig.Name = "btnBrowseForConfig";
            this.btnBrowseForConfig.Size = new System.Drawing.Size(75, 23);
            this.btnBrowseForConfig.TabIndex = 1;
            this.btnBrowseForConfig.Text = "Browse...";
            this.btnBrowseForConfig.UseVisualStyleBackColor = true;
            this.btnBrowseForConfig.Click += new System.EventHandler(this.btnBrowseForConfig_Click);
            // 
            // btnRunSimulation
            // 
            this.btnRunSimulation.Enabled = false;
            this.btnRunSimulation.Location = new System.Drawing.Point(8, 36);
            this.btnRunSimulation.Name = "btnRunSimulation";
            this.btnRunSimulation.Size = new System.Drawing.Size(75, 23);
            this.btnRunSimulation.TabIndex = 2;
            this.btnRunSimulation.Text = "Run";
            this.btnRunSimulation.UseVisualStyleBackColor = true;
            this.btnRunSimulation.Click += new System.EventHandler(this.btnRunSimulation_Click);
            // 
            // btnPause
            // 
            this.btnPause.Enabled = false;
            this.btnPause.Location = new System.Drawing.Point(89, 36);
            this.btnPause.Name = "btnPause";
            this.btnPause.Size = new System.Drawing.Size(75, 23);
            this.btnPause.TabIndex = 3;
            this.btnPause.Text = "Pause";
            this.btnPause.UseVisualStyleBackColor = true;
            this.btnPause.Click += new System.EventHandler(this.btnPause_Click);
            // 
            // btnEndSimulation
            // 
            this.btnEndSimulation.Enabled = false;
            this.btnEndSimulation.Location = new System.Drawing.Point(170, 36);
            this.btnEndSimulation.Name = "btnEndSimulation";
            this.btnEndSimulation.Size = new System.Drawing.Size(75, 23);
            this.btnEndSimulation.TabIndex = 4;
            this.btnEndSimulation.Text = "End";
            this.btnEndSimulation.UseVisualStyleBackColor = true;
            this.btnEndSimulation.Click += new System.EventHandler(this.btnEndSimulation_Click);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(264, 41);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(74, 13);
            this.label6.TabIndex = 21;
            this.label6.Text = "Elapsed Time:";
            // 
            // txtElapsedTime
            // 
            this.txtElapsedTime.Location = new System.Drawing.Point(344, 37);
            this.txtElapsedTime.Name = "txtElapsedTime";
            this.txtElapsedTime.ReadOnly = true;
            this.txtElapsedTime.Size = new System.Drawing.Size(70, 20);
            this.txtElapsedTime.TabIndex = 5;
            this.txtElapsedTime.Text = "00:00:00";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(430, 41);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(58, 13);
            this.label2.TabIndex = 22;
            this.label2.Text = "Real Time:";
            // 
            // txtRealTime
            // 
            this.txtRealTime.Location = new System.Drawing.Point(494, 37);
            this.txtRealTime.Name = "txtRealTime";
            this.txtRealTime.ReadOnly = true;
            this.txtRealTime.Size = new System.Drawing.Size(70, 20);
            this.txtRealTime.TabIndex = 6;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(580, 41);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(37, 13);
            this.label5.TabIndex = 23;
            this.label5.Text = "Scale:";
            // 
            // scaleComboBox
            // 
            this.scaleComboBox.Enabled = false;
            this.scaleComboBox.FormattingEnabled = true;
            this.scaleComboBox.Items.AddRange(new object[] {
            "10000.0"});
            this.scaleComboBox.Location = new System.Drawing.Point(623, 37);
            this.scaleComboBox.Name = "scaleComboBox";
            this.scaleComboBox.Size = new System.Drawing.Size(80, 21);
            this.scaleComboBox.TabIndex = 7;
            this.scaleComboBox.Text = "10000.0";
            this.scaleComboBox.SelectedValueChanged += new System.EventHandler(this.scaleComboBox_SelectedValueChanged);
            this.scaleComboBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.scaleComboBox_KeyUp);
            // 
            // lblTotalSimulationTime1
            // 
            this.lblTotalSimulationTime1.AutoSize = true;
            this.lblTotalSimulationTime1.Location = new System.Drawing.Point(8, 67);
            this.lblTotalSimulationTime1.Name = "lblTotalSimulationTime1";
            this.lblTotalSimulationTime1.Size = new System.Drawing.Size(118, 13);
            this.lblTotalSimulationTime1.TabIndex = 24;
            this.lblTotalSimulationTime1.Text = "Total Simulation Time:";
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 112);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.tabControl1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.tabControl2);
            this.splitContainer1.Size = new System.Drawing.Size(1000, 566);
            this.splitContainer1.SplitterDistance = 460;
            this.splitContainer1.TabIndex = 2;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage4);
            this.tabControl1.Controls.Add(this.tabPage6);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Enabled = false;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(460, 566);
            this.tabControl1.TabIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.label4);
            this.tabPage1.Controls.Add(this.cbEvents);
            this.tabPage1.Controls.Add(this.lblTotalSimulationTime2);
            this.tabPage1.Controls.Add(this.pnlEventParameters);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(452, 540);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Events";
            this.tabPage1.UseVisualStyleBackColor = true;
            this.tabPage1.Click += new System.EventHandler(this.tabPage1_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 12);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(38, 13);
            this.label4.TabIndex = 20;
            this.label4.Text = "Event:";
            // 
            // cbEvents
            // 
            this.cbEvents.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbEvents.FormattingEnabled = true;
            this.cbEvents.Location = new System.Drawing.Point(56, 8);
            this.cbEvents.Name = "cbEvents";
            this.cbEvents.Size = new System.Drawing.Size(250, 21);
            this.cbEvents.TabIndex = 0;
            this.cbEvents.SelectedIndexChanged += new System.EventHandler(this.cbEvents_SelectedIndexChanged);
            // 
            // lblTotalSimulationTime2
            // 
            this.lblTotalSimulationTime2.AutoSize = true;
            this.lblTotalSimulationTime2.Location = new System.Drawing.Point(6, 38);
            this.lblTotalSimulationTime2.Name = "lblTotalSimulationTime2";
            this.lblTotalSimulationTime2.Size = new System.Drawing.Size(118, 13);
            this.lblTotalSimulationTime2.TabIndex = 21;
            this.lblTotalSimulationTime2.Text = "Total Simulation Time:";
            // 
            // pnlEventParameters
            // 
            this.pnlEventParameters.AutoScroll = true;
            this.pnlEventParameters.Controls.Add(this.querySimulationModelEvent1);
            this.pnlEventParameters.Controls.Add(this.changeParameter1);
            this.pnlEventParameters.Controls.Add(this.showDetailedJunctionOutputEvent1);
            this.pnlEventParameters.Controls.Add(this.fireEvent1);
            this.pnlEventParameters.Controls.Add(this.fanEvent1);
            this.pnlEventParameters.Controls.Add(this.clearFireEvent1);
            this.pnlEventParameters.Controls.Add(this.clearAirwayEvent1);
            this.pnlEventParameters.Controls.Add(this.changeTimeIncrementEvent1);
            this.pnlEventParameters.Controls.Add(this.changeOutputTimeIntervalEvent1);
            this.pnlEventParameters.Location = new System.Drawing.Point(6, 60);
            this.pnlEventParameters.Name = "pnlEventParameters";
            this.pnlEventParameters.Size = new System.Drawing.Size(440, 240);
            this.pnlEventParameters.TabIndex = 1;
            // 
            // querySimulationModelEvent1
            // 
            this.querySimulationModelEvent1.Location = new System.Drawing.Point(0, 0);
            this.querySimulationModelEvent1.Name = "querySimulationModelEvent1";
            this.querySimulationModelEvent1.TabIndex = 0;
            // 
            // changeParameter1
            // 
            this.changeParameter1.Location = new System.Drawing.Point(0, 0);
            this.changeParameter1.Name = "changeParameter1";
            this.changeParameter1.TabIndex = 1;
            // 
            // showDetailedJunctionOutputEvent1
            // 
            this.showDetailedJunctionOutputEvent1.Location = new System.Drawing.Point(0, 0);
            this.showDetailedJunctionOutputEvent1.Name = "showDetailedJunctionOutputEvent1";
            this.showDetailedJunctionOutputEvent1.TabIndex = 2;
            // 
            // fireEvent1
            // 
            this.fireEvent1.Location = new System.Drawing.Point(0, 0);
            this.fireEvent1.Name = "fireEvent1";
            this.fireEvent1.TabIndex = 3;
            // 
            // fanEvent1
            // 
            this.fanEvent1.Location = new System.Drawing.Point(0, 0);
            this.fanEvent1.Name = "fanEvent1";
            this.fanEvent1.TabIndex = 4;
            this.fanEvent1.Load += new System.EventHandler(this.fanEvent1_Load);
            // 
            // clearFireEvent1
            // 
            this.clearFireEvent1.Location = new System.Drawing.Point(0, 0);
            this.clearFireEvent1.Name = "clearFireEvent1";
            this.clearFireEvent1.TabIndex = 5;
            // 
            // clearAirwayEvent1
            // 
            this.clearAirwayEvent1.Location = new System.Drawing.Point(0, 0);
            this.clearAirwayEvent1.Name = "clearAirwayEvent1";
            this.clearAirwayEvent1.TabIndex = 6;
            // 
            // changeTimeIncrementEvent1
            // 
            this.changeTimeIncrementEvent1.Location = new System.Drawing.Point(0, 0);
            this.changeTimeIncrementEvent1.Name = "changeTimeIncrementEvent1";
            this.changeTimeIncrementEvent1.TabIndex = 7;
            // 
            // changeOutputTimeIntervalEvent1
            // 
            this.changeOutputTimeIntervalEvent1.Location = new System.Drawing.Point(0, 0);
            this.changeOutputTimeIntervalEvent1.Name = "changeOutputTimeIntervalEvent1";
            this.changeOutputTimeIntervalEvent1.TabIndex = 8;
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.dgEventQueue);
            this.tabPage4.Controls.Add(this.panel2);
            this.tabPage4.Location = new System.Drawing.Point(4, 22);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage4.Size = new System.Drawing.Size(452, 540);
            this.tabPage4.TabIndex = 1;
            this.tabPage4.Text = "Event Queue";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // dgEventQueue
            // 
            this.dgEventQueue.AllowUserToAddRows = false;
            this.dgEventQueue.AllowUserToDeleteRows = false;
            this.dgEventQueue.AutoGenerateColumns = false;
            this.dgEventQueue.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgEventQueue.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.TimestampCol,
            this.EventTypeCol,
            this.EventObjectCol});
            this.dgEventQueue.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgEventQueue.Location = new System.Drawing.Point(3, 3);
            this.dgEventQueue.Name = "dgEventQueue";
            this.dgEventQueue.ReadOnly = true;
            this.dgEventQueue.RowHeadersVisible = false;
            this.dgEventQueue.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgEventQueue.Size = new System.Drawing.Size(446, 502);
            this.dgEventQueue.TabIndex = 0;
            // 
            // TimestampCol
            // 
            this.TimestampCol.DataPropertyName = "Timestamp";
            this.TimestampCol.HeaderText = "Timestamp";
            this.TimestampCol.Name = "TimestampCol";
            this.TimestampCol.ReadOnly = true;
            // 
            // EventTypeCol
            // 
            this.EventTypeCol.DataPropertyName = "EventType";
            this.EventTypeCol.HeaderText = "Event Type";
            this.EventTypeCol.Name = "EventTypeCol";
            this.EventTypeCol.ReadOnly = true;
            // 
            // EventObjectCol
            // 
            this.EventObjectCol.DataPropertyName = "EventObject";
            this.EventObjectCol.Name = "EventObject";
            this.EventObjectCol.ReadOnly = true;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnRemoveEvent);
            this.panel2.Controls.Add(this.btnClearEventQueue);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(3, 505);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(446, 32);
            this.panel2.TabIndex = 1;
            // 
            // btnRemoveEvent
            // 
            this.btnRemoveEvent.Location = new System.Drawing.Point(3, 5);
            this.btnRemoveEvent.Name = "btnRemoveEvent";
            this.btnRemoveEvent.Size = new System.Drawing.Size(75, 23);
            this.btnRemoveEvent.TabIndex = 0;
            this.btnRemoveEvent.Text = "Remove";
            this.btnRemoveEvent.UseVisualStyleBackColor = true;
            this.btnRemoveEvent.Click += new System.EventHandler(this.btnRemoveEvent_Click);
            // 
            // btnClearEventQueue
            // 
            this.btnClearEventQueue.Location = new System.Drawing.Point(84, 5);
            this.btnClearEventQueue.Name = "btnClearEventQueue";
            this.btnClearEventQueue.Size = new System.Drawing.Size(75, 23);
            this.btnClearEventQueue.TabIndex = 1;
            this.btnClearEventQueue.Text = "Clear";
            this.btnClearEventQueue.UseVisualStyleBackColor = true;
            this.btnClearEventQueue.Click += new System.EventHandler(this.btnClearEventQueue_Click);
            // 
            // tabPage6
            // 
            this.tabPage6.Controls.Add(this.tvModel);
            this.tabPage6.Controls.Add(this.lblModelUpdated);
            this.tabPage6.Location = new System.Drawing.Point(4, 22);
            this.tabPage6.Name = "tabPage6";
            this.tabPage6.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage6.Size = new System.Drawing.Size(452, 540);
            this.tabPage6.TabIndex = 2;
            this.tabPage6.Text = "Model";
            this.tabPage6.UseVisualStyleBackColor = true;
            // 
            // tvModel
            // 
            this.tvModel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvModel.Location = new System.Drawing.Point(3, 23);
            this.tvModel.Name = "tvModel";
            treeNode1.Name = "ModelRootNode";
            treeNode1.Text = "Model";
            this.tvModel.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode1});
            this.tvModel.Size = new System.Drawing.Size(446, 514);
            this.tvModel.TabIndex = 0;
            this.tvModel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tvModel_MouseUp);
            // 
            // lblModelUpdated
            // 
            this.lblModelUpdated.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblModelUpdated.Location = new System.Drawing.Point(3, 3);
            this.lblModelUpdated.Name = "lblModelUpdated";
            this.lblModelUpdated.Size = new System.Drawing.Size(446, 20);
            this.lblModelUpdated.TabIndex = 1;
            this.lblModelUpdated.Text = "Last Updated:";
            // 
            // tabControl2
            // 
            this.tabControl2.Controls.Add(this.tabPage2);
            this.tabControl2.Controls.Add(this.tabPage3);
            this.tabControl2.Controls.Add(this.tabPage5);
            this.tabControl2.Controls.Add(this.tabPage16);
            this.tabControl2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl2.Location = new System.Drawing.Point(0, 0);
            this.tabControl2.Name = "tabControl2";
            this.tabControl2.SelectedIndex = 0;
            this.tabControl2.Size = new System.Drawing.Size(536, 566);
            this.tabControl2.TabIndex = 0;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.txtLogAll);
            this.tabPage2.Controls.Add(this.txtLogInfo);
            this.tabPage2.Controls.Add(this.txtLogWarning);
            this.tabPage2.Controls.Add(this.txtLogError);
            this.tabPage2.Controls.Add(this.txtLogDebug);
            this.tabPage2.Controls.Add(this.txtLogFatal);
            this.tabPage2.Controls.Add(this.panel3);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(528, 540);
            this.tabPage2.TabIndex = 0;
            this.tabPage2.Text = "Log";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // txtLogAll
            // 
            this.txtLogAll.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtLogAll.Name = "txtLogAll";
            this.txtLogAll.ReadOnly = true;
            this.txtLogAll.TabIndex = 1;
            this.txtLogAll.WordWrap = false;
            // 
            // txtLogInfo
            // 
            this.txtLogInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtLogInfo.Name = "txtLogInfo";
            this.txtLogInfo.ReadOnly = true;
            this.txtLogInfo.TabIndex = 2;
            this.txtLogInfo.WordWrap = false;
            // 
            // txtLogWarning
            // 
            this.txtLogWarning.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtLogWarning.Name = "txtLogWarning";
            this.txtLogWarning.ReadOnly = true;
            this.txtLogWarning.TabIndex = 3;
            this.txtLogWarning.WordWrap = false;
            // 
            // txtLogError
            // 
            this.txtLogError.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtLogError.Name = "txtLogError";
            this.txtLogError.ReadOnly = true;
            this.txtLogError.TabIndex = 4;
            this.txtLogError.WordWrap = false;
            // 
            // txtLogDebug
            // 
            this.txtLogDebug.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtLogDebug.Name = "txtLogDebug";
            this.txtLogDebug.ReadOnly = true;
            this.txtLogDebug.TabIndex = 5;
            this.txtLogDebug.WordWrap = false;
            // 
            // txtLogFatal
            // 
            this.txtLogFatal.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtLogFatal.Name = "txtLogFatal";
            this.txtLogFatal.ReadOnly = true;
            this.txtLogFatal.TabIndex = 6;
            this.txtLogFatal.WordWrap = false;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.label1);
            this.panel3.Controls.Add(this.cbLogMode);
            this.panel3.Controls.Add(this.btnSaveLog);
            this.panel3.Controls.Add(this.btnClearLog);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(3, 3);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(522, 32);
            this.panel3.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(54, 13);
            this.label1.TabIndex = 20;
            this.label1.Text = "Log Level:";
            // 
            // cbLogMode
            // 
            this.cbLogMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbLogMode.FormattingEnabled = true;
            this.cbLogMode.Location = new System.Drawing.Point(70, 5);
            this.cbLogMode.Name = "cbLogMode";
            this.cbLogMode.Size = new System.Drawing.Size(110, 21);
            this.cbLogMode.TabIndex = 0;
            this.cbLogMode.SelectedIndexChanged += new System.EventHandler(this.cbLogMode_SelectedIndexChanged);
            // 
            // btnSaveLog
            // 
            this.btnSaveLog.Location = new System.Drawing.Point(190, 4);
            this.btnSaveLog.Name = "btnSaveLog";
            this.btnSaveLog.Size = new System.Drawing.Size(75, 23);
            this.btnSaveLog.TabIndex = 1;
            this.btnSaveLog.Text = "Save";
            this.btnSaveLog.UseVisualStyleBackColor = true;
            this.btnSaveLog.Click += new System.EventHandler(this.btnSaveLog_Click);
            // 
            // btnClearLog
            // 
            this.btnClearLog.Location = new System.Drawing.Point(271, 4);
            this.btnClearLog.Name = "btnClearLog";
            this.btnClearLog.Size = new System.Drawing.Size(75, 23);
            this.btnClearLog.TabIndex = 2;
            this.btnClearLog.Text = "Clear";
            this.btnClearLog.UseVisualStyleBackColor = true;
            this.btnClearLog.Click += new System.EventHandler(this.btnClearLog_Click);
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.txtVerboseData);
            this.tabPage3.Controls.Add(this.panel4);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(528, 540);
            this.tabPage3.TabIndex = 1;
            this.tabPage3.Text = "Output";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // txtVerboseData
            // 
            this.txtVerboseData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtVerboseData.Font = new System.Drawing.Font("Courier New", 8.25F);
            this.txtVerboseData.Multiline = true;
            this.txtVerboseData.Name = "txtVerboseData";
            this.txtVerboseData.ReadOnly = true;
            this.txtVerboseData.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtVerboseData.TabIndex = 0;
            this.txtVerboseData.WordWrap = false;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.btnSaveVerboseData);
            this.panel4.Controls.Add(this.btnClearVerboseData);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(522, 32);
            this.panel4.TabIndex = 1;
            // 
            // btnSaveVerboseData
            // 
            this.btnSaveVerboseData.Location = new System.Drawing.Point(3, 5);
            this.btnSaveVerboseData.Name = "btnSaveVerboseData";
            this.btnSaveVerboseData.Size = new System.Drawing.Size(75, 23);
            this.btnSaveVerboseData.TabIndex = 0;
            this.btnSaveVerboseData.Text = "Save";
            this.btnSaveVerboseData.UseVisualStyleBackColor = true;
            this.btnSaveVerboseData.Click += new System.EventHandler(this.btnSaveVerboseData_Click);
            // 
            // btnClearVerboseData
            // 
            this.btnClearVerboseData.Location = new System.Drawing.Point(84, 5);
            this.btnClearVerboseData.Name = "btnClearVerboseData";
            this.btnClearVerboseData.Size = new System.Drawing.Size(75, 23);
            this.btnClearVerboseData.TabIndex = 1;
            this.btnClearVerboseData.Text = "Clear";
            this.btnClearVerboseData.UseVisualStyleBackColor = true;
            this.btnClearVerboseData.Click += new System.EventHandler(this.btnClearVerboseData_Click);
            // 
            // tabPage5
            // 
            this.tabPage5.Controls.Add(this.txtData);
            this.tabPage5.Controls.Add(this.panel1);
            this.tabPage5.Location = new System.Drawing.Point(4, 22);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage5.Size = new System.Drawing.Size(528, 540);
            this.tabPage5.TabIndex = 2;
            this.tabPage5.Text = "Data";
            this.tabPage5.UseVisualStyleBackColor = true;
            // 
            // txtData
            // 
            this.txtData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtData.Font = new System.Drawing.Font("Courier New", 8.25F);
            this.txtData.Multiline = true;
            this.txtData.Name = "txtData";
            this.txtData.ReadOnly = true;
            this.txtData.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtData.TabIndex = 0;
            this.txtData.WordWrap = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnSaveData);
            this.panel1.Controls.Add(this.btnClearData);
            this.panel1.Controls.Add(this.cbAutoSaveDataFiles);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(522, 32);
            this.panel1.TabIndex = 1;
            // 
            // btnSaveData
            // 
            this.btnSaveData.Location = new System.Drawing.Point(3, 5);
            this.btnSaveData.Name = "btnSaveData";
            this.btnSaveData.Size = new System.Drawing.Size(75, 23);
            this.btnSaveData.TabIndex = 0;
            this.btnSaveData.Text = "Save";
            this.btnSaveData.UseVisualStyleBackColor = true;
            this.btnSaveData.Click += new System.EventHandler(this.btnSaveData_Click);
            // 
            // btnClearData
            // 
            this.btnClearData.Location = new System.Drawing.Point(84, 5);
            this.btnClearData.Name = "btnClearData";
            this.btnClearData.Size = new System.Drawing.Size(75, 23);
            this.btnClearData.TabIndex = 1;
            this.btnClearData.Text = "Clear";
            this.btnClearData.UseVisualStyleBackColor = true;
            this.btnClearData.Click += new System.EventHandler(this.btnClearData_Click);
            // 
            // cbAutoSaveDataFiles
            // 
            this.cbAutoSaveDataFiles.AutoSize = true;
            this.cbAutoSaveDataFiles.Location = new System.Drawing.Point(170, 9);
            this.cbAutoSaveDataFiles.Name = "cbAutoSaveDataFiles";
            this.cbAutoSaveDataFiles.Size = new System.Drawing.Size(160, 17);
            this.cbAutoSaveDataFiles.TabIndex = 2;
            this.cbAutoSaveDataFiles.Text = "Save each data report to a file";
            this.cbAutoSaveDataFiles.UseVisualStyleBackColor = true;
            // 
            // tabPage16
            // 
            this.tabPage16.Controls.Add(this.txtMonitor);
            this.tabPage16.Controls.Add(this.tableLayoutPanel1);
            this.tabPage16.Location = new System.Drawing.Point(4, 22);
            this.tabPage16.Name = "tabPage16";
            this.tabPage16.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage16.Size = new System.Drawing.Size(528, 540);
            this.tabPage16.TabIndex = 3;
            this.tabPage16.Text = "Monitor";
            this.tabPage16.UseVisualStyleBackColor = true;
            // 
            // txtMonitor
            // 
            this.txtMonitor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtMonitor.Font = new System.Drawing.Font("Courier New", 8.25F);
            this.txtMonitor.Multiline = true;
            this.txtMonitor.Name = "txtMonitor";
            this.txtMonitor.ReadOnly = true;
            this.txtMonitor.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtMonitor.TabIndex = 0;
            this.txtMonitor.WordWrap = false;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.btnSaveMonitorData, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnClearMonitor, 1, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(522, 32);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // btnSaveMonitorData
            // 
            this.btnSaveMonitorData.Name = "btnSaveMonitorData";
            this.btnSaveMonitorData.Size = new System.Drawing.Size(75, 23);
            this.btnSaveMonitorData.TabIndex = 0;
            this.btnSaveMonitorData.Text = "Save";
            this.btnSaveMonitorData.UseVisualStyleBackColor = true;
            this.btnSaveMonitorData.Click += new System.EventHandler(this.btnSaveMonitorData_Click);
            // 
            // btnClearMonitor
            // 
            this.btnClearMonitor.Name = "btnClearMonitor";
            this.btnClearMonitor.Size = new System.Drawing.Size(75, 23);
            this.btnClearMonitor.TabIndex = 1;
            this.btnClearMonitor.Text = "Clear";
            this.btnClearMonitor.UseVisualStyleBackColor = true;
            this.btnClearMonitor.Click += new System.EventHandler(this.btnClearMonitor_Click);
            // 
            // monitorContextMenu
            // 
            this.monitorContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addToMonitorToolStripMenuItem,
            this.removeFromMonitorToolStripMenuItem,
            this.toolStripMenuItem2,
            this.clearAllFromMonitorToolStripMenuItem});
            this.monitorContextMenu.Name = "monitorContextMenu";
            this.monitorContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.monitorContextMenu_Opening);
            // 
            // addToMonitorToolStripMenuItem
            // 
            this.addToMonitorToolStripMenuItem.Name = "addToMonitorToolStripMenuItem";
            this.addToMonitorToolStripMenuItem.Text = "Add to Monitor";
            this.addToMonitorToolStripMenuItem.Click += new System.EventHandler(this.addToMonitorToolStripMenuItem_Click);
            // 
            // removeFromMonitorToolStripMenuItem
            // 
            this.removeFromMonitorToolStripMenuItem.Name = "removeFromMonitorToolStripMenuItem";
            this.removeFromMonitorToolStripMenuItem.Text = "Remove from Monitor";
            this.removeFromMonitorToolStripMenuItem.Click += new System.EventHandler(this.removeFromMonitorToolStripMenuItem_Click);
            // 
            // clearAllFromMonitorToolStripMenuItem
            // 
            this.clearAllFromMonitorToolStripMenuItem.Name = "clearAllFromMonitorToolStripMenuItem";
            this.clearAllFromMonitorToolStripMenuItem.Text = "Clear All from Monitor";
            this.clearAllFromMonitorToolStripMenuItem.Click += new System.EventHandler(this.clearAllFromMonitorToolStripMenuItem_Click);
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.Filter = "MFire configuration (*.xml;*.txt)|*.xml;*.txt|All files (*.*)|*.*";
            this.openFileDialog1.Title = "Load Configuration";
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1000, 700);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.panel5);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.KeyPreview = true;
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "frmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "MFire";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Form1_FormClosed);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmMain_KeyDown);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.pnlEventParameters.ResumeLayout(false);
            this.pnlEventParameters.PerformLayout();
            this.tabPage4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgEventQueue)).EndInit();
            this.panel2.ResumeLayout(false);
            this.tabPage6.ResumeLayout(false);
            this.tabControl2.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.tabPage5.ResumeLayout(false);
            this.tabPage5.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.tabPage16.ResumeLayout(false);
            this.tabPage16.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.monitorContextMenu.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        // The grid's columns are fixed here: Mono regenerates automatic columns on every reset of
        // the bound table, which would show the EventObject column again.
        private System.Windows.Forms.DataGridViewTextBoxColumn EventObjectCol;
    }
}
