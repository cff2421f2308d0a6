using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using ActiproSoftware.SyntaxEditor;
using BBS.TracerX;
using DevComponents.DotNetBar;
using DevComponents.Editors;

using Core = Melretro.SqlAdminToolset.Core;
using Clone = Melretro.SqlAdminToolset.UserClone;

namespace SQLpermissions
{
   public partial class Form1 : Form
   {
      const string SelectAServer = "Select a server";
      const string RegisterAServer = "Register a server";

      Logger Log;
      string SettingsPath;
      string ServersFile;

      List<ServerInfo> AllServers;

      /// <summary>
      /// Thread.Name can be assigned only once per thread, so this must run only once on the UI
      /// thread; a second call on the same thread throws.
      /// </summary>
      private static bool InitLogging()
      {
         Thread.CurrentThread.Name = "MainThread";

         Logger.Xml.Configure(new FileInfo("TracerX.xml"));

         // We log into a file, so we need to set the path.
         // Using %LOCALAPPDATA% allows tracerx to handle issues that might arise with spaces in the user's name. 
         Logger.FileLogging.Directory = String.Format(@"%LOCALAPPDATA%\Idera\{0}\", Core.ApplicationInfo.ApplicationName);

         // Turn logging ON per the xml file.
         return Logger.FileLogging.Open();
      }

      /// <summary>
      /// Assigning this property closes the previous connection, repopulates the source database
      /// list and clears the principal type and principal combos. Anything that depends on those
      /// combos must be restored after the assignment, not before.
      /// </summary>
      private SqlConnection SourceServer
      {
         get { return _sourceServer; }
         set
         {
            if (_sourceServer != null)
            {
               _sourceServer.Dispose();
            }
            _sourceServer = value;
            PopulateSourceDatabaseCmBx(_sourceServer);
            ResetSourcePrincipalTypeCmBx();
            ResetSourcePrincipalCmBx();
         }
      }
      private SqlConnection _sourceServer;

      /// <summary>
      /// Assigning this property closes the previous connection, repopulates the target
      /// default-database list and clears the new principal name. Switching target servers
      /// therefore discards a name the user already typed.
      /// </summary>
      private SqlConnection TargetServer
      {
         get { return _targetServer; }
         set
         {
            if (_targetServer != null)
            {
               _targetServer.Dispose();
            }
            _targetServer = value;
            PopulateTargetDatabaseCmBx(_targetServer);
            ResetTargetPrincipalTxBx();
         }
      }
      private SqlConnection _targetServer;


      /// <summary>
      /// This holds the databases picked in the access dialog. It stays unchanged when that dialog
      /// is cancelled, so an earlier choice survives.
      /// </summary>
      List<string> DatabaseAccessList = new List<string>();

      public Form1()
      {
         InitializeComponent();

         InitLogging();
         Log = Logger.GetLogger("Form1");

         using(Log.InfoCall("Form1 constructor"))
         {
            Text = String.Format("{0} {1} v{2}", Core.ApplicationInfo.CompanyName, Core.ApplicationInfo.ProductNameSQLpermissions,
                                   Core.ApplicationInfo.ProductVersion);
            superTabItem4.Text = Core.ApplicationInfo.ProductNameSQLpermissions;

            //init sync document
            var textStream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(Properties.Resources.ActiproSoftware_SQL));
            // The SQL language definition is loaded from an embedded resource before any script
            // text is placed in the editor, so generated scripts are highlighted.
            syntaxEditor1.Document.LoadLanguageFromXml(textStream, 0);

            SettingsPath = GetSettingsPath();

            // This depends on SettingsPath, so GetSettingsPath must run first.
            ServersFile = SettingsPath + @"\servers.xml";

            // This replaces the design-time placeholder items in both server combos with the
            // registered servers.
            LoadServers();

            //init web controls
            MarketingPage1.InitialURL = "http://www.vendor.example/UIFiles/sqlpermsextractor/TabPages/TabPage_SQLsecure.html";
            MarketingPage1.FallBackURL = System.Windows.Forms.Application.StartupPath + "\\StaticHTML\\TabPage_SQLsecure_static.png";
            MarketingPage1.Navigate(MarketingPage1.InitialURL);
            superTabItem1.Text = "Permissions Report";
            
            MarketingPage2.InitialURL = "http://www.vendor.example/UIFiles/sqlpermsextractor/TabPages/TabPage_SQLcompliancemanager.html";
            MarketingPage2.FallBackURL = System.Windows.Forms.Application.StartupPath + "\\StaticHTML\\TabPage_SQLcompman_static.png";
            MarketingPage2.Navigate(MarketingPage2.InitialURL);
            superTabItem2.Text = "Confirm DDL Changes";
            
            MarketingPage3.InitialURL = "http://www.vendor.example/UIFiles/sqlpermsextractor/freetools.htm";
            MarketingPage3.FallBackURL = System.Windows.Forms.Application.StartupPath + "\\StaticHTML\\TabPage_FreeTools_static.png";
            MarketingPage3.Navigate(MarketingPage3.InitialURL);
            superTabItem3.Text = "More Free Tools";

            MarketingBanner.InitialURL = "http://www.vendor.example/UIFiles/sqlpermsextractor/2ads-bottom/SQLpermissionsextractor_2ads_bottom.html";
            MarketingBanner.FallBackURL = System.Windows.Forms.Application.StartupPath + "\\StaticHTML\\SQLpermissionsextractor_UI_2ad_static.gif";
            MarketingBanner.Navigate(MarketingBanner.InitialURL);


         }
      }

