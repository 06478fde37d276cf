/*
 * Shows the presenter's current device: a property grid holds its settings, and a table with a
 * toolbar lists its variables. Both controls subscribe to the presenter's Changed event in their
 * constructors and rebind whenever it fires, so one instance of each can serve every device.
 */
using System.Windows.Forms;

namespace MasterModbus.Presentation.Views;

public class RootView : UserControl { }

public class SlaveDeviceTopView : PropertyGrid
{
    public SlaveDeviceTopView(SlaveDevicePresenter presenter) => presenter.Changed += () => SelectedObject = presenter.Device;
}

public class VariableTableView : UserControl
{
    public VariableTableView(SlaveDevicePresenter presenter, ToolbarCommandFactory commandFactory)
    {
        var grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, AutoGenerateColumns = false, DataSource = presenter.Variables };
        grid.Columns.AddRange(Column("Name"), Combo("Type", presenter.VariableTypes), Combo("Function", presenter.ModbusFunctions), Column("Register"));
        // Mono shows a combo cell's enum name and cannot parse the label chosen back: map both ways.
        grid.CellFormatting += (_, e) => e.Value = e.Value switch
        {
            VariableType type => presenter.VariableTypes[type],
            ModbusFunction function => presenter.ModbusFunctions[function],
            _ => e.Value,
        };
        // When a combo edit fails to convert, the chosen key is written straight into the cell and
        // the edit is dropped.
        grid.DataError += (_, _) => { if (grid.EditingControl is ComboBox box) { grid.CurrentCell.Value = box.SelectedValue; grid.CancelEdit(); } };
        // Variables is a new list on each read, so the grid is rebound rather than refreshed.
        presenter.Changed += () => grid.DataSource = presenter.Variables;
        Controls.Add(grid);
        Controls.Add(commandFactory.Create(presenter));
    }

    private static DataGridViewColumn Column(string name) => new DataGridViewTextBoxColumn { DataPropertyName = name, HeaderText = name };

    private static DataGridViewColumn Combo<T>(string name, Dictionary<T, string> items) =>
        new DataGridViewComboBoxColumn { DataPropertyName = name, HeaderText = name, DataSource = items.ToList(), ValueMember = "Key", DisplayMember = "Value" };
}
