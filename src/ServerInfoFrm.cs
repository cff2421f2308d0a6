/*
 * Collects a server's name and sign-in details, optionally prefilled from an existing entry. On OK
 * it keeps them only after a connection test succeeds, writes the entry straight into the caller's
 * list and exposes the tested connection through Server. The combo's index doubles as the
 * AuthenticationTypeEnum value, so the order of items added in InitializeComponent must match the
 * enum's order.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace SQLpermissions
{
   /// <summary>
   /// Registers a server: OK connects with the details given and, when that works, adds the
   /// server to the list handed in, or replaces the entry of the same name (any case). A failed
   /// connection or an empty name is said in a message and the dialog stays open.
   /// </summary>
   public class ServerInfoFrm : Form
   {
      const string WindowsAuthentication = "Windows Authentication";
      const string SQLServerAuthentication = "SQL Server Authentication";

      List<ServerInfo> Servers;
      TextBox _ServerNameTxBx = new TextBox();
      ComboBox _AuthenticationCmBx = new ComboBox();
      TextBox _UserNameTxBx = new TextBox();
      TextBox _PasswordTxBx = new TextBox();
      Button _OkBtn = new Button();
      Button _CancelBtn = new Button();

      public SqlConnection Server { get; private set; }

      public ServerInfoFrm(List<ServerInfo> servers, ServerInfo selectedServer)
      {
         Servers = servers;
         InitializeComponent();

         // InitializeComponent has already wired SelectedIndexChanged, so setting index 0 here
         // disables the user-name and password boxes for Windows authentication. A prefilled
         // server then overrides the choice.
         _AuthenticationCmBx.SelectedIndex = 0;
         if (selectedServer != null)
         {
            _ServerNameTxBx.Text = selectedServer.ServerName;
            _AuthenticationCmBx.SelectedIndex = (int)selectedServer.AuthenticationType;
            _UserNameTxBx.Text = selectedServer.UserName;
            _PasswordTxBx.Text = selectedServer.Password;
         }
      }

      private void InitializeComponent()
      {
         Text = "Register a server";
         FormBorderStyle = FormBorderStyle.FixedDialog;
         MaximizeBox = false;
         MinimizeBox = false;
         StartPosition = FormStartPosition.CenterParent;
         ClientSize = new System.Drawing.Size(330, 150);

         string[] labels = { "Server name", "Authentication", "User name", "Password" };
         Control[] fields = { _ServerNameTxBx, _AuthenticationCmBx, _UserNameTxBx, _PasswordTxBx };
         for (int i = 0; i < labels.Length; i++)
         {
            Controls.Add(new Label { Text = labels[i], Location = new System.Drawing.Point(10, 13 + i * 27), AutoSize = true });
            fields[i].Location = new System.Drawing.Point(110, 10 + i * 27);
            fields[i].Width = 210;
            Controls.Add(fields[i]);
         }
         _AuthenticationCmBx.DropDownStyle = ComboBoxStyle.DropDownList;
         _AuthenticationCmBx.Items.AddRange(new object[] { WindowsAuthentication, SQLServerAuthentication });
         _AuthenticationCmBx.SelectedIndexChanged += new EventHandler(_AuthenticationCmBx_SelectedIndexChanged);
         _PasswordTxBx.PasswordChar = '*';

         _OkBtn.Text = "OK";
         _OkBtn.Location = new System.Drawing.Point(164, 118);
         _OkBtn.Click += new EventHandler(_OkBtn_Click);
         _CancelBtn.Text = "Cancel";
         _CancelBtn.Location = new System.Drawing.Point(245, 118);
         _CancelBtn.DialogResult = DialogResult.Cancel;
         Controls.Add(_OkBtn);
         Controls.Add(_CancelBtn);
         AcceptButton = _OkBtn;
         CancelButton = _CancelBtn;
      }

      private void _AuthenticationCmBx_SelectedIndexChanged(object sender, EventArgs e)
      {
         bool sqlAuthentication = _AuthenticationCmBx.SelectedIndex == (int)AuthenticationTypeEnum.SQLServerAuthentication;
         _UserNameTxBx.Enabled = sqlAuthentication;
         _PasswordTxBx.Enabled = sqlAuthentication;
      }

      private void _OkBtn_Click(object sender, EventArgs e)
      {
         ServerInfo info = new ServerInfo();
         info.ServerName = _ServerNameTxBx.Text.Trim();
         // The cast relies on the combo items being added in enum order: Windows first, SQL Server
         // second.
         info.AuthenticationType = (AuthenticationTypeEnum)_AuthenticationCmBx.SelectedIndex;
         // With Windows authentication, UserName and Password stay null, so leftover text in the
         // disabled boxes is not stored.
         if (info.AuthenticationType == AuthenticationTypeEnum.SQLServerAuthentication)
         {
            info.UserName = _UserNameTxBx.Text;
            info.Password = _PasswordTxBx.Text;
         }

         if (String.IsNullOrEmpty(info.ServerName))
         {
            MessageBox.Show(this, "Please specify a server name.", "Failed to register server", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
         }

         SqlConnection conn = SQLhelper.GetConnection(info);
         Exception error;
         if (!SQLhelper.ConnectionReady(conn, out error))
         {
            string message = String.Format("Could not connect to {0}: {1}{1}{2}", info.ServerName, Environment.NewLine, error.Message);
            MessageBox.Show(this, message, "Failed to register server", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
         }

         Servers.RemoveAll(s => String.Compare(s.ServerName, info.ServerName, true) == 0);
         Servers.Add(info);
         Server = conn;
         // _OkBtn has no DialogResult of its own, so only this assignment closes the dialog on OK.
         DialogResult = DialogResult.OK;
      }
   }
}