      private string GetSettingsPath()
      {
         string path;
         using (Log.InfoCall("GetSettingsPath"))
         {
            path = Path.Combine(
                     Path.Combine(
                        System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData),
                        Core.ApplicationInfo.CompanyName
                     ), 
                     Core.ApplicationInfo.ApplicationName
                  );
         }

         return path;
      }

      private void LoadServers()
      {
         using (Log.InfoCall("LoadServers"))
         {
            AllServers = GetServerList();

            PopulateServerCombos(AllServers);
         }
      }

      /// <summary>
      /// This rebuilds both server combos from the given list and tries to keep the current
      /// selections. Each selection is captured as text before Items.Clear, because clearing drops
      /// the selected item. It is matched back by ServerName without regard to case. An empty list
      /// leaves nothing selected and changes the watermark to prompt for registration.
      /// </summary>
      private void PopulateServerCombos(List<ServerInfo> servers)
      {
         //remember the current sources
         //remember the current targets
         using (Log.InfoCall("PopulateServerCombos"))
         {
            string sourceServer = "";
            if(_SourceServerCmBx.SelectedItem != null)
            {
               sourceServer = _SourceServerCmBx.SelectedItem.ToString();
            }

            string targetServer = "";
            if(_TargetServerCmBx.SelectedItem != null)
            {
               targetServer = _TargetServerCmBx.SelectedItem.ToString();
            }

            // Both combos stay in update mode until every item has been added, so the sorted lists
            // repaint only once.
            _SourceServerCmBx.BeginUpdate();
            _SourceServerCmBx.Items.Clear();
            _TargetServerCmBx.BeginUpdate();
            _TargetServerCmBx.Items.Clear();
            if (servers.Count > 0)
            {
               _SourceServerCmBx.WatermarkText = SelectAServer;
               _TargetServerCmBx.WatermarkText = SelectAServer;
               foreach (ServerInfo server in servers)
               {
                  _SourceServerCmBx.Items.Add(server);
                  _TargetServerCmBx.Items.Add(server);

                  //try to restore the previously selected servers 
                  if (String.Compare(server.ServerName, sourceServer, true) == 0)
                  {
                     _SourceServerCmBx.SelectedItem = server;
                  }

                  if (String.Compare(server.ServerName, targetServer, true) == 0)
                  {
                     _TargetServerCmBx.SelectedItem = server;
                  }
               }
            }
            else
            {
               _SourceServerCmBx.WatermarkText = RegisterAServer;
               _TargetServerCmBx.WatermarkText = RegisterAServer;
            }

            _TargetServerCmBx.EndUpdate();
            _SourceServerCmBx.EndUpdate();
         }
      }

