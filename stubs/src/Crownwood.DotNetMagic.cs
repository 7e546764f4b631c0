// Stand-in for the third-party Crownwood.DotNetMagic library: the menu bar (MenuControl), its
// commands (MenuCommand), the context menu (PopupMenu) and ResourceHelper.LoadBitmap. The menus
// are built over plain WinForms tool strips: every MenuCommand owns one ToolStripMenuItem (or a
// ToolStripSeparator for the text "-"), which shows its Text, Enabled, Visible and Checked and
// holds its sub-commands. Each command's Update is raised just before the menu holding it opens.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Crownwood.DotNetMagic.Menus
{
    /// <summary>
    /// The ordered commands of a menu bar, a popup menu or a command's sub-menu. The owner is told
    /// after each change so that it can show the new commands.
    /// </summary>
    public class MenuCommandCollection : IEnumerable<MenuCommand>
    {
        private readonly List<MenuCommand> commands = new List<MenuCommand>();
        private readonly Action changed;

        internal MenuCommandCollection(Action changed)
        {
            this.changed = changed;
        }

        public int Count
        {
            get { return commands.Count; }
        }

        public MenuCommand this[int index]
        {
            get { return commands[index]; }
        }

        public MenuCommand Add(MenuCommand command)
        {
            commands.Add(command);
            changed();
            return command;
        }

        public void AddRange(MenuCommand[] range)
        {
            commands.AddRange(range);
            changed();
        }

        public IEnumerator<MenuCommand> GetEnumerator()
        {
            return commands.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>Puts the tool strip items of these commands into items, in order.</summary>
        internal void FillItems(ToolStripItemCollection items)
        {
            items.Clear();
            items.AddRange(commands.Select(c => c.Item).ToArray());
        }

        /// <summary>Raises Update on each command, as its menu is about to open.</summary>
        internal void RaiseUpdate()
        {
            foreach (MenuCommand command in commands.ToArray())
            {
                command.RaiseUpdate();
            }
        }
    }

    /// <summary>
    /// One entry of a menu. The text "-" makes a separator. A command with sub-commands opens
    /// them as a sub-menu; Click is raised only for commands without sub-commands.
    /// </summary>
    public class MenuCommand
    {
        private readonly MenuCommandCollection menuCommands;
        private readonly ToolStripItem item;
        private string text;
        private bool enabled = true;
        private bool visible = true;
        private bool isChecked;

        public event EventHandler Click;

        /// <summary>
        /// Raised just before the menu that shows this command opens, so that handlers can set
        /// Enabled, Visible and Checked.
        /// </summary>
        public event EventHandler Update;

        /// <summary>
        /// While a PopupMenu tracks this command, a choice goes here instead of raising Click; the
        /// popup raises Click once it has closed.
        /// </summary>
        internal Action<MenuCommand> ChoiceSink { get; set; }

        public MenuCommand(string text)
        {
            this.text = text;
            menuCommands = new MenuCommandCollection(SubCommandsChanged);
            if (text == "-")
            {
                item = new ToolStripSeparator();
            }
            else
            {
                ToolStripMenuItem menuItem = new ToolStripMenuItem(text);
                menuItem.Click += MenuItemClick;
                menuItem.DropDownOpening += MenuItemDropDownOpening;
                item = menuItem;
            }
        }

        public MenuCommand(string text, EventHandler click)
            : this(text)
        {
            Click += click;
        }

        public MenuCommandCollection MenuCommands
        {
            get { return menuCommands; }
        }

        /// <summary>The text shown; whether the command is a separator is fixed when it is made.</summary>
        public string Text
        {
            get { return text; }
            set
            {
                text = value;
                if (item is ToolStripMenuItem)
                {
                    item.Text = value;
                }
            }
        }

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                enabled = value;
                item.Enabled = value;
            }
        }

        public bool Visible
        {
            get { return visible; }
            set
            {
                visible = value;
                item.Available = value;
            }
        }

        public bool Checked
        {
            get { return isChecked; }
            set
            {
                isChecked = value;
                ToolStripMenuItem menuItem = item as ToolStripMenuItem;
                if (menuItem != null)
                {
                    menuItem.Checked = value;
                }
            }
        }

        /// <summary>The WinForms item that shows this command.</summary>
        internal ToolStripItem Item
        {
            get { return item; }
        }

        protected virtual void OnClick(EventArgs e)
        {
            EventHandler handler = Click;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnUpdate(EventArgs e)
        {
            EventHandler handler = Update;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        internal void RaiseUpdate()
        {
            OnUpdate(EventArgs.Empty);
        }

        internal void RaiseClick()
        {
            OnClick(EventArgs.Empty);
        }

        private void SubCommandsChanged()
        {
            ToolStripMenuItem menuItem = item as ToolStripMenuItem;
            if (menuItem != null)
            {
                menuCommands.FillItems(menuItem.DropDownItems);
            }
        }

        private void MenuItemDropDownOpening(object sender, EventArgs e)
        {
            menuCommands.RaiseUpdate();
        }

        private void MenuItemClick(object sender, EventArgs e)
        {
            if (menuCommands.Count > 0)
            {
                return;
            }
            if (ChoiceSink != null)
            {
                ChoiceSink(this);
            }
            else
            {
                OnClick(EventArgs.Empty);
            }
        }
    }

    /// <summary>
    /// A menu bar. It docks to the top of its parent and shows its commands in a MenuStrip; each
    /// command's sub-commands drop down from it. BackColor and Font apply to the bar.
    /// </summary>
    public class MenuControl : Control
    {
        private readonly MenuStrip strip;
        private readonly MenuCommandCollection menuCommands;

        public MenuControl()
        {
            strip = new MenuStrip();
            strip.Dock = DockStyle.Fill;
            strip.Renderer = new BarRenderer();
            menuCommands = new MenuCommandCollection(() => menuCommands.FillItems(strip.Items));
            Controls.Add(strip);
            Dock = DockStyle.Top;
            Height = strip.PreferredSize.Height;
        }

        public MenuCommandCollection MenuCommands
        {
            get { return menuCommands; }
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            strip.BackColor = BackColor;
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            strip.Font = Font;
            Height = strip.PreferredSize.Height;
        }

        /// <summary>Paints the bar in its own BackColor rather than the renderer's gradient.</summary>
        private class BarRenderer : ToolStripProfessionalRenderer
        {
            protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
            {
                if (e.ToolStrip is MenuStrip)
                {
                    using (SolidBrush brush = new SolidBrush(e.ToolStrip.BackColor))
                    {
                        e.Graphics.FillRectangle(brush, e.AffectedBounds);
                    }
                }
                else
                {
                    base.OnRenderToolStripBackground(e);
                }
            }
        }
    }

    /// <summary>A context menu of commands, shown at a screen point by TrackPopup.</summary>
    public class PopupMenu
    {
        private readonly MenuCommandCollection menuCommands;
        private readonly ContextMenuStrip strip = new ContextMenuStrip();
        private MenuCommand chosen;
        private bool open;

        public PopupMenu()
        {
            menuCommands = new MenuCommandCollection(() => { });
            strip.Closed += (sender, e) => open = false;
        }

        public MenuCommandCollection MenuCommands
        {
            get { return menuCommands; }
        }

        /// <summary>
        /// Raises Update on the commands, shows them as a context menu at screenPosition and waits
        /// until the menu closes. Then raises Click on the chosen command and returns it, or
        /// returns null when the menu was closed without a choice (Escape, or a click elsewhere).
        /// </summary>
        public MenuCommand TrackPopup(Point screenPosition)
        {
            List<MenuCommand> all = new List<MenuCommand>();
            Collect(menuCommands, all);
            Action<MenuCommand> choose = command => chosen = command;
            DismissFilter filter = new DismissFilter(strip);
            chosen = null;
            foreach (MenuCommand command in all)
            {
                command.ChoiceSink = choose;
            }
            try
            {
                menuCommands.RaiseUpdate();
                menuCommands.FillItems(strip.Items);
                // Called from a MouseUp handler, the clicked control still holds the mouse, which
                // would keep the presses on the menu from reaching it.
                foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                {
                    ReleaseCapture(form);
                }
                Application.AddMessageFilter(filter);
                open = true;
                strip.Show(screenPosition);
                while (open && strip.Visible)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(10);
                }
            }
            finally
            {
                Application.RemoveMessageFilter(filter);
                foreach (MenuCommand command in all)
                {
                    command.ChoiceSink = null;
                }
            }
            if (chosen != null)
            {
                chosen.RaiseClick();
            }
            return chosen;
        }

        private static void ReleaseCapture(Control control)
        {
            if (control.Capture)
            {
                control.Capture = false;
            }
            foreach (Control child in control.Controls)
            {
                ReleaseCapture(child);
            }
        }

        private static void Collect(MenuCommandCollection commands, List<MenuCommand> all)
        {
            foreach (MenuCommand command in commands)
            {
                all.Add(command);
                Collect(command.MenuCommands, all);
            }
        }

        /// <summary>
        /// While TrackPopup waits, gives the keyboard to the innermost open drop-down and closes the
        /// menu on a mouse press outside it. Mono does this only inside its main message loop, not
        /// for Application.DoEvents.
        /// </summary>
        private class DismissFilter : IMessageFilter
        {
            private const int WM_KEYFIRST = 0x100, WM_KEYLAST = 0x109;
            private const int WM_LBUTTONDOWN = 0x201, WM_RBUTTONDOWN = 0x204, WM_MBUTTONDOWN = 0x207;
            private const int WM_NCLBUTTONDOWN = 0xA1, WM_NCRBUTTONDOWN = 0xA4, WM_NCMBUTTONDOWN = 0xA7;
            private readonly ContextMenuStrip strip;

            public DismissFilter(ContextMenuStrip strip)
            {
                this.strip = strip;
            }

            public bool PreFilterMessage(ref Message m)
            {
                if (!strip.Visible)
                {
                    return false;
                }
                if (m.Msg >= WM_KEYFIRST && m.Msg <= WM_KEYLAST)
                {
                    ToolStripDropDown target = Innermost(strip);
                    m.HWnd = target.Handle;
                    target.PreProcessMessage(ref m);
                    return true;
                }
                bool press = m.Msg == WM_LBUTTONDOWN || m.Msg == WM_RBUTTONDOWN || m.Msg == WM_MBUTTONDOWN
                    || m.Msg == WM_NCLBUTTONDOWN || m.Msg == WM_NCRBUTTONDOWN || m.Msg == WM_NCMBUTTONDOWN;
                if (press && !(Control.FromHandle(m.HWnd) is ToolStripDropDown))
                {
                    strip.Close(ToolStripDropDownCloseReason.AppClicked);
                }
                return false;
            }

            private static ToolStripDropDown Innermost(ToolStripDropDown dropDown)
            {
                foreach (ToolStripItem item in dropDown.Items)
                {
                    ToolStripMenuItem menuItem = item as ToolStripMenuItem;
                    if (menuItem != null && menuItem.HasDropDownItems && menuItem.DropDown.Visible)
                    {
                        return Innermost(menuItem.DropDown);
                    }
                }
                return dropDown;
            }
        }
    }
}

