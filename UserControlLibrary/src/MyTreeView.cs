using System.Windows.Forms;

namespace UserControlLibrary
{
    /// <summary>
    /// The tree of a TreeListView: projects, pipelines, records and events.
    /// </summary>
    public class MyTreeView : TreeView
    {
    }
}
