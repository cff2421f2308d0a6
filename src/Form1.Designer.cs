namespace SQLpermissions
{
   partial class Form1
   {
      private System.ComponentModel.IContainer components = null;

      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      private void InitializeComponent()
      {
         this.components = new System.ComponentModel.Container();
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
         ActiproSoftware.SyntaxEditor.Document document1 = new ActiproSoftware.SyntaxEditor.Document();
         ActiproSoftware.SyntaxEditor.VisualStudio2005SyntaxEditorRenderer visualStudio2005SyntaxEditorRenderer1 = new ActiproSoftware.SyntaxEditor.VisualStudio2005SyntaxEditorRenderer();
         this.superTabControl1 = new DevComponents.DotNetBar.SuperTabControl();
         this.superTabControlPanel4 = new DevComponents.DotNetBar.SuperTabControlPanel();
         this.MarketingBanner = new WebBrowser2();
         this.splitContainer1 = new System.Windows.Forms.SplitContainer();
         this.groupPanel3 = new DevComponents.DotNetBar.Controls.GroupPanel();
         this._ObjectPermissionsChkBx = new DevComponents.DotNetBar.Controls.CheckBoxX();
         this._EnableLoginChkBx = new DevComponents.DotNetBar.Controls.CheckBoxX();
         this.linkLabel2 = new System.Windows.Forms.LinkLabel();
         this._DatabaseAccessChkBx = new DevComponents.DotNetBar.Controls.CheckBoxX();
         this._PasswordConfirmTxBx = new DevComponents.DotNetBar.Controls.TextBoxX();
         this._ExecuteScriptBtn = new DevComponents.DotNetBar.ButtonX();
         this._KeepPasswordChkBx = new DevComponents.DotNetBar.Controls.CheckBoxX();
         this._PasswordTxBx = new DevComponents.DotNetBar.Controls.TextBoxX();
         this._SaveScriptBtn = new DevComponents.DotNetBar.ButtonX();
         this._CreateScriptBtn = new DevComponents.DotNetBar.ButtonX();
         this._SchemaOwnershipChkBx = new DevComponents.DotNetBar.Controls.CheckBoxX();
         this.groupPanel1 = new DevComponents.DotNetBar.Controls.GroupPanel();
         this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
         this._SourceServerCmBx = new DevComponents.DotNetBar.Controls.ComboBoxEx();
         this.SourceServerInfoBtn = new DevComponents.DotNetBar.ButtonX();
         this._SourcePrincipalTypeCmBx = new DevComponents.DotNetBar.Controls.ComboBoxEx();
         this.ServerLoginComboItem = new DevComponents.Editors.ComboItem();
         this._SourceDatabaseCmBx = new DevComponents.DotNetBar.Controls.ComboBoxEx();
         this._SourcePrincipalCmBx = new DevComponents.DotNetBar.Controls.ComboBoxEx();
         this.groupPanel2 = new DevComponents.DotNetBar.Controls.GroupPanel();
         this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
         this._TargetServerCmBx = new DevComponents.DotNetBar.Controls.ComboBoxEx();
         this.comboItem8 = new DevComponents.Editors.ComboItem();
         this.comboItem9 = new DevComponents.Editors.ComboItem();
         this.comboItem10 = new DevComponents.Editors.ComboItem();
         this.TargetServerInfoBtn = new DevComponents.DotNetBar.ButtonX();
         this._TargetDatabaseCmBx = new DevComponents.DotNetBar.Controls.ComboBoxEx();
         this._TargetPrincipalTxBx = new DevComponents.DotNetBar.Controls.TextBoxX();
         this.syntaxEditor1 = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
         this.superTabItem4 = new DevComponents.DotNetBar.SuperTabItem();
         this.superTabControlPanel3 = new DevComponents.DotNetBar.SuperTabControlPanel();
         this.MarketingPage3 = new WebBrowser2();
         this.superTabItem3 = new DevComponents.DotNetBar.SuperTabItem();
         this.superTabControlPanel2 = new DevComponents.DotNetBar.SuperTabControlPanel();
         this.MarketingPage2 = new WebBrowser2();
         this.superTabItem2 = new DevComponents.DotNetBar.SuperTabItem();
         this.superTabControlPanel1 = new DevComponents.DotNetBar.SuperTabControlPanel();
         this.MarketingPage1 = new WebBrowser2();
         this.superTabItem1 = new DevComponents.DotNetBar.SuperTabItem();
         this.labelItem1 = new DevComponents.DotNetBar.LabelItem();
         this.labelItem2 = new DevComponents.DotNetBar.LabelItem();
         this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
         this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
         ((System.ComponentModel.ISupportInitialize)(this.superTabControl1)).BeginInit();
         this.superTabControl1.SuspendLayout();
         this.superTabControlPanel4.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
         this.splitContainer1.Panel1.SuspendLayout();
         this.splitContainer1.Panel2.SuspendLayout();
         this.splitContainer1.SuspendLayout();
         this.groupPanel3.SuspendLayout();
         this.groupPanel1.SuspendLayout();
         this.flowLayoutPanel1.SuspendLayout();
         this.groupPanel2.SuspendLayout();
         this.flowLayoutPanel2.SuspendLayout();
         this.superTabControlPanel3.SuspendLayout();
         this.superTabControlPanel2.SuspendLayout();
         this.superTabControlPanel1.SuspendLayout();
         this.SuspendLayout();
         // 
         // superTabControl1
         // 
         this.superTabControl1.ControlBox.CloseBox.Name = "";
         this.superTabControl1.ControlBox.MenuBox.Name = "";
         this.superTabControl1.ControlBox.Name = "";
         this.superTabControl1.ControlBox.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.superTabControl1.ControlBox.MenuBox,
            this.superTabControl1.ControlBox.CloseBox});
         this.superTabControl1.ControlBox.Visible = false;
         this.superTabControl1.Controls.Add(this.superTabControlPanel4);
         this.superTabControl1.Controls.Add(this.superTabControlPanel3);
         this.superTabControl1.Controls.Add(this.superTabControlPanel2);
         this.superTabControl1.Controls.Add(this.superTabControlPanel1);
         this.superTabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
         this.superTabControl1.Location = new System.Drawing.Point(0, 0);
         this.superTabControl1.Name = "superTabControl1";
         this.superTabControl1.ReorderTabsEnabled = true;
         this.superTabControl1.SelectedTabFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
         this.superTabControl1.SelectedTabIndex = 0;
         this.superTabControl1.Size = new System.Drawing.Size(744, 601);
         this.superTabControl1.TabFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.superTabControl1.TabIndex = 0;
         this.superTabControl1.Tabs.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.superTabItem4,
            this.superTabItem1,
            this.superTabItem2,
            this.superTabItem3,
            this.labelItem1,
            this.labelItem2});
         this.superTabControl1.TabStyle = DevComponents.DotNetBar.eSuperTabStyle.OneNote2007;
         this.superTabControl1.Text = "superTabControl1";
         // 
         // superTabControlPanel4
         // 
         this.superTabControlPanel4.Controls.Add(this.MarketingBanner);
         this.superTabControlPanel4.Controls.Add(this.splitContainer1);
         this.superTabControlPanel4.Dock = System.Windows.Forms.DockStyle.Fill;
         this.superTabControlPanel4.Location = new System.Drawing.Point(0, 23);
         this.superTabControlPanel4.Name = "superTabControlPanel4";
         this.superTabControlPanel4.Size = new System.Drawing.Size(744, 578);
         this.superTabControlPanel4.TabIndex = 0;
         this.superTabControlPanel4.TabItem = this.superTabItem4;
         // 
         // MarketingBanner
         // 
         this.MarketingBanner.FallBackURL = null;
         this.MarketingBanner.ForceLocalNavigation = false;
         this.MarketingBanner.InitialURL = null;
         this.MarketingBanner.Location = new System.Drawing.Point(2, 476);
         this.MarketingBanner.MinimumSize = new System.Drawing.Size(20, 20);
         this.MarketingBanner.Name = "MarketingBanner";
         this.MarketingBanner.ScrollBarsEnabled = false;
         this.MarketingBanner.Size = new System.Drawing.Size(740, 100);
         this.MarketingBanner.TabIndex = 0;
         // 
         // splitContainer1
         // 
         this.splitContainer1.BackColor = System.Drawing.Color.Transparent;
         this.splitContainer1.IsSplitterFixed = true;
         this.splitContainer1.Location = new System.Drawing.Point(0, 0);
         this.splitContainer1.Name = "splitContainer1";
         this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
         // 
         // splitContainer1.Panel1
         // 
         this.splitContainer1.Panel1.BackColor = System.Drawing.Color.Transparent;
         this.splitContainer1.Panel1.Controls.Add(this.groupPanel3);
         this.splitContainer1.Panel1.Controls.Add(this.groupPanel1);
         this.splitContainer1.Panel1.Controls.Add(this.groupPanel2);
         // 
         // splitContainer1.Panel2
         // 
         this.splitContainer1.Panel2.Controls.Add(this.syntaxEditor1);
         this.splitContainer1.Size = new System.Drawing.Size(744, 475);
         this.splitContainer1.SplitterDistance = 176;
         this.splitContainer1.SplitterWidth = 1;
         this.splitContainer1.TabIndex = 0;
         this.splitContainer1.TabStop = false;
         // 
         // groupPanel3
         // 
         this.groupPanel3.CanvasColor = System.Drawing.SystemColors.Control;
         this.groupPanel3.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
         this.groupPanel3.Controls.Add(this._ObjectPermissionsChkBx);
         this.groupPanel3.Controls.Add(this._EnableLoginChkBx);
         this.groupPanel3.Controls.Add(this.linkLabel2);
         this.groupPanel3.Controls.Add(this._DatabaseAccessChkBx);
         this.groupPanel3.Controls.Add(this._PasswordConfirmTxBx);
         this.groupPanel3.Controls.Add(this._ExecuteScriptBtn);
         this.groupPanel3.Controls.Add(this._KeepPasswordChkBx);
         this.groupPanel3.Controls.Add(this._PasswordTxBx);
         this.groupPanel3.Controls.Add(this._SaveScriptBtn);
         this.groupPanel3.Controls.Add(this._CreateScriptBtn);
         this.groupPanel3.Controls.Add(this._SchemaOwnershipChkBx);
         this.groupPanel3.Location = new System.Drawing.Point(12, 91);
         this.groupPanel3.Name = "groupPanel3";
         this.groupPanel3.Size = new System.Drawing.Size(720, 85);
         this.groupPanel3.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
         this.groupPanel3.Style.BackColorGradientAngle = 90;
         this.groupPanel3.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
         this.groupPanel3.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
         this.groupPanel3.Style.BorderBottomWidth = 1;
         this.groupPanel3.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
         this.groupPanel3.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
         this.groupPanel3.Style.BorderLeftWidth = 1;
         this.groupPanel3.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
         this.groupPanel3.Style.BorderRightWidth = 1;
         this.groupPanel3.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
         this.groupPanel3.Style.BorderTopWidth = 1;
         this.groupPanel3.Style.Class = "";
         this.groupPanel3.Style.CornerDiameter = 4;
         this.groupPanel3.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
         this.groupPanel3.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
         this.groupPanel3.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
         this.groupPanel3.StyleMouseDown.Class = "";
         this.groupPanel3.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
         this.groupPanel3.StyleMouseOver.Class = "";
         this.groupPanel3.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
         this.groupPanel3.TabIndex = 28;
         this.groupPanel3.Text = "Options";
         // 
         // _ObjectPermissionsChkBx
         // 
         this._ObjectPermissionsChkBx.BackgroundStyle.Class = "";
         this._ObjectPermissionsChkBx.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
         this._ObjectPermissionsChkBx.Enabled = false;
         this._ObjectPermissionsChkBx.Location = new System.Drawing.Point(65, 16);
         this._ObjectPermissionsChkBx.Name = "_ObjectPermissionsChkBx";
         this._ObjectPermissionsChkBx.Size = new System.Drawing.Size(147, 23);
         this._ObjectPermissionsChkBx.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
         this._ObjectPermissionsChkBx.TabIndex = 80;
         this._ObjectPermissionsChkBx.Text = "Object-level permissions";
         // 
         // _EnableLoginChkBx
         // 
         this._EnableLoginChkBx.BackgroundStyle.Class = "";
         this._EnableLoginChkBx.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
         this._EnableLoginChkBx.Location = new System.Drawing.Point(421, -5);
         this._EnableLoginChkBx.Name = "_EnableLoginChkBx";
         this._EnableLoginChkBx.Size = new System.Drawing.Size(147, 23);
         this._EnableLoginChkBx.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
         this._EnableLoginChkBx.TabIndex = 130;
         this._EnableLoginChkBx.Text = "Enable new login (2005+)";
         // 
         // linkLabel2
         // 
         this.linkLabel2.AutoSize = true;
         this.linkLabel2.LinkArea = new System.Windows.Forms.LinkArea(8, 8);
         this.linkLabel2.Location = new System.Drawing.Point(70, -1);
         this.linkLabel2.Name = "linkLabel2";
         this.linkLabel2.Size = new System.Drawing.Size(129, 17);
         this.linkLabel2.TabIndex = 75;
         this.linkLabel2.TabStop = true;
         this.linkLabel2.Text = "Include database access";
         this.linkLabel2.UseCompatibleTextRendering = true;
         this.linkLabel2.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel2_LinkClicked);
         // 
         // _DatabaseAccessChkBx
         // 
         this._DatabaseAccessChkBx.BackgroundStyle.Class = "";
         this._DatabaseAccessChkBx.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
         this._DatabaseAccessChkBx.Location = new System.Drawing.Point(50, -5);
         this._DatabaseAccessChkBx.Name = "_DatabaseAccessChkBx";
         this._DatabaseAccessChkBx.Size = new System.Drawing.Size(21, 23);
         this._DatabaseAccessChkBx.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
         this._DatabaseAccessChkBx.TabIndex = 70;
         this._DatabaseAccessChkBx.CheckedChanged += new System.EventHandler(this._DatabaseAccessChkBx_CheckedChanged);
         // 
         // _PasswordConfirmTxBx
         // 
         this._PasswordConfirmTxBx.Border.Class = "TextBoxBorder";
         this._PasswordConfirmTxBx.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
         this._PasswordConfirmTxBx.Location = new System.Drawing.Point(249, 43);
         this._PasswordConfirmTxBx.Name = "_PasswordConfirmTxBx";
         this._PasswordConfirmTxBx.PasswordChar = '*';
         this._PasswordConfirmTxBx.Size = new System.Drawing.Size(154, 20);
         this._PasswordConfirmTxBx.TabIndex = 120;
         this._PasswordConfirmTxBx.WatermarkText = "Confirm password";
         // 
         // _ExecuteScriptBtn
         // 
         this._ExecuteScriptBtn.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
         this._ExecuteScriptBtn.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
         this._ExecuteScriptBtn.Location = new System.Drawing.Point(597, 26);
         this._ExecuteScriptBtn.Name = "_ExecuteScriptBtn";
         this._ExecuteScriptBtn.Size = new System.Drawing.Size(96, 35);
         this._ExecuteScriptBtn.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
         this._ExecuteScriptBtn.TabIndex = 160;
         this._ExecuteScriptBtn.Text = "Execute Script";
         this._ExecuteScriptBtn.Click += new System.EventHandler(this._ExecuteScriptBtn_Click);
         // 
         // _KeepPasswordChkBx
         // 
         this._KeepPasswordChkBx.BackgroundStyle.Class = "";
         this._KeepPasswordChkBx.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
         this._KeepPasswordChkBx.Location = new System.Drawing.Point(234, -5);
         this._KeepPasswordChkBx.Name = "_KeepPasswordChkBx";
         this._KeepPasswordChkBx.Size = new System.Drawing.Size(147, 23);
         this._KeepPasswordChkBx.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
         this._KeepPasswordChkBx.TabIndex = 100;
         this._KeepPasswordChkBx.Text = "Keep current password";
         this._KeepPasswordChkBx.CheckedChanged += new System.EventHandler(this._KeepPasswordChkBx_CheckedChanged);
         // 
         // _PasswordTxBx
         // 
         this._PasswordTxBx.Border.Class = "TextBoxBorder";
         this._PasswordTxBx.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
         this._PasswordTxBx.Location = new System.Drawing.Point(249, 19);
         this._PasswordTxBx.Name = "_PasswordTxBx";
         this._PasswordTxBx.PasswordChar = '*';
         this._PasswordTxBx.Size = new System.Drawing.Size(154, 20);
         this._PasswordTxBx.TabIndex = 110;
         this._PasswordTxBx.WatermarkText = "Specify new password";
         // 
         // _SaveScriptBtn
         // 
         this._SaveScriptBtn.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
         this._SaveScriptBtn.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
         this._SaveScriptBtn.Location = new System.Drawing.Point(516, 26);
         this._SaveScriptBtn.Name = "_SaveScriptBtn";
         this._SaveScriptBtn.Size = new System.Drawing.Size(75, 35);
         this._SaveScriptBtn.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
         this._SaveScriptBtn.TabIndex = 150;
         this._SaveScriptBtn.Text = "Save Script";
         this._SaveScriptBtn.Click += new System.EventHandler(this._SaveScriptBtn_Click);
         // 
         // _CreateScriptBtn
         // 
         this._CreateScriptBtn.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
         this._CreateScriptBtn.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
         this._CreateScriptBtn.Location = new System.Drawing.Point(421, 26);
         this._CreateScriptBtn.Name = "_CreateScriptBtn";
         this._CreateScriptBtn.Size = new System.Drawing.Size(89, 35);
         this._CreateScriptBtn.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
         this._CreateScriptBtn.TabIndex = 140;
         this._CreateScriptBtn.Text = "Create Script";
         this._CreateScriptBtn.Click += new System.EventHandler(this._CreateScriptBtn_Click);
         // 
         // _SchemaOwnershipChkBx
         // 
         this._SchemaOwnershipChkBx.BackgroundStyle.Class = "";
         this._SchemaOwnershipChkBx.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
         this._SchemaOwnershipChkBx.Enabled = false;
         this._SchemaOwnershipChkBx.Location = new System.Drawing.Point(65, 40);
         this._SchemaOwnershipChkBx.Name = "_SchemaOwnershipChkBx";
         this._SchemaOwnershipChkBx.Size = new System.Drawing.Size(160, 23);
         this._SchemaOwnershipChkBx.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
         this._SchemaOwnershipChkBx.TabIndex = 90;
         this._SchemaOwnershipChkBx.Text = "Schema ownership (2005+)";
         // 
         // groupPanel1
         // 
         this.groupPanel1.CanvasColor = System.Drawing.SystemColors.Control;
         this.groupPanel1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
         this.groupPanel1.Controls.Add(this.flowLayoutPanel1);
         this.groupPanel1.Location = new System.Drawing.Point(12, 1);
         this.groupPanel1.Name = "groupPanel1";
         this.groupPanel1.Size = new System.Drawing.Size(720, 42);
         this.groupPanel1.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
         this.groupPanel1.Style.BackColorGradientAngle = 90;
         this.groupPanel1.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
         this.groupPanel1.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
         this.groupPanel1.Style.BorderBottomWidth = 1;
         this.groupPanel1.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
         this.groupPanel1.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
         this.groupPanel1.Style.BorderLeftWidth = 1;
         this.groupPanel1.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
         this.groupPanel1.Style.BorderRightWidth = 1;
         this.groupPanel1.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
         this.groupPanel1.Style.BorderTopWidth = 1;
         this.groupPanel1.Style.Class = "";
         this.groupPanel1.Style.CornerDiameter = 4;
         this.groupPanel1.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
         this.groupPanel1.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
         this.groupPanel1.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
         this.groupPanel1.StyleMouseDown.Class = "";
         this.groupPanel1.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
         this.groupPanel1.StyleMouseOver.Class = "";
         this.groupPanel1.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
         this.groupPanel1.TabIndex = 26;
         this.groupPanel1.Text = "Source";
         // 
         // flowLayoutPanel1
         // 
         this.flowLayoutPanel1.Controls.Add(this._SourceServerCmBx);
         this.flowLayoutPanel1.Controls.Add(this.SourceServerInfoBtn);
         this.flowLayoutPanel1.Controls.Add(this._SourcePrincipalTypeCmBx);
         this.flowLayoutPanel1.Controls.Add(this._SourceDatabaseCmBx);
         this.flowLayoutPanel1.Controls.Add(this._SourcePrincipalCmBx);
         this.flowLayoutPanel1.Location = new System.Drawing.Point(50, -3);
         this.flowLayoutPanel1.Name = "flowLayoutPanel1";
         this.flowLayoutPanel1.Size = new System.Drawing.Size(654, 24);
         this.flowLayoutPanel1.TabIndex = 17;
         // 
         // _SourceServerCmBx
         // 
         this._SourceServerCmBx.DisplayMember = "ServerName";
         this._SourceServerCmBx.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
         this._SourceServerCmBx.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this._SourceServerCmBx.FormattingEnabled = true;
         this._SourceServerCmBx.ItemHeight = 14;
         this._SourceServerCmBx.Location = new System.Drawing.Point(3, 3);
         this._SourceServerCmBx.Name = "_SourceServerCmBx";
         this._SourceServerCmBx.Size = new System.Drawing.Size(150, 20);
         this._SourceServerCmBx.Sorted = true;
         this._SourceServerCmBx.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
         this._SourceServerCmBx.TabIndex = 1;
         this._SourceServerCmBx.WatermarkText = "Select a server";
         this._SourceServerCmBx.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.comboBoxWithToolTip_DrawItem);
         this._SourceServerCmBx.SelectionChangeCommitted += new System.EventHandler(this._SourceServerCmBx_SelectionChangeCommitted);
         this._SourceServerCmBx.DropDownClosed += new System.EventHandler(this.comboBoxWithToolTip_DropDownClosed);
         this._SourceServerCmBx.Click += new System.EventHandler(this._SourceServerCmBx_Click);
         // 
         // SourceServerInfoBtn
         // 
         this.SourceServerInfoBtn.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
         this.SourceServerInfoBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
         this.SourceServerInfoBtn.BackColor = System.Drawing.Color.White;
         this.SourceServerInfoBtn.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
         this.SourceServerInfoBtn.Image = ((System.Drawing.Image)(resources.GetObject("SourceServerInfoBtn.Image")));
         this.SourceServerInfoBtn.ImageFixedSize = new System.Drawing.Size(16, 16);
         this.SourceServerInfoBtn.Location = new System.Drawing.Point(159, 3);
         this.SourceServerInfoBtn.Name = "SourceServerInfoBtn";
         this.SourceServerInfoBtn.Size = new System.Drawing.Size(20, 20);
         this.SourceServerInfoBtn.TabIndex = 5;
         this.SourceServerInfoBtn.Tooltip = "Register a server";
         this.SourceServerInfoBtn.Click += new System.EventHandler(this.SourceServerInfoBtn_Click);
         // 
         // _SourcePrincipalTypeCmBx
         // 
         this._SourcePrincipalTypeCmBx.DisplayMember = "Text";
         this._SourcePrincipalTypeCmBx.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
         this._SourcePrincipalTypeCmBx.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this._SourcePrincipalTypeCmBx.FormattingEnabled = true;
         this._SourcePrincipalTypeCmBx.ItemHeight = 14;
         this._SourcePrincipalTypeCmBx.Items.AddRange(new object[] {
            this.ServerLoginComboItem});
         this._SourcePrincipalTypeCmBx.Location = new System.Drawing.Point(185, 3);
         this._SourcePrincipalTypeCmBx.Name = "_SourcePrincipalTypeCmBx";
         this._SourcePrincipalTypeCmBx.Size = new System.Drawing.Size(150, 20);
         this._SourcePrincipalTypeCmBx.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
         this._SourcePrincipalTypeCmBx.TabIndex = 10;
         this._SourcePrincipalTypeCmBx.WatermarkText = "Select principal type";
         this._SourcePrincipalTypeCmBx.SelectionChangeCommitted += new System.EventHandler(this._PrincipalTypeCmBx_SelectionChangeCommitted);
         // 
         // ServerLoginComboItem
         // 
         this.ServerLoginComboItem.Text = "Server login";
         // 
         // _SourceDatabaseCmBx
         // 
         this._SourceDatabaseCmBx.DisplayMember = "Text";
         this._SourceDatabaseCmBx.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
         this._SourceDatabaseCmBx.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this._SourceDatabaseCmBx.FormattingEnabled = true;
         this._SourceDatabaseCmBx.ItemHeight = 14;
         this._SourceDatabaseCmBx.Location = new System.Drawing.Point(341, 3);
         this._SourceDatabaseCmBx.Name = "_SourceDatabaseCmBx";
         this._SourceDatabaseCmBx.Size = new System.Drawing.Size(150, 20);
         this._SourceDatabaseCmBx.Sorted = true;
         this._SourceDatabaseCmBx.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
         this._SourceDatabaseCmBx.TabIndex = 20;
         this._SourceDatabaseCmBx.Visible = false;
         this._SourceDatabaseCmBx.WatermarkText = "Select a database";
         this._SourceDatabaseCmBx.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.comboBoxWithToolTip_DrawItem);
         this._SourceDatabaseCmBx.SelectionChangeCommitted += new System.EventHandler(this._SourceDatabaseCmBx_SelectionChangeCommitted);
         this._SourceDatabaseCmBx.DropDownClosed += new System.EventHandler(this.comboBoxWithToolTip_DropDownClosed);
         // 
         // _SourcePrincipalCmBx
         // 
         this._SourcePrincipalCmBx.DisplayMember = "Text";
         this._SourcePrincipalCmBx.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
         this._SourcePrincipalCmBx.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this._SourcePrincipalCmBx.FormattingEnabled = true;
         this._SourcePrincipalCmBx.ItemHeight = 14;
         this._SourcePrincipalCmBx.Location = new System.Drawing.Point(497, 3);
         this._SourcePrincipalCmBx.Name = "_SourcePrincipalCmBx";
         this._SourcePrincipalCmBx.Size = new System.Drawing.Size(150, 20);
         this._SourcePrincipalCmBx.Sorted = true;
         this._SourcePrincipalCmBx.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
         this._SourcePrincipalCmBx.TabIndex = 30;
         this._SourcePrincipalCmBx.WatermarkText = "Select a principal";
         this._SourcePrincipalCmBx.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.comboBoxWithToolTip_DrawItem);
         this._SourcePrincipalCmBx.DropDownClosed += new System.EventHandler(this.comboBoxWithToolTip_DropDownClosed);
         // 
         // groupPanel2
         // 
         this.groupPanel2.CanvasColor = System.Drawing.SystemColors.Control;
         this.groupPanel2.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
         this.groupPanel2.Controls.Add(this.flowLayoutPanel2);
         this.groupPanel2.Location = new System.Drawing.Point(12, 46);
         this.groupPanel2.Name = "groupPanel2";
         this.groupPanel2.Size = new System.Drawing.Size(720, 42);
         this.groupPanel2.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
         this.groupPanel2.Style.BackColorGradientAngle = 90;
         this.groupPanel2.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
         this.groupPanel2.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
         this.groupPanel2.Style.BorderBottomWidth = 1;
         this.groupPanel2.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
         this.groupPanel2.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
         this.groupPanel2.Style.BorderLeftWidth = 1;
         this.groupPanel2.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
         this.groupPanel2.Style.BorderRightWidth = 1;
         this.groupPanel2.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
         this.groupPanel2.Style.BorderTopWidth = 1;
         this.groupPanel2.Style.Class = "";
         this.groupPanel2.Style.CornerDiameter = 4;
         this.groupPanel2.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
         this.groupPanel2.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
         this.groupPanel2.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
         this.groupPanel2.StyleMouseDown.Class = "";
         this.groupPanel2.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
         this.groupPanel2.StyleMouseOver.Class = "";
         this.groupPanel2.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
         this.groupPanel2.TabIndex = 27;
         this.groupPanel2.Text = "Target";
         // 
         // flowLayoutPanel2
         // 
         this.flowLayoutPanel2.Controls.Add(this._TargetServerCmBx);
         this.flowLayoutPanel2.Controls.Add(this.TargetServerInfoBtn);
         this.flowLayoutPanel2.Controls.Add(this._TargetDatabaseCmBx);
         this.flowLayoutPanel2.Controls.Add(this._TargetPrincipalTxBx);
         this.flowLayoutPanel2.Location = new System.Drawing.Point(50, -3);
         this.flowLayoutPanel2.Name = "flowLayoutPanel2";
         this.flowLayoutPanel2.Size = new System.Drawing.Size(654, 24);
         this.flowLayoutPanel2.TabIndex = 19;
         // 
         // _TargetServerCmBx
         // 
         this._TargetServerCmBx.DisplayMember = "Text";
         this._TargetServerCmBx.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
         this._TargetServerCmBx.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this._TargetServerCmBx.FormattingEnabled = true;
         this._TargetServerCmBx.ItemHeight = 14;
         this._TargetServerCmBx.Items.AddRange(new object[] {
            this.comboItem8,
            this.comboItem9,
            this.comboItem10});
         this._TargetServerCmBx.Location = new System.Drawing.Point(3, 3);
         this._TargetServerCmBx.Name = "_TargetServerCmBx";
         this._TargetServerCmBx.Size = new System.Drawing.Size(150, 20);
         this._TargetServerCmBx.Sorted = true;
         this._TargetServerCmBx.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
         this._TargetServerCmBx.TabIndex = 40;
         this._TargetServerCmBx.WatermarkText = "Select a server";
         this._TargetServerCmBx.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.comboBoxWithToolTip_DrawItem);
         this._TargetServerCmBx.SelectionChangeCommitted += new System.EventHandler(this._TargetServerCmBx_SelectionChangeCommitted);
         this._TargetServerCmBx.DropDownClosed += new System.EventHandler(this.comboBoxWithToolTip_DropDownClosed);
         this._TargetServerCmBx.Click += new System.EventHandler(this._TargetServerCmBx_Click);
         // 
         // comboItem8
         // 
         this.comboItem8.Text = "DEVHOST";
         // 
         // comboItem9
         // 
         this.comboItem9.Text = "DEVHOST\\SQL2012";
         // 
         // comboItem10
         // 
         this.comboItem10.Text = "DEVHOST\\SQLEXPRESS";
         // 
         // TargetServerInfoBtn
         // 
         this.TargetServerInfoBtn.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
         this.TargetServerInfoBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
         this.TargetServerInfoBtn.BackColor = System.Drawing.Color.White;
         this.TargetServerInfoBtn.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
         this.TargetServerInfoBtn.Image = ((System.Drawing.Image)(resources.GetObject("TargetServerInfoBtn.Image")));
         this.TargetServerInfoBtn.ImageFixedSize = new System.Drawing.Size(16, 16);
         this.TargetServerInfoBtn.Location = new System.Drawing.Point(159, 3);
         this.TargetServerInfoBtn.Name = "TargetServerInfoBtn";
         this.TargetServerInfoBtn.Size = new System.Drawing.Size(20, 20);
         this.TargetServerInfoBtn.TabIndex = 45;
         this.TargetServerInfoBtn.Tooltip = "Register a server";
         this.TargetServerInfoBtn.Click += new System.EventHandler(this.TargetServerInfoBtn_Click);
         // 
         // _TargetDatabaseCmBx
         // 
         this._TargetDatabaseCmBx.DisplayMember = "Text";
         this._TargetDatabaseCmBx.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
         this._TargetDatabaseCmBx.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this._TargetDatabaseCmBx.FormattingEnabled = true;
         this._TargetDatabaseCmBx.ItemHeight = 14;
         this._TargetDatabaseCmBx.Location = new System.Drawing.Point(185, 3);
         this._TargetDatabaseCmBx.Name = "_TargetDatabaseCmBx";
         this._TargetDatabaseCmBx.Size = new System.Drawing.Size(190, 20);
         this._TargetDatabaseCmBx.Sorted = true;
         this._TargetDatabaseCmBx.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
         this._TargetDatabaseCmBx.TabIndex = 50;
         this._TargetDatabaseCmBx.WatermarkText = "Select default database (optional)";
         this._TargetDatabaseCmBx.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.comboBoxWithToolTip_DrawItem);
         this._TargetDatabaseCmBx.DropDownClosed += new System.EventHandler(this.comboBoxWithToolTip_DropDownClosed);
         // 
         // _TargetPrincipalTxBx
         // 
         this._TargetPrincipalTxBx.Border.Class = "TextBoxBorder";
         this._TargetPrincipalTxBx.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
         this._TargetPrincipalTxBx.Location = new System.Drawing.Point(381, 3);
         this._TargetPrincipalTxBx.Name = "_TargetPrincipalTxBx";
         this._TargetPrincipalTxBx.Size = new System.Drawing.Size(115, 20);
         this._TargetPrincipalTxBx.TabIndex = 60;
         this._TargetPrincipalTxBx.WatermarkText = "New principal name";
         // 
         // syntaxEditor1
         // 
         this.syntaxEditor1.Dock = System.Windows.Forms.DockStyle.Fill;
         this.syntaxEditor1.Document = document1;
         this.syntaxEditor1.Location = new System.Drawing.Point(0, 0);
         this.syntaxEditor1.Name = "syntaxEditor1";
         visualStudio2005SyntaxEditorRenderer1.ResetAllPropertiesOnSystemColorChange = false;
         this.syntaxEditor1.Renderer = visualStudio2005SyntaxEditorRenderer1;
         this.syntaxEditor1.Size = new System.Drawing.Size(744, 298);
         this.syntaxEditor1.TabIndex = 170;
         // 
         // superTabItem4
         // 
         this.superTabItem4.AttachedControl = this.superTabControlPanel4;
         this.superTabItem4.GlobalItem = false;
         this.superTabItem4.Name = "superTabItem4";
         this.superTabItem4.Text = "superTabItem4";
         // 
         // superTabControlPanel3
         // 
         this.superTabControlPanel3.Controls.Add(this.MarketingPage3);
         this.superTabControlPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
         this.superTabControlPanel3.Location = new System.Drawing.Point(0, 0);
         this.superTabControlPanel3.Name = "superTabControlPanel3";
         this.superTabControlPanel3.Size = new System.Drawing.Size(744, 601);
         this.superTabControlPanel3.TabIndex = 0;
         this.superTabControlPanel3.TabItem = this.superTabItem3;
         // 
         // MarketingPage3
         // 
         this.MarketingPage3.Dock = System.Windows.Forms.DockStyle.Fill;
         this.MarketingPage3.FallBackURL = null;
         this.MarketingPage3.ForceLocalNavigation = false;
         this.MarketingPage3.InitialURL = null;
         this.MarketingPage3.Location = new System.Drawing.Point(0, 0);
         this.MarketingPage3.MinimumSize = new System.Drawing.Size(20, 20);
         this.MarketingPage3.Name = "MarketingPage3";
         this.MarketingPage3.Size = new System.Drawing.Size(744, 601);
         this.MarketingPage3.TabIndex = 1;
         // 
         // superTabItem3
         // 
         this.superTabItem3.AttachedControl = this.superTabControlPanel3;
         this.superTabItem3.GlobalItem = false;
         this.superTabItem3.Name = "superTabItem3";
         this.superTabItem3.Text = "superTabItem3";
         // 
         // superTabControlPanel2
         // 
         this.superTabControlPanel2.Controls.Add(this.MarketingPage2);
         this.superTabControlPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
         this.superTabControlPanel2.Location = new System.Drawing.Point(0, 0);
         this.superTabControlPanel2.Name = "superTabControlPanel2";
         this.superTabControlPanel2.Size = new System.Drawing.Size(744, 601);
         this.superTabControlPanel2.TabIndex = 0;
         this.superTabControlPanel2.TabItem = this.superTabItem2;
         // 
         // MarketingPage2
         // 
         this.MarketingPage2.Dock = System.Windows.Forms.DockStyle.Fill;
         this.MarketingPage2.FallBackURL = null;
         this.MarketingPage2.ForceLocalNavigation = false;
         this.MarketingPage2.InitialURL = null;
         this.MarketingPage2.Location = new System.Drawing.Point(0, 0);
         this.MarketingPage2.MinimumSize = new System.Drawing.Size(20, 20);
         this.MarketingPage2.Name = "MarketingPage2";
         this.MarketingPage2.ScrollBarsEnabled = false;
         this.MarketingPage2.Size = new System.Drawing.Size(744, 601);
         this.MarketingPage2.TabIndex = 0;
         // 
         // superTabItem2
         // 
         this.superTabItem2.AttachedControl = this.superTabControlPanel2;
         this.superTabItem2.GlobalItem = false;
         this.superTabItem2.Name = "superTabItem2";
         this.superTabItem2.Text = "superTabItem2";
         // 
         // superTabControlPanel1
         // 
         this.superTabControlPanel1.Controls.Add(this.MarketingPage1);
         this.superTabControlPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
         this.superTabControlPanel1.Location = new System.Drawing.Point(0, 0);
         this.superTabControlPanel1.Name = "superTabControlPanel1";
         this.superTabControlPanel1.Size = new System.Drawing.Size(744, 601);
         this.superTabControlPanel1.TabIndex = 1;
         this.superTabControlPanel1.TabItem = this.superTabItem1;
         // 
         // MarketingPage1
         // 
         this.MarketingPage1.Dock = System.Windows.Forms.DockStyle.Fill;
         this.MarketingPage1.FallBackURL = null;
         this.MarketingPage1.ForceLocalNavigation = false;
         this.MarketingPage1.InitialURL = null;
         this.MarketingPage1.Location = new System.Drawing.Point(0, 0);
         this.MarketingPage1.MinimumSize = new System.Drawing.Size(20, 20);
         this.MarketingPage1.Name = "MarketingPage1";
         this.MarketingPage1.ScrollBarsEnabled = false;
         this.MarketingPage1.Size = new System.Drawing.Size(744, 601);
         this.MarketingPage1.TabIndex = 0;
         // 
         // superTabItem1
         // 
         this.superTabItem1.AttachedControl = this.superTabControlPanel1;
         this.superTabItem1.GlobalItem = false;
         this.superTabItem1.Name = "superTabItem1";
         this.superTabItem1.Text = "superTabItem1";
         // 
         // labelItem1
         // 
         this.labelItem1.Image = ((System.Drawing.Image)(resources.GetObject("labelItem1.Image")));
         this.labelItem1.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
         this.labelItem1.ItemAlignment = DevComponents.DotNetBar.eItemAlignment.Far;
         this.labelItem1.Name = "labelItem1";
         this.labelItem1.Width = 205;
         // 
         // labelItem2
         // 
         this.labelItem2.Image = global::SQLpermissions.Properties.Resources.help2;
         this.labelItem2.Name = "labelItem2";
         this.labelItem2.Click += new System.EventHandler(this.labelItem2_Click);
         // 
         // saveFileDialog1
         // 
         this.saveFileDialog1.DefaultExt = "sql";
         this.saveFileDialog1.Filter = "SQL files (*.sql)|*.sql|All files (*.*)|*.*";
         // 
         // Form1
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.ClientSize = new System.Drawing.Size(744, 601);
         this.Controls.Add(this.superTabControl1);
         this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
         this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
         this.MaximizeBox = false;
         this.Name = "Form1";
         this.Text = "{0}";
         this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Form1_HelpRequested);
         ((System.ComponentModel.ISupportInitialize)(this.superTabControl1)).EndInit();
         this.superTabControl1.ResumeLayout(false);
         this.superTabControlPanel4.ResumeLayout(false);
         this.splitContainer1.Panel1.ResumeLayout(false);
         this.splitContainer1.Panel2.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
         this.splitContainer1.ResumeLayout(false);
         this.groupPanel3.ResumeLayout(false);
         this.groupPanel3.PerformLayout();
         this.groupPanel1.ResumeLayout(false);
         this.flowLayoutPanel1.ResumeLayout(false);
         this.groupPanel2.ResumeLayout(false);
         this.flowLayoutPanel2.ResumeLayout(false);
         this.superTabControlPanel3.ResumeLayout(false);
         this.superTabControlPanel2.ResumeLayout(false);
         this.superTabControlPanel1.ResumeLayout(false);
         this.ResumeLayout(false);

      }

      private DevComponents.DotNetBar.SuperTabControl superTabControl1;
      private DevComponents.DotNetBar.SuperTabControlPanel superTabControlPanel1;
      private DevComponents.DotNetBar.SuperTabItem superTabItem1;
      private DevComponents.DotNetBar.SuperTabControlPanel superTabControlPanel4;
      private DevComponents.DotNetBar.SuperTabItem superTabItem4;
      private DevComponents.DotNetBar.SuperTabControlPanel superTabControlPanel2;
      private DevComponents.DotNetBar.SuperTabItem superTabItem2;
      private WebBrowser2 MarketingPage1;
      private WebBrowser2 MarketingPage2;
      private DevComponents.DotNetBar.LabelItem labelItem1;
      private DevComponents.DotNetBar.LabelItem labelItem2;
      private DevComponents.DotNetBar.SuperTabControlPanel superTabControlPanel3;
      private WebBrowser2 MarketingPage3;
      private DevComponents.DotNetBar.SuperTabItem superTabItem3;
      private WebBrowser2 MarketingBanner;
      private System.Windows.Forms.SplitContainer splitContainer1;
      private ActiproSoftware.SyntaxEditor.SyntaxEditor syntaxEditor1;
      private DevComponents.DotNetBar.Controls.GroupPanel groupPanel1;
      private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
      private DevComponents.DotNetBar.Controls.ComboBoxEx _SourceServerCmBx;
      private DevComponents.DotNetBar.ButtonX SourceServerInfoBtn;
      private DevComponents.DotNetBar.Controls.ComboBoxEx _SourcePrincipalTypeCmBx;
      private DevComponents.Editors.ComboItem ServerLoginComboItem;
      private DevComponents.DotNetBar.Controls.ComboBoxEx _SourceDatabaseCmBx;
      private DevComponents.DotNetBar.Controls.ComboBoxEx _SourcePrincipalCmBx;
      private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
      private DevComponents.DotNetBar.Controls.ComboBoxEx _TargetServerCmBx;
      private DevComponents.Editors.ComboItem comboItem8;
      private DevComponents.Editors.ComboItem comboItem9;
      private DevComponents.Editors.ComboItem comboItem10;
      private DevComponents.DotNetBar.ButtonX TargetServerInfoBtn;
      private DevComponents.DotNetBar.Controls.ComboBoxEx _TargetDatabaseCmBx;
      private DevComponents.DotNetBar.Controls.TextBoxX _TargetPrincipalTxBx;
      private DevComponents.DotNetBar.Controls.GroupPanel groupPanel2;
      private DevComponents.DotNetBar.Controls.GroupPanel groupPanel3;
      private DevComponents.DotNetBar.Controls.CheckBoxX _ObjectPermissionsChkBx;
      private DevComponents.DotNetBar.Controls.CheckBoxX _EnableLoginChkBx;
      private System.Windows.Forms.LinkLabel linkLabel2;
      private DevComponents.DotNetBar.Controls.CheckBoxX _DatabaseAccessChkBx;
      private DevComponents.DotNetBar.Controls.TextBoxX _PasswordConfirmTxBx;
      private DevComponents.DotNetBar.ButtonX _ExecuteScriptBtn;
      private DevComponents.DotNetBar.Controls.CheckBoxX _KeepPasswordChkBx;
      private DevComponents.DotNetBar.Controls.TextBoxX _PasswordTxBx;
      private DevComponents.DotNetBar.ButtonX _SaveScriptBtn;
      private DevComponents.DotNetBar.ButtonX _CreateScriptBtn;
      private DevComponents.DotNetBar.Controls.CheckBoxX _SchemaOwnershipChkBx;
      private System.Windows.Forms.SaveFileDialog saveFileDialog1;
      private System.Windows.Forms.ToolTip toolTip1;
   }
}
