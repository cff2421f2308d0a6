// Stand-in for the DotNetBar controls: plain Windows Forms controls with the members the program uses.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public enum eSuperTabStyle { OneNote2007 }
    public enum eDotNetBarStyle { Office2007, StyleManagerControlled }
    public enum eButtonColor { OrangeWithBackground }
    public enum eColorSchemePart { PanelBackground, PanelBackground2, PanelBorder, PanelText }
    public enum eStyleBorderType { Solid }
    public enum eCornerType { Rounded, Square }
    public enum eStyleTextAlignment { Near }
    public enum eImagePosition { Left, Right }
    public enum eItemAlignment { Near, Far }

    /// <summary>
    /// All fields here are only stored and nothing in this stub draws with them. DotNetBar, by
    /// contrast, paints backgrounds, borders and corners of panels, check boxes and text boxes from
    /// these style settings.
    /// </summary>
    public class ElementStyle
    {
        public string Class;
        public eColorSchemePart BackColorSchemePart, BackColor2SchemePart, BorderColorSchemePart, TextColorSchemePart;
        public eStyleBorderType BorderBottom, BorderLeft, BorderRight, BorderTop;
        public int BackColorGradientAngle, BorderBottomWidth, BorderLeftWidth, BorderRightWidth, BorderTopWidth, CornerDiameter;
        public eCornerType CornerType;
        public eStyleTextAlignment TextLineAlignment;
    }

    public class BaseItem
    {
        string text;
        internal Control Owner;
        public string Name;
        public bool Visible = true;
        public event EventHandler Click;

        public string Text
        {
            get { return text; }
            set { text = value; Owner?.Invalidate(); }
        }

        internal void OnClick() => Click?.Invoke(this, EventArgs.Empty);
    }

    public class SuperTabItem : BaseItem
    {
        public Control AttachedControl;
        public bool GlobalItem;
    }

    public class LabelItem : BaseItem
    {
        public Image Image;
        public eImagePosition ImagePosition;
        public eItemAlignment ItemAlignment;
        public int Width;
    }

    public class SuperTabControlBox : BaseItem
    {
        public readonly BaseItem CloseBox = new BaseItem(), MenuBox = new BaseItem();
        public readonly List<BaseItem> SubItems = new List<BaseItem>();
    }

    public class SuperTabControlPanel : Panel
    {
        public SuperTabItem TabItem;
    }

    // Draws its Tabs as a strip across the top and shows only the selected tab's panel below it.
    public class SuperTabControl : Control, ISupportInitialize
    {
        const int StripHeight = 24;
        int selected;
        public readonly SuperTabControlBox ControlBox = new SuperTabControlBox();
        public readonly List<BaseItem> Tabs = new List<BaseItem>();
        /// <summary>
        /// This stub does nothing with ReorderTabsEnabled or TabStyle: tabs cannot be dragged and
        /// always draw as plain boxes. In DotNetBar the first lets users drag tabs into a new
        /// order, and the second picks the tabs' look.
        /// </summary>
        public bool ReorderTabsEnabled;
        public Font SelectedTabFont, TabFont;
        public eSuperTabStyle TabStyle;

        public SuperTabControl()
        {
            DoubleBuffered = ResizeRedraw = true;
        }

        public int SelectedTabIndex
        {
            get { return selected; }
            set
            {
                selected = value;
                for (int i = 0; i < Tabs.Count; i++)
                {
                    Control c = (Tabs[i] as SuperTabItem)?.AttachedControl;
                    if (c != null)
                    {
                        c.Visible = i == value;
                    }
                }
                Invalidate();
            }
        }

        public override Rectangle DisplayRectangle => new Rectangle(0, StripHeight, Width, Math.Max(0, Height - StripHeight));

        public void BeginInit()
        {
        }

        public void EndInit() => SelectedTabIndex = selected;

        // Items run from the left; the first Far-aligned item and those after it are pushed to the right.
        Rectangle[] Arrange()
        {
            int n = Tabs.Count, x = 0, far = Tabs.FindIndex(t => (t as LabelItem)?.ItemAlignment == eItemAlignment.Far);
            Rectangle[] r = new Rectangle[n];
            for (int i = 0; i < n; i++)
            {
                LabelItem l = Tabs[i] as LabelItem;
                Tabs[i].Owner = this;
                int w = !Tabs[i].Visible ? 0 : l?.Width > 0 ? l.Width
                    : TextRenderer.MeasureText(Tabs[i].Text ?? "", SelectedTabFont ?? Font).Width + (l?.Image?.Width ?? 10) + 6;
                r[i] = new Rectangle(x, 0, w, StripHeight);
                x += w;
            }
            for (int i = far < 0 ? n : far; i < n; i++)
            {
                r[i].X += Math.Max(0, Width - x);
            }
            return r;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(BackColor);
            Rectangle[] r = Arrange();
            for (int i = 0; i < r.Length; i++)
            {
                LabelItem l = Tabs[i] as LabelItem;
                Image m = l?.Image;
                if (l == null && r[i].Width > 0)
                {
                    Rectangle b = new Rectangle(r[i].X, 2, r[i].Width - 2, StripHeight - 2);
                    g.FillRectangle(i == selected ? SystemBrushes.Window : SystemBrushes.ControlLight, b);
                    g.DrawRectangle(SystemPens.ControlDark, b);
                }
                else if (m != null && r[i].Width > 0)
                {
                    int x = l.ImagePosition == eImagePosition.Right ? r[i].Right - m.Width - 3 : r[i].X + 3;
                    g.DrawImage(m, new Rectangle(x, (StripHeight - m.Height) / 2, m.Width, m.Height));
                }
                TextRenderer.DrawText(g, Tabs[i].Text, i == selected ? SelectedTabFont ?? Font : TabFont ?? Font, r[i], ForeColor,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
            }
            g.DrawLine(SystemPens.ControlDark, 0, StripHeight - 1, Width, StripHeight - 1);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            Rectangle[] r = Arrange();
            for (int i = 0; i < r.Length; i++)
            {
                if (e.Button == MouseButtons.Left && r[i].Contains(e.Location))
                {
                    if (Tabs[i] is SuperTabItem)
                    {
                        SelectedTabIndex = i;
                    }
                    Tabs[i].OnClick();
                }
            }
        }
    }

    public class ButtonX : Button
    {
        ToolTip tip;
        Size fixedSize;
        /// <summary>
        /// ColorTable and Style are stored but ignored, so the button keeps the standard Windows
        /// look. DotNetBar's ButtonX renders with the chosen colour table and style.
        /// </summary>
        public eButtonColor ColorTable;
        public eDotNetBarStyle Style;

        public Size ImageFixedSize
        {
            get { return fixedSize; }
            set
            {
                fixedSize = value;
                if (Image != null && Image.Size != value)
                {
                    Image = new Bitmap(Image, value);
                }
            }
        }

        public string Tooltip
        {
            get { return tip?.GetToolTip(this); }
            set { (tip = tip ?? new ToolTip()).SetToolTip(this, value); }
        }
    }
}

