// Stand-in for the host program: loads the module and shows its tree in a plain window.
using System.ComponentModel;
using System.Windows.Forms;
using MasterModbus.Main;

internal class Host : IModuleHost, ICommandProcessor, IEventAggregator
{
    public void Execute(Action command) => command();

    public IDisposable RegisterHandler<T>(IEventHandler<T> handler) => new Component();

    [STAThread]
    private static void Main()
    {
        var module = new MasterModule();
        module.Initialize(new Host());
        var container = module.CreateNodeContainer(null);
        var panel = new Panel { Dock = DockStyle.Fill };
        var menu = new ContextMenuStrip();
        var tree = new TreeView { Dock = DockStyle.Left, Width = 200, Nodes = { container.Node }, ContextMenuStrip = menu };
        tree.NodeMouseClick += (_, e) => tree.SelectedNode = e.Node;
        tree.AfterSelect += (_, e) =>
        {
            var node = (TreeNodeEx)e.Node;
            panel.Controls.Clear();
            panel.Controls.Add(node.Container.Content);
            menu.Items.Clear();
            foreach (var command in node.Commands) menu.Items.Add(command.Text, null, (_, _) => command.Click());
        };
        Application.Run(new Form { Width = 800, Height = 500, Controls = { panel, tree } });
        container.Dispose();
    }
}
