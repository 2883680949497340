/*
 * xUnit tests that drive BASV0580 against a freshly built sales.db. Each test gets a new instance,
 * so the constructor deletes the database, loads the schema and sample data, sets login_eig_cd to
 * 01 and shows the form, which triggers init. search clears the start date before searching. rows
 * flattens a grid into space-separated rows of comma-joined cells. openChild uses a timer to
 * select in, and close, the modal child that an action opens.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using torrelio;
using Xunit;

public class BASV0580Tests
{
    /// <summary>
    /// Built before the constructor body runs, but its init waits until Show raises Load, after the
    /// database exists.
    /// </summary>
    BASV0580 form = new BASV0580();

    public BASV0580Tests()
    {
        File.Delete("sales.db");
        // The value lookup is null, so these scripts must contain no @ names.
        SearchStdLogic.execute(File.ReadAllText("sql/schema.sql") + File.ReadAllText("../../../../stubs/sample.sql"), null);
        SearchStdLogic.loginSession["login_eig_cd"] = "01";
        form.Show();
    }

    BASV0580Logic logic => (BASV0580Logic)form.logic;

    Control control(string id) => form.getControl(id);

    string search()
    {
        control("syori_ymd_fr").Text = "";
        logic.doSearch();
        return rows(form);
    }

    static string rows(BaseSearchForm screen) => string.Join(" ", ((BaseGrid)screen.getControl("grdList")).Rows.Cast<DataGridViewRow>()
        .Select(row => string.Join(",", row.Cells.Cast<DataGridViewCell>().Select(cell => cell.Value))));

    static string openChild(Action open)
    {
        BaseSearchForm child = null;
        // The timer can tick only once the modal loop started by open pumps messages; it then
        // selects in the child, which closes it and lets open return.
        Timer timer = new Timer { Enabled = true };
        timer.Tick += delegate
        {
            timer.Stop();
            // The most recently opened search form is taken as the child.
            child = Application.OpenForms.OfType<BaseSearchForm>().Last();
            child.logic.select();
        };
        open();
        return rows(child);
    }

    [Fact]
    public void initialDisplay()
    {
        // last is the final day of the previous month, and init is expected to fill the range from
        // that month's first day to it.
        DateTime last = DateTime.Today.AddDays(-DateTime.Today.Day);
        Assert.Equal($"01 {last:yyyyMM}01 {last:yyyyMMdd} True False", string.Join(" ", control("eig_cd").Text,
            control("syori_ymd_fr").Text, control("syori_ymd_to").Text, control("rdo_hmcat").Visible, control("nk_cond_panel").Visible));
    }

    [Fact]
    public void searchSumsByItem()
    {
        ((RadioButton)control("rdo_hdcat")).Checked = true;
        Assert.Equal("10,5,500 20,4,400", search());
        control("eig_cd").Text = "";
        search();
        // Clearing the only needed field makes checkNeed report its Tag in the status label.
        Assert.Equal("事業所を入力してください", control("status").Text);
    }

    [Fact]
    public void detail()
    {
        search();
        control("syori_ymd_fr").Text = "20261101";
        Assert.Equal("01,20261005,S01,10,1001,1,2,200 01,20261103,S01,10,1002,1,3,300", openChild(logic.showDetail));
    }

    [Fact]
    public void supplierLookup()
    {
        openChild(() => logic.search("sir_cd"));
        Assert.Equal("S01", control("sir_cd").Text);
    }

    [Fact]
    public void export()
    {
        string shown = search();
        logic.export();
        // The path comes from the status label; the file starts with the column headers and then
        // holds the same rows the grid showed.
        Assert.Equal("sir_cd,suryo,kingaku " + shown, string.Join(" ", File.ReadAllLines(control("status").Text)));
    }
}
