/*
 * Builds the condition controls of the BASV0580 screen, wires its buttons to a BASV0580Logic and
 * starts the application with that screen. The constructor replaces the default logic that the
 * base constructor set, so both the init call on Load and the grid double-click go to the
 * subclass.
 */
using System;
using System.Windows.Forms;

namespace torrelio;

public class BASV0580 : BaseSearchForm
{
    public BASV0580()
    {
        Text = "補修品販売統計";
        BASV0580Logic logic0580 = new(this);
        logic = logic0580;
        Control eig = add(new GroupBox(), "eig", "事業所");
        // The Tag is what checkNeed names when this box is empty; it is the only control in
        // needFields.
        needFields.Add(add(new TextBox { Tag = "事業所", Top = 16 }, "eig_cd", "", eig));
        add(new TextBox(), "syori_ymd_fr");
        add(new TextBox(), "syori_ymd_to");
        add(new TextBox(), "sir_cd");
        button("仕入先", () => logic.search("sir_cd"));
        add(new Panel(), "nk_cond_panel");
        add(new RadioButton(), "rdo_hdcat", "品目大分類");
        add(new RadioButton(), "rdo_hmcat", "品目中分類");
        add(new RadioButton { Checked = true }, "rdo_sir", "仕入先");
        add(new RadioButton(), "rdo_tcat", "取引分類");
        button("検索", logic0580.doSearch);
        button("詳細", logic0580.showDetail);
        button("Excel", logic0580.export);

        // Buttons share an empty Name and are not TextBox or RadioButton, so they stay out of
        // inputFields.
        void button(string text, Action click) => add(new Button(), "", text).Click += delegate { click(); };
    }

    [STAThread]
    public static void Main(string[] args)
    {
        // The first argument becomes login_eig_cd, which getSessionString falls back to; without
        // one it is an empty string.
        SearchStdLogic.loginSession["login_eig_cd"] = args.Length > 0 ? args[0] : "";
        Application.Run(new BASV0580());
    }
}
