// Stand-in for the SyntaxEditor control: a plain multi-line text box that shows and edits its Document's text.
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace ActiproSoftware.SyntaxEditor
{
    public class SyntaxEditor : TextBox
    {
        Document document;
        bool showing;

        public SyntaxEditor()
        {
            Multiline = AcceptsReturn = AcceptsTab = true;
            WordWrap = false;
            ScrollBars = ScrollBars.Both;
            MaxLength = 0;
            Font = new Font(FontFamily.GenericMonospace, 9F);
            Document = new Document();
        }

        public VisualStudio2005SyntaxEditorRenderer Renderer { get; set; }

        public Document Document
        {
            get { return document; }
            set
            {
                if (document != null)
                {
                    document.Editor = null;
                }
                document = value ?? new Document();
                document.Editor = this;
                ShowText(document.Text);
            }
        }

        internal void ShowText(string text)
        {
            showing = true;
            Text = text.Replace("\r\n", "\n").Replace("\n", "\r\n");
            showing = false;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            if (!showing)
            {
                document.text = Text;
            }
            base.OnTextChanged(e);
        }
    }

    public class Document
    {
        internal string text = "";
        internal SyntaxEditor Editor;

        public XmlDocument Language { get; private set; }

        public string Text
        {
            get { return text; }
            set
            {
                text = value ?? "";
                Editor?.ShowText(text);
            }
        }

        /// <summary>
        /// The key is ignored and the XML is only kept in Language, so the text stays plain,
        /// whereas the real control colours it by the loaded language.
        /// </summary>
        public void LoadLanguageFromXml(Stream stream, int key)
        {
            XmlDocument xml = new XmlDocument();
            xml.Load(stream);
            Language = xml;
        }
    }

    public class VisualStudio2005SyntaxEditorRenderer
    {
        public bool ResetAllPropertiesOnSystemColorChange { get; set; }
    }
}
