namespace SQLpermissions
{
   public enum AuthenticationTypeEnum
   {
      WindowsAuthentication,
      SQLServerAuthentication
   }

   /// <summary>
   /// One registered server, as servers.xml keeps it. The combos show it through ToString.
   /// </summary>
   public class ServerInfo
   {
      public string ServerName { get; set; }
      public AuthenticationTypeEnum AuthenticationType { get; set; }
      public string UserName { get; set; }
      public string Password { get; set; }

      public override string ToString()
      {
         return ServerName;
      }
   }
}
