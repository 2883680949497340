/*
 * Business logic for a sales-statistics search screen. initCustom runs at start-up: it shows or
 * hides field groups based on code-table settings, fills the office code from the login session,
 * and defaults the date range to the previous month. doSearch checks required fields and copies
 * input, then fills open date bounds. It also empties the temporary table, stores the chosen
 * summary kind in the session and loads the grid. showDetail reads those session values, so it
 * relies on a prior doSearch. It passes them as filters to a modal detail screen.
 */
using System;
using System.Collections;

namespace torrelio
{
    /// <summary>
    ///  補修品販売統計 ビジネスロジック
    /// </summary>
    public class BASV0580Logic : SearchStdLogic
    {
        protected BASV0580 saveForm = null;

        /// <summary>
        ///  コンストラクタ
        /// </summary>
        public BASV0580Logic(BaseSearchForm _thisForm)
            : base(_thisForm)
        {
            // The cast throws InvalidCastException when the form passed in is not a BASV0580.
            saveForm = (BASV0580)_thisForm;
        }

        /// <summary>
        /// 検索前に処理を実行
        /// </summary>
        protected override void beginSearch()
        {
        }
 
        /// <summary>
        /// 選択時に処理を実行
        /// </summary>
        protected override void beginSelect()
        {
        }

        /// <summary>
        ///  初期表示
        /// </summary>
        protected override void initCustom()
        {
            this.createSession();

            //事業所コード
            this.setGroupVisible("eig", "1".Equals(CodeUtil.getName("99", "sir-eig")));
            this.setFieldString("eig_cd", this.getSessionString("login_eig_cd"));

            //入金条件
            this.setFieldVisible("nk_cond_panel", !"1".Equals(CodeUtil.getName("99", "ntyp-v0580")));

            //分析項目 ボタンで制御
            this.setFieldVisible("rdo_hdcat", "1".Equals(CodeUtil.getName("99", "hdca-v0580")));
            this.setFieldVisible("rdo_hmcat", "1".Equals(CodeUtil.getName("99", "hmca-v0580")));

            //処理日 初期値
            string yyyyMM = this.getAddMonth(this.getNowDate(), -1).Substring(0, 6);
            this.setFieldString("syori_ymd_fr", yyyyMM + "01");
            // The end date is the first of last month, plus one month, minus one day. When today
            // is in March, this gives the last day of February. Leap years are handled by the date
            // arithmetic rather than by a fixed day count.
            this.setFieldString("syori_ymd_to", getAddDate(getAddMonth(yyyyMM + "01", 1), -1));
        }

        private void settingForm(bool isUpdated)
        {
        }

        /// <summary>
        ///  検索
        /// </summary>
        public void doSearch()
        {
            // 必須項目チェック
            bool isNormal = this.checkNeed();
            if (!isNormal)
            {
                return;
            }            

            this.setInput();

            // An empty bound becomes the lowest or highest eight-digit value, so the range is open
            // on that side.
            if (string.IsNullOrEmpty(this.getSessionString("syori_ymd_fr")))
            {
                setSessionLocalString("syori_ymd_fr", "00000000");
            }
            if (string.IsNullOrEmpty(this.getSessionString("syori_ymd_to")))
            {
                setSessionLocalString("syori_ymd_to", "99999999");
            }

            //一旦一時テーブルは空にする
            updateScriptCommit("loadOriginal");

            //合計の分類
            string sum_kbn = "";
            // The radio buttons are tested in this order, and the first one set to "1" wins. If
            // none is set, sum_kbn stays empty.
            if ("1".Equals(this.getFieldString("rdo_hdcat")))
            {
                sum_kbn = "hdcat";
            }
            else if ("1".Equals(this.getFieldString("rdo_hmcat")))
            {
                sum_kbn = "hmcat";
            }
            else if ("1".Equals(this.getFieldString("rdo_sir")))
            {
                sum_kbn = "sir";
            }
            else if ("1".Equals(this.getFieldString("rdo_tcat")))
            {
                sum_kbn = "tcat";
            }
            // The summary kind is stored in the session because showDetail later uses it to choose
            // its filter key.
            setSessionLocalString("sum_kbn", sum_kbn);

            this.searchGrid("grdList", true, false);
        }

        /// <summary>
        /// 子画面呼出し
        /// </summary>
        /// <param name="procId"></param>
        /// <returns></returns>
        protected override ISearchForm getSearchForm(string procId)
        {
            // Only the sir_cd lookup has a child form; any other procId gets null.
            if ("sir_cd".Equals(procId))
            {
                BaseSearchForm rf = (BaseSearchForm)AssemblyUtil.createInstance("BASV8030");
                return rf;
            }

            return null;
        }

        /// <summary>
        /// validate次の処理
        /// </summary>
        /// <param name="paramAry"></param>
        public void dispatch(string[] paramAry)
        {
        }

        public void showDetail()
        {
            string grdId = "grdList";

            //コード
            string sel_cd = this.getListFieldSelectedValue(grdId, new string[] { "sir_cd" });
            // Nothing is opened when no row is selected or the selected code is empty.
            if (string.IsNullOrEmpty(sel_cd))
            {
                return;
            }

            //ハッシュテーブル
            Hashtable ht = new Hashtable();
            ht.Add("eig_cd", this.getSessionString("eig_cd"));
            ht.Add("syori_ymd_fr", this.getSessionString("syori_ymd_fr"));
            ht.Add("syori_ymd_to", this.getSessionString("syori_ymd_to"));

            if ("hdcat".Equals(this.getSessionString("sum_kbn")))
            {
                ht.Add("dcat_cd", sel_cd);
            }
            else if ("hmcat".Equals(this.getSessionString("sum_kbn")))
            {
                // Only the first two characters go through as dcat_cd. For example, "0312" becomes
                // "03". Math.Min stops a one-character code from throwing.
                ht.Add("dcat_cd", sel_cd.Substring(0, Math.Min(2, sel_cd.Length)));
            }
            else
            {
                // This branch covers "sir", "tcat" and an empty summary kind, and all of them
                // filter by sir_cd.
                ht.Add("sir_cd", sel_cd);
            }

            //子画面
            BaseSearchForm rf = (BaseSearchForm)AssemblyUtil.createInstance("BASV0460");
            rf.initValues = ht;

            rf.SelectMode = false;
            showModal(rf);
        }

        /// <summary>
        /// 明細出力
        /// </summary>
        public void export()
        {
            // The grid contents are exported to Excel.
            ExportUtil.outputExcel((BaseGrid)thisForm.getControl("grdList"));
        }
    }
}
