namespace SQLpermissions.Properties
{
   /// <summary>
   /// A strongly-typed resource class, for looking up localized strings, etc.
   /// </summary>
   internal class Resources
   {
      private static global::System.Resources.ResourceManager resourceMan;

      internal static global::System.Resources.ResourceManager ResourceManager
      {
         get
         {
            if (resourceMan == null)
            {
               resourceMan = new global::System.Resources.ResourceManager("SQLpermissions.Properties.Resources", typeof(Resources).Assembly);
            }
            return resourceMan;
         }
      }

      internal static string ActiproSoftware_SQL
      {
         get { return ResourceManager.GetString("ActiproSoftware_SQL"); }
      }

      internal static global::System.Drawing.Bitmap help2
      {
         get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("help2"); }
      }
   }
}
