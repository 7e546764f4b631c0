using System;
using System.Collections;
using System.Windows.Forms;

namespace Talrelor.DALLENOR
{
    /// <summary>
    /// The console's main window, which hosts the instruments' pages.
    /// </summary>
    public interface IParentForm
    {
        string SystemDesciption { get; }
        ConsoleTreeView NavigatorTree { get; }

        /// <summary>
        /// The form managers of the instruments, keyed by FormKey.
        /// </summary>
        SortedList InstrumentFormList { get; }
        Label InjectionsRemainingValue { get; }
        Label InjectionsRemainingText { get; }
        void ShowSystem(object sender, EventArgs e);
        void ShowPage(object sender, EventArgs e);
    }

    /// <summary>
    /// The console's system overview page.
    /// </summary>
    public interface ISystemForm
    {
        void UpdateSystemImage();

        /// <summary>
        /// Shows an instrument's tile on the overview; the overview refreshes it.
        /// </summary>
        void AddStatusControl(IStatusControl statusControl);
    }

    /// <summary>
    /// Makes an instrument's pages and the tree nodes that open them.
    /// </summary>
    public interface IFormManager
    {
        void Initialize(string instrumentName, Form parent, EventHandler showSystem, EventHandler showPage);
        void RegisterCallbacks(ConsoleTreeView navigatorTree);
    }

    public interface IMaintenanceReport
    {
        /// <summary>
        /// The maintenance counters as a Properties document.
        /// </summary>
        string DetailXml { get; }
    }

    /// <summary>
    /// The navigator tree of the console.
    /// </summary>
    public class ConsoleTreeView : TreeView
    {
    }

    /// <summary>
    /// Key of an instrument page in the console: pages sort by their tree order, then by key.
    /// </summary>
    public class FormKey : IComparable
    {
        public FormKey(int treeOrder, string key)
        {
            TreeOrder = treeOrder;
            Key = key;
        }

        public int TreeOrder { get; private set; }
        public string Key { get; private set; }

        public int CompareTo(object obj)
        {
            FormKey other = (FormKey)obj;
            int order = TreeOrder.CompareTo(other.TreeOrder);
            return order != 0 ? order : string.CompareOrdinal(Key, other.Key);
        }
    }
}
