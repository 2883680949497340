/*
 * Gives search screens a shared layout: a read-only grid named grdList fills the window, a top
 * flow panel holds the condition controls and a bottom label shows status. add registers text
 * boxes and radio buttons in inputFields, which the logic copies into its session. The form hands
 * Load and grid double-clicks to its logic object, which can be replaced after construction.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace torrelio;

public interface ISearchForm { }

public class BaseGrid : DataGridView { }

public class BaseSearchForm : Form, ISearchForm
{
    public Hashtable initValues = new();
    /// <summary>
    /// When false, double-clicking a grid row does nothing.
    /// </summary>
    public bool SelectMode = true;
    public SearchStdLogic logic;
    public List<Control> inputFields = new(), needFields = new();
    protected FlowLayoutPanel conditions = new() { Dock = DockStyle.Top, AutoSize = true };
    Label status = new() { Name = "status", Dock = DockStyle.Bottom };

    public BaseSearchForm()
    {
        logic = new SearchStdLogic(this);
        Width = 800;
        BaseGrid grid = new() { Name = "grdList", Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false };
        grid.CellDoubleClick += delegate
        {
            if (SelectMode)
            {
                logic.select();
            }
        };
        // Docking is laid out from the last control in the collection backwards, so the status
        // label and condition panel take their edges first and the grid fills what is left.
        Controls.AddRange(new Control[] { grid, conditions, status });
        Load += delegate { logic.init(); };
    }

    /// <summary>
    /// Searches all descendants and returns the first match; a name with no control throws
    /// IndexOutOfRangeException.
    /// </summary>
    public Control getControl(string id) => Controls.Find(id, true)[0];

    public void showMessage(string text) => status.Text = text;

    /// <summary>
    /// Without a parent the control goes into the condition panel.
    /// </summary>
    protected Control add(Control control, string name, string text = "", Control parent = null)
    {
        control.Name = name;
        control.Text = text;
        control.AutoSize = true;
        (parent ?? conditions).Controls.Add(control);
        if (control is TextBox or RadioButton)
        {
            inputFields.Add(control);
        }
        return control;
    }
}
