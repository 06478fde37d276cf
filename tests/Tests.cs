using System.Collections;
using System.Windows.Forms;
using MasterModbus.Main;
using Xunit;

public class ModuleTests
{
    private readonly MasterModule _module = new();
    private readonly INodeContainer _root;

    public ModuleTests()
    {
        _module.Initialize(new Host());
        _root = _module.CreateNodeContainer(null);
        _root.Node.Commands[0].Click();
        _root.Node.Commands[0].Click();
    }

    private class ProcessorHost : IModuleHost, ICommandProcessor { public void Execute(Action command) { } }

    private SplitContainer Content(int index) => (SplitContainer)((TreeNodeEx)_root.Node.Nodes[index]).Container.Content;

    private DataGridView Grid(int index) => (DataGridView)Content(index).Panel2.Controls[0].Controls[0];

    private static string Texts(IEnumerable items) => string.Join(" ", items.Cast<dynamic>().Select(item => item.Text));

    [Fact]
    public void HostLackingAnInterfaceIsRefused()
    {
        Assert.Throws<NotImplementInterfaceException<ICommandProcessor>>(() => new MasterModule().Initialize(null));
        Assert.Throws<NotImplementInterfaceException<IEventAggregator>>(() => new MasterModule().Initialize(new ProcessorHost()));
    }

    [Fact]
    public void RootNodeOffersItsCommands()
    {
        Assert.Equal("Master Modbus", _root.Node.Text);
        Assert.Equal("Add slave device Add device from template", Texts(_root.Node.Commands));
    }

    [Fact]
    public void AddedDevicesAreNumberedAndShownByASecondContainer()
    {
        Assert.Equal("SlaveDevice1 SlaveDevice2", Texts(_root.Node.Nodes));
        Assert.Equal("SlaveDevice1 SlaveDevice2", Texts(_module.CreateNodeContainer(null).Node.Nodes));
    }

    [Fact]
    public void RenamingTheDeviceRenamesItsNode()
    {
        ((SlaveDeviceViewModel)((PropertyGrid)Content(0).Panel1.Controls[0]).SelectedObject).Name = "Pump";
        Assert.Equal("Pump SlaveDevice2", Texts(_root.Node.Nodes));
    }

    [Fact]
    public void VariablesAreAddedToTheShownDeviceOnly()
    {
        var grid = Grid(0);
        var add = ((ToolStrip)grid.Parent.Controls[1]).Items[0];
        add.PerformClick();
        add.PerformClick();
        Assert.Equal("Variable1 Variable2", string.Join(" ", grid.Rows.Cast<DataGridViewRow>().Select(row => row.Cells[0].Value)));
        Assert.Empty(Grid(1).Rows);
    }

    [Fact]
    public void TypeAndFunctionColumnsOfferThePresentersLabels() =>
        Assert.Equal("Bool Long Float 0x01 0x02 0x03 0x04 0x05 0x06 0x0F 0x10 Not defined", string.Join(" ",
            Grid(0).Columns.OfType<DataGridViewComboBoxColumn>().SelectMany(column => ((IEnumerable)column.DataSource).Cast<dynamic>()).Select(item => item.Value)));

    [Fact]
    public void DisposingTheRootContainerDisposesTheTable()
    {
        var table = Grid(0).Parent;
        _root.Dispose();
        Assert.True(table.IsDisposed);
    }
}