      /// <summary>
      /// This returns the registered servers from servers.xml. A missing file, an unreadable file
      /// or XML that does not deserialize all yield an empty list rather than an exception, so the
      /// UI can still start.
      /// </summary>
      private List<ServerInfo> GetServerList()
      {
         List<ServerInfo> retVal;
         using (Log.InfoCall("GetServerList"))
         {
            if (File.Exists(ServersFile))
            {
               try
               {
                  // Create the object that will be used to serialize the app settings
                  XmlSerializer serializer = new XmlSerializer(typeof(List<ServerInfo>));
                  using (FileStream reader = new FileStream(ServersFile, FileMode.Open))
                  {
                     // DTDs are prohibited and no resolver is set, so the file cannot pull in
                     // external entities while it is parsed.
                     XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                     using (XmlReader xmlReader = XmlReader.Create(reader, settings))
                     {
                        retVal = (List<ServerInfo>)serializer.Deserialize(xmlReader);
                     }
                     reader.Close();
                  }
               }
               catch (Exception exc)
               {
                  // The serializer will throw an exception if it is unable to parse the XML
                  // as a List<ServerInfo>, or any other problems using the streams.
                  Log.Error(exc);
                  retVal = new List<ServerInfo>();
               }
            }
            else
            {
               retVal = new List<ServerInfo>();
            }
         }

         return retVal;
      }

      /// <summary>
      /// This writes the registered servers to servers.xml, creating the settings folder first,
      /// so the next start lists them. A failure is only logged, so the UI carries on.
      /// </summary>
      private void SaveServerList()
      {
         using (Log.InfoCall("SaveServerList"))
         {
            try
            {
               Directory.CreateDirectory(SettingsPath);
               XmlSerializer serializer = new XmlSerializer(typeof(List<ServerInfo>));
               using (FileStream writer = new FileStream(ServersFile, FileMode.Create))
               {
                  serializer.Serialize(writer, AllServers);
               }
            }
            catch (Exception exc)
            {
               Log.Error(exc);
            }
         }
      }

