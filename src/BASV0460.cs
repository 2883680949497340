namespace torrelio;

public class BASV0460 : BaseSearchForm
{
    public BASV0460() => Text = "補修品販売明細";
}
