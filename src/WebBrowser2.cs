using System.Windows.Forms;

namespace SQLpermissions
{
   /// <summary>
   /// A browser that shows FallBackURL, a page beside the exe, instead of InitialURL when
   /// ForceLocalNavigation is set or the page can't be had.
   /// </summary>
   public class WebBrowser2 : WebBrowser
   {
      public string InitialURL { get; set; }
      public string FallBackURL { get; set; }
      public bool ForceLocalNavigation { get; set; }

      protected override void OnNavigating(WebBrowserNavigatingEventArgs e)
      {
         base.OnNavigating(e);
         if (ForceLocalNavigation && !e.Url.IsFile && FallBackURL != null)
         {
            e.Cancel = true;
            Navigate(FallBackURL);
         }
      }

      /// <summary>
      /// The engine shows its own error page (a res: address) when a page can't be reached.
      /// </summary>
      protected override void OnDocumentCompleted(WebBrowserDocumentCompletedEventArgs e)
      {
         base.OnDocumentCompleted(e);
         if (e.Url.Scheme == "res" && FallBackURL != null)
         {
            Navigate(FallBackURL);
         }
      }
   }
}
