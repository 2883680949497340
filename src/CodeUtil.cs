/*
 * Static helpers: a name lookup in m_code, creating an instance of a type in this namespace from
 * its short name, and writing a grid to a CSV file in the working directory.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace torrelio;

public static class CodeUtil
{
    public static string getName(string kbn, string cd) => SearchStdLogic.execute(
        "select max(name) from m_code where kbn = @kbn and cd = @cd", key => key == "kbn" ? kbn : cd).Rows[0][0].ToString();
}

public static class AssemblyUtil
{
    public static object createInstance(string name) => Activator.CreateInstance(Type.GetType(typeof(AssemblyUtil).Namespace + "." + name));
}

public static class ExportUtil
{
    public static void outputExcel(BaseGrid grid)
    {
        BaseSearchForm form = (BaseSearchForm)grid.FindForm();
        // The file name joins the form's class name with the current time to the second.
        string path = Path.GetFullPath($"{form.GetType().Name}_{DateTime.Now:yyyyMMddHHmmss}.csv");
        File.WriteAllLines(path, grid.Rows.Cast<DataGridViewRow>().Select(row => string.Join(",", row.Cells.Cast<DataGridViewCell>().Select(cell => cell.Value)))
            .Prepend(string.Join(",", grid.Columns.Cast<DataGridViewColumn>().Select(column => column.HeaderText))));
        // The full path is shown in the status label, where the tests read it back.
        form.showMessage(path);
    }
}
