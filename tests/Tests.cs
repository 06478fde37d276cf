/*
 * Checks the module end to end through its tree, property grid, table and toolbar, with Host as
 * the module host. Each test starts from a fresh module whose root has two devices, SlaveDevice1
 * and SlaveDevice2. They are made by clicking the first root command twice.
 */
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

    /// <summary>
    /// Implements only ICommandProcessor, so Initialize must fail on the missing IEventAggregator.
    /// </summary>
    private class ProcessorHost : IModuleHost, ICommandProcessor { public void Execute(Action command) { } }

    /// <summary>
    /// Reading Content also makes the presenter show that device.
    /// </summary>
    private SplitContainer Content(int index) => (SplitContainer)((TreeNodeEx)_root.Node.Nodes[index]).Container.Content;

    /// <summary>
    /// dynamic lets tree nodes and commands alike supply Text.
    /// </summary>
    private static string Texts(IEnumerable items) => string.Join(" ", items.Cast<dynamic>().Select(item => item.Text));

    [Fact]
    public void ModuleNeedsBothHostInterfacesAndOffersItsRootCommands()
    {
        Assert.Throws<NotImplementInterfaceException<ICommandProcessor>>(() => new MasterModule().Initialize(null));
        Assert.Throws<NotImplementInterfaceException<IEventAggregator>>(() => new MasterModule().Initialize(new ProcessorHost()));
        Assert.Equal("Master Modbus Add slave device Add device from template", _root.Node.Text + " " + Texts(_root.Node.Commands));
    }

    [Fact]
    public void DevicesAreNumberedRenamedThroughTheViewModelAndShownByASecondContainer()
    {
        ((SlaveDeviceViewModel)((PropertyGrid)Content(0).Panel1.Controls[0]).SelectedObject).Name = "Pump";
        Assert.Equal("Pump SlaveDevice2", Texts(_root.Node.Nodes));
        // A second root container lists the same devices, so device state is shared between
        // containers.
        Assert.Equal("Pump SlaveDevice2", Texts(_module.CreateNodeContainer(null).Node.Nodes));
    }

    [Fact]
    public void TableShowsTheDevicesOwnVariablesWithThePresentersLabelsUntilDisposed()
    {
        var table = Content(0).Panel2.Controls[0];
        var grid = (DataGridView)table.Controls[0];
        ((ToolStrip)table.Controls[1]).Items[0].PerformClick();
        ((ToolStrip)table.Controls[1]).Items[1].PerformClick();
        // Adding Variable1 and then renaming prefixes it with the device name.
        Assert.Equal("SlaveDevice1_Variable1", grid[0, 0].Value);
        _ = Content(1);
        // Showing the second device, which has no variables, rebinds the same grid.
        Assert.Empty(grid.Rows);
        Assert.Equal("Bool Long Float 0x01 0x02 0x03 0x04 0x05 0x06 0x0F 0x10 Not defined", string.Join(" ",
            grid.Columns.OfType<DataGridViewComboBoxColumn>().SelectMany(column => ((IEnumerable)column.DataSource).Cast<dynamic>()).Select(item => item.Value)));
        _root.Dispose();
        // Disposing the root is expected to dispose the shared table as well.
        Assert.True(table.IsDisposed);
    }
}