      /// <summary>
      /// This opens the registration dialog seeded with the current selection. It returns the
      /// dialog's connection on OK and null on cancel. The combos are repopulated from AllServers
      /// in both cases so they match the list handed to the dialog.
      /// </summary>
      private SqlConnection GetNewServer(ServerInfo selectedServer)
      {
         SqlConnection retVal;
         using (Log.InfoCall("GetNewServer"))
         {
            ServerInfoFrm dialog = new ServerInfoFrm(AllServers, selectedServer);
            if (dialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
            {
               SaveServerList();

               //refresh the server collections
               PopulateServerCombos(AllServers);

               // This is set again after repopulating, because PopulateServerCombos uses the
               // register prompt when the list is empty.
               _SourceServerCmBx.WatermarkText = SelectAServer;
               _TargetServerCmBx.WatermarkText = SelectAServer;

               retVal = dialog.Server;
            }
            else
            {
               PopulateServerCombos(AllServers);
               retVal = null;
            }
         }
         return retVal;
      }

      /// <summary>
      /// This does nothing until a source connection exists. The database list always comes from
      /// the source server, not the target.
      /// </summary>
      private void GetDatabaseAccessList()
      {
         using (Log.InfoCall("GetDatabaseAccessList"))
         {
            if (SourceServer != null)
            {

               DatabaseAccessFrm dialog = new DatabaseAccessFrm(SQLhelper.GetDatabases(SourceServer));

               if (dialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
               {
                  DatabaseAccessList = dialog.SelectedDatabases;
               }
            }
         }
      }

      /// <summary>
      /// This reads the options straight from the controls without validating them, so call
      /// ValidateOptions first.
      /// </summary>
      private Clone.CloneOptions GetCloneOptions()
      {
         Clone.CloneOptions options = new Clone.CloneOptions();
         options.UserName = _TargetPrincipalTxBx.Text;
         // A null password tells the clone helper to keep the source password. An empty string is
         // passed as it is when the box is left blank.
         options.Password = (_KeepPasswordChkBx.Checked) ? null : _PasswordTxBx.Text;
         options.Version = Clone.UserCloneHelper.GetScriptVersion(this.TargetServer);

         if (_TargetDatabaseCmBx.SelectedItem != null)
         {
            options.DefaultDatabase = _TargetDatabaseCmBx.SelectedItem.ToString() ;
         }

         options.ApplyDatabasePermissions = _DatabaseAccessChkBx.Checked;
         // Databases are only copied when access is checked. Otherwise a list selected earlier is
         // ignored without any message.
         if (options.ApplyDatabasePermissions)
         {
            foreach (string db in DatabaseAccessList)
            {
               options.Databases.Add(db);
            }
         }

         options.ApplyObjectLevelPermissions = _ObjectPermissionsChkBx.Checked;
         options.EnableLogin = _EnableLoginChkBx.Checked;
         options.IncludeSchemaOwnership = _SchemaOwnershipChkBx.Checked;

         return options;
      }

      /// <summary>
      /// The checks run in a fixed order and stop at the first failure, so the user sees only one
      /// error message at a time.
      /// </summary>
      private bool ValidateOptions()
      {
         if (!ValidatePassword())
         {
            return false;
         }

         if (!ValidateSourcePrincipal())
         {
            return false;
         }

         if (!ValidateTargetServer())
         {
            return false;
         }

         if (!ValidateTargetPrincipal())
         {
            return false;
         }

         return true;
      }

      private bool ValidatePassword()
      {
         if (_KeepPasswordChkBx.Checked)
         {
            return true;
         }

         // This is an ordinal, case-sensitive comparison. Two empty boxes match and pass.
         if (String.Compare(_PasswordTxBx.Text, _PasswordConfirmTxBx.Text, false) == 0)
         {
            return true;
         }

         MessageBox.Show(this, "Password confirmation does not match new password.", "Failed to validate password", MessageBoxButtons.OK, MessageBoxIcon.Error);

         return false;
      }

      private bool ValidateSourcePrincipal()
      {
         if (_SourcePrincipalCmBx.SelectedItem == null)
         {
            MessageBox.Show(this, "Please select a security principal to be the source.", "Failed to validate source", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
         }

         return true;
      }

      private bool ValidateTargetPrincipal()
      {
         // A name made only of spaces passes this check.
         if (!String.IsNullOrEmpty(_TargetPrincipalTxBx.Text))
         {
            return true;
         }

         MessageBox.Show(this, "Please specify a name for the target principal.", "Failed to validate target", MessageBoxButtons.OK, MessageBoxIcon.Error);
         return false;
      }

      private bool ValidateTargetServer()
      {
         if (_TargetServerCmBx.SelectedItem == null)
         {
            MessageBox.Show(this, "Please specify a target server.", "Failed to validate target", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
         }

         return true;
      }

      /// <summary>
      /// Both branches currently offer only the server login item. The previous choice is restored
      /// only if that same item instance is still in the list.
      /// </summary>
      private void ResetSourcePrincipalTypeCmBx()
      {
         using (Log.InfoCall("ResetSourcePrincipalTypeCmBx"))
         {
            bool is2012 = SQLhelper.IsSQL2012(SourceServer);

            ComboItem selected = _SourcePrincipalTypeCmBx.SelectedItem as ComboItem;

            _SourcePrincipalTypeCmBx.BeginUpdate();
            _SourcePrincipalTypeCmBx.Items.Clear();

            if (is2012)
            {
               _SourcePrincipalTypeCmBx.Items.AddRange
               (
                  new object[]
                     {
                        ServerLoginComboItem
                     }
               );
            }
            else
            {
               _SourcePrincipalTypeCmBx.Items.AddRange
               (
                  new object[]
                     {
                        ServerLoginComboItem
                     }
               );
            }

            if (selected != null && _SourcePrincipalTypeCmBx.Items.Contains(selected))
            {
               _SourcePrincipalTypeCmBx.SelectedItem = selected;
            }

            _SourcePrincipalTypeCmBx.EndUpdate();
         }
      }

      private void ResetSourceDatabaseCmBx()
      {
         using (Log.InfoCall("ResetSourceDatabaseCmBx"))
         {
            _SourceDatabaseCmBx.BeginUpdate();

            _SourceDatabaseCmBx.Items.Clear();

            _SourceDatabaseCmBx.EndUpdate();
         }
      }

      private void ResetSourcePrincipalCmBx()
      {
         using (Log.InfoCall("ResetSourcePrincipalCmBx"))
         {
            _SourcePrincipalCmBx.BeginUpdate();

            _SourcePrincipalCmBx.Items.Clear();

            _SourcePrincipalCmBx.EndUpdate();
         }
      }

      private void ResetTargetDatabaseCmBx()
      {
         using (Log.InfoCall("ResetTargetDatabaseCmBx"))
         {
            _TargetDatabaseCmBx.BeginUpdate();

            _TargetDatabaseCmBx.Items.Clear();

            _TargetDatabaseCmBx.EndUpdate();
         }
      }

      //reset the target principal text box
      private void ResetTargetPrincipalTxBx()
      {
         using (Log.InfoCall("ResetTargetPrincipalTxBx"))
         {
            _TargetPrincipalTxBx.Clear();
         }
      }

      private void PopulateSourceDatabaseCmBx(SqlConnection conn)
      {
         using (Log.InfoCall("PopulateSourceDatabaseCmBx"))
         {
            if (SQLhelper.ConnectionReady(conn))
            {
               List<string> databases = SQLhelper.GetDatabases(conn);

               ResetSourceDatabaseCmBx();
               
               _SourceDatabaseCmBx.BeginUpdate();
               foreach (string db in databases)
               {
                  if (!String.IsNullOrEmpty(db))
                  {
                     _SourceDatabaseCmBx.Items.Add(db);
                  }
               }
               _SourceDatabaseCmBx.EndUpdate();

            }
         }
      }

      private void PopulateSourcePrincipalCmBx(List<string> principals)
      {
         using (Log.InfoCall("PopulateSourcePrincipalCmBx"))
         {
            _SourcePrincipalCmBx.BeginUpdate();
            _SourcePrincipalCmBx.Items.Clear();
            foreach (string principal in principals)
            {
               _SourcePrincipalCmBx.Items.Add(principal);
            }
            _SourcePrincipalCmBx.EndUpdate();
         }
      }

      private void PopulateTargetDatabaseCmBx(SqlConnection conn)
      {
         using (Log.InfoCall("PopulateTargetDatabaseCmBx"))
         {
            if (SQLhelper.ConnectionReady(conn))
            {
               List<string> databases = SQLhelper.GetDatabases(conn);

               ResetTargetDatabaseCmBx();

               _TargetDatabaseCmBx.BeginUpdate();
               foreach (string db in databases)
               {
                  if (!String.IsNullOrEmpty(db))
                  {
                     _TargetDatabaseCmBx.Items.Add(db);
                  }
               }
               _TargetDatabaseCmBx.EndUpdate();

            }
         }
      }

      private void PopulateSourcePrincipalsCmBx()
      {
         using (Log.InfoCall("PopulateSourcePrincipalsCmBx"))
         {
            // This is a reference comparison with the designer's item, which
            // ResetSourcePrincipalTypeCmBx re-adds as the same instance.
            if (_SourcePrincipalTypeCmBx.SelectedItem == ServerLoginComboItem)
            {
               PopulateSourcePrincipalCmBx(SQLhelper.GetLogins(SourceServer));
            }
         }
      }

      /// <summary>
      /// isDatabase is fixed at false, so the source database selection currently never affects
      /// readiness. Only a ready connection and a chosen principal type count.
      /// </summary>
      private bool ReadyToPopulateSourcePrincipals()
      {
         using (Log.InfoCall("ReadyToPopulateSourcePrincipals"))
         {
            bool sourceConnectionReady = SQLhelper.ConnectionReady(SourceServer);
            bool principalSelected = _SourcePrincipalTypeCmBx.SelectedIndex > -1;
            bool isDatabase = false;
            bool databaseSelected = _SourceDatabaseCmBx.SelectedIndex > -1;
            return isDatabase ? ((sourceConnectionReady && principalSelected) && databaseSelected)
                              : (sourceConnectionReady && principalSelected);
         }
      }

      private void labelItem2_Click(object sender, EventArgs e)
      {
         Process.Start("http://sqlpermissionsextractor.feedback.example/");
      }

      private void Form1_HelpRequested(object sender, HelpEventArgs hlpevent)
      {
         labelItem2_Click(sender, hlpevent);
      }

      //Populate the source server combo box - either get a registered server or register a new server
      private void SourceServerInfoBtn_Click(object sender, EventArgs e)
      {
         using (Log.InfoCall("SourceServerInfoBtn_Click"))
         {
            ServerInfo selected = _SourceServerCmBx.SelectedItem as ServerInfo;
            // The selected item may be null. The dialog then opens with no server preselected.
            SqlConnection conn = GetNewServer(selected);
            if (conn != null)
            {
               // conn is the new registered SqlConnection that UI is built to use.
               SourceServer = conn;
               // The new connection is matched back to a combo entry by DataSource without regard
               // to case. If no entry matches, the combo keeps its old selection even though
               // SourceServer changed.
               foreach (ServerInfo reg in _SourceServerCmBx.Items)
               {
                  if (String.Compare(reg.ServerName, SourceServer.DataSource, true) == 0)
                  {
                     _SourceServerCmBx.SelectedItem = reg;
                  }
               }
            }
         }
      }

      //Populate the target server combo box - either get a registered server or register a new server
      private void TargetServerInfoBtn_Click(object sender, EventArgs e)
      {
         using (Log.InfoCall("TargetServerInfoBtn_Click"))
         {
            ServerInfo selected = _TargetServerCmBx.SelectedItem as ServerInfo;
            SqlConnection conn = GetNewServer(selected);
            if (conn != null)
            {
               // conn is the new registered SqlConnection that UI is built to use.
               TargetServer = conn;
               foreach (ServerInfo reg in _TargetServerCmBx.Items)
               {
                  if (String.Compare(reg.ServerName, TargetServer.DataSource, true) == 0)
                  {
                     _TargetServerCmBx.SelectedItem = reg;
                  }
               }
            }
         }
      }

      //when they click on the combo for the first time, if there are no servers registered then register new server
      private void _SourceServerCmBx_Click(object sender, EventArgs e)
      {
         using (Log.InfoCall("_SourceServerCmBx_Click"))
         {
            if (_SourceServerCmBx.Items.Count < 1)
            {
               // null arguments are safe here because the handler does not read them.
               SourceServerInfoBtn_Click(null, null);
            }
         }
      }

      //when they click on the combo for the first time, if there are no servers registered then register new server
      private void _TargetServerCmBx_Click(object sender, EventArgs e)
      {
         using (Log.InfoCall("_TargetServerCmBx_Click"))
         {
            if (_TargetServerCmBx.Items.Count < 1)
            {
               TargetServerInfoBtn_Click(null, null);
            }
         }
      }

      //re-use the connection if possible, otherwise establish a new connection
      private void _SourceServerCmBx_SelectionChangeCommitted(object sender, EventArgs e)
      {
         using (Log.InfoCall("_SourceServerCmBx_SelectionChangeCommitted"))
         {
            ServerInfo source = _SourceServerCmBx.SelectedItem as ServerInfo;
            if (source != null)
            {
               if (SourceServer != null)
               {
                  if (String.Compare(source.ServerName, SourceServer.DataSource, true) != 0)
                  {
                     SourceServer = SQLhelper.GetConnection(source);
                  }
               }
               else
               {
                  SourceServer = SQLhelper.GetConnection(source);
               }
            }

            // If the connection is not usable, the registration dialog opens so the user can
            // correct the details.
            if (!SQLhelper.ConnectionReady(SourceServer))
            {
               SourceServerInfoBtn_Click(null, null);
            }

            ResetSourcePrincipalCmBx();
            if (ReadyToPopulateSourcePrincipals())
            {
               PopulateSourcePrincipalsCmBx();
            }

            // Unchecking this fires _DatabaseAccessChkBx_CheckedChanged, which also clears the
            // object permission and schema options. Those choices belonged to the previous
            // server's databases.
            _DatabaseAccessChkBx.Checked = false;
         }
      }

      //re-use the connection if possible, otherwise establish a new connection
      private void _TargetServerCmBx_SelectionChangeCommitted(object sender, EventArgs e)
      {
         using (Log.InfoCall("_TargetServerCmBx_SelectionChangeCommitted"))
         {
            ServerInfo target = _TargetServerCmBx.SelectedItem as ServerInfo;
            if (target != null)
            {
               if (TargetServer != null)
               {
                  if (String.Compare(target.ServerName, TargetServer.DataSource, true) != 0)
                  {
                     TargetServer = SQLhelper.GetConnection(target);
                  }
               }
               else
               {
                  TargetServer = SQLhelper.GetConnection(target);
               }
            }

            // If the connection is not usable, the registration dialog opens. Unlike the source
            // handler, nothing else is reset here.
            if (!SQLhelper.ConnectionReady(TargetServer))
            {
               TargetServerInfoBtn_Click(null, null);
            }
         }
      }

      //when the source server login type changes we've got to handle the following scenarios
      //issues was - when they selected a database and a principal and then changed the type to server login
      //the database and principal remained visible. We need to hide database and remove any principals referenced as databases
      //selecting a source database keeps logins in the combo - but not any other principals. They've got to re-select server login. Not great usability, but meh.
      private void _PrincipalTypeCmBx_SelectionChangeCommitted(object sender, EventArgs e)
      {
         using (Log.InfoCall("_PrincipalTypeCmBx_SelectionChangeCommitted"))
         {
            //hide our db combo if needed
            _SourceDatabaseCmBx.Visible = false;

            ResetSourcePrincipalCmBx();

            if (ReadyToPopulateSourcePrincipals())
            {
               PopulateSourcePrincipalsCmBx();
            }
         }
      }

      private void _SourceDatabaseCmBx_SelectionChangeCommitted(object sender, EventArgs e)
      {
         using (Log.InfoCall("_SourceDatabaseCmBx_SelectionChangeCommitted"))
         {
            ResetSourcePrincipalCmBx();
            if (ReadyToPopulateSourcePrincipals())
            {
               PopulateSourcePrincipalsCmBx();
            }
         }
      }

      private void linkLabel2_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
      {
         using (Log.InfoCall("linkLabel2_LinkClicked"))
         {
            GetDatabaseAccessList();
         }
      }

      //create the script by calling a support library
      private void _CreateScriptBtn_Click(object sender, EventArgs e)
      {
         if (ValidateOptions())
         {
            // The script is built from the source server by name with the credentials it was
            // registered with, not from the open SqlConnection. The principal's SelectedItem is
            // non-null here because ValidateOptions checked it, and the principals were listed
            // from the selected source server.
            try
            {
               ServerInfo source = (ServerInfo)_SourceServerCmBx.SelectedItem;
               Core.SQLCredentials credentials = new Core.SQLCredentials(source.AuthenticationType == AuthenticationTypeEnum.SQLServerAuthentication, source.UserName, source.Password);
               Core.ServerInformation server = new Core.ServerInformation(SourceServer.DataSource, credentials);
               BackgroundWorker worker = new BackgroundWorker();
               worker.WorkerReportsProgress = true;
               Clone.CloneResults result = Clone.UserCloneHelper.GetCloneScript(server, _SourcePrincipalCmBx.SelectedItem.ToString(), GetCloneOptions(), worker);

               //populate the syntax editor with the sql...
               syntaxEditor1.Document.Text = result.Script; 
            }
            catch (Exception ex)
            {
               Log.Error(ex);
               string message = String.Format("An error occurred when creating script: {0}{0}{1}", Environment.NewLine, ex.Message);
               MessageBox.Show(this, message,
                               "Failed to create script", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
         }
      }

      /// <summary>
      /// The dependent options are cleared on every toggle, not only when unchecking. Checking the
      /// box also opens the database picker right away.
      /// </summary>
      private void _DatabaseAccessChkBx_CheckedChanged(object sender, EventArgs e)
      {
         _ObjectPermissionsChkBx.Enabled = _DatabaseAccessChkBx.Checked;
         _ObjectPermissionsChkBx.Checked = false;
         _SchemaOwnershipChkBx.Enabled = _DatabaseAccessChkBx.Checked;
         _SchemaOwnershipChkBx.Checked = false;
         if (_DatabaseAccessChkBx.Checked)
         {
            linkLabel2_LinkClicked(null, null);
         }
      }

      private void _SaveScriptBtn_Click(object sender, EventArgs e)
      {
         if (saveFileDialog1.ShowDialog(this) == DialogResult.OK)
         {
            try
            {
               // The file is written with the default UTF-8 encoding and replaces any existing
               // file.
               File.WriteAllText(saveFileDialog1.FileName, syntaxEditor1.Document.Text);
            }
            catch (Exception ex)
            {
               Log.Error(ex);
               string message = String.Format("An error occurred when saving script to file: {0}{0}{1}", Environment.NewLine, ex.Message);
               MessageBox.Show(this, message,
                               "Failed to save script", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

         }
      }

      /// <summary>
      /// The whole editor text, including any manual edits, is sent as one command to the target
      /// connection. Empty text does nothing. Any error is logged and shown, and the form stays
      /// usable.
      /// </summary>
      private void _ExecuteScriptBtn_Click(object sender, EventArgs e)
      {
         //see if there's something to execute first...
         if (!String.IsNullOrEmpty(syntaxEditor1.Document.Text))
         {
            try
            {
               using (SqlCommand cmd = new SqlCommand(syntaxEditor1.Document.Text, this.TargetServer)) 
               {
                  cmd.ExecuteNonQuery();
                  MessageBox.Show(this, "Script execution completed successfully",
                                  "Execution complete", MessageBoxButtons.OK, MessageBoxIcon.Information);
               }
            }
            catch (Exception ex)
            {
               Log.Error(ex);
               string message = String.Format("An error occurred when executing script: {0}{0}{1}", Environment.NewLine, ex.Message);
               MessageBox.Show(this, message,
                               "Failed to execute script", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

         }
      }

      private void _KeepPasswordChkBx_CheckedChanged(object sender, EventArgs e)
      {
         _PasswordTxBx.Enabled = !_KeepPasswordChkBx.Checked;
         _PasswordConfirmTxBx.Enabled = !_KeepPasswordChkBx.Checked;
      }

      /// <summary>
      /// This hides the tooltip that comboBoxWithToolTip_DrawItem shows, so it does not stay on
      /// screen after the list closes.
      /// </summary>
      private void comboBoxWithToolTip_DropDownClosed(object sender, EventArgs e)
      {
         ComboBox cmBx = sender as ComboBox;
         if (cmBx == null)
         {
            return;
         }

         toolTip1.Hide(cmBx);
      }

      /// <summary>
      /// Fires when a combobox needs to draw an item.
      /// Uses Graphics.DrawString() to draw the item if required.
      /// Also shows a tool tip with full item text if required.
      /// </summary>
      /// <param name="sender">The combobox that fired the event.</param>
      /// <param name="e">The parameters describing the item to draw.</param>
      private void comboBoxWithToolTip_DrawItem(object sender, DrawItemEventArgs e)
      {
         // Get the combobox that fired the event.
         ComboBox comboBox = sender as ComboBox;

         // Only continue if this is a valid item.
         if (e.Index < 0)
         {
            // Index -1 is passed when an empty combo draws its edit area. Reading Items with it
            // would throw.
            return;
         }

         // It should have not been null but check anyway
         if (comboBox == null)
         {
            return;
         }

         // Always draw the item...
         // Get the text for the item.
         string itemText = comboBox.GetItemText(comboBox.Items[e.Index]);
         // Draw the background with the correct colors for selection etc.
         e.DrawBackground();
         // Create a brush appropriate for drawing the text.
         using (SolidBrush brush = new SolidBrush(e.ForeColor))
         {
            // Draw a string representing the item at the correct location 
            // within the bounds of the item.
            e.Graphics.DrawString(itemText, e.Font, brush, e.Bounds);
         }

         // Only show the tooltip if the selected index is the item we are drawing and
         // the combo is dropped down
         if ((e.State & DrawItemState.Selected) == DrawItemState.Selected && 
             comboBox.DroppedDown && 
             (e.State & DrawItemState.ComboBoxEdit) != DrawItemState.ComboBoxEdit)
         {
            // Show the tooltip now
            toolTip1.Show(itemText, comboBox, e.Bounds.Right, e.Bounds.Bottom);
         }

         // Draw the focus rectangle.  Call this after the toolTip is shown to prevent border around combobox
         e.DrawFocusRectangle();
      }
   }
}
