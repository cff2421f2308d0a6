/*
 * Drives Form1 end to end as a user would, reaching its private controls by reflection. Each test
 * first seeds a fresh data folder with Ui.NewDataFolder, optionally with registered servers. It
 * then runs the form on its own thread with Ui.Run, and sets combos, text boxes and check boxes or
 * clicks buttons. Modal windows that open along the way are answered by a Dialogs scope, which
 * must be created before the click that opens them, since its timer only polls while it lives.
 * Register, Prepare and SaveAs fill the registration dialog, the clone inputs and the save dialog.
 * Editor reads the generated script back for the assertions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using Xunit;
using Core = Melretro.SqlAdminToolset.Core;

namespace SQLpermissions.Tests
{
    /// <summary>
    /// What the program does, through Form1 as a user drives it.
    /// </summary>
    public class ProgramTests
    {
        /// <summary>
        /// Shorthand for Ui.Get, so tests can name a designer field of the form or of a dialog and
        /// get it typed.
        /// </summary>
        static T Get<T>(object owner, string field)
        {
            return Ui.Get<T>(owner, field);
        }

        /// <summary>
        /// Fills a server registration dialog from a ServerInfo and presses OK. The authentication
        /// combo is set by the enum's numeric value, so this relies on the combo listing its items
        /// in the same order as AuthenticationTypeEnum.
        /// </summary>
        static void Register(Form dialog, ServerInfo server)
        {
            Get<TextBox>(dialog, "_ServerNameTxBx").Text = server.ServerName;
            Get<ComboBox>(dialog, "_AuthenticationCmBx").SelectedIndex = (int)server.AuthenticationType;
            Get<TextBox>(dialog, "_UserNameTxBx").Text = server.UserName;
            Get<TextBox>(dialog, "_PasswordTxBx").Text = server.Password;
            // When validation fails the dialog stays open after OK, so the same dialog can be
            // filled and submitted again, as RegistrationSaysWhatFailedAndStaysOpen does twice.
            Get<Button>(dialog, "_OkBtn").PerformClick();
        }

        /// <summary>
        /// Builds a Dialogs answer that asserts the window's description (type name, caption and
        /// string fields) contains the text, then closes the window. A failing assertion is caught
        /// by Dialogs, which closes the window and rethrows when the scope ends.
        /// </summary>
        static Action<Form> Message(string text)
        {
            return dialog =>
            {
                Assert.Contains(text, Dialogs.Describe(dialog));
                dialog.Close();
            };
        }

        /// <summary>
        /// Picks the servers and the principal, names the new login and gives its password.
        /// </summary>
        static void Prepare(Form1 form, string source, string target, string principal, string name)
        {
            // The picks commit each selection, and the server pick is what fills the principal
            // type combo, so these steps must stay in this order before the principal is chosen.
            Ui.Pick(Get<ComboBoxEx>(form, "_SourceServerCmBx"), s => s.ToString() == source);
            Ui.Pick(Get<ComboBoxEx>(form, "_SourcePrincipalTypeCmBx"), t => t.ToString() == "Server login");
            Get<ComboBoxEx>(form, "_SourcePrincipalCmBx").SelectedItem = principal;
            Ui.Pick(Get<ComboBoxEx>(form, "_TargetServerCmBx"), s => s.ToString() == target);
            Get<TextBoxX>(form, "_TargetPrincipalTxBx").Text = name;
            // Password and confirmation must match, or Create stops at the confirmation check.
            // Later tests look for this literal in the script and log in with it.
            Get<TextBoxX>(form, "_PasswordTxBx").Text = "New-Pass-1";
            Get<TextBoxX>(form, "_PasswordConfirmTxBx").Text = "New-Pass-1";
        }

        /// <summary>
        /// Types the file name in the save dialog and clicks Save.
        /// </summary>
        static void SaveAs(Form dialog, string file)
        {
            // The save dialog's file name box is taken as the only control of exactly type
            // ComboBox with an editable DropDown style; the exact type test leaves out subclasses.
            // Single throws if the dialog has none or more than one such box, or more than one
            // "Save" button.
            Control[] controls = dialog.Controls.Cast<Control>().ToArray();
            controls.OfType<ComboBox>().Single(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
            controls.OfType<Button>().Single(b => b.Text == "Save").PerformClick();
        }

        static string Editor(Form1 form)
        {
            // Reads the script from the editor's document; it stays empty when Create refused to
            // write one.
            return Get<ActiproSoftware.SyntaxEditor.SyntaxEditor>(form, "syntaxEditor1").Document.Text;
        }

        [Fact]
        public void StartShowsTheTitleAndTheRegisteredServers()
        {
            // Two servers are seeded, and they are expected in the combos in the order they were
            // written to servers.xml.
            Ui.NewDataFolder(StandIn.Sa(StandIn.Sql2012), StandIn.Sa(StandIn.Sql2000));
            Ui.Run(form =>
            {
                // The caption is company name, product name and "v" followed by the version,
                // joined by spaces.
                Assert.Equal(string.Format("{0} {1} v{2}", Core.ApplicationInfo.CompanyName, Core.ApplicationInfo.ProductNameSQLpermissions, Core.ApplicationInfo.ProductVersion), form.Text);
                Assert.Equal(new[] { StandIn.Sql2012, StandIn.Sql2000 }, Ui.Items(Get<ComboBoxEx>(form, "_SourceServerCmBx")));
                Assert.Equal(new[] { StandIn.Sql2012, StandIn.Sql2000 }, Ui.Items(Get<ComboBoxEx>(form, "_TargetServerCmBx")));
                Assert.Equal("Select a server", Get<ComboBoxEx>(form, "_TargetServerCmBx").WatermarkText);
            });
            // The logger's directory has %LOCALAPPDATA% replaced by Ui.LogFolder, which the first
            // Run in this process fixes, and backslashes turned into slashes for the local file
            // system. Single then requires exactly one .txt log there.
            string logs = BBS.TracerX.Logger.FileLogging.Directory.Replace("%LOCALAPPDATA%", Ui.LogFolder).Replace('\\', '/');
            Assert.Contains("Form1 constructor", File.ReadAllText(Directory.GetFiles(logs, "*.txt").Single()));

            // With no servers seeded no servers.xml is written, so the source combo starts empty
            // and its watermark asks for a registration.
            Ui.NewDataFolder();
            Ui.Run(form =>
            {
                Assert.Empty(Get<ComboBoxEx>(form, "_SourceServerCmBx").Items);
                Assert.Equal("Register a server", Get<ComboBoxEx>(form, "_SourceServerCmBx").WatermarkText);
            });
        }

        [Fact]
        public void RegisteringAServerListsItInBothCombosAndKeepsIt()
        {
            Ui.NewDataFolder();
            Ui.Run(form =>
            {
                ComboBoxEx source = Get<ComboBoxEx>(form, "_SourceServerCmBx");
                // Invoking the protected OnClick raises the click without a mouse. Clicking the
                // empty source combo opens the registration window, which this scope answers.
                using (new Dialogs(d => Register(d, StandIn.Sa("localhost,14330"))))
                {
                    Ui.Call(source, "OnClick", EventArgs.Empty);
                }
                // The newly registered server is selected at once, and its principal types are
                // already loaded.
                Assert.Equal("localhost,14330", source.SelectedItem.ToString());
                Assert.Equal(new[] { "Server login" }, Ui.Items(Get<ComboBoxEx>(form, "_SourcePrincipalTypeCmBx")));

                // Registering the same address in other letter case, this time through the target
                // info button, replaces the entry rather than adding one. Both combos end with a
                // single item in the new spelling.
                using (new Dialogs(d => Register(d, StandIn.Sa("LOCALHOST,14330"))))
                {
                    Get<ButtonX>(form, "TargetServerInfoBtn").PerformClick();
                }
                Assert.Equal(new[] { "LOCALHOST,14330" }, Ui.Items(source));
                Assert.Equal(new[] { "LOCALHOST,14330" }, Ui.Items(Get<ComboBoxEx>(form, "_TargetServerCmBx")));
                // The target's databases are loaded right after registering through the target
                // button.
                Assert.Contains("Sales", Ui.Items(Get<ComboBoxEx>(form, "_TargetDatabaseCmBx")));
            });
            // A second run in the same data folder reads servers.xml back, which shows that the
            // registration was saved.
            Ui.Run(form => Assert.Equal(new[] { "LOCALHOST,14330" }, Ui.Items(Get<ComboBoxEx>(form, "_TargetServerCmBx"))));
        }

        [Fact]
        public void RegistrationSaysWhatFailedAndStaysOpen()
        {
            Ui.NewDataFolder();
            Ui.Run(form =>
            {
                // One answer submits the same dialog twice: a blank name, then a wrong password.
                // Each OK shows a message box, answered in turn by the two Message answers queued
                // after this one. The dialog must still be visible afterwards, and is closed by
                // hand.
                Action<Form> tries = d =>
                {
                    Register(d, StandIn.Sa(" "));
                    Register(d, StandIn.Sa(StandIn.Sql2012, "wrong"));
                    Assert.True(d.Visible);
                    d.Close();
                };
                using (new Dialogs(tries, Message("Please specify a server name."), Message("Login failed for user 'sa'")))
                {
                    Get<ButtonX>(form, "SourceServerInfoBtn").PerformClick();
                }
                // After both failures nothing is registered, and the file asserted below was never
                // created.
                Assert.Empty(Get<ComboBoxEx>(form, "_SourceServerCmBx").Items);
                Assert.Equal("Register a server", Get<ComboBoxEx>(form, "_SourceServerCmBx").WatermarkText);
            });
            Assert.False(File.Exists(Ui.ServersFile));
        }

        [Fact]
        public void PickingTheSourceServerOffersServerLoginsAndListsThem()
        {
            // The second server is saved with a wrong sa password, so selecting it later cannot
            // connect.
            Ui.NewDataFolder(StandIn.Sa(StandIn.Sql2012), StandIn.Sa(StandIn.Sql2000, "wrong"));
            Ui.Run(form =>
            {
                Ui.Pick(Get<ComboBoxEx>(form, "_SourceServerCmBx"), s => s.ToString() == StandIn.Sql2012);
                Assert.Equal(new[] { "Inventory", "master", "Sales" }, Ui.Items(Get<ComboBoxEx>(form, "_SourceDatabaseCmBx")));
                Ui.Pick(Get<ComboBoxEx>(form, "_SourcePrincipalTypeCmBx"), t => t.ToString() == "Server login");
                string[] principals = Ui.Items(Get<ComboBoxEx>(form, "_SourcePrincipalCmBx"));
                Assert.Superset(new HashSet<string> { "appuser", @"CORP\DBAs", @"CORP\jdoe", "sa" }, new HashSet<string>(principals));
                Assert.DoesNotContain("sysadmin", principals);

                // Picking the server whose saved password is wrong opens exactly one window, of
                // type ServerInfoFrm, which is just closed. The principal list is then empty
                // instead of still showing the first server's logins.
                using (Dialogs dialogs = new Dialogs(d => d.Close()))
                {
                    Ui.Pick(Get<ComboBoxEx>(form, "_SourceServerCmBx"), s => s.ToString() == StandIn.Sql2000);
                    Assert.StartsWith("ServerInfoFrm", dialogs.Seen.Single());
                }
                Assert.Empty(Get<ComboBoxEx>(form, "_SourcePrincipalCmBx").Items);
            });
        }

        [Fact]
        public void PickingTheTargetServerListsItsDatabasesAndClearsTheNewName()
        {
            Ui.NewDataFolder(StandIn.Sa(StandIn.Sql2000));
            Ui.Run(form =>
            {
                // Text typed into the new-name box before the target pick must be cleared by it.
                Get<TextBoxX>(form, "_TargetPrincipalTxBx").Text = "typed";
                Ui.Pick(Get<ComboBoxEx>(form, "_TargetServerCmBx"), s => s.ToString() == StandIn.Sql2000);
                Assert.Equal(new[] { "Inventory", "master", "Sales" }, Ui.Items(Get<ComboBoxEx>(form, "_TargetDatabaseCmBx")));
                Assert.Equal("", Get<TextBoxX>(form, "_TargetPrincipalTxBx").Text);
            });
        }

        [Fact]
        public void DatabaseAccessKeepsTheCheckedDatabasesAndCancelKeepsTheEarlierChoice()
        {
            Ui.NewDataFolder(StandIn.Sa(StandIn.Sql2012));
            Ui.Run(form =>
            {
                Ui.Pick(Get<ComboBoxEx>(form, "_SourceServerCmBx"), s => s.ToString() == StandIn.Sql2012);
                // The access dialog lists master, Sales, Inventory in that order. Index 1 is
                // Sales, which is ticked before OK.
                Action<Form> checkSales = d =>
                {
                    CheckedListBox list = Get<CheckedListBox>(d, "_DatabasesLstBx");
                    Assert.Equal(new object[] { "master", "Sales", "Inventory" }, list.Items.Cast<object>());
                    list.SetItemChecked(1, true);
                    ((Button)d.AcceptButton).PerformClick();
                };
                // Checking the box opens the dialog. Its result is kept in the private
                // DatabaseAccessList, and the object permission and schema ownership boxes become
                // usable.
                using (new Dialogs(checkSales))
                {
                    Get<CheckBoxX>(form, "_DatabaseAccessChkBx").Checked = true;
                }
                Assert.Equal(new[] { "Sales" }, Get<List<string>>(form, "DatabaseAccessList"));
                Assert.True(Get<CheckBoxX>(form, "_ObjectPermissionsChkBx").Enabled);
                Assert.True(Get<CheckBoxX>(form, "_SchemaOwnershipChkBx").Enabled);

                LinkLabel link = Get<LinkLabel>(form, "linkLabel2");
                using (new Dialogs(d => ((Button)d.CancelButton).PerformClick()))
                {
                    // The link is raised through its first Link entry. Cancel must leave the
                    // earlier choice untouched.
                    Ui.Call(link, "OnLinkClicked", new LinkLabelLinkClickedEventArgs(link.Links[0]));
                }
                Assert.Equal(new[] { "Sales" }, Get<List<string>>(form, "DatabaseAccessList"));
            });
        }

        [Fact]
        public void KeepingThePasswordDisablesTheBoxesAndKeepsTheSourceHash()
        {
            Ui.NewDataFolder(StandIn.Sa(StandIn.Sql2012));
            Ui.Run(form =>
            {
                Prepare(form, StandIn.Sql2012, StandIn.Sql2012, "appuser", "kept");
                // The confirmation no longer matches, yet Create still succeeds. Keeping the
                // password disables both boxes, and the script takes the source login's hash as a
                // 0x hex literal marked HASHED instead of a typed password.
                Get<TextBoxX>(form, "_PasswordConfirmTxBx").Text = "does not match";
                Get<CheckBoxX>(form, "_KeepPasswordChkBx").Checked = true;
                Assert.False(Get<TextBoxX>(form, "_PasswordTxBx").Enabled);
                Assert.False(Get<TextBoxX>(form, "_PasswordConfirmTxBx").Enabled);
                Get<ButtonX>(form, "_CreateScriptBtn").PerformClick();
                Assert.Matches(@"CREATE LOGIN \[kept\] WITH PASSWORD = 0x[0-9A-F]+ HASHED", Editor(form));
            });
        }

        [Fact]
        public void CreateScriptWritesTheCloneScriptInTheTargetsForm()
        {
            Ui.NewDataFolder(StandIn.Sa(StandIn.Sql2012), StandIn.Sa(StandIn.Sql2000));
            Ui.Run(form =>
            {
                Prepare(form, StandIn.Sql2012, StandIn.Sql2012, "appuser", "created");
                // Inventory, chosen here, becomes the new login's DEFAULT_DATABASE in the script.
                Get<ComboBoxEx>(form, "_TargetDatabaseCmBx").SelectedItem = "Inventory";
                // Ticks Sales in the access dialog, as in the database access test.
                using (new Dialogs(d => { Get<CheckedListBox>(d, "_DatabasesLstBx").SetItemChecked(1, true); ((Button)d.AcceptButton).PerformClick(); }))
                {
                    Get<CheckBoxX>(form, "_DatabaseAccessChkBx").Checked = true;
                }
                Get<CheckBoxX>(form, "_ObjectPermissionsChkBx").Checked = true;
                Get<CheckBoxX>(form, "_SchemaOwnershipChkBx").Checked = true;
                Get<CheckBoxX>(form, "_EnableLoginChkBx").Checked = true;
                Get<ButtonX>(form, "_CreateScriptBtn").PerformClick();
                string script = Editor(form);
                Assert.Contains("CREATE LOGIN [created] WITH PASSWORD = N'New-Pass-1', DEFAULT_DATABASE = [Inventory];", script);
                Assert.Contains("ALTER LOGIN [created] ENABLE;", script);
                Assert.Contains("EXEC sp_addsrvrolemember @loginame = N'created', @rolename = N'dbcreator';", script);
                Assert.Contains("GRANT VIEW SERVER STATE TO [created];", script);
                Assert.Contains("CREATE USER [created] FOR LOGIN [created];", script);
                Assert.Contains("GRANT SELECT ON [dbo].[Orders] TO [created];", script);
                Assert.Contains("ALTER AUTHORIZATION ON SCHEMA::[reporting] TO [created];", script);

                // Switching the target to the 2000 server clears the new name, so it is typed
                // again. The script then uses sp_addlogin, and its default database is expected to
                // be Sales.
                Ui.Pick(Get<ComboBoxEx>(form, "_TargetServerCmBx"), s => s.ToString() == StandIn.Sql2000);
                Get<TextBoxX>(form, "_TargetPrincipalTxBx").Text = "created";
                Get<ButtonX>(form, "_CreateScriptBtn").PerformClick();
                Assert.Contains("EXEC sp_addlogin @loginame = N'created', @passwd = N'New-Pass-1', @defdb = N'Sales';", Editor(form));
            });
        }

        [Fact]
        public void CreateScriptChecksItsInputsInOrder()
        {
            Ui.NewDataFolder(StandIn.Sa(StandIn.Sql2012));
            Ui.Run(form =>
            {
                // The checks run in order: password confirmation, source principal, target server,
                // target name. Each test step satisfies one check and expects the next message,
                // and no script is written while any check fails.
                ButtonX create = Get<ButtonX>(form, "_CreateScriptBtn");
                Get<TextBoxX>(form, "_PasswordTxBx").Text = "a";
                using (new Dialogs(Message("Password confirmation does not match new password.")))
                {
                    create.PerformClick();
                }
                Get<TextBoxX>(form, "_PasswordConfirmTxBx").Text = "a";
                using (new Dialogs(Message("Please select a security principal to be the source.")))
                {
                    create.PerformClick();
                }
                Ui.Pick(Get<ComboBoxEx>(form, "_SourceServerCmBx"), s => s.ToString() == StandIn.Sql2012);
                Ui.Pick(Get<ComboBoxEx>(form, "_SourcePrincipalTypeCmBx"), t => t.ToString() == "Server login");
                Get<ComboBoxEx>(form, "_SourcePrincipalCmBx").SelectedItem = "appuser";
                using (new Dialogs(Message("Please specify a target server.")))
                {
                    create.PerformClick();
                }
                Ui.Pick(Get<ComboBoxEx>(form, "_TargetServerCmBx"), s => s.ToString() == StandIn.Sql2012);
                using (new Dialogs(Message("Please specify a name for the target principal.")))
                {
                    create.PerformClick();
                }
                Assert.Equal("", Editor(form));
            });
        }

        [Fact]
        public void SaveWritesTheScriptAndExecuteMakesALoginThatLogsIn()
        {
            string name = StandIn.NewName("run");
            string file = Path.Combine(Path.GetTempPath(), name + ".sql");
            Ui.NewDataFolder(StandIn.Sa(StandIn.Sql2012));
            Ui.Run(form =>
            {
                Prepare(form, StandIn.Sql2012, StandIn.Sql2012, "appuser", name);
                Get<CheckBoxX>(form, "_EnableLoginChkBx").Checked = true;
                Get<ButtonX>(form, "_CreateScriptBtn").PerformClick();

                // The save dialog is answered with a temporary path, and the file must hold
                // exactly the editor's text.
                using (new Dialogs(d => SaveAs(d, file)))
                {
                    Get<ButtonX>(form, "_SaveScriptBtn").PerformClick();
                }
                Assert.Equal(Editor(form), File.ReadAllText(file));
                // A 300-character file name is beyond usual file-name limits, so the save fails.
                // The form reports it in a message box instead of throwing.
                using (new Dialogs(d => SaveAs(d, Path.Combine(Path.GetTempPath(), new string('x', 300) + ".sql")), Message("Failed to save script")))
                {
                    Get<ButtonX>(form, "_SaveScriptBtn").PerformClick();
                }

                // The first execution creates the login. The second fails because the login now
                // exists, and the server's error is shown.
                using (new Dialogs(Message("Script execution completed successfully")))
                {
                    Get<ButtonX>(form, "_ExecuteScriptBtn").PerformClick();
                }
                using (new Dialogs(Message("already exists")))
                {
                    Get<ButtonX>(form, "_ExecuteScriptBtn").PerformClick();
                }
            });
            // After the form has closed, connecting as the new login with the new password shows
            // that the executed script created it and enabled it.
            using (SqlConnection conn = SQLhelper.GetConnection(StandIn.Login(StandIn.Sql2012, name, "New-Pass-1")))
            {
                Assert.True(SQLhelper.ConnectionReady(conn));
            }
        }

        // Mono 6.8 can't open an address (a runtime fault), so there Process.Start throws.
        [Fact]
        public void HelpOpensTheFeedbackAddress()
        {
            Ui.NewDataFolder();
            Ui.Run(form =>
            {
                // Record.Exception catches whatever the help handler throws, so the check below
                // can accept either outcome.
                Exception error = Record.Exception(() => Ui.Call(form, "OnHelpRequested", new HelpEventArgs(Point.Empty)));
                // Mono's Process.Start(url) always throws; elsewhere the browser opens.
                Assert.True(Type.GetType("Mono.Runtime") == null ? error == null
                    : error is Win32Exception && error.StackTrace.Contains("Process.Start") && error.StackTrace.Contains("labelItem2_Click"), Convert.ToString(error));
            });
        }

        [Fact]
        public void MarketingPagesShowTheirTabAndFallBackToLocalPages()
        {
            Ui.NewDataFolder();
            Ui.Run(form =>
            {
                // The click at (250, 10) must land on the header of the tab that shows
                // superTabControlPanel1; moving the tabs breaks this.
                SuperTabControl tabs = Get<SuperTabControl>(form, "superTabControl1");
                Ui.Call(tabs, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 250, 10, 0));
                Assert.True(Get<SuperTabControlPanel>(form, "superTabControlPanel1").Visible);
                Assert.False(Get<SuperTabControlPanel>(form, "superTabControlPanel4").Visible);
                // For each page, the file named by FallBackURL must exist under StaticHTML next to
                // the test binaries. With ForceLocalNavigation set, navigating to the InitialURL
                // must be cancelled.
                foreach (string name in new[] { "MarketingPage1", "MarketingPage2", "MarketingPage3", "MarketingBanner" })
                {
                    WebBrowser2 page = Get<WebBrowser2>(form, name);
                    string fallBack = page.FallBackURL.Replace('\\', '/');
                    Assert.True(File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StaticHTML", Path.GetFileName(fallBack))), fallBack);
                    page.ForceLocalNavigation = true;
                    WebBrowserNavigatingEventArgs navigating = new WebBrowserNavigatingEventArgs(new Uri(page.InitialURL), "");
                    Ui.Call(page, "OnNavigating", navigating);
                    Assert.True(navigating.Cancel);
                }
            });
        }

        [Fact]
        public void ComboItemsDrawAndTheSelectedOneShowsItsFullTextAsATip()
        {
            Ui.NewDataFolder(StandIn.Sa(StandIn.Sql2012));
            Ui.Run(form =>
            {
                ComboBoxEx combo = Get<ComboBoxEx>(form, "_SourceServerCmBx");
                ToolTip tip = Get<ToolTip>(form, "toolTip1");
                // The drop-down is opened and events are pumped so the drawing below happens while
                // it is shown.
                combo.DroppedDown = true;
                Application.DoEvents();
                using (Bitmap bitmap = new Bitmap(150, 14))
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    // Draws item 0 as selected, black on white, into a 150 by 14 bitmap. The
                    // darkest pixel of row 7, the middle row, must differ from white, which means
                    // something was drawn.
                    Ui.Call(combo, "OnDrawItem", new DrawItemEventArgs(graphics, combo.Font, new Rectangle(0, 0, 150, 14), 0, DrawItemState.Selected, Color.Black, Color.White));
                    Assert.NotEqual(Color.White.ToArgb(), Enumerable.Range(0, 150).Select(x => bitmap.GetPixel(x, 7).ToArgb()).Min());
                }
                // Drawing the selected item shows its full text as a tip, and closing the
                // drop-down hides it.
                Assert.Equal(StandIn.Sql2012, TipText(tip));
                Ui.Call(combo, "OnDropDownClosed", EventArgs.Empty);
                Assert.Null(TipText(tip));
            });
        }

        /// <summary>
        /// The text of the tip window that ToolTip.Show opened, or null when none shows.
        /// </summary>
        static string TipText(ToolTip tip)
        {
            // Finds the tip window by reflection as the first non-public instance field of the
            // ToolTip that holds a Control, so this depends on the ToolTip's internals.
            Control window = tip.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Select(f => f.GetValue(tip) as Control).FirstOrDefault(c => c != null);
            return window != null && window.Visible ? window.Text : null;
        }
    }
}
