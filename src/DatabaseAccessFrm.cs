/*
 * Builds a fixed-size modal dialog. Its checked list is filled from the list given to the
 * constructor. After the dialog closes with OK, SelectedDatabases is read to get the choice. OK
 * and Cancel close the dialog through their DialogResult properties, so neither button needs a
 * click handler.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace SQLpermissions
{
   /// <summary>
   /// Lists the databases as a checked list; OK gives the checked ones in SelectedDatabases.
   /// </summary>
   public class DatabaseAccessFrm : Form
   {
      CheckedListBox _DatabasesLstBx = new CheckedListBox();

      public List<string> SelectedDatabases
      {
         get
         {
            List<string> selected = new List<string>();
            // CheckedItems yields the checked entries in list order. The string cast holds because
            // only the constructor's strings are added. Each read builds a new list.
            foreach (string db in _DatabasesLstBx.CheckedItems)
            {
               selected.Add(db);
            }
            return selected;
         }
      }

      /// <summary>
      /// databases may be null, as SQLhelper.GetDatabases gives for an empty catalog.
      /// </summary>
      public DatabaseAccessFrm(List<string> databases)
      {
         Text = "Include database access";
         FormBorderStyle = FormBorderStyle.FixedDialog;
         MaximizeBox = false;
         MinimizeBox = false;
         StartPosition = FormStartPosition.CenterParent;
         ClientSize = new System.Drawing.Size(260, 250);

         // CheckOnClick toggles a box on the first click instead of first selecting the row.
         _DatabasesLstBx.CheckOnClick = true;
         _DatabasesLstBx.SetBounds(10, 10, 240, 195);
         if (databases != null)
         {
            _DatabasesLstBx.Items.AddRange(databases.ToArray());
         }

         Button okBtn = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new System.Drawing.Point(94, 217) };
         Button cancelBtn = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(175, 217) };
         Controls.AddRange(new Control[] { _DatabasesLstBx, okBtn, cancelBtn });
         AcceptButton = okBtn;
         CancelButton = cancelBtn;
      }
   }
}
