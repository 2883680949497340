/*
 * Base screen logic: every query goes through execute against sales.db, with each @name filled
 * from a lookup function. Values flow from controls into a per-form session through setInput, and
 * the SQL files under sql/<form class>/ read that session, falling back to the static
 * loginSession. By default, init copies the form's initValues into a new session and fills grdList
 * without a no-data message. Subclasses hook in through beginSearch, beginSelect, getSearchForm
 * and initCustom. createSession has to run before any session read.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Mono.Data.Sqlite;

namespace torrelio;

public class SearchStdLogic
{
    /// <summary>
    /// Static, so every form in the process shares it; Main stores login_eig_cd here.
    /// </summary>
    public static Hashtable loginSession = new();
    protected BaseSearchForm thisForm;
    Hashtable session;

    public SearchStdLogic(BaseSearchForm _thisForm) => thisForm = _thisForm;

    protected virtual void beginSearch() { }

    protected virtual void beginSelect() { }

    protected virtual ISearchForm getSearchForm(string procId) => null;

    protected virtual void initCustom()
    {
        createSession();
        searchGrid("grdList", true, false);
    }

    public void init() => initCustom();

    protected void createSession() => session = new(thisForm.initValues);

    /// <summary>
    /// Local session values win over login values; a key missing from both gives an empty string.
    /// </summary>
    protected string getSessionString(string key) => (session[key] ?? loginSession[key] ?? "").ToString();

    protected void setSessionLocalString(string key, string value) => session[key] = value;

    /// <summary>
    /// Radio buttons read as "1" when checked and "0" otherwise; other controls give their Text.
    /// </summary>
    protected string getFieldString(string id) => thisForm.getControl(id) is RadioButton radio ? radio.Checked ? "1" : "0" : thisForm.getControl(id).Text;

    protected void setFieldString(string id, string value) => thisForm.getControl(id).Text = value;

    protected void setFieldVisible(string id, bool visible) => thisForm.getControl(id).Visible = visible;

    protected void setGroupVisible(string id, bool visible) => setFieldVisible(id, visible);

    protected string getNowDate() => DateTime.Now.ToString("yyyyMMdd");

    /// <summary>
    /// ParseExact throws unless the text matches yyyyMMdd exactly; AddMonths lowers the day to the
    /// last day of a shorter month.
    /// </summary>
    protected string getAddMonth(string yyyyMMdd, int months) => DateTime.ParseExact(yyyyMMdd, "yyyyMMdd", null).AddMonths(months).ToString("yyyyMMdd");

    protected string getAddDate(string yyyyMMdd, int days) => DateTime.ParseExact(yyyyMMdd, "yyyyMMdd", null).AddDays(days).ToString("yyyyMMdd");

    protected bool checkNeed()
    {
        // Only the first empty needed field is reported, by its Tag; when none is empty the status
        // is cleared.
        Control empty = thisForm.needFields.Find(control => control.Text == "");
        thisForm.showMessage(empty == null ? "" : empty.Tag + "を入力してください");
        return empty == null;
    }

    /// <summary>
    /// Each registered input is stored under its control Name, so SQL files refer to fields by
    /// control name.
    /// </summary>
    protected void setInput() => thisForm.inputFields.ForEach(control => setSessionLocalString(control.Name, getFieldString(control.Name)));

    protected DataTable updateScriptCommit(string scriptId) => execute(File.ReadAllText($"sql/{thisForm.GetType().Name}/{scriptId}.sql"), getSessionString);

    protected void searchGrid(string grdId, bool isMessage, bool isAppend)
    {
        beginSearch();
        // The grid id doubles as the script name, so grdList loads grdList.sql.
        DataTable table = updateScriptCommit(grdId);
        ((BaseGrid)thisForm.getControl(grdId)).DataSource = table;
        // The no-data message appears only when isMessage is set and the result is empty;
        // otherwise the status is cleared.
        thisForm.showMessage(isMessage && table.Rows.Count == 0 ? "該当データがありません" : "");
    }

    /// <summary>
    /// Joins the current row's cells for cols with no separator; with no current row every value is
    /// null and the result is empty.
    /// </summary>
    protected string getListFieldSelectedValue(string grdId, string[] cols) => string.Join("", Array.ConvertAll(cols, col => ((BaseGrid)thisForm.getControl(grdId)).CurrentRow?.Cells[col].Value));

    protected DialogResult showModal(Form form) => form.ShowDialog(thisForm);

    public void search(string procId)
    {
        // This base class returns null here, so a subclass has to override getSearchForm for each
        // procId it supports.
        BaseSearchForm form = (BaseSearchForm)getSearchForm(procId);
        if (showModal(form) == DialogResult.OK)
        {
            // The child's grid column named procId fills the field with the same name; any other
            // result leaves the field unchanged.
            setFieldString(procId, form.logic.getListFieldSelectedValue("grdList", new[] { procId }));
        }
    }

    public void select()
    {
        beginSelect();
        // Setting DialogResult on a modal form closes it and makes ShowDialog in search return OK.
        thisForm.DialogResult = DialogResult.OK;
    }

    public static DataTable execute(string sql, Func<string, string> value)
    {
        using SqliteConnection connection = new("Data Source=sales.db");
        connection.Open();
        SqliteTransaction transaction = connection.BeginTransaction();
        SqliteCommand command = new(sql, connection, transaction);
        // Every @word in the text becomes a parameter, and value receives the name without the @.
        foreach (Match match in Regex.Matches(sql, @"@(\w+)"))
        {
            command.Parameters.AddWithValue(match.Value, value(match.Groups[1].Value));
        }
        DataTable table = new();
        // Fill runs the command; for a script without a result set the table stays empty.
        new SqliteDataAdapter(command).Fill(table);
        // Commit happens only after Fill succeeds; if Fill throws, the using statement still
        // disposes the connection without committing.
        transaction.Commit();
        return table;
    }
}