namespace Crownwood.DotNetMagic.Common
{
    public static class ResourceHelper
    {
        /// <summary>
        /// Loads the image embedded as manifestResourceName in the assembly with the simple name
        /// assemblyName (an already loaded one first, else Assembly.Load) and makes the colour of
        /// the pixel at transparentPixel transparent. A missing assembly, resource or unreadable
        /// image gives a blank 16x16 transparent placeholder.
        /// </summary>
        public static Bitmap LoadBitmap(string assemblyName, string manifestResourceName, Point transparentPixel)
        {
            Assembly assembly = FindAssembly(assemblyName);
            Stream stream = assembly == null ? null : assembly.GetManifestResourceStream(manifestResourceName);
            if (stream == null)
            {
                return Placeholder();
            }
            Bitmap bitmap;
            try
            {
                using (stream)
                using (Image image = Image.FromStream(stream))
                {
                    // A copy, because an image read from a stream needs the stream kept open.
                    bitmap = new Bitmap(image);
                }
            }
            catch (ArgumentException)
            {
                return Placeholder();
            }
            if (transparentPixel.X >= 0 && transparentPixel.Y >= 0
                && transparentPixel.X < bitmap.Width && transparentPixel.Y < bitmap.Height)
            {
                bitmap.MakeTransparent(bitmap.GetPixel(transparentPixel.X, transparentPixel.Y));
            }
            return bitmap;
        }

        private static Assembly FindAssembly(string name)
        {
            Assembly loaded = AppDomain.CurrentDomain.GetAssemblies()
                .FirstOrDefault(a => string.Equals(a.GetName().Name, name, StringComparison.OrdinalIgnoreCase));
            if (loaded != null)
            {
                return loaded;
            }
            try
            {
                return Assembly.Load(name);
            }
            catch (Exception e) when (e is IOException || e is BadImageFormatException)
            {
                return null;
            }
        }

        private static Bitmap Placeholder()
        {
            Bitmap bitmap = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.Transparent);
            }
            return bitmap;
        }
    }
}
