/*
 * Two search screens that add nothing to BaseSearchForm except a window title.
 */
namespace torrelio;

public class BASV0460 : BaseSearchForm
{
    public BASV0460() => Text = "補修品販売明細";
}

public class BASV8030 : BaseSearchForm
{
    public BASV8030() => Text = "仕入先検索";
}