namespace DevComponents.DotNetBar.Controls
{
    public class GroupPanel : Panel
    {
        Font caption;
        public Color CanvasColor;
        public eDotNetBarStyle ColorSchemeStyle;
        public readonly ElementStyle Style = new ElementStyle(), StyleMouseDown = new ElementStyle(), StyleMouseOver = new ElementStyle();

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.DrawRectangle(SystemPens.ControlDark, 0, 0, Width - 1, Height - 1);
            TextRenderer.DrawText(e.Graphics, Text, caption = caption ?? new Font(Font, FontStyle.Bold), new Point(4, 3), ForeColor);
        }
    }

    public class CheckBoxX : CheckBox
    {
        public readonly ElementStyle BackgroundStyle = new ElementStyle();
        public eDotNetBarStyle Style;
    }

    public class TextBoxX : TextBox
    {
        string watermark;
        public readonly ElementStyle Border = new ElementStyle();

        public string WatermarkText
        {
            get { return watermark; }
            set { watermark = value; Invalidate(); }
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            if (m.Msg == 0xF && TextLength == 0 && !string.IsNullOrEmpty(watermark))
            {
                using (Graphics g = CreateGraphics())
                {
                    TextRenderer.DrawText(g, watermark, Font, ClientRectangle, SystemColors.GrayText, TextFormatFlags.VerticalCenter);
                }
            }
        }
    }

    public class ComboBoxEx : ComboBox
    {
        string watermark;
        public eDotNetBarStyle Style;
        public new event DrawItemEventHandler DrawItem;

        public string WatermarkText
        {
            get { return watermark; }
            set { watermark = value; Invalidate(); }
        }

        // Draws the watermark when nothing is selected, and the items when no DrawItem handler does.
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            if (e.Index < 0 || DrawItem == null)
            {
                e.DrawBackground();
                TextRenderer.DrawText(e.Graphics, e.Index < 0 ? watermark : GetItemText(Items[e.Index]), e.Font, e.Bounds,
                    e.Index < 0 ? SystemColors.GrayText : e.ForeColor, TextFormatFlags.VerticalCenter);
            }
            DrawItem?.Invoke(this, e);
        }
    }
}

namespace DevComponents.Editors
{
    public class ComboItem
    {
        public string Text { get; set; }
        public override string ToString() => Text;
    }
}
